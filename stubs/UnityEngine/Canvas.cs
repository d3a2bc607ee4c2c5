// Stand-in for UnityEngine's Canvas and CanvasGroup: plain settings; nothing is drawn.
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's RenderMode, this enum has no ScreenSpaceCamera (value 1).
    /// </summary>
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        WorldSpace = 2
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;

        public Camera worldCamera { get; set; }

        public int sortingOrder { get; set; }

        public float scaleFactor { get; set; } = 1f;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public bool interactable { get; set; } = true;

        public bool blocksRaycasts { get; set; } = true;

        public bool ignoreParentGroups { get; set; }
    }
}
