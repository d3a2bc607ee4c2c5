/*
 * Plain data for one dance stage category. It holds the normal and selected icon and background
 * sprite paths that the category button switches between, the item prefab path and grid layout,
 * the items it lists, and a camera position and rotation.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;
using UnityEngine.UI;
using TabTale;

namespace Game
{
	public class GameDanceStageCategoryData
	{
		public DanceStageCategory CategoryID;

		public string m_IconNormalPath;
		public string m_IconSelectedPath;

		public string m_BGNormalPath;
		public string m_BGSelectPath;

		public string m_ItemPrefabsPath;

		public GridInfo m_ItemGridInfo;

		public List<GameDanceStageItemData> m_DanceItems;

		/// <summary>
		/// Camera pose defaults to the origin with no rotation.
		/// </summary>
		public Vector3 m_CameraPos = Vector3.zero;
		public Vector3 m_CameraEulerAngles = Vector3.zero;
	}
}
