using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// A short sparkle over a skinned mesh (a newly worn accessory): it lives on the mesh's
	/// object for a second, then removes itself.
	/// </summary>
	public class TallenorSkinnedMeshEffect : MonoBehaviour
	{
		private const float Duration = 1f;

		public static TallenorSkinnedMeshEffect Create(SkinnedMeshRenderer renderer)
		{
			TallenorSkinnedMeshEffect effect = renderer.gameObject.AddComponent<TallenorSkinnedMeshEffect>();
			Destroy(effect, Duration);
			return effect;
		}
	}
}
