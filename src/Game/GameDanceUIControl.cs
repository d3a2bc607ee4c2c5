/*
 * Runs the dance screen's UI: it slides panels in and out with LeanTween, swaps the effect item
 * panel when an effect category is chosen, and attaches stage, light and dance effect tags to the
 * dancers of the current team. AddListeners subscribes four injected click signals to the handlers
 * below, and RemoveListeners detaches them before calling the base. A category click starts
 * ShowDanceEffectItem, which slides out and destroys any open panel before instantiating the new
 * one under m_EffectItemParent. The item handlers look up GameDanceSceneManage on every click and
 * match tags to team members through each tag's m_RoleIndex. Init must run before StartFill,
 * because the skill buttons are collected only there.
 */
using TabTale;
using UnityEngine;
using System.Collections;
using ZenmeNia;
using UnityEngine.UI;

namespace Game
{
    public class GameDanceUIControl : GameView
    {
        [SerializeField] Transform m_EffectItemParent;

        /// <summary>
        /// Panel instance currently shown under m_EffectItemParent, or null when none has been
        /// opened; ShowDanceEffectItem destroys it before creating the next one.
        /// </summary>
        GameObject m_CurSelectEffectCategory;
        [SerializeField] GameDanceEffectStageTag[] m_EffectStage;
        [SerializeField] GameDanceEffectLightTag[] m_EffectLights;
        /// <summary>
        /// Assigned in the Inspector but overwritten by FindObjectOfType in each item click
        /// handler.
        /// </summary>
        [SerializeField] GameDanceSceneManage danceSceneManage;
        [SerializeField] GameDanceEffectDanceTag[] m_EffectDance;

        [SerializeField] GameObject m_VSObj;
        [SerializeField] GameObject m_PauseObj;
        [SerializeField] GameObject m_EffectCategoryObj;
        [SerializeField] GameObject m_SelectSkillTrans;
        [SerializeField] GameObject m_PlaySkillBtn;
        /// <summary>
        /// Not serialized, so it stays null until InitSkillSelectItem fills it from the children of
        /// m_SelectSkillTrans.
        /// </summary>
        GameDanceSelectSkillItemButton[] m_SelectSkills;

        [SerializeField] GameObject m_Searching;
        [SerializeField] GameObject m_Magnifier;
        [SerializeField] Text m_SearchTxt;

        #region Inject
        [Inject] public GameDanceEffectCategoryBtnClickSignal danceEffectCategoryBtnClick{ get; set;}
        [Inject] public GameGlobalData gameGlobalData { get; set;}
        [Inject] public GameDanceEffectStageItemClickSignal danceEffectStageItemClickSignal { get; set; }
        [Inject] public GameDanceEffectLightItemClickSignal danceEffectLightItemClickSignal { get; set; }
        [Inject] public GameDanceEffectDanceItemClickSignal danceEffectDanceItemClickSignal { get; set; }
        #endregion
        protected override void AddListeners()
        {
            base.AddListeners();
            danceEffectCategoryBtnClick.AddListener(OnDanceEffectCategoryBtnClick);
            danceEffectLightItemClickSignal.AddListener(OnDanceEffectLightClick);
            danceEffectDanceItemClickSignal.AddListener(OnDanceEffectDanceClick);
            danceEffectStageItemClickSignal.AddListener(OnDanceEffectStageClick);
        }

        protected override void RemoveListeners()
        {
            danceEffectCategoryBtnClick.RemoveListener(OnDanceEffectCategoryBtnClick);
            danceEffectLightItemClickSignal.RemoveListener(OnDanceEffectLightClick);
            danceEffectDanceItemClickSignal.RemoveListener(OnDanceEffectDanceClick);
            danceEffectStageItemClickSignal.RemoveListener(OnDanceEffectStageClick);
            base.RemoveListeners();
        }

        void OnDanceEffectCategoryBtnClick(GameDanceEffectCategoryButton pBtn)
        {
            switch (pBtn.m_CurEffectCategory)
            {
                case DanceEffectCategory.DanceEffect_Dance:
                case DanceEffectCategory.DanceEffect_Interactive:
                case DanceEffectCategory.DanceEffect_Light:
                // Only these four categories open a panel; any other value is ignored.
                case DanceEffectCategory.DanceEffect_Stage: StartCoroutine(ShowDanceEffectItem(pBtn.m_CurEffectCategory)); break;
            }
        }

