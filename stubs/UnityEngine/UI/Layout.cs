// Stand-in for UnityEngine.UI's layout types: RectOffset, LayoutGroup, GridLayoutGroup, CanvasScaler.
// Settings only; no layout pass runs.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class RectOffset
    {
        public RectOffset()
        {
        }

        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }

        public int left { get; set; }

        public int right { get; set; }

        public int top { get; set; }

        public int bottom { get; set; }
    }
}

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);

        public Vector2 spacing { get; set; }
    }

    /// <summary>
    /// Has no settings and no effect in this stub, unlike Unity's CanvasScaler, which scales the
    /// canvas.
    /// </summary>
    public class CanvasScaler : UIBehaviour
    {
    }
}
