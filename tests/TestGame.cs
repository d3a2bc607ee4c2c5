using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Game;
using Host;
using TabTale;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using ZenmeNia;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// The game booted by the host on a fresh data folder, with its log kept for assertions.
	/// </summary>
	public sealed class TestGame : IDisposable
	{
		public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		public readonly List<string> Log = new List<string>();

		/// <summary>
		/// Boots and runs for so many seconds: one reaches the cover page, none stops before the
		/// boot scene is built.
		/// </summary>
		public TestGame(float seconds = 1)
		{
			Application.logMessageReceived += OnLog;
			Boot(seconds);
		}

		/// <summary>
		/// Starts the app anew: the achievements singleton made by an earlier game goes with it.
		/// </summary>
		private void Boot(float seconds)
		{
			typeof(GameCenterData).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			Program.Start(DataFolder, seconds);
		}

		/// <summary>
		/// Boots again on the same data folder, as a player restarting the app.
		/// </summary>
		public void Restart(float seconds = 1)
		{
			Log.Clear();
			Boot(seconds);
		}

		public T Get<T>()
		{
			return TallenorRoot.GetInstance<T>();
		}

		public GameObject Find(string path)
		{
			return Program.Find(path);
		}

		public void Tap(string path)
		{
			GameObject target = Find(path);
			Assert.NotNull(target);
			PointerInput.Tap(target);
		}

		/// <summary>
		/// The device back key; true when the popup or scene on top handled it.
		/// </summary>
		public bool Back()
		{
			return Get<IBackButtonService>().HandleBackButton();
		}

		/// <summary>
		/// Enters a scene as its door does and runs until it is set up.
		/// </summary>
		public void Enter(TallenorSceneID sceneID, float seconds = 2)
		{
			TallenorMainController.EnterScene(sceneID);
			Wait(seconds);
		}

		public void Wait(float seconds)
		{
			EngineLoop.Seconds(seconds);
		}

		/// <summary>
		/// Cover page → intro, run until the dancers can be picked.
		/// </summary>
		public void ToStyleSelection()
		{
			Tap("Common_Ok");
			Wait(30);
		}

		public void Dispose()
		{
			Application.logMessageReceived -= OnLog;
			EngineLoop.Reset();
			PsdkBilling.ClearForTest();
			AndroidPermissionsWrapper.GrantForTest(null);
			Application.systemLanguage = SystemLanguage.English;
			GameFlurry.m_SpecialSceneEntryFrom = SceneEntryFrom.None;
			Directory.Delete(DataFolder, true);
		}

		private void OnLog(string condition, string stackTrace, LogType type)
		{
			Log.Add(condition);
		}
	}
}
