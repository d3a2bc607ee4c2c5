/*
 * Holds shared game settings, mainly named face animation entries. Each entry gives a clip name, a
 * second string and a wrap mode, with Once and Loop variants of the same clip where both are
 * needed. A lazily created static instance is available alongside the injected one.
 */
using TabTale;
using Game;
using UnityEngine;

namespace Game
{
    public class GameData
    {
        public CCAnimationData CA_Makeup_face_closeeyes = new CCAnimationData("face_closeeye",string.Empty, WrapMode.Once);
        public CCAnimationData CA_Makeup_face_openeyes = new CCAnimationData("face_openeye",string.Empty, WrapMode.Once);
        public CCAnimationData CA_Makeup_face_pain = new CCAnimationData("face_pain","FG2.11",WrapMode.Once);
        public CCAnimationData CA_Makeup_face_standby = new CCAnimationData("face_standby",string.Empty, WrapMode.Once);
        /// <summary>
        /// Uses the same clip as the entry above but with Loop instead of Once.
        /// </summary>
        public CCAnimationData CA_Makeup_face_standby_loop = new CCAnimationData("face_standby",string.Empty, WrapMode.Loop);
        public CCAnimationData CA_Makeup_face_stay = new CCAnimationData("face_stay",string.Empty, WrapMode.Loop);

        public CCAnimationData CA_Face_Still = new CCAnimationData("face_still", string.Empty, WrapMode.Loop);

		public CCAnimationData CA_Spa_Standby = new CCAnimationData("face_standby", string.Empty, WrapMode.Once);
		public CCAnimationData CA_Spa_CloseEyes = new CCAnimationData("face_closeeye",string.Empty, WrapMode.Once);
        public CCAnimationData CA_Spa_Openeyes = new CCAnimationData("face_openeye",string.Empty, WrapMode.Once);
        public CCAnimationData CA_Spa_Standby_Loop = new CCAnimationData("face_standby",string.Empty, WrapMode.Loop);

        public CCAnimationData CA_Face_Pain = new CCAnimationData("face_pain",  "voice/pain", WrapMode.Once);
        public CCAnimationData CA_Face_Perfume = new CCAnimationData("face_perfume", "voice/perfume", WrapMode.Once);

        private static GameData _this;

        /// <summary>
        /// Creates the object on first access and returns the same one afterwards.
        /// </summary>
        public static GameData Instance
        {
            get
            {
                if (_this == null)
                {
                    _this = new GameData();
                }
                return _this;
            }
        }

        public void Init()
        {
        }

        public bool AppIsNewInstalled{ get; set;}

        /// <summary>
        /// An object created through Instance gets this model only if something injects into it
        /// afterwards.
        /// </summary>
        [Inject]
        public GameRecordStateModel recordStateModel { get; set; }
    	/// <summary>
    	/// A static field, so one value is shared by every GameData object. It starts as true.
    	/// </summary>
    	public static bool TestMode = true;
    }

}
