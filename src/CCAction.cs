/*
 * Starts LeanTween tweens on a GameObject in one call each, moving, rotating or scaling it over a
 * time with an ease that defaults to linear. Each method returns the LTDescr, so callers can chain
 * further settings on it. Stop ends every tween on the object at once.
 */
using UnityEngine;

/// <summary>
/// One-line tweens over LeanTween: move, rotate and scale a GameObject over a time with an ease,
/// and stop every tween on it.
/// </summary>
public static class CCAction
{
	public static LTDescr Move(GameObject target, Vector3 position, float time, LeanTweenType ease = LeanTweenType.linear)
	{
		// Tweens the world position; MoveLocal below tweens localPosition instead, which is
		// relative to the parent.
		return LeanTween.move(target, position, time).setEase(ease);
	}

	public static LTDescr MoveLocal(GameObject target, Vector3 localPosition, float time, LeanTweenType ease = LeanTweenType.linear)
	{
		return LeanTween.moveLocal(target, localPosition, time).setEase(ease);
	}

	public static LTDescr MoveX(GameObject target, float x, float time, LeanTweenType ease = LeanTweenType.linear)
	{
		// Only the world x is tweened; y and z keep whatever values they already have.
		return LeanTween.moveX(target, x, time).setEase(ease);
	}

	public static LTDescr MoveY(GameObject target, float y, float time, LeanTweenType ease = LeanTweenType.linear)
	{
		return LeanTween.moveY(target, y, time).setEase(ease);
	}

	public static LTDescr MoveLocalX(GameObject target, float x, float time, LeanTweenType ease = LeanTweenType.linear)
	{
		return LeanTween.moveLocalX(target, x, time).setEase(ease);
	}

	public static LTDescr MoveLocalY(GameObject target, float y, float time, LeanTweenType ease = LeanTweenType.linear)
	{
		return LeanTween.moveLocalY(target, y, time).setEase(ease);
	}

	/// <summary>
	/// Rotates to the given Euler angles.
	/// </summary>
	public static LTDescr RotateTo(GameObject target, Vector3 eulerAngles, float time, LeanTweenType ease = LeanTweenType.linear)
	{
		return LeanTween.rotate(target, eulerAngles, time).setEase(ease);
	}

	public static LTDescr RotateToY(GameObject target, float y, float time, LeanTweenType ease = LeanTweenType.linear)
	{
		return LeanTween.rotateY(target, y, time).setEase(ease);
	}

	public static LTDescr RotateToZ(GameObject target, float z, float time, LeanTweenType ease = LeanTweenType.linear)
	{
		return LeanTween.rotateZ(target, z, time).setEase(ease);
	}

	public static LTDescr ScaleTo(GameObject target, Vector3 scale, float time, LeanTweenType ease = LeanTweenType.linear)
	{
		// Scale is the local scale, since a transform has no settable world scale.
		return LeanTween.scale(target, scale, time).setEase(ease);
	}

	/// <summary>
	/// Cancels every tween running on the object.
	/// </summary>
	public static void Stop(GameObject target)
	{
		// Also cancels tweens on the object that were not started here; CCDragButton cancels this
		// way when a drag begins.
		LeanTween.cancel(target);
	}
}
