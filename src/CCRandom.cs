/// <summary>
/// Random draws the game uses: a coin toss and an integer range (upper bound excluded).
/// </summary>
public static class CCRandom
{
	public static bool Bool
	{
		get { return UnityEngine.Random.Range(0, 2) == 0; }
	}

	public static int Range(int min, int max)
	{
		return UnityEngine.Random.Range(min, max);
	}
}
