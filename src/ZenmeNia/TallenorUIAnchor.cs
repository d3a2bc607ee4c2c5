using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Marks the UI root that dragged items are moved under, so they draw above the panels.
	/// </summary>
	public class TallenorUIAnchor : MonoBehaviour
	{
	}
}
