/*
 * Keeps hair salon state in a lazily created singleton: animation descriptors, the shampoo count,
 * an oil object, step lists and the current hair colour. Helpers map a one-based colour index to a
 * Color and tint a procedural hair material. Init must run before AddFinishedCategory, because it
 * creates completeStepList.
 */
using System;
using System.Collections.Generic;
using ZenmeNia;
using UnityEngine;

public class HairSalonData
{
	private static HairSalonData _this = null;
	/// <summary>
	/// Created on first access and kept for the rest of the process, so its fields survive scene
	/// changes.
	/// </summary>
	public static HairSalonData Instance
	{
		get
		{
			if (_this == null)
			{
				_this = new HairSalonData();
			}
			return _this;
		}
	}

	/// <summary>
	/// Each entry pairs a clip name with a voice path or an empty string and a wrap mode;
	/// salon_standby_02 and salon_standby_01 each appear twice, once looping and once playing a
	/// single time.
	/// </summary>
	public CCAnimationData CA_Salon_Smile = new CCAnimationData("salon_smile", string.Empty, WrapMode.Once);
	public CCAnimationData CA_Salon_Look = new CCAnimationData("salon_mirror_01", "voice/player@salon_mirror_01", WrapMode.Once);
	public CCAnimationData CA_Salon_Standby = new CCAnimationData("salon_standby_02", "voice/player@salon_standby_02", WrapMode.Once);
	public CCAnimationData CA_Salon_Standby_loop = new CCAnimationData("salon_standby_02", string.Empty, WrapMode.Loop);
	public CCAnimationData CA_Salon_Win =new CCAnimationData("salon_win", "voice/player@salon_win", WrapMode.Once);
	public CCAnimationData CA_Salon_Zhaojingzi = new CCAnimationData("salon_mirror_02", "voice/player@salon_mirror_02",WrapMode.Once);
	public CCAnimationData CA_Salon_Zhayanjing = new CCAnimationData("salon_standby_01", string.Empty, WrapMode.Loop);
	public CCAnimationData CA_Salon_Zhayanjing_noloop = new CCAnimationData("salon_standby_01", string.Empty, WrapMode.Once);

	public int shampooCount = 0;
	public GameObject oil;
	public Color currentHairColor;
	public List<HairsalonCategory> finishStepList;
	
	public List<HairsalonCategory> completeStepList;

	/// <summary>
	/// 染发颜色从左到右
	/// </summary>
	/// <returns>The change color by index.</returns>
	/// <param name="index">Index.</param>
	public Color GetChangeColorByIndex(int index){
		// The index is one-based over these 21 entries: 1 picks the first and 21 the last; 0 or
		// above 21 goes out of range.
		string[] colorStrs = new string[]{"FFFFFFFF","222032FF","FFC46CFF","FDC718FF","FF930BFF","AE5600FF","EE4F2BFF",
										"723224FF","90583AFF","C6474AFF","C32715FF","F03434FF","F03486FF","F74EF9FF",
										"9912E1FF","672DE2FF","2972EAFF","26BEF0FF","36EEC8FF","45D746FF","9FD745FF"};
		Color color = Color.white;
		ColorUtility.TryParseHtmlString ("#" + colorStrs [index - 1], out color);
		return color;
	}
	
	public int GetHairTypeItemCounts(HairsalonCategory type)
	{
		switch(type)
		{
			case HairsalonCategory.HairDress:
				// Fixed counts for two categories; every other category reports 0.
				return 8;
			case HairsalonCategory.HairColor:
				return 19;
			default:
				return 0;
		}
	}

	public void ChangeHairColor(GameObject pObj, Color pColor){
		// Only the first SkinnedMeshRenderer under pObj is tinted, and reading .material gives
		// that renderer its own material instance.
		Material hairMat = pObj.GetComponentInChildren<SkinnedMeshRenderer> ().material;
		
		ProceduralMaterial mat = hairMat as ProceduralMaterial;
		mat.SetProceduralColor("Output_Color", pColor);
		mat.RebuildTextures(); 
	}

	public static Color GetRandomHairColor(){
		// The int overload excludes the upper bound, so this yields 1–21, covering every colour
		// entry.
		int index =  UnityEngine.Random.Range (1, 22);
		return Instance.GetChangeColorByIndex (index);
    }

    public void Init()
    {
        // The list is replaced, not cleared, and finishStepList is left as it is.
        completeStepList = new List<HairsalonCategory>();
        shampooCount = 0;
    }

    public void AddFinishedCategory(HairsalonCategory category)
    {
        // Duplicates are ignored, so each category counts once per visit.
        if(!completeStepList.Contains(category))
        {
            completeStepList.Add(category);
        }
    }
}
