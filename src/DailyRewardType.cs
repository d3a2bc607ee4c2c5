/// <summary>
/// What a daily reward gives.
/// </summary>
public enum DailyRewardType
{
}
