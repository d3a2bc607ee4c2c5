/*
 * Shows the current role's name on a button. The text is filled from global data when listeners
 * are added, and it is updated whenever RoleNameChangeSignal carries a new name. Clicking
 * dispatches RoleNameClickSignal and opens RoleNamePopup with a modal mask.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using strange.extensions.signal.impl;

namespace Game
{
    public class RoleNameClickSignal : Signal { }
    public class RoleNameChangeSignal : Signal<string> { }

    public class GameRoleNameButton : TallenorUINormalButton
    {
        [Inject]
        public RoleNameClickSignal RoleNameClickSignal { get; set; }

        [Inject]
        public RoleNameChangeSignal RoleNameChangeSignal { get; set; }

        [Inject]
        public GameGlobalData globalData { get; set; }

        [SerializeField]
        private Text m_NameText;

        protected override void AddListeners()
        {
            base.AddListeners();

            RoleNameChangeSignal.AddListener(ChangeName);
            // The name is read when listeners are registered, so the label is correct before any
            // change signal arrives.
            m_NameText.text = globalData.curRoleInfos.name;
        }

        protected override void RemoveListeners()
        {
            RoleNameChangeSignal.RemoveListener(ChangeName);

            base.RemoveListeners();
        }

        protected override void OnClick()
        {
            RoleNameClickSignal.Dispatch();

            TallenorMainController.ShowPopup("RoleNamePopup", TabTale.IModalMaskType.Masked, TallenorAudioID.None);
        }

        private void ChangeName(string pName)
        {
            m_NameText.text = pName;
        }
    }
}
