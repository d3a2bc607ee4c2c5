/*
 * Debug-only reset button that hides itself outside debug mode. In debug mode a click deletes all
 * PlayerPrefs, the Unity cache and the DB folder under persistentDataPath. It then relabels itself
 * Restart and disables the current EventSystem, so the UI takes no more input.
 */
using UnityEngine;

namespace Game
{
	public class TallenorResetButton : ZenmeNia.TallenorUINormalButton
	{

		private UnityEngine.UI.Text nameText;

		[Inject]
		public GameGlobalData globalData{ get; set; }

		protected override void  OnRegister()
		{
			base.OnRegister();
			nameText = GetComponentInChildren<UnityEngine.UI.Text>();

			if (!globalData.IsDebugMode)
			{
				gameObject.SetActive(false);
			}
		}

		protected override void  OnClick()
		{
			base.OnClick();

			if (globalData.IsDebugMode)
			{
				PlayerPrefs.DeleteAll();
				PlayerPrefs.Save();
				UnityEngine.Caching.CleanCache();
				string filePath = Application.persistentDataPath + "/DB/";
				if (System.IO.Directory.Exists(filePath))
				{
					System.IO.Directory.Delete(filePath, true);
				}

				if (nameText != null)
				{
					nameText.text = "Restart";
				}

				UnityEngine.EventSystems.EventSystem.current.enabled = false;
			}
		}






	}
}
