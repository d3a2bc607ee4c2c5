/*
 * Holds achievement progress as one state object: a gym completion counter plus one list of ids
 * for each achievement group. GetStateName gives its storage key, and Clone returns a copy with
 * new lists.
 */
using System.Collections.Generic;
using TabTale;

/// <summary>
/// Saved achievement counters: gym completions and the distinct ids counted per achievement,
/// stored under the state name "GameCenterState".
/// </summary>
public class GameCenterRecordData : IStateData
{
	public int completeGymTime;
	/// <summary>
	/// Each list starts empty. A List does not itself reject a repeated id, so keeping the ids
	/// distinct is left to whoever adds them.
	/// </summary>
	public List<string> fashionDesignerAchievementsList = new List<string>();
	public List<string> makeUpAchievementsList = new List<string>();
	public List<string> danceWithCrewsAchievementsList = new List<string>();
	public List<string> danceMovesAchievementsList = new List<string>();
	public List<string> leagueAchievementList = new List<string>();

	public string GetStateName()
	{
		return "GameCenterState";
	}

	public string ToLogString()
	{
		return "GameCenterState";
	}

	public IStateData Clone()
	{
		// Each list is rebuilt, so adding to the clone's lists leaves this object's lists
		// unchanged. The strings cannot be changed in place, so the two objects share no mutable
		// data.
		return new GameCenterRecordData
		{
			completeGymTime = completeGymTime,
			fashionDesignerAchievementsList = new List<string>(fashionDesignerAchievementsList),
			makeUpAchievementsList = new List<string>(makeUpAchievementsList),
			danceWithCrewsAchievementsList = new List<string>(danceWithCrewsAchievementsList),
			danceMovesAchievementsList = new List<string>(danceMovesAchievementsList),
			leagueAchievementList = new List<string>(leagueAchievementList)
		};
	}
}
