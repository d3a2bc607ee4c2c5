/*
 * Maps a scene ID to the scene name used in analytics events, such as the completion event
 * FinishStarManeger logs. Static fields hold the current scene entry info. Dance picks its name by
 * role and Map by the activity flag, and any unlisted scene returns an empty string.
 */
using TabTale;

namespace Game
{
	public class GameFlurry
	{
		private static GameFlurry _this;

		/// <summary>
		/// Creates the single instance on first access.
		/// </summary>
		private static GameFlurry Instance {
			get {
				if (_this == null) {
					_this = new GameFlurry();
				}
				return _this;
			}
		}

		public static SceneEntryFrom m_CurSceneEntryFrom = SceneEntryFrom.From_Other;
		public static SceneProgressType m_CurProgressType = SceneProgressType.Progress_2;
		public static SceneEntryFrom m_SpecialSceneEntryFrom = SceneEntryFrom.None;
		public static string m_CurSceneLockStatus;

		/// <summary>
		/// Any role other than Ballet gets the hip hop dance name; pIsActivityScene only affects
		/// Map.
		/// </summary>
		public static string GetSceneFlurryName(TallenorSceneID sceneID, GameRoleID roleID, bool pIsActivityScene = false){
			string sceneName = string.Empty;
			switch (sceneID) {
			case TallenorSceneID.Clinic:
				sceneName = "Doctor";
				break;
			case TallenorSceneID.CoverPage:
				sceneName = "Cover Page";
				break;
			case TallenorSceneID.Dance:
				if (roleID == GameRoleID.Ballet) {
					sceneName = "Main Dance Battle Ballerina";
				} else {
					sceneName = "Main Dance Battle Hip Hop";
				}
				break;
			case TallenorSceneID.DressupBallet:
				sceneName = "DressUp Ballerina";
				break;
			case TallenorSceneID.DressupHiphop:
				sceneName = "DressUp Hip Hop";
				break;
			case TallenorSceneID.GYM:
				sceneName = "Gym";
				break;
			case TallenorSceneID.Hairsalon:
				sceneName = "Hair salon";
				break;
			case TallenorSceneID.Home:
				sceneName = "Customization";
				break;
			case TallenorSceneID.Makeup:
				sceneName = "MU";
				break;
			case TallenorSceneID.Map:
				if (pIsActivityScene) {
					sceneName = "Activity Selection";
				} else {
					sceneName = "Map";
				}
				break;
			case TallenorSceneID.Photo:
				sceneName = "Photobooth";
				break;
			case TallenorSceneID.Spa:
				sceneName = "Spa";
				break;
			}
			return sceneName;
		}
	}
}
