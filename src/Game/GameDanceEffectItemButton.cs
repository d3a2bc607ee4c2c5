/*
 * List button for one dance-effect item inside a scrollable view, with an icon and a selection
 * image; it refuses touches while the list is being dragged and branches on its effect category
 * when clicked.
 */
using UnityEngine;
using ZenmeNia;
using UnityEngine.UI;
using TabTale;

namespace Game
{
    public class GameDanceEffectItemButton : TallenorScrollDragButton
    {
        [SerializeField]
        private Image m_Icon;
        [SerializeField]
        private Image m_Select;

        public int m_Index = 0;
        /// <summary>
        /// Picks the branch OnClick takes; nothing in this class assigns it.
        /// </summary>
        public DanceEffectCategory m_CurEffectCategory;

        protected override void AddListeners()
        {
            base.AddListeners();
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();
        }

        /// <summary>
        /// While m_InDrag is true, touches are refused so scrolling the list does not fire OnClick;
        /// otherwise the base rule decides.
        /// </summary>
        protected override bool IsTouchEnabled
        {
            get
            {
                if (m_InDrag)
                {
                    return false;
                }

                return base.IsTouchEnabled;
            }
        }

        protected override void OnClick()
        {
            switch (m_CurEffectCategory)
            {
                case DanceEffectCategory.DanceEffect_Dance:
                    {
                        break;
                    }
                case DanceEffectCategory.DanceEffect_Interactive:
                    {
                        break;
                    }
                case DanceEffectCategory.DanceEffect_Light:
                    {
                        break;
                    }
                case DanceEffectCategory.DanceEffect_Stage:
                    {
                        break;
                    }
            }
        }

    }
}
