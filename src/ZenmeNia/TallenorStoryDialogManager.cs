using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ZenmeNia
{
	/// <summary>
	/// Shows story dialog boxes: one box per model, its lines one after another. A line moves on
	/// when the box (or, where allowed, the mask) is tapped, or by itself after autoCloseTime.
	/// TallenorSignals.TallenorCloseAllStoryDialog (a scene's Clear) closes every open box and mask.
	/// </summary>
	public class TallenorStoryDialogManager : MonoBehaviour
	{
		public static TallenorStoryDialogManager Instance { get; private set; }

		private List<GameObject> m_OpenDialogs = new List<GameObject>();
		private List<GameObject> m_Masks = new List<GameObject>();

		/// <summary>
		/// True while a dialog with a mask is up; scenes ignore taps and drags then.
		/// </summary>
		public bool isUseMask
		{
			get { return m_Masks.Count > 0; }
		}

		private void Awake()
		{
			Instance = this;
			// The boxes' places (TallenorStoryDialogDB) are on a 2048x1536 canvas, scaled to the screen.
			gameObject.AddComponent<Canvas>().scaleFactor = Screen.height / 1536f;
			TallenorSignals.TallenorCloseAllStoryDialog.AddListener(CloseAll);
		}

		private void OnDestroy()
		{
			TallenorSignals.TallenorCloseAllStoryDialog.RemoveListener(CloseAll);
		}

		public IEnumerator ShowDialog(TallenorStoryDialogDataModel model, Action onDone = null)
		{
			return ShowLines(model, model.contentTexts, onDone);
		}

		/// <summary>
		/// A conversation of two boxes: their lines take turns, first's line i before second's;
		/// an empty line is skipped.
		/// </summary>
		public IEnumerator ShowChatDialog(TallenorStoryDialogDataModel first, TallenorStoryDialogDataModel second)
		{
			for (int i = 0; i < Mathf.Max(first.contentTexts.Length, second.contentTexts.Length); i++)
			{
				foreach (TallenorStoryDialogDataModel model in new[] { first, second })
				{
					if (i < model.contentTexts.Length && !string.IsNullOrEmpty(model.contentTexts[i]))
					{
						yield return ShowLines(model, new[] { model.contentTexts[i] }, null);
					}
				}
			}
		}

		private IEnumerator ShowLines(TallenorStoryDialogDataModel model, IEnumerable<string> lines, Action onDone)
		{
			GameObject dialog = TallenorLoad.Instantiate(model.ItemPerfabPath, transform, TallenorLoad.TransStayOption.Local);
			dialog.transform.localPosition = model.itemRootPosition;
			m_OpenDialogs.Add(dialog);
			GameObject mask = null;
			if (model.hasMask)
			{
				mask = new GameObject("StoryDialogMask", typeof(RectTransform));
				m_Masks.Add(mask);
				mask.transform.SetParent(transform, false);
				mask.transform.SetAsFirstSibling();
			}

			bool tapped = false;
			dialog.AddComponent<Button>().onClick.AddListener(() => tapped = true);
			if (mask != null && model.canClickMaskClose)
			{
				mask.AddComponent<Button>().onClick.AddListener(() => tapped = true);
			}
			Text content = dialog.GetComponentInChildren<Text>(true);
			Transform tip = dialog.transform.Find("Tip");

			foreach (string key in lines)
			{
				string line = GameLocalization.Get(key);
				if (content != null)
				{
					content.text = line;
					content.transform.localPosition = model.TextRootPosition;
				}
				Debug.Log("Dialog " + model.name + ": " + line);
				tapped = false;
				float shownFor = 0;
				while (dialog != null && !tapped && !(model.autoClose && shownFor >= model.autoCloseTime))
				{
					if (tip != null)
					{
						tip.gameObject.SetActive(model.tipEnable && shownFor >= model.tipDelayTime);
					}
					yield return null;
					shownFor += Time.deltaTime;
				}
				if (dialog == null)
				{
					break;
				}
			}

			m_OpenDialogs.Remove(dialog);
			if (dialog != null)
			{
				Destroy(dialog);
			}
			if (m_Masks.Remove(mask))
			{
				Destroy(mask);
			}
			if (onDone != null)
			{
				onDone();
			}
		}

		private void CloseAll()
		{
			m_OpenDialogs.ForEach(dialog => Destroy(dialog));
			m_OpenDialogs.Clear();
			m_Masks.ForEach(mask => Destroy(mask));
			m_Masks.Clear();
		}
	}
}
