/*
 * Holds the per-session state of a dance battle: the picked song, the chosen team and opponent,
 * selected and random skills, effect lists, the stage-setup categories, the two scores and a win
 * flag. The constructor resolves GameGlobalData from the container first, because the stage
 * categories and the battle skills both read from it. It then builds the stage categories, the
 * empty skill selection, and the effect dictionaries with the stage lock array. Attribute scores
 * are not stored; each read of those properties draws a new random number.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Game 
{
	public class GameDanceData{
		/// <summary>
		/// Battle skill draws use half of this, so GetBattleSkillData returns 8 / 2 = 4 skills.
		/// </summary>
		private const int SkillCount = 8;
		public string BalletSkill_01 = string.Empty;

		/// <summary>
		/// Resolved once in the constructor and kept. It supplies both the per-role skill pools and
		/// the per-category stage item lists.
		/// </summary>
		private GameGlobalData gameGlobalData;
		public List<string> m_CurBattleDressData = null;	//解锁衣服显示
		public UnityEngine.Texture2D m_CurVideoImage = null;//当前视频界面的默认占位图
		 // 0--锁定，1--解锁
		public int[] m_CurDanceStageData;//初始化舞台需要显示的模型
		public int m_BattlerMusicIndex = 0;

		public TabTale.MusicSongInfo pickedSongInfo{ get; set;}

		public string currMusicModelName{ get; set;}

		/// <summary>
		///  以下属性都描述都为当前选中的属性
		/// </summary>

		/// <summary>
		/// The current battle team index 当前对战队伍
		/// index对应的名称表中名称是:DanceBattle_Team_1 ,
		/// mCurBattleTeam = index + 1; 
		/// </summary>
		public int m_CurBattleTeamIndex = -1;

		/// <summary>
		///  当前所要挑战的舞团
		/// </summary>
		public string m_CurBattleName = string.Empty;

		/// <summary>
		/// The m current battle skill data 获取 1-4 挑战者随机5的技能
		/// </summary>
		public List<GameSkillsData> m_CurBattleSkillData = new List<GameSkillsData>();

		/// <summary>
		/// The index --key：0表示PlayerController，1表示BattlerController
		/// </summary>
		public Dictionary<int, List<GameSceneEffectData>> m_CurPlayerEffectData = new Dictionary<int, List<GameSceneEffectData>>();
		/// <summary>
		/// Same shape as the player dictionary. InitSaveVideo gives both dictionaries keys 0 and 1,
		/// each with its own empty list.
		/// </summary>
		public Dictionary<int, List<GameSceneEffectData>> m_CurBattlerEffectData= new Dictionary<int, List<GameSceneEffectData>>();

		/// <summary>
		/// The order matters. gameGlobalData must be set before InitDanceStage, which reads item
		/// lists from it. InitSaveVideo must run exactly once, because it uses Dictionary.Add on
		/// fixed keys.
		/// </summary>
		public GameDanceData(){
			gameGlobalData = ZenmeNia.TallenorRoot.GetInstance<GameGlobalData>();
			InitDanceStage ();
			InitSkillsData ();
			InitSaveVideo ();
		}

		/// <summary>
		/// Static, so the value is shared by every GameDanceData instance and can be changed
		/// without an instance.
		/// </summary>
		public static float RankScoreHeight = 600;
		public static float HightScore = 300;

		/// <summary>
		/// Plain backing fields behind PlayerScore and BattlerScore. Nothing here derives them from
		/// the random attribute scores; they hold only what callers assign.
		/// </summary>
		private float m_PlayerScore;		//本人分数
		private float m_BattlerScore;	//友人分数
		/// <summary>
		/// Starts at 1, while m_BattlerMusicIndex starts at 0.
		/// </summary>
		public int DanceMusicIndex = 1; // 音乐索引

		public bool havePickedSong{ get; set;}
		/// <summary>
		/// A fresh list is created before each Add so that no two keys share one list; reusing one
		/// instance would make an effect added under one key appear under all four. Calling this a
		/// second time throws ArgumentException, since keys 0 and 1 already exist.
		/// </summary>
		private void InitSaveVideo(){
			List<GameSceneEffectData> data = new List<GameSceneEffectData>();
			m_CurPlayerEffectData.Add (0, data);
			data = new List<GameSceneEffectData>();
			m_CurPlayerEffectData.Add (1, data);
			data = new List<GameSceneEffectData>();
			m_CurBattlerEffectData.Add (0, data);
			data = new List<GameSceneEffectData>();
			m_CurBattlerEffectData.Add (1, data);
			m_CurDanceStageData = new int[]{0,0,0,0,1};
		}

		/// <summary>
		/// Draws SkillCount/2 skills at random from the role's pool in
		/// gameGlobalData.m_DanceSkills, with replacement, so the same skill can appear more than
		/// once. A role with no entry in the pool yields an empty list rather than null.
		/// </summary>
		public List<GameSkillsData> GetBattleSkillData(GameRoleID pRoleID){
			List<GameSkillsData> data = new List<GameSkillsData> ();
			if (gameGlobalData.m_DanceSkills.ContainsKey (pRoleID)) {
				// SkillCount/2 is integer division: 8 / 2 gives 4 passes, and the pool is looked
				// up again on each pass.
				for (int i = 0; i < SkillCount/2; i++) {
					List<GameSkillsData> roleSkillList = gameGlobalData.m_DanceSkills [pRoleID];
					// The integer overload of Random.Range excludes its upper bound, so for a pool
					// of 6 skills the index is 0 to 5.
					data.Add (roleSkillList [Random.Range (0, roleSkillList.Count)]);
				}
			}
			return data;
		}

		//		************************选择特效***********************************
		List<GameDanceEffectCategoryData> m_EffectCategoryList;	//将五大特效类别赋值给m_EffectCategoryList
		Dictionary<DanceEffectCategory, List<GameDanceEffectItemData>> m_EffectCategoryItemList; //区分五种类别特效详情
		/// <summary>
		/// Must run after InitEffectItemData. GetEffectItemList reads m_EffectCategoryItemList, and
		/// before that dictionary exists its ContainsKey call throws NullReferenceException rather
		/// than returning null.
		/// </summary>
		private void InitDanceEffectCategoryData(){
			m_EffectCategoryList = new List<GameDanceEffectCategoryData> ();
			GameDanceEffectCategoryData danceData = new GameDanceEffectCategoryData ();
			danceData.CategoryID = DanceEffectCategory.DanceEffect_Dance;
			danceData.m_IconNormalPath = "category/effect_dance";
			danceData.m_IconSelectedPath = "category/effect_dance_s";
			danceData.m_BGNormalPath = "Category/btn_normal";
			danceData.m_BGSelectPath = "Category/btn_focus";
			danceData.m_ItemPrefabsPath = "DanceStage/DanceStage_ItemPrefabs";
			danceData.m_DanceItems = GetEffectItemList(danceData.CategoryID);
			m_EffectCategoryList.Add (danceData);

			GameDanceEffectCategoryData danceData_1 = new GameDanceEffectCategoryData ();
			danceData_1.CategoryID = DanceEffectCategory.DanceEffect_Interactive;
			danceData_1.m_IconNormalPath = "category/effect_interactive";
			danceData_1.m_IconSelectedPath = "category/effect_interactive_s";
			danceData_1.m_BGNormalPath = "Category/btn_normal";
			danceData_1.m_BGSelectPath = "Category/btn_focus";
			danceData_1.m_ItemPrefabsPath = "DanceStage/DanceStage_ItemPrefabs";
			danceData_1.m_DanceItems = GetEffectItemList(danceData_1.CategoryID);
			m_EffectCategoryList.Add (danceData_1);

			GameDanceEffectCategoryData danceData_2 = new GameDanceEffectCategoryData ();
			danceData_2.CategoryID = DanceEffectCategory.DanceEffect_Light;
			danceData_2.m_IconNormalPath = "category/effect_light";
			danceData_2.m_IconSelectedPath = "category/effect_light_s";
			danceData_2.m_BGNormalPath = "Category/btn_normal";
			danceData_2.m_BGSelectPath = "Category/btn_focus";
			danceData_2.m_ItemPrefabsPath = "DanceStage/DanceStage_ItemPrefabs";
			danceData_2.m_DanceItems = GetEffectItemList(danceData_2.CategoryID);
			m_EffectCategoryList.Add (danceData_2);

			GameDanceEffectCategoryData danceData_3 = new GameDanceEffectCategoryData ();
			danceData_3.CategoryID = DanceEffectCategory.DanceEffect_Stage;
			danceData_3.m_IconNormalPath = "category/effect_stage";
			danceData_3.m_IconSelectedPath = "category/effect_stage_s";
			danceData_3.m_BGNormalPath = "Category/btn_normal";
			danceData_3.m_BGSelectPath = "Category/btn_focus";
			danceData_3.m_ItemPrefabsPath = "DanceStage/DanceStage_ItemPrefabs";
			danceData_3.m_DanceItems = GetEffectItemList(danceData_3.CategoryID);
			m_EffectCategoryList.Add (danceData_3);
		}

		/// <summary>
		/// Returns the stored list for the category itself, not a copy, or null for a category with
		/// no entry, so callers must handle null.
		/// </summary>
		private List<GameDanceEffectItemData> GetEffectItemList(DanceEffectCategory category){
			if (m_EffectCategoryItemList.ContainsKey (category)) {
				return m_EffectCategoryItemList [category];
			}
			return null;
		}

		/// <summary>
		/// Fills four categories with four items each, with m_Index 0 to 3 and m_Select true on
		/// every item. The data variable is given a new object before each item, so the sixteen
		/// items are distinct instances. Like InitSaveVideo, it uses Dictionary.Add and throws if
		/// run twice.
		/// </summary>
		private void InitEffectItemData(){
			m_EffectCategoryItemList = new Dictionary<DanceEffectCategory, List<GameDanceEffectItemData>> ();
			List<GameDanceEffectItemData> item_Dance = new List<GameDanceEffectItemData> ();
			GameDanceEffectItemData data = new GameDanceEffectItemData ();
			data.m_Index = 0;
			data.CategoryID = DanceEffectCategory.DanceEffect_Dance;
			data.m_IconPath = "item/effect_dance_01";
			data.m_TargetObjPath = "dance_decoration_01";
			data.m_Select = true;
			item_Dance.Add (data);
			data = new GameDanceEffectItemData ();
			data.m_Index = 1;
			data.CategoryID = DanceEffectCategory.DanceEffect_Dance;
			data.m_IconPath = "item/dance_01_ornament";
			data.m_TargetObjPath = "dance_decoration_01";
			data.m_Select = true;
			item_Dance.Add (data);
			data = new GameDanceEffectItemData ();
			data.m_Index = 2;
			data.CategoryID = DanceEffectCategory.DanceEffect_Dance;
			data.m_IconPath = "item/dance_01_ornament";
			data.m_TargetObjPath = "dance_decoration_01";
			data.m_Select = true;
			item_Dance.Add (data);
			data = new GameDanceEffectItemData ();
			data.m_Index = 3;
			data.CategoryID = DanceEffectCategory.DanceEffect_Dance;
			data.m_IconPath = "item/dance_01_ornament";
			data.m_TargetObjPath = "dance_decoration_01";
			data.m_Select = true;
			item_Dance.Add (data);
			m_EffectCategoryItemList.Add (DanceEffectCategory.DanceEffect_Dance, item_Dance);

			List<GameDanceEffectItemData> item_Interactive = new List<GameDanceEffectItemData> ();
			data = new GameDanceEffectItemData ();
			data.m_Index = 0;
			data.CategoryID = DanceEffectCategory.DanceEffect_Interactive;
			data.m_IconPath = "item/dance_01_ornament";
			data.m_TargetObjPath = "dance_decoration_01";
			data.m_Select = true;
			item_Interactive.Add (data);
			data = new GameDanceEffectItemData ();
			data.m_Index = 1;
			data.CategoryID = DanceEffectCategory.DanceEffect_Interactive;
			data.m_IconPath = "item/dance_01_ornament";
			data.m_TargetObjPath = "dance_decoration_01";
			data.m_Select = true;
			item_Interactive.Add (data);
			data = new GameDanceEffectItemData ();
			data.m_Index = 2;
			data.CategoryID = DanceEffectCategory.DanceEffect_Interactive;
			data.m_IconPath = "item/dance_01_ornament";
			data.m_TargetObjPath = "dance_decoration_01";
			data.m_Select = true;
			item_Interactive.Add (data);
			data = new GameDanceEffectItemData ();
			data.m_Index = 3;
			data.CategoryID = DanceEffectCategory.DanceEffect_Interactive;
			data.m_IconPath = "item/dance_01_ornament";
			data.m_TargetObjPath = "dance_decoration_01";
			data.m_Select = true;
			item_Interactive.Add (data);
			m_EffectCategoryItemList.Add (DanceEffectCategory.DanceEffect_Interactive, item_Interactive);

			List<GameDanceEffectItemData> item_Light = new List<GameDanceEffectItemData> ();
			data = new GameDanceEffectItemData ();
			data.m_Index = 0;
			data.CategoryID = DanceEffectCategory.DanceEffect_Light;
			data.m_IconPath = "item/dance_01_ornament";
			data.m_TargetObjPath = "dance_decoration_01";
			data.m_Select = true;
			item_Light.Add (data);
			data = new GameDanceEffectItemData ();
			data.m_Index = 1;
			data.CategoryID = DanceEffectCategory.DanceEffect_Light;
			data.m_IconPath = "item/dance_01_ornament";
			data.m_TargetObjPath = "dance_decoration_01";
			data.m_Select = true;
			item_Light.Add (data);
			data = new GameDanceEffectItemData ();
			data.m_Index = 2;
			data.CategoryID = DanceEffectCategory.DanceEffect_Light;
			data.m_IconPath = "item/dance_01_ornament";
			data.m_TargetObjPath = "dance_decoration_01";
			data.m_Select = true;
			item_Light.Add (data);
			data = new GameDanceEffectItemData ();
			data.m_Index = 3;
			data.CategoryID = DanceEffectCategory.DanceEffect_Light;
			data.m_IconPath = "item/dance_01_ornament";
			data.m_TargetObjPath = "dance_decoration_01";
			data.m_Select = true;
			item_Light.Add (data);
			m_EffectCategoryItemList.Add (DanceEffectCategory.DanceEffect_Light, item_Light);


			List<GameDanceEffectItemData> item_Stage = new List<GameDanceEffectItemData> ();
			data = new GameDanceEffectItemData ();
			data.m_Index = 0;
			data.CategoryID = DanceEffectCategory.DanceEffect_Stage;
			data.m_IconPath = "item/dance_01_ornament";
			data.m_TargetObjPath = "dance_decoration_01";
			data.m_Select = true;
			item_Stage.Add (data);
			data = new GameDanceEffectItemData ();
			data.m_Index = 1;
			data.CategoryID = DanceEffectCategory.DanceEffect_Stage;
			data.m_IconPath = "item/dance_01_ornament";
			data.m_TargetObjPath = "dance_decoration_01";
			data.m_Select = true;
			item_Stage.Add (data);
			data = new GameDanceEffectItemData ();
			data.m_Index = 2;
			data.CategoryID = DanceEffectCategory.DanceEffect_Stage;
			data.m_IconPath = "item/dance_01_ornament";
			data.m_TargetObjPath = "dance_decoration_01";
			data.m_Select = true;
			item_Stage.Add (data);
			data = new GameDanceEffectItemData ();
			data.m_Index = 3;
			data.CategoryID = DanceEffectCategory.DanceEffect_Stage;
			data.m_IconPath = "item/dance_01_ornament";
			data.m_TargetObjPath = "dance_decoration_01";
			data.m_Select = true;
			item_Stage.Add (data);
			m_EffectCategoryItemList.Add (DanceEffectCategory.DanceEffect_Stage, item_Stage);
		}

		//		************************选择技能***********************************
		public List<GameSkillsData> SelectSkills{
			// Returns the live list itself, so callers that modify it change what the stage info
			// view shows.
			get{ return m_SelectSkills;}
		}
		List<GameSkillsData> m_SelectSkills;	//用以显示在舞台信息界面
		/// <summary>
		/// Appends without checking for duplicates or a count limit. It depends on InitSkillsData
		/// having created the list, which the constructor does.
		/// </summary>
		public void AddSelectSkill(GameSkillsData skillData){
			m_SelectSkills.Add (skillData);
		}
		//		************************数据层赋值***********************************
		private void InitSkillsData(){
			m_SelectSkills = new List<GameSkillsData> ();
		}

		//		*********************当前选中的舞台布置***********************************
		List<GameDanceStageCategoryData> m_StageCategoryList;//布局舞台五大类
		Dictionary<DanceStageCategory, List<GameDanceStageItemData>> m_StageCategoryItemList;
		public List<GameDanceStageCategoryData> StageCategoryList{
			get{return m_StageCategoryList;}
		}
		/// <summary>
		/// Called from the constructor after gameGlobalData is set, which the category build
		/// depends on.
		/// </summary>
		private void InitDanceStage(){
			InitStageCategoryData ();
		}

		/// <summary>
		/// Builds five stage categories in a fixed order: background, floor, audio, lights, musics.
		/// Each gets icon and button paths, a grid layout from GetGridInfo, and its item list from
		/// gameGlobalData. The first four also get a camera position and rotation.
		/// </summary>
		private void InitStageCategoryData(){
			m_StageCategoryList = new List<GameDanceStageCategoryData> ();
			GameDanceStageCategoryData stageData = new GameDanceStageCategoryData ();
			stageData.CategoryID = DanceStageCategory.DanceStage_BG;
			stageData.m_IconNormalPath = "category/stage_setting_bg";
			stageData.m_IconSelectedPath = "category/stage_setting_bg_s";
			stageData.m_BGNormalPath = "Category/btn_normal";
			stageData.m_BGSelectPath = "Category/btn_focus";
			stageData.m_ItemPrefabsPath = "DanceStage/DanceStage_ItemPrefabs";
			stageData.m_ItemGridInfo = GetGridInfo (stageData.CategoryID);
			stageData.m_DanceItems = gameGlobalData.GetItemList (stageData.CategoryID);
			stageData.m_CameraPos = new Vector3 (-1.13f, 2.25f, 7.16f);
			stageData.m_CameraEulerAngles = new Vector3 (2.670f, -180f, 0);
			m_StageCategoryList.Add (stageData);

			GameDanceStageCategoryData stageData_1 = new GameDanceStageCategoryData ();
			stageData_1.CategoryID = DanceStageCategory.DanceStage_Floor;
			stageData_1.m_IconNormalPath = "category/stage_setting_floor";
			stageData_1.m_IconSelectedPath = "category/stage_setting_floor_s";
			stageData_1.m_BGNormalPath = "Category/btn_normal";
			stageData_1.m_BGSelectPath = "Category/btn_focus";
			stageData_1.m_ItemPrefabsPath = "DanceStage/DanceStage_ItemPrefabs";
			stageData_1.m_ItemGridInfo = GetGridInfo (stageData_1.CategoryID);
			stageData_1.m_DanceItems = gameGlobalData.GetItemList (stageData_1.CategoryID);
			stageData_1.m_CameraPos = new Vector3 (-0.26f, 3.86f, 7.38f);
			// All four camera setups share a y rotation of -180 and differ in position and x tilt.
			// The floor's 27.47 degrees is the steepest, against 2.67 for the background.
			stageData_1.m_CameraEulerAngles = new Vector3 (27.47f, -180f, 0);
			m_StageCategoryList.Add (stageData_1);

			GameDanceStageCategoryData stageData_2 = new GameDanceStageCategoryData ();
			stageData_2.CategoryID = DanceStageCategory.DanceStage_Audio;
			stageData_2.m_IconNormalPath = "category/stage_setting_audio";
			stageData_2.m_IconSelectedPath = "category/stage_setting_audio_s";
			stageData_2.m_BGNormalPath = "Category/btn_normal";
			stageData_2.m_BGSelectPath = "Category/btn_focus";
			stageData_2.m_ItemPrefabsPath = "DanceStage/DanceStage_ItemPrefabs";
			stageData_2.m_ItemGridInfo = GetGridInfo (stageData_2.CategoryID);
			stageData_2.m_DanceItems = gameGlobalData.GetItemList (stageData_2.CategoryID);
			stageData_2.m_CameraPos = new Vector3 (-1.308f, 3.34f, 9.379f);
			stageData_2.m_CameraEulerAngles = new Vector3(9.36f, -180f, 0);
			m_StageCategoryList.Add (stageData_2);

			GameDanceStageCategoryData stageData_3 = new GameDanceStageCategoryData ();
			stageData_3.CategoryID = DanceStageCategory.DanceStage_Lights;
			stageData_3.m_IconNormalPath = "category/stage_setting_lights";
			stageData_3.m_IconSelectedPath = "category/stage_setting_lights_s";
			stageData_3.m_BGNormalPath = "Category/btn_normal";
			stageData_3.m_BGSelectPath = "Category/btn_focus";
			stageData_3.m_ItemPrefabsPath = "DanceStage/DanceStage_ItemPrefabs";
			stageData_3.m_ItemGridInfo = GetGridInfo (stageData_3.CategoryID);
			stageData_3.m_DanceItems = gameGlobalData.GetItemList (stageData_3.CategoryID);
			stageData_3.m_CameraPos = new Vector3 (-0.764f, 2.85f, 9.337f);
			stageData_3.m_CameraEulerAngles = new Vector3(4f, -180f, 0);
			m_StageCategoryList.Add (stageData_3);

			GameDanceStageCategoryData stageData_4 = new GameDanceStageCategoryData ();
			stageData_4.CategoryID = DanceStageCategory.DanceStage_Musics;
			stageData_4.m_IconNormalPath = "category/stage_setting_musics";
			stageData_4.m_IconSelectedPath = "category/stage_setting_musics_s";
			stageData_4.m_BGNormalPath = "Category/btn_normal";
			stageData_4.m_BGSelectPath = "Category/btn_focus";
			stageData_4.m_ItemPrefabsPath = "DanceStage/DanceStage_ItemPrefabs";
			stageData_4.m_ItemGridInfo = GetGridInfo (stageData_4.CategoryID);
			stageData_4.m_DanceItems = gameGlobalData.GetItemList (stageData_4.CategoryID);
			// The musics category sets no camera position or angles, so those fields keep whatever
			// default the data class gives them.
			m_StageCategoryList.Add (stageData_4);
		}

		/// <summary>
		/// Returns a new GridInfo on every call, with the same layout for every category: no
		/// padding, 140 by 106 cells, 10 units of vertical spacing and none horizontal. It is
		/// protected virtual and called from the base constructor through InitStageCategoryData. An
		/// override therefore runs before the subclass's own constructor body.
		/// </summary>
		protected virtual GridInfo GetGridInfo(DanceStageCategory categoryID){
			GridInfo gridInfo;
			gridInfo = new GridInfo ();
			gridInfo.padding = new RectOffset (0, 0, 0, 0);
			gridInfo.cellSize = new Vector2 (140, 106);
			gridInfo.spacing = new Vector2 (0, 10f);
			return gridInfo;
		}

		//		************************戏分约束***********************************

		public float PlayerScore{ get { return m_PlayerScore;}set{ m_PlayerScore = value;}}
		public float BattlerScore{ get{ return m_BattlerScore;}set{m_BattlerScore = value;} }
		/// <summary>
		/// False until a caller sets IsWin; nothing in this class sets it.
		/// </summary>
		private bool m_IsWin = false;//是否挑战胜利
		public bool IsWin { get { return m_IsWin; } set { m_IsWin = value; } }
		//约束条件——玩家属性分值
		public float PlayerStyleScore{ get { return UnityEngine.Random.Range (30, 101); } }
		/// <summary>
		/// These attribute properties, starting with the style score above, draw a new value on
		/// every read. The int overload Random.Range(30, 101) gives a whole number from 30 to 100
		/// inclusive, converted to float. Reading PlayerStyleScore twice can return 45 and then 88,
		/// so a caller needing one stable value must store it.
		/// </summary>
		public float PlayerFitnessScore{ get { return UnityEngine.Random.Range (30, 101); } }
		public float PlayerDanceScore{ get { return UnityEngine.Random.Range (30, 101); } }
		//约束条件——约战友人属性分值
		public float BattlerStyleScore{ get { return UnityEngine.Random.Range (30, 101); } }
		/// <summary>
		/// Battler attributes use the same 30 to 100 draw as the player's, independent of any
		/// battler data held here.
		/// </summary>
		public float BattlerFitnessScore{ get { return UnityEngine.Random.Range (30, 101); } }
		public float BattlerDanceScore{ get { return UnityEngine.Random.Range (30, 101); } }
	}

}
