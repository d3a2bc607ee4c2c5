using strange.extensions.signal.impl;


/// <summary>
/// Carries the animation to play and a bool that the view passes as true or false.
/// </summary>
public class HairSalonSwitchAnimationSignal : Signal<CCAnimationData,bool> { }

public class HairSalonPlayCompletePSSignal : Signal<HairsalonCategory>{ }
