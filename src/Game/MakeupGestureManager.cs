/*
 * Steers a guide hand toward the face region that matches a makeup category and restarts it after
 * touches. A category button sets the category, points the hand's target at the eyebrow, eye,
 * cheek, lip or paint transform, and starts the animation with its initial delay. A finger down
 * stops the hand. A finger up restarts it and, three seconds later, moves it to the item button
 * nearest in height.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using TabTale;
using UnityEngine;


namespace Game
{
    public class MakeupGestureManager : GameView
    {
        [Inject]
        public DownEventSignal m_DownSingal { get; set; }
        [Inject]
        public UpEventSignal m_UpEventSingal { get; set; }
        [Inject]
        public MakeupCategoryClickSignal categoryClickSignal { get; set; }

        [SerializeField]
        MakeupGestureMove makeupGestureMove;
        [SerializeField]
        Transform m_EyeBrowPos;
        [SerializeField]
        Transform m_EyePos;
        [SerializeField]
        Transform m_LipPos;
        [SerializeField]
        Transform m_CheekPos;
        [SerializeField]
        Transform m_PaintPos;


        TallenorMakeupCategory category;
        List<MakeupItemButton> itemDataList;
        
        protected override void AddListeners()
        {
            base.AddListeners();
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();
        }

        void getMakeupCategoryButton(MakeupCategoryButton pButton)
        {
            category = pButton.CategoryData.Category;
            InitTargetPosition(category);
            makeupGestureMove.StartGesture(true);
        }

        void OnSceneDown(FingerDownEvent downEvent)
        {
            // Stopping returns the hand to its recorded origin, hides it and cancels its tween.
            makeupGestureMove.stop();
        }

        void OnSceneUP(FingerUpEvent downEvent)
        {
            StartCoroutine(StartKeepTime());
        }

        /// <summary>
        /// StartGesture(true) waits five seconds before PlayAnimation records the hand's origin.
        /// Moving the hand at three seconds therefore makes the nearest item button the origin it
        /// returns to after each stroke.
        /// </summary>
        IEnumerator StartKeepTime()
        {
            makeupGestureMove.StartGesture(true);
            yield return new WaitForSeconds(3);
            makeupGestureMove.transform.position = InitStartPosition().position;
        }

        void InitTargetPosition(TallenorMakeupCategory _category)
        {
            Debug.LogError(_category);
            // The four eye categories share one target; any category not listed leaves m_ToPos at
            // its previous value.
            switch (_category)
            {
                case TallenorMakeupCategory.Eyebrow:
                    makeupGestureMove.m_ToPos = m_EyeBrowPos.position;
                    break;
                case TallenorMakeupCategory.Eyecolor:
                case TallenorMakeupCategory.Eyelash:
                case TallenorMakeupCategory.Eyeline:
                case TallenorMakeupCategory.Eyeshadow:
                    makeupGestureMove.m_ToPos = m_EyePos.position;
                    break;
                case TallenorMakeupCategory.Cheek:
                    Debug.LogError("cheek");
                    makeupGestureMove.m_ToPos = m_CheekPos.position;
                    break;
                case TallenorMakeupCategory.Lipgloss:
                case TallenorMakeupCategory.Lipstick:
                    Debug.LogError("lip");
                    makeupGestureMove.m_ToPos = m_LipPos.position;
                    break;
                case TallenorMakeupCategory.Painting:
                    makeupGestureMove.m_ToPos = m_PaintPos.position;
                    break;
                default:
                    break;
            }
        }

        Transform InitStartPosition()
        {
            // Picks the button with the smallest vertical distance to this object. With this
            // object at y 100 and buttons at y 40, 90 and 130, the distances are 60, 10 and 30, so
            // the button at 90 is chosen.
            itemDataList = GetComponentInParent<GameMakeupUIControl>().ButtonList;
            float minValue = 1000000;
            Transform startPos = null;
            // An empty list returns null, and the caller then throws.
            foreach (MakeupItemButton data in itemDataList)
            {
                float value = Mathf.Abs(transform.position.y - data.transform.position.y);
                if (value < minValue)
                {
                    minValue = value;
                    startPos = data.transform;
                }
            }
            return startPos;
        }



    }
}
