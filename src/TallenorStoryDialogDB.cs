/*
 * Builds dialog configurations for story scenes. Four position presets set the prefab, anchor and
 * text offsets, and per-speaker helpers add a head image and name on top of them. RoleData picks
 * the left preset for Left and the right preset for any other type, so the speaker helpers only
 * produce left or right layouts. Fields a preset leaves alone keep the data model's defaults.
 */
using UnityEngine;
using ZenmeNia;

public static class TallenorStoryDialogDB
{
	public static TallenorStoryDialogDataModel GeneralLeft(string pHeadPath, string[] pTexts)
	{
        // Left dialogs do not close by themselves, since autoClose keeps its false default.
        return new TallenorStoryDialogDataModel()
		{
			headIconPath = pHeadPath,
			contentTexts = pTexts,
			ItemPerfabPath = "StoryDialogLeft",
			itemRootPosition = new Vector2(-410, 140) ,
			TextRootPosition = new Vector2(150, 50) 
		};
	}

	public static TallenorStoryDialogDataModel GeneralRight(string pHeadPath, string[] pTexts)
	{
        // Right dialogs close after 5 seconds and show the tip after 2.
        return new TallenorStoryDialogDataModel()
		{
			headIconPath = pHeadPath,
			contentTexts = pTexts,
			ItemPerfabPath = "StoryDialogRight",
			itemRootPosition = new Vector2(356, 208),
			TextRootPosition = new Vector2(-61, -33),
			autoClose = true ,
			autoCloseTime = 5 , 	
			tipEnable = true,
			tipDelayTime = 2 
		};
	}

	public static TallenorStoryDialogDataModel GeneralTop(string pHeadPath, string[] pTexts)
	{
        return new TallenorStoryDialogDataModel()
		{
			headIconPath = pHeadPath,
			contentTexts = pTexts,
			ItemPerfabPath = "StoryDialogTop",
			itemRootPosition = new Vector3(-21, 509, 0) ,
			autoClose = true ,
			autoCloseTime = 5 , 	
			tipEnable = true,
			tipDelayTime = 2
		};
	}

	public static TallenorStoryDialogDataModel GeneralBottom(string pHeadPath, string[] pTexts)
	{
        // Bottom relies on the prefab's own layout, with both positions left at zero.
        return new TallenorStoryDialogDataModel()
		{
			headIconPath = pHeadPath,
			contentTexts = pTexts,
			ItemPerfabPath = "StoryDialogBottom"
		};
	}

	static TallenorStoryDialogDataModel RoleData(string pHeadName , StoryPerfabType pType , string[] pTexts)
	{

		TallenorStoryDialogDataModel _data ;

		if (pType == StoryPerfabType.Left)
		{
			 _data = GeneralLeft(pHeadName, pTexts);
		}
		else
		{
			_data = GeneralRight(pHeadName , pTexts);
		}

		return _data;
	}

	public static TallenorStoryDialogDataModel CaptainData(StoryPerfabType pType , string[] pTexts)
	{
		TallenorStoryDialogDataModel _data = RoleData("StoryCaptain" ,pType , pTexts );
		_data.name = "Kim";
		return _data ;
	}

	public static TallenorStoryDialogDataModel MeanData(StoryPerfabType pType , string[] pTexts)
	{
		TallenorStoryDialogDataModel _data = RoleData("StoryMean" , pType , pTexts );

		// This speaker's text uses its own offsets; a type other than Left or Right keeps the
		// right preset's offset.
		if (pType == StoryPerfabType.Left)
		{
			_data.TextRootPosition = new Vector2(-65 , 10);
		}
		else if (pType == StoryPerfabType.Right)
		{
			_data.TextRootPosition = new Vector2(-75 ,35);
		}

		_data.name = "Harper";
		return _data ;
	}

	public static TallenorStoryDialogDataModel JudgeData(StoryPerfabType pType , string[] pTexts)
	{
		TallenorStoryDialogDataModel _data = RoleData("StoryJudge" ,pType , pTexts );

		_data.name = "Judge";
		return _data;
	}

	public static TallenorStoryDialogDataModel IntroDJData(StoryPerfabType pType , string[] pTexts)
	{
		// The presenter starts from a blank model rather than a preset, so no head image is set;
		// both layouts close after 5 seconds and show the tip after 2.
		TallenorStoryDialogDataModel _data = new TallenorStoryDialogDataModel();

		if (pType == StoryPerfabType.Left)
		{
			_data.ItemPerfabPath = "StoryDialogDJLeft";
			_data.itemRootPosition = new Vector3(89 , 573 , 0);
		}
		else
		{
			_data.ItemPerfabPath = "StoryDialogDJRight";
			_data.itemRootPosition = new Vector3(-28 , 553 , 0);
		}

		_data.tipEnable = true;
		_data.tipDelayTime = 2;
		_data.hasMask = true;
		_data.backEvent = true;
		_data.autoClose = true;
		_data.autoCloseTime = 5;
		_data.contentTexts = pTexts;
		_data.name = "Presenter";

		return _data;
	}



    public static TallenorStoryDialogDataModel BasketballCaptainData(StoryPerfabType pType, string[] pTexts)
    {
        TallenorStoryDialogDataModel _data = RoleData("StoryBasketball", pType, pTexts);
        _data.name = "Liam";
        return _data;
    }

	public static TallenorStoryDialogDataModel CharacterData(StoryPerfabType pType ,string[] pTexts)
	{
		TallenorStoryDialogDataModel _data = RoleData("StoryCharacter" , pType , pTexts);

		return _data;
	}


	public static TallenorStoryDialogDataModel KissData(string[] pTexts)
	{
		// Built from the top preset, keeping its auto-close and tip timing, then moved and given a
		// text offset.
		TallenorStoryDialogDataModel _data = GeneralTop("StoryKIss" , pTexts);
		_data.itemRootPosition = new Vector2(-340 , 150);
		_data.TextRootPosition = new Vector2(60 , 50);
		return _data;
	}
}


public class TallenorStoryDialogDataModel
{
	public string ItemPerfabPath;
	/// <summary>
	/// Vector2 values assigned to these convert to Vector3 with z set to 0.
	/// </summary>
	public Vector3 itemRootPosition  = Vector3.zero;
	public Vector3 TextRootPosition = Vector3.zero;

	/// <summary>
	/// Defaults to one empty line, so a dialog given no texts still has one entry.
	/// </summary>
	public string[] contentTexts = new string[]{string.Empty};
	public string headIconPath = string.Empty;

	public bool tipEnable;
	/// <summary>
	/// Used when a preset leaves it unset: the tip appears after 4 seconds, and autoCloseTime below
	/// defaults to 8.
	/// </summary>
	public float tipDelayTime = 4;

	public bool buttonEnable;
	public bool autoClose;
	public float autoCloseTime = 8;

	public bool canClickMaskClose = true;

	public bool hasMask = true;

	public string name = string.Empty;

    public bool backEvent = true;
}
