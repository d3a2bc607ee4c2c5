using UnityEngine;

/// <summary>
/// Marks the water drops of the "moveDropWater" prefab, which the role control looks up.
/// </summary>
public class HairSalonDyeWaterHideControl : MonoBehaviour
{
}
