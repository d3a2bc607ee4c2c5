using System;
using UnityEngine;

/// <summary>
/// The water spots on the client's head, each with a foam and a water drop object (hidden at
/// first). A tool's working point within m_Radius of a spot (world units) foams it (shampoo),
/// rinses its foam (shower) or dries its drop (dryer); drops shake while the dryer blows.
/// </summary>
public class HairsalonWaterControl : MonoBehaviour
{
	[SerializeField]
	private GameObject[] m_Paos;
	[SerializeField]
	private GameObject[] m_Drops;
	[SerializeField]
	private float m_Radius = 0.5f;

	public int Count
	{
		get { return m_Paos.Length; }
	}

	/// <summary>
	/// Foams the spots near pos (one kind of foam for every shampoo id); true when a new foam
	/// appeared, each of which calls onShown.
	/// </summary>
	public bool ShowPao(Vector3 pos, int shampooId, Action onShown)
	{
		return Switch(m_Paos, pos, true, onShown);
	}

	public void RemovePao(Vector3 pos, Action onRemoved)
	{
		Switch(m_Paos, pos, false, onRemoved);
	}

	public void AddDropWater()
	{
		foreach (GameObject drop in m_Drops)
		{
			drop.SetActive(true);
		}
	}

	public void RemoveDropWater(Vector3 pos, Action onCleared)
	{
		Switch(m_Drops, pos, false, onCleared);
		foreach (GameObject drop in m_Drops)
		{
			if (drop.activeSelf)
			{
				drop.GetComponent<Animation>().Play();
			}
		}
	}

	public void StopWaterShake()
	{
		foreach (GameObject drop in m_Drops)
		{
			drop.GetComponent<Animation>().Stop();
		}
	}

	private bool Switch(GameObject[] spots, Vector3 pos, bool show, Action onSwitched)
	{
		bool switched = false;
		foreach (GameObject spot in spots)
		{
			if (spot.activeSelf != show && Vector3.Distance(spot.transform.position, pos) <= m_Radius)
			{
				spot.SetActive(show);
				switched = true;
				onSwitched();
			}
		}
		return switched;
	}
}
