using System.IO;
using System.Reflection;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// App-wide access to the game's configuration data. The role and dress configuration ships
	/// inside the game assembly (Resources/RoleDressConfig.json) and is read on first use.
	/// </summary>
	public class TallenorAssetControl
	{
		public const string RoleDressConfigName = "RoleDressConfig.json";

		private TallenorAssetConfigHolder m_ConfigHolder;

		public TallenorAssetConfigHolder ConfigHolder
		{
			get
			{
				if (m_ConfigHolder == null)
				{
					m_ConfigHolder = new TallenorAssetConfigHolder(ReadRoleDressConfig());
				}
				return m_ConfigHolder;
			}
		}

		private static string ReadRoleDressConfig()
		{
			Assembly assembly = typeof(TallenorAssetControl).Assembly;
			using (Stream stream = assembly.GetManifestResourceStream(RoleDressConfigName))
			{
				if (stream == null)
				{
					Debug.LogError("TallenorAssetControl: missing " + RoleDressConfigName);
					return "{\"roles\":[]}";
				}
				using (StreamReader reader = new StreamReader(stream))
				{
					return reader.ReadToEnd();
				}
			}
		}
	}
}
