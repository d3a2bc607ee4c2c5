namespace Game
{
    /// <summary>
    /// One dance step: a clip for each of the three girl slots and the three boy slots of a team.
    /// Public fields only, as LitJson rebuilds it inside saved videos.
    /// </summary>
    public class GameDanceAniData
    {
        public GameAnimationDataModel[] m_GirlsPlayerAnis;
        public GameAnimationDataModel[] m_BoyPlayerAnis;

        public GameDanceAniData()
        {
        }

        /// <summary>
        /// Every slot dances the same clip.
        /// </summary>
        public GameDanceAniData(GameAnimationDataModel all)
            : this(all, all)
        {
        }

        public GameDanceAniData(GameAnimationDataModel girl, GameAnimationDataModel boy)
            : this(girl, girl, girl, boy, boy, boy)
        {
        }

        public GameDanceAniData(GameAnimationDataModel girl0, GameAnimationDataModel girl1, GameAnimationDataModel girl2,
            GameAnimationDataModel boy0, GameAnimationDataModel boy1, GameAnimationDataModel boy2)
        {
            m_GirlsPlayerAnis = new GameAnimationDataModel[] { girl0, girl1, girl2 };
            m_BoyPlayerAnis = new GameAnimationDataModel[] { boy0, boy1, boy2 };
        }
    }
}