        IEnumerator ShowDanceEffectItem(DanceEffectCategory effectCategory)
        {
            // The previous panel is slid out first, and the 0.5 s wait outlasts the 0.25 s tween
            // in HideEffctItem, so the panel is destroyed only after it has moved back.
            if (m_CurSelectEffectCategory != null)
            {
                HideEffctItem();
                yield return new WaitForSeconds(0.5f);
                Destroy(m_CurSelectEffectCategory);
                m_CurSelectEffectCategory = null;
            }

            switch (effectCategory)
            {
                case DanceEffectCategory.DanceEffect_Dance:
                    m_CurSelectEffectCategory = TallenorLoad.Instantiate("Dance/Image_DesignEffectDance", m_EffectItemParent, TallenorLoad.TransStayOption.Non);
                    break;
                case DanceEffectCategory.DanceEffect_Interactive:
                    m_CurSelectEffectCategory = TallenorLoad.Instantiate("Dance/Image_DesignEffectInteractive", m_EffectItemParent, TallenorLoad.TransStayOption.Non);
                    break;
                case DanceEffectCategory.DanceEffect_Light:
                    m_CurSelectEffectCategory = TallenorLoad.Instantiate("Dance/Image_DesignEffectLight", m_EffectItemParent, TallenorLoad.TransStayOption.Non);
                    break;
                case DanceEffectCategory.DanceEffect_Stage:
                    // The stage category loads a different prefab when the current role is Ballet.
                    if (gameGlobalData.curRole == GameRoleID.Ballet)
                        m_CurSelectEffectCategory = TallenorLoad.Instantiate("Dance/Image_DesignEffectBattleStage", m_EffectItemParent, TallenorLoad.TransStayOption.Non);
                    else
                        m_CurSelectEffectCategory = TallenorLoad.Instantiate("Dance/Image_DesignEffectStage", m_EffectItemParent, TallenorLoad.TransStayOption.Non);
                    break;
            }

            ShowEffctItem();
            yield return new WaitForSeconds(0.5f);
            yield return new WaitForEndOfFrame();
        }

        void OnDanceEffectStageClick(GameDanceEffectStageItemButton button)
        {
            // Only stage item 7 does anything: each stage tag whose m_RoleIndex is within the team
            // is attached to that role. Unlike the light and dance handlers, no tag is stopped
            // first.
            if (button.m_Index == 7)
            {
                danceSceneManage = FindObjectOfType<GameDanceSceneManage>();
                System.Collections.Generic.List<GameDanceRoleBaseData> team = danceSceneManage.m_CurRoleTeamDatas;
                for (int i = 0; i < m_EffectStage.Length; i++)
                {
                    if (m_EffectStage[i].m_RoleIndex < team.Count)
                    {
                        m_EffectStage[i].InitFollowParent(team[m_EffectStage[i].m_RoleIndex].role);
                    }
                }
            }
        }

        void OnDanceEffectLightClick(GameDanceEffectLightItemButton button)
        {
            danceSceneManage = FindObjectOfType<GameDanceSceneManage>();
            System.Collections.Generic.List<GameDanceRoleBaseData> team = danceSceneManage.m_CurRoleTeamDatas;
            // Every light tag is stopped, then only tags whose m_Index equals the clicked button's
            // and whose role slot exists in the team are reattached; with a two-member team, a tag
            // with m_RoleIndex 2 is stopped and left that way.
            for (int i = 0; i < m_EffectLights.Length; i++)
            {
                m_EffectLights[i].StopEffect();

                if (m_EffectLights[i].m_Index == button.m_Index && m_EffectLights[i].m_RoleIndex < team.Count)
                {
                    m_EffectLights[i].InitFollowParent(team[m_EffectLights[i].m_RoleIndex].role);
                }
            }
        }

