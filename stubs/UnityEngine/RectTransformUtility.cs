// Stand-in for UnityEngine's RectTransformUtility: screen points against UI rects, with the same screen mapping
// PointerInput uses (an overlay canvas's centre is the screen centre; otherwise through the given camera).
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            if (rect == null) return false;
            if (cam == null)
            {
                worldPoint = PointerInput.ScreenToUI(rect, screenPoint);
                return true;
            }
            Ray ray = cam.ScreenPointToRay(screenPoint);
            Plane plane = new Plane(rect.rotation * Vector3.back, rect.position);
            // Unity returns false whenever this raycast fails; here a miss is tried again, so a
            // ray starting on the plane still hits.
            if (!plane.Raycast(ray, out float enter))
            {
                Vector3 towards = rect.position - ray.origin;
                if (Vector3.Dot(towards, plane.normal) == 0f) return false;
                enter = Vector3.Dot(rect.position - ray.origin, plane.normal) / Vector3.Dot(ray.direction, plane.normal);
                if (enter < 0f) return false;
            }
            worldPoint = ray.GetPoint(enter);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            if (rect == null) return false;
            if (!ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 local)) return false;
            return rect.rect.Contains(local);
        }
    }
}
