/*
 * Popup for renaming the role. On Start it shows the stored name in both the text and the input
 * field. Save writes the text back, stores it, broadcasts it to the name buttons and closes the
 * popup.
 */
using UnityEngine;
using ZenmeNia;
using UnityEngine.UI;

namespace Game
{
    public class GameRoleNamePopup : TallenorGenericPopupBase
    {
        [SerializeField]
        private Text m_Text;
        [SerializeField]
        private InputField m_InputField;

        [Inject]
        public RoleNameChangeSignal mRoleNameChangeSignal { get; set; }

        [Inject]
        public GameGlobalData globalData { get; set; }

        protected override void Start()
        {
            base.Start();

            m_Text.text = globalData.curRoleInfos.name;
            m_InputField.text = globalData.curRoleInfos.name;
        }

        protected override void OnButtonClickWithButtonId(TallenorUIButtonID buttonID)
        {
            switch (buttonID)
            {
                case TallenorUIButtonID.Popup_Save:
                    // The name is stored first, then dispatched, then the popup closes, so
                    // listeners see a name that is already saved in globalData.
                    string name = m_Text.text;
                    globalData.curRoleInfos.name = name;
                    globalData.SaveRoleInfos();

                    mRoleNameChangeSignal.Dispatch(name);
                    CloseBtnClick();
                    break;

                default:
                    // Any other button id is passed to the base handling.
                    base.OnButtonClickWithButtonId(buttonID);
                    break;
            }
        }
    }
}
