/*
 * Plays animation models on an Animator and chains them. SetInitInfo must run first: it loads a
 * base controller from Resources, indexes its clips by name and stores a data source. Normal
 * models play the state named by their clip. Load models swap in a clip loaded from their path
 * through an override controller and play the fixed state. Each play runs as a coroutine that
 * raises start and end events and plays audio on this object. Unless the play loops or belongs to
 * a sequence, it then asks the data source for the next model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.CompilerServices;
using TabTale;
using ZenmeNia;
using System.Xml.Serialization;
using Object = UnityEngine.Object;



namespace Game
{
    public class GameReplaceAnimatorControl : GameView
    {
        private Animator m_Animator;
        private IRelaceAnimationData m_AniData;
        private string _AnimatorPath;
        private Coroutine m_Coroutine;
        private Coroutine m_CoroutineSequence;
        /// <summary>
        /// When true, a one-shot play that finishes outside a sequence asks m_AniData for the next
        /// model.
        /// </summary>
        private bool m_AutoSwitchEanble = true;
        /// <summary>
        /// Maps clip names to clips for the controller currently on the Animator. It is rebuilt on
        /// every controller swap and read by GetAnimationClip.
        /// </summary>
        private Dictionary<string, AnimationClip> m_ClipDict;
        private RuntimeAnimatorController mRuntimeAnimatorController;
        private UnityEngine.Coroutine m_CoroutineSequenceAnimationPlayEnd;
        private UnityEngine.Coroutine m_CoroutineSequenceOneAnimationPlayEnd;
        /// <summary>
        /// The last Load model applied. It is compared by reference, so replaying the same instance
        /// skips rebuilding the override.
        /// </summary>
        private GameAnimationDataModel mLastDataModel;
        private bool m_CrossEnable;
        private bool m_SoundEnable = true;
        private GameAnimationDataModel mCurrentAnimation;

        public System.Action<GameAnimationDataModel> OnAnimationPlayStart = delegate { };
        public System.Action OnAnimationPlayEnd = delegate { };
        public System.Action OnSequenceAnimationPlayEnd = delegate { };
        public System.Action OnSequenceOneAnimationPlayEnd = delegate { };

        /// <summary>
        /// Serves both as the clip name the override replaces in the base controller and as the
        /// state name played for Load models, so the base controller needs a clip and a state with
        /// this name.
        /// </summary>
        private string stanceAnimStateName = "play";


        public IRelaceAnimationData SceneAnimData
        {
            get { return m_AniData; }
        }

        /// <summary>
        /// 设置动画控制器数据
        /// </summary>
        /// <param name="pAnimatorPath"></param>
        /// <param name="pData"></param>
        public void SetInitInfo(string pAnimatorPath, IRelaceAnimationData pData)
        {
            mLastDataModel = null;
            this._AnimatorPath = pAnimatorPath;
            this.SetAnimatorController(this._AnimatorPath);
            m_AniData = pData;

            this.SetAutoSwithEnable(true);
        }

        protected override void Awake()
        {
            base.Awake();
        }

        public void SetAutoSwithEnable(bool enable)
        {
            m_AutoSwitchEanble = enable;
        }

        /// <summary>
        /// 設置動作控制器
        /// </summary>
        /// <param name="animator_name"></param>
        void SetAnimatorController(string animator_name)
        {
            // The controller is loaded from a Resources path. On failure this logs and returns,
            // leaving the previous controller and clip table in place.
            if (m_Animator == null)
            {
                m_Animator = GetComponent<Animator>();
            }
            mRuntimeAnimatorController = Resources.Load<RuntimeAnimatorController>(animator_name);
            if (mRuntimeAnimatorController == null)
            {
                Debug.LogError("RuntimeAnimatorController is null : " + animator_name);
                return;
            }
            if (m_Animator == null)
            {
                m_Animator = GetComponent<Animator>();
            }
            m_Animator.runtimeAnimatorController = null;
            m_Animator.runtimeAnimatorController = mRuntimeAnimatorController;
            // Add throws if two clips in the controller share a name.
            m_ClipDict = new Dictionary<string, AnimationClip>();
            mRuntimeAnimatorController.animationClips.ForEach(clip =>
            {
                m_ClipDict.Add(clip.name, clip);
            });
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Builds an override over the base controller that swaps the fixed clip for the clip named
        /// clipName, taken from the clips under animPath. Returns false and leaves the Animator
        /// unchanged when the base controller is missing, the path holds no clips, or no clip
        /// matches. With several matches, the last one wins.
        /// </summary>
        private bool OverrideAnimatorController(GameAnimationDataModel pAnimData)
        {
            string tAnimPath = pAnimData.animPath;
            string tAnimClipName = pAnimData.clipName;

            AnimatorOverrideController tOverrideController = new AnimatorOverrideController();
            if (mRuntimeAnimatorController == null)
            {
                Debug.LogError("mRuntimeAnimatorController == null");
                return false;
            }
            tOverrideController.runtimeAnimatorController = mRuntimeAnimatorController;

            var tAnimClipArray = Resources.LoadAll<AnimationClip>(tAnimPath);
            if (tAnimClipArray.Length <= 0)
            {
                return false;
            }
            bool tOverrideClip = false;
            tAnimClipArray.ForEach(item =>
            {
                if (item.name == tAnimClipName)
                {
                    tOverrideController[stanceAnimStateName] = item;
                    tOverrideClip = true;
                }
            });
            if (tOverrideClip == false)
            {
                return false;
            }

            m_Animator.runtimeAnimatorController = null;
            m_Animator.runtimeAnimatorController = tOverrideController;

            // Rebuilt from the override, whose clip list holds the loaded clip, so
            // GetAnimationClip finds that clip by clipName when it needs its length.
            m_ClipDict = new Dictionary<string, AnimationClip>();

            foreach (AnimationClip clip in m_Animator.runtimeAnimatorController.animationClips)
            {
                m_ClipDict.Add(clip.name, clip);
            }
            Resources.UnloadUnusedAssets();
            return true;
        }

        /// <summary>
        /// 开始播放动作
        /// </summary>
        /// <param name="pAnimData"></param> 动作数据模型
        public void PlayAnimation(GameAnimationDataModel pAnimData, bool isSequence = false)
        {
            // A null model is ignored. Stop ends the current play and, unless isSequence is true,
            // any running sequence, so a direct call cancels a sequence.
            if (pAnimData == null) { return; }
            Stop(isSequence);
            m_Coroutine = StartCoroutine(CoroutinePlay(pAnimData, isSequence));
        }

        public IEnumerator StartPlay(GameAnimationDataModel pAnimData, bool isSequence = false)
        {
            if (pAnimData == null) { yield break; }
            Stop(isSequence);
            m_Coroutine = StartCoroutine(CoroutinePlay(pAnimData, isSequence));
            // Waits until the play finishes, which never happens for a Loop model.
            yield return m_Coroutine;
        }

        public void PlaySequenceAnimation(params GameAnimationDataModel[] animDataModels)
        {
            // Restarting cancels the earlier sequence. A play that sequence already started keeps
            // running until the next play stops it.
            if (m_CoroutineSequence != null)
            {
                StopCoroutine(m_CoroutineSequence);
                m_CoroutineSequence = null;
            }
            m_CoroutineSequence = StartCoroutine(SequenceAnimation(animDataModels));
        }

        IEnumerator SequenceAnimation(params GameAnimationDataModel[] animDataModels)
        {
            // Pending end timers from an earlier sequence are cancelled so they cannot fire during
            // this one.
            if (m_CoroutineSequenceAnimationPlayEnd != null)
            {
                StopCoroutine(m_CoroutineSequenceAnimationPlayEnd);
                m_CoroutineSequenceAnimationPlayEnd = null;
            }
            if (m_CoroutineSequenceOneAnimationPlayEnd != null)
            {
                StopCoroutine(m_CoroutineSequenceOneAnimationPlayEnd);
                m_CoroutineSequenceOneAnimationPlayEnd = null;
            }
            for (int i = 0; i < animDataModels.Length; i++)
            {
                GameAnimationDataModel model = animDataModels[i];
                // A Loop model would never finish, so it gets one clip length and the next model's
                // Stop ends it. If the last model loops, OnSequenceAnimationPlayEnd never fires.
                if (model.wrapMode == WrapMode.Loop)
                {
                    PlayAnimation(model, true);
                    yield return new UnityEngine.WaitForSeconds(GetAnimatinClipLength(model));
                    continue;
                }
                // Every model but the last plays with isSequence true, which blocks auto
                // switching. The last gets false, so it may switch on when done, and its Stop call
                // also ends this sequence coroutine.
                Coroutine tCoroutine = StartCoroutine(this.StartPlay(model, i < animDataModels.Length - 1));
                // Timers run on clip length alone. For lengths 1, 2 and 1.5 seconds, the per-model
                // event fires at 1, 3 and 4.5 seconds and the sequence event at 4.5. A missing
                // clip counts as 0.
                m_CoroutineSequenceOneAnimationPlayEnd = StartCoroutine(SequenceOneAnimationPlayEnd(GetAnimatinClipLength(model)));

                if (animDataModels.Length - i == 1)
                {
                    m_CoroutineSequenceAnimationPlayEnd = StartCoroutine(SequenceAnimationPlayEnd(GetAnimatinClipLength(model)));
                }
                yield return tCoroutine;
            }
            m_CoroutineSequence = null;
        }

        IEnumerator SequenceAnimationPlayEnd(float tTime)
        {
            yield return new UnityEngine.WaitForSeconds(tTime);
            if (OnSequenceAnimationPlayEnd != null)
            {
                OnSequenceAnimationPlayEnd();
            }
        }

        IEnumerator SequenceOneAnimationPlayEnd(float tTime)
        {
            yield return new UnityEngine.WaitForSeconds(tTime);
            if (OnSequenceOneAnimationPlayEnd != null)
            {
                OnSequenceOneAnimationPlayEnd();
            }
        }

        /// <summary>
        /// 切換動作
        /// </summary>
        public void SwitchAnimation()
        {
            // Skipped while the object is inactive or has no data source. A null next model ends
            // the chain.
            if (gameObject.activeSelf == false) { return; }
            if (m_AniData == null) { return; }
            var tAnimData = m_AniData.GetNextAnimData();
            if (tAnimData != null)
            {
                this.PlayAnimation(tAnimData);
            }
        }

        public void Stop(bool isSequence = false)
        {
            if (m_CoroutineSequence != null && isSequence == false)
            {
                StopCoroutine(m_CoroutineSequence);
                m_CoroutineSequence = null;
            }
            // mCurrentAnimation is cleared only when a play coroutine was running.
            if (m_Coroutine != null) { StopCoroutine(m_Coroutine); m_Coroutine = null; mCurrentAnimation = null; }
        }

        public void StopAnimatior()
        {
            m_Animator.Stop();
        }

        public void SetCrossEnable(bool enable)
        {
            m_CrossEnable = enable;
        }

        IEnumerator CoroutinePlay(GameAnimationDataModel pAnimData, bool isSequence)
        {
            Debug.Log(Time.frameCount + pAnimData.animPath + "--->  pAnimData : " + pAnimData.clipName);
            // The current model is set before any check, so a model that then fails to load still
            // shows as current.
            this.mCurrentAnimation = pAnimData;
            if (pAnimData.animType == AnimationDataType.Load)
            {
                // Reference comparison, so an equal but separate instance reloads its clips.
                if (mLastDataModel != pAnimData)
                {
                    var tAnimPath = pAnimData.animPath;
                    if (string.IsNullOrEmpty(tAnimPath) == true)
                    {
                        Debug.LogWarning("tAnimPath is empty");
                        yield break;
                    }
                    // On failure the play ends before the start event fires, and the previous
                    // controller keeps playing.
                    var tOverrideResult = this.OverrideAnimatorController(pAnimData);
                    if (tOverrideResult == false)
                    {
                        Debug.LogWarning("tOverrideResult " + pAnimData.animPath + "--->" + pAnimData.clipName + " is null");
                        yield break;
                    }
                    mLastDataModel = pAnimData;
                }

            }
            AnimationClip animClip = GetAnimationClip(pAnimData.clipName);
            if (animClip == null)
            {
                Debug.LogError("AnimationClip " + pAnimData.clipName + " is null");
                yield break;
            }

            string tName = null;
            // Load models play the fixed state that now holds the loaded clip; Normal models play
            // the state named after their clip.
            if (pAnimData.animType == AnimationDataType.Load)
            {
                tName = stanceAnimStateName;
            }
            else
            {
                tName = pAnimData.clipName;
            }

            if (OnAnimationPlayStart != null)
            {
                OnAnimationPlayStart(pAnimData);
            }
            if (m_CrossEnable)
            {
                // Blends over 0.1 of normalized time on layer 0, starting the target state from
                // its beginning.
                m_Animator.CrossFade(tName, 0.1f, 0, 0f);
            }
            else
            {
                m_Animator.Play(tName, 0, 0f);
            }
            if (m_SoundEnable)
            {
                // Any sound on this object stops first. New audio is skipped only when the string
                // is exactly empty.
                TallenorAudio.StopOnTarget(gameObject);
                if (pAnimData.audio != string.Empty)
                {
                    TallenorAudio.PlayOnTarget(gameObject, pAnimData.audio);
                }
            }

            // Timing comes from the clip length, not from the Animator state. A loop never
            // returns: each cycle replays the audio and raises OnAnimationPlayEnd, and only Stop
            // ends it, with no auto switching.
            if (pAnimData.wrapMode == WrapMode.Loop)
            {
                //循環播放
                while (true)
                {
                    yield return new WaitForSeconds(animClip.length);
                    if (m_SoundEnable && pAnimData.audio != string.Empty)
                    {
                        TallenorAudio.PlayOnTarget(gameObject, pAnimData.audio);
                    }
                    if (OnAnimationPlayEnd != null)
                    {
                        OnAnimationPlayEnd();
                    }
                }
            }
            else
            {
                //正常播完
                yield return new WaitForSeconds(animClip.length);
                if (OnAnimationPlayEnd != null)
                {
                    OnAnimationPlayEnd();
                }
                // With auto switching, one-shot plays chain through m_AniData until it returns
                // null.
                if (m_AutoSwitchEanble && isSequence == false)
                {
                    SwitchAnimation();
                }
            }
        }

        /// <summary>
        /// Sets the sound enable.
        /// </summary>
        /// <param name="enable">If set to <c>true</c> enable.</param>
        public void SetSoundEnable(bool enable)
        {
            m_SoundEnable = enable;
        }

        /// <summary>
        /// Sets the stop sound.
        /// </summary>
        public void SetStopSound()
        {
            TallenorAudio.StopOnTarget(gameObject);
        }


        /// <summary>
        /// GetAnimatinClipLength
        /// </summary>
        /// <param name="pAnimData"></param>
        /// <returns></returns>
        public float GetAnimatinClipLength(GameAnimationDataModel pAnimData)
        {
            // Returns 0 for a clip that is not in the current controller, which makes the sequence
            // timers fire at once.
            AnimationClip tAnimClip = GetAnimationClip(pAnimData.clipName);
            if (tAnimClip == null)
            {
                return 0;
            }
            else
            {
                return tAnimClip.length;
            }
        }

        /// <summary>
        /// 获取动作片段
        /// </summary>
        /// <param name="clip_name">动作片段名称</param>
        /// <returns></returns>
        public AnimationClip GetAnimationClip(string clip_name)
        {

            // m_ClipDict exists only once a controller has loaded through SetInitInfo. A missing
            // name logs a warning and returns null.
            if (!m_ClipDict.ContainsKey(clip_name))
            {
                Debug.LogWarning(_AnimatorPath + " : CharacterAnimator doesn't contain :" + clip_name);
                return null;
            }
            return m_ClipDict[clip_name];
        }

        public GameAnimationDataModel CurrentAnimation
        {
            get
            {
                // Cleared only by Stop, not when a one-shot play ends by itself.
                return this.mCurrentAnimation;
            }
        }

    }
}
