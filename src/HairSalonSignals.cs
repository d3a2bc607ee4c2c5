using strange.extensions.signal.impl;


/// <summary>
/// Carries the animation to play and a bool that the view passes as true or false.
/// </summary>
public class HairSalonSwitchAnimationSignal : Signal<CCAnimationData,bool> { }

public class HairSalonPlayCompletePSSignal : Signal<HairsalonCategory>{ }

/// <summary>
/// A wash or style tool step is done.
/// </summary>
public class HairSalonToNextStepSignal : Signal<HairsalonCategory> { }

/// <summary>
/// The scissors cut a zone (1 to 4).
/// </summary>
public class HairSalonPutdownHairSignal : Signal<int> { }
