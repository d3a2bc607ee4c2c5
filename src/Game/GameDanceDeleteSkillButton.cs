/*
 * Button that, when clicked, tells its serialized skill item button to remove that skill.
 */
using UnityEngine;
using ZenmeNia;

namespace Game
{
    public class GameDanceDeleteSkillButton : TallenorUINormalButton
    {
        [SerializeField]
        private GameDanceSelectSkillItemButton m_SkillItemButton;

        protected override void OnClick()
        {
            m_SkillItemButton.RemoveSkill();
        }
    }
}
