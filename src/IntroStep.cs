/// <summary>
/// The steps of the intro show.
/// </summary>
public enum IntroStep
{
	step1,
	step2,
	step3
}
