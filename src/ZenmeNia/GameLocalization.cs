using System.Collections.Generic;
using Game;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Localised texts by key, read from the text asset "Localization/&lt;language&gt;" as lines of
	/// key=text. A key the table lacks is shown as it is.
	/// </summary>
	public static class GameLocalization
	{
		private static Dictionary<string, string> m_Texts;
		private static TallenorLanguage m_Language;

		public static string Get(string key)
		{
			if (m_Texts == null || m_Language != GameLanguageControl.GetLanguage())
			{
				Load(GameLanguageControl.GetLanguage());
			}
			string text;
			return m_Texts.TryGetValue(key, out text) ? text : key;
		}

		private static void Load(TallenorLanguage language)
		{
			m_Language = language;
			m_Texts = new Dictionary<string, string>();
			TextAsset table = Resources.Load<TextAsset>("Localization/" + language);
			if (table == null)
			{
				return;
			}
			foreach (string line in table.text.Split('\n'))
			{
				int split = line.IndexOf('=');
				if (split > 0)
				{
					m_Texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
				}
			}
		}
	}
}
