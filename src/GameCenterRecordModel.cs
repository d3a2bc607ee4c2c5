/*
 * Wraps the persisted GameCenterRecordData, and every setter writes its field and calls Save at
 * once. The list getters return the stored list itself, so adding items to it changes the data
 * without calling Save; assign the property to persist the change.
 */
using System.Collections.Generic;
using TabTale;

public class GameCenterRecordModel : StateModel<GameCenterRecordData>
{
	public GameCenterRecordModel ()
	{
	}
	
	/// <summary>
	/// Every assignment calls Save, even when the value is unchanged.
	/// </summary>
	public int CompleteGymTime
	{
		get{
			return this._data.completeGymTime;
		}
		
		set{
			this._data.completeGymTime = value;
			Save();
		}
	}
	
	public List<string> FashionDesignerAchievementsList
	{
		get{
			return this._data.fashionDesignerAchievementsList;
		}
		
		set{
			this._data.fashionDesignerAchievementsList = value;
			Save();
		}
	}

	public List<string> MakeUpAchievementsList
	{
		get{
			return this._data.makeUpAchievementsList;
		}
		
		set{
			this._data.makeUpAchievementsList = value;
			Save();
		}
	}
	
	public List<string> DanceWithCrewsAchievementsList
	{
		get{
			return this._data.danceWithCrewsAchievementsList;
		}
		
		set{
			this._data.danceWithCrewsAchievementsList = value;
			Save();
		}
	}
	
	public List<string> DanceMovesAchievementsList
	{
		get{
			return this._data.danceMovesAchievementsList;
		}
		
		set{
			this._data.danceMovesAchievementsList = value;
			Save();
		}
	}
	
	public List<string> LeagueAchievementList
	{
		get{
			return this._data.leagueAchievementList;
		}
		set{
			this._data.leagueAchievementList = value;
			Save();
		}
		
	}
}
