using UnityEngine;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// Game GYM choose level pop.
    /// </summary>
    public class GameGYMChooseLevelPop : TallenorGenericPopupBase
    {
        /// <summary>
        /// The m_ current level type.
        /// </summary>
        private GYMLevelType m_CurLevelType;

        /// <summary>
        /// Gets or sets the game GY mdata.
        /// </summary>
        /// <value>The game GY mdata.</value>
        [Inject]
        public GameGYMData gameGYMData { get; set; }

        /// <summary>
        /// Each difficulty button stores its level and then closes the popup. The level only
        /// reaches the shared data when the popup closes, so any other close path hands over the
        /// previous value, Easy by default.
        /// </summary>
        protected override void OnButtonClickWithButtonName(string buttonName)
        {
            base.OnButtonClickWithButtonName (buttonName);
            switch (buttonName)
            {
                case "Easy":
                    m_CurLevelType = GYMLevelType.Easy;
                    CloseBtnClick();
                    break;
                case "Medium":
                    m_CurLevelType = GYMLevelType.Medium;
                    CloseBtnClick();
                    break;
                case "Hard":
                    m_CurLevelType = GYMLevelType.Hard;
                    CloseBtnClick();
                    break;
            }
        }

        /// <summary>
        /// Writing the level before the base close makes it visible to whatever reacts to the popup
        /// closing.
        /// </summary>
        protected override void ClosePopup ()
        {
            gameGYMData.CurLevelType = m_CurLevelType;
            base.ClosePopup ();
        }
    }
}
