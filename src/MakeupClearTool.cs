/*
 * Static helpers that use CCCollider with Camera.main to find MakeupClearColliderTag components
 * under a screen point and match them by clear region. IsTouchCollider uses the current mouse
 * position and returns whether any match exists; GetTouchClearTag takes a position and returns the
 * first match, or null.
 */
using System.Collections.Generic;
using UnityEngine;

public class MakeupClearTool : MonoBehaviour
{
    public static bool IsTouchCollider(MakeupClearTag tag)
    {
        List<MakeupClearColliderTag> coms = CCCollider.GetComponents<MakeupClearColliderTag>(Camera.main, Input.mousePosition);

        foreach(var item in coms)
        {
            if(item.tag == tag)
                return true;
        }

        return false;
    }
    public static MakeupClearColliderTag GetTouchClearTag(MakeupClearTag tag, Vector3 pos)
    {
        List<MakeupClearColliderTag> coms = CCCollider.GetComponents<MakeupClearColliderTag>(Camera.main, pos);

        foreach(var item in coms)
        {
            if(item.tag == tag)
                return item;
        }

        return null;
    }
}

/// <summary>
/// Holds the clear region that a clear button compares against.
/// </summary>
public class MakeupClearColliderTag : MonoBehaviour
{
    public MakeupClearTag tag;
}
