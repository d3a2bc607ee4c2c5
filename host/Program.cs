using System;
using System.IO;
using System.Linq;
using Game;
using TabTale;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZenmeNia;

namespace Host
{
	/// <summary>
	/// Plays the engine's part for the game: builds the scenes, runs the loop and turns typed
	/// commands into taps and drags. `dotnet run --project host -- [--data DIR]`.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = Path.Combine(Environment.CurrentDirectory, "data");
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--data")
				{
					data = Path.GetFullPath(args[i + 1]);
				}
			}
			Start(data);
			Console.WriteLine("Commands: ls [path], tap <path>, drag <path> <dx> <dy> [frames], type <path> <text>, pinch <path> <pixels>, drag2 <path> <dx> <dy>, wait <seconds>, frames <n>, back, scene [id], quit");
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (!Run(line.Trim(), Console.Out))
				{
					break;
				}
			}
			PlayerPrefs.Save();
			return 0;
		}

		/// <summary>
		/// Boots the game with its saved data in the given folder and runs it for so many seconds;
		/// one takes the boot scene on to the cover page.
		/// </summary>
		public static void Start(string dataFolder, float seconds = 1)
		{
			Directory.CreateDirectory(dataFolder);
			Application.persistentDataPath = dataFolder;
			EngineLoop.Reset();
			GameScenes.Register();
			SceneManager.LoadScene(0);
			EngineLoop.Seconds(seconds);
		}

		/// <summary>
		/// Runs one command; false once the host should stop.
		/// </summary>
		public static bool Run(string command, TextWriter output)
		{
			string[] parts = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
			{
				return true;
			}
			try
			{
				switch (parts[0])
				{
					case "ls":
						List(parts.Length > 1 ? Find(parts[1]) : null, output);
						break;
					case "tap":
						PointerInput.Tap(Require(parts, 1, parts.Length - 1));
						break;
					case "drag":
						bool withFrames = parts.Length > 4 && float.TryParse(parts[^3], out _);
						int end = withFrames ? parts.Length - 1 : parts.Length;
						PointerInput.Drag(Require(parts, 1, end - 3), new Vector2(float.Parse(parts[end - 2]), float.Parse(parts[end - 1])), withFrames ? int.Parse(parts[^1]) : 5);
						break;
					case "type":
						Require(parts, 1, 1).GetComponent<InputField>().text = string.Join(" ", parts.Skip(2));
						break;
					case "wait":
						EngineLoop.Seconds(float.Parse(parts[1]));
						break;
					case "frames":
						EngineLoop.Frames(int.Parse(parts[1]));
						break;
					case "back":
						output.WriteLine(TallenorRoot.GetInstance<IBackButtonService>().HandleBackButton() ? "back handled" : "back not handled");
						break;
					case "scene" when parts.Length > 1:
						TallenorMainController.EnterScene((TallenorSceneID)Enum.Parse(typeof(TallenorSceneID), parts[1]));
						break;
					case "scene":
						TallenorGlobalData globalData = TallenorMainController.Instance != null ? TallenorRoot.GetInstance<TallenorGlobalData>() : null;
						output.WriteLine("scene " + SceneManager.GetActiveScene().name + ", CurSceneID " + (globalData != null ? globalData.CurSceneID.ToString() : "-"));
						break;
					case "pinch":
						PointerInput.TwoFingers(Require(parts, 1, parts.Length - 2), float.Parse(parts[^1]), Vector2.zero);
						break;
					case "drag2":
						PointerInput.TwoFingers(Require(parts, 1, parts.Length - 3), 0, new Vector2(float.Parse(parts[^2]), float.Parse(parts[^1])));
						break;
					case "quit":
						return false;
					default:
						output.WriteLine("unknown command: " + parts[0]);
						break;
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				output.WriteLine(e.Message);
			}
			catch (Exception e)
			{
				// An exception the game threw while the command ran: logged as the engine logs one
				// from a script, and the next command is read.
				Debug.LogException(e);
			}
			return true;
		}

		/// <summary>
		/// The active object at a path of names joined by '/', or the first active object with a
		/// bare name; name#n is the n-th (from 1) active object of that name.
		/// </summary>
		public static GameObject Find(string path)
		{
			int hash = path.LastIndexOf('#');
			if (hash > 0 && int.TryParse(path.Substring(hash + 1), out int nth))
			{
				string name = path.Substring(0, hash);
				return EngineLoop.RootObjects().Where(root => root.activeInHierarchy)
					.SelectMany(root => root.GetComponentsInChildren<Transform>())
					.Where(t => t.name == name).Skip(nth - 1).Select(t => t.gameObject).FirstOrDefault();
			}
			foreach (GameObject root in EngineLoop.RootObjects())
			{
				if (!root.activeInHierarchy)
				{
					continue;
				}
				if (path.Contains('/'))
				{
					string[] names = path.Split('/', 2);
					if (root.name == names[0])
					{
						Transform child = root.transform.Find(names[1]);
						if (child != null && child.gameObject.activeInHierarchy)
						{
							return child.gameObject;
						}
					}
				}
				else
				{
					Transform found = root.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == path);
					if (found != null)
					{
						return found.gameObject;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The object at the path made of count words from index (names may hold spaces).
		/// </summary>
		private static GameObject Require(string[] parts, int index, int count)
		{
			string path = string.Join(" ", parts, index, Math.Max(1, count));
			GameObject target = Find(path);
			if (target == null)
			{
				throw new ArgumentException("no active object " + path);
			}
			return target;
		}

		private static void List(GameObject under, TextWriter output)
		{
			if (under != null)
			{
				List(under.transform, 0, output);
				return;
			}
			foreach (GameObject root in EngineLoop.RootObjects())
			{
				if (root.activeInHierarchy)
				{
					List(root.transform, 0, output);
				}
			}
		}

		private static void List(Transform item, int depth, TextWriter output)
		{
			string scripts = string.Join(", ", item.GetComponents<Component>()
				.Where(c => !(c is Transform))
				.Select(c => c.GetType().Name));
			string shows = string.Empty;
			Text text = item.GetComponent<Text>();
			if (text != null && !string.IsNullOrEmpty(text.text))
			{
				shows += " \"" + text.text + "\"";
			}
			RawImage raw = item.GetComponent<RawImage>();
			if (raw != null && raw.texture != null)
			{
				shows += " texture " + raw.texture.name;
			}
			Image image = item.GetComponent<Image>();
			if (image != null && image.sprite != null)
			{
				shows += " sprite " + image.sprite.name;
			}
			if (!(item is RectTransform) && item.localEulerAngles.y != 0f)
			{
				shows += " turned " + item.localEulerAngles.y.ToString("0.#");
			}
			output.WriteLine(new string(' ', depth * 2) + item.name + (scripts.Length > 0 ? " [" + scripts + "]" : string.Empty) + shows);
			for (int i = 0; i < item.childCount; i++)
			{
				Transform child = item.GetChild(i);
				if (child.gameObject.activeSelf)
				{
					List(child, depth + 1, output);
				}
			}
		}
	}
}
