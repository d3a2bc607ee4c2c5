/*
 * Scene animation data for the intro. When constructed, each class fetches the shared
 * GameAnimatorData from TallenorRoot and builds a one-entry list of standby clips.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenmeNia;

namespace Game
{
    public class GameIntroBalletAnimData : ISceneAnimationData
    {
        protected GameAnimatorData GameAnimatorData;
        protected List<CCAnimationData> m_basicData;
        protected List<CCAnimationData> m_PoseData;
        public GameIntroBalletAnimData()
        {
            // Init reads this field, so the lookup must come first.
            GameAnimatorData = TallenorRoot.GetInstance<GameAnimatorData>();
            Init();
        }

        private void Init()
        {
            m_basicData = new List<CCAnimationData>()
            {
                GameAnimatorData.CA_Intro_BalletStandby,
            };
        }

        /// <summary>
        /// Always returns the first entry, so every call yields the same clip.
        /// </summary>
        public CCAnimationData GetNextAnimData()
        {
            return m_basicData[0];
        }

    }


    public class GameIntroHiphopAnimData : ISceneAnimationData
    {
        protected GameAnimatorData GameAnimatorData;
        protected List<CCAnimationData> m_basicData;
        public GameIntroHiphopAnimData()
        {
            GameAnimatorData = TallenorRoot.GetInstance<GameAnimatorData>();
            Init();
        }

        private void Init()
        {
            m_basicData = new List<CCAnimationData>()
            {
                GameAnimatorData.CA_Intro_BalletStandby,
            };
        }

        /// <summary>
        /// As in the ballet class, every call returns the same first entry.
        /// </summary>
        public CCAnimationData GetNextAnimData()
        {
            return m_basicData[0];
        }

    }

}
