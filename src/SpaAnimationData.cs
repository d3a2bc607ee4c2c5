/*
 * Supplies spa-scene animation data by picking a random entry from a list built once from
 * GameData; that list holds one entry, the spa standby clip.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Game;

public class SpaAnimationData : ISceneAnimationData {
	private List<CCAnimationData> m_basicData;
	public SpaAnimationData() {
		Init();
	}
	private void Init() {
		GameData data = GameData.Instance;
		m_basicData = new List<CCAnimationData> {
            data.CA_Spa_Standby,
		};
	}
	public CCAnimationData GetNextAnimData() {
		int index = Random.Range(0, m_basicData.Count);
		return m_basicData[index];
	}
}
