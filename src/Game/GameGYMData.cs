using UnityEngine;


namespace Game
{
	/// <summary>
	/// Game GYM data.
	/// </summary>
	public class GameGYMData
	{
        /// <summary>
        /// The m_ current level type.
        /// </summary>
        private GYMLevelType m_CurLevelType;

        /// <summary>
        /// Gets or sets the type of the level.
        /// </summary>
        /// <value>The type of the cu level.</value>
        public GYMLevelType CurLevelType 
        { 
            // Plain holder for the current run's level; it is set by the choose-level popup when
            // it closes.
            get 
            {
                return m_CurLevelType; 
            } 
            set 
            {
                m_CurLevelType = value;
            }
        }

        /// <summary>
        /// The m_ current score.
        /// </summary>
        private int m_CurScore;
        /// <summary>
        /// Gets or sets the current score.
        /// </summary>
        /// <value>The current score.</value>
        public int CurScore
        {
            // Running total of the scores from every successful tap in this mode. It is shown on
            // the score label but does not drive the phase thresholds.
            get
            {
                return m_CurScore;
            }
            set
            {
                m_CurScore = value;
            }
        }

        /// <summary>
        /// The m_ current combo.
        /// </summary>
        private int m_CurCombo;
        /// <summary>
        /// Gets or sets the current combo.
        /// </summary>
        /// <value>The current combo.</value>
        public int CurCombo
        {
            // Length of the current hit streak; a miss resets it to zero.
            get
            {
                return m_CurCombo;
            }
            set
            {
                m_CurCombo = value;
            }
        }
        /// <summary>
        /// The m_ current perfect.
        /// </summary>
        private int m_CurPerfect;
        /// <summary>
        /// Gets or sets the current perfect.
        /// </summary>
        /// <value>The current perfect.</value>
        public int CurPerfect
        {
            // Count of hits whose score equals the per-perfect coin value.
            get
            {
                return m_CurPerfect;
            }
            set
            {
                m_CurPerfect = value;
            }
        }

		//Animation
        /// <summary>
        /// The CA_ dance_ standby.
        /// </summary>
		public GameAnimationDataModel CA_Dance_Standby = new GameAnimationDataModel("match_standby01","",WrapMode.Loop);
	}
}