        void OnDanceEffectDanceClick(GameDanceEffectDanceItemButton button)
        {
            danceSceneManage = FindObjectOfType<GameDanceSceneManage>();
            System.Collections.Generic.List<GameDanceRoleBaseData> team = danceSceneManage.m_CurRoleTeamDatas;
            for (int i = 0; i < m_EffectDance.Length; i++)
            {
                m_EffectDance[i].StopEffect();
                if (m_EffectDance[i].m_Index == button.m_Index && m_EffectDance[i].m_RoleIndex < team.Count)
                {
                    m_EffectDance[i].InitFollowParent(team[m_EffectDance[i].m_RoleIndex].role);

                    // The click sound plays once per matching tag, so two tags sharing an index
                    // play it twice.
                    ZenmeNia.TallenorAudio.PlaySound(TallenorAudioID.Button_Click_07, false);
                }
            }
        }

        public IEnumerator ShowVS()
        {
            // The VS badge starts at three times its size and shrinks to 1 over 0.5 s with
            // overshoot; the 1 s wait then leaves it at rest for about 0.5 s before it is hidden.
            // Callers must run this as a coroutine.
            m_VSObj.transform.localScale = Vector3.one * 3;
            m_VSObj.SetActive(true);
            LeanTween.scale(m_VSObj, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);

            yield return new WaitForSeconds(1.0f);
            m_VSObj.SetActive(false);
        }

        public void ShowDanceUI()
        {
            ShowSkillTrans();
            // The pause button slides to local x 64 here and to -64 in HideDanceUI, both over 0.5
            // s.
            LeanTween.moveLocalX(m_PauseObj, 64, 0.5f).setEase(LeanTweenType.easeOutBack);
        }

        public void HideDanceUI()
        {
            HideSkillTrans();
            LeanTween.moveLocalX(m_PauseObj, -64, 0.5f).setEase(LeanTweenType.easeOutBack);
        }

        public void ShowEffectCategory()
        {
            // The category panel is shown at local x -130 and hidden at 142.
            LeanTween.moveLocalX(m_EffectCategoryObj, -130, 0.5f);
        }

        public void HideEffectCategory()
        {
            LeanTween.moveLocalX(m_EffectCategoryObj, 142, 0.5f);
        }

        public void ShowEffctItem()
        {
            // The item panel's shown position is -200 and its hidden position is 0; these 0.25 s
            // tweens are timed against the 0.5 s waits in ShowDanceEffectItem.
            LeanTween.moveLocalX(m_EffectItemParent.gameObject, -200, 0.25f);
        }

        public void HideEffctItem()
        {
            LeanTween.moveLocalX(m_EffectItemParent.gameObject, 0, 0.25f);
        }

        public void ShowSkillTrans()
        {
            // The skill strip sits at local y -84 when shown and at 84 when hidden.
            LeanTween.moveLocalY(m_SelectSkillTrans, -84, 0.5f).setEase(LeanTweenType.easeOutBack);
        }
        public void HideSkillTrans()
        {
            LeanTween.moveLocalY(m_SelectSkillTrans, 84, 0.5f).setEase(LeanTweenType.easeOutBack);
        }

        public void Init()
        {
            InitSkillSelectItem();
            // The play-skill button starts hidden each time Init runs, and every skill item resets
            // its UI.
            m_PlaySkillBtn.SetActive(false);
            for(int i=0;i<m_SelectSkills.Length;i++)
            {
                m_SelectSkills[i].InitDanceSkillUI();
            }
        }
        private void InitSkillSelectItem()
        {
            // The array is gathered only once and later Init calls reuse it, so skill items added
            // later, or inactive during the first call (the default GetComponentsInChildren skips
            // them), are never included.
            if(m_SelectSkills == null)
                m_SelectSkills = m_SelectSkillTrans.GetComponentsInChildren<GameDanceSelectSkillItemButton>();
        }
        public void StartFill(int index)
        {
            // index must be within m_SelectSkills, which requires an earlier Init.
            m_SelectSkills[index].StartFillTip();
        }
        public void ShowORHideSearch(bool show)
        {
            // The text is reset to the searching message on every call, including when hiding.
            m_SearchTxt.text = GameLocalization.Get("txt_Searching_Opponent");
            m_Searching.SetActive(show);
        }
        public void SearchFound(string name)
        {
            // The magnifier is hidden here and nothing in this class shows it again; the opponent
            // name is appended directly to the localized text.
            m_Magnifier.SetActive(false);
            m_SearchTxt.text = GameLocalization.Get("txt_Opponent_Found") + name;
        }
    }
}
