// Stand-in for LeanTween's LeanTweenType: the easing curves (global namespace).
public enum LeanTweenType
{
    notUsed,
    linear,
    easeOutQuad,
    easeInQuad,
    easeInOutQuad,
    easeInCubic,
    easeOutCubic,
    easeInOutCubic,
    easeInQuart,
    easeOutQuart,
    easeInSine,
    /// <summary>
    /// Unlike LeanTween, no easeInOutQuart or quint curves come before this one, so its number and
    /// every later one differ from LeanTween's.
    /// </summary>
    easeOutSine,
    easeInOutSine,
    easeInExpo,
    easeOutExpo,
    easeInBounce,
    easeOutBounce,
    easeInOutBounce,
    easeInBack,
    easeOutBack,
    easeInOutBack,
    easeInElastic,
    easeOutElastic
}
