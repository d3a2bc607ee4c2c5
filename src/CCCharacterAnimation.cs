using System.Collections;
using System.Collections.Generic;
using Game;
using UnityEngine;
using ZenmeNia;

/// <summary>
/// Plays one animator state at a time on a character, by clip name, from a controller loaded from
/// Resources; plays the clip's sound on the character; and, when a clip that does not loop ends,
/// asks its scene animation data for the next one (idle and pose switching).
/// </summary>
public class CCCharacterAnimation : MonoBehaviour
{
	private Animator m_Animator;
	private ISceneAnimationData m_AniData;
	private string _AnimatorPath;
	private Coroutine m_Coroutine;
	private bool m_AutoSwitchEanble = true;
	private Dictionary<string, AnimationClip> m_ClipDict = new Dictionary<string, AnimationClip>();
	private RuntimeAnimatorController mRuntimeAnimatorController;
	private bool m_CrossEnable;
	private bool m_SoundEnable = true;
	private CCAnimationData mCurrentAnimation;

	/// <summary>
	/// The Animator on this object; one is added if the model has none.
	/// </summary>
	public Animator animator
	{
		get
		{
			if (m_Animator == null)
			{
				m_Animator = GetComponent<Animator>();
				if (m_Animator == null)
				{
					m_Animator = gameObject.AddComponent<Animator>();
				}
			}
			return m_Animator;
		}
	}

	public ISceneAnimationData SceneAnimData
	{
		get { return m_AniData; }
	}

	/// <summary>
	/// The clip last started, or null once it is stopped.
	/// </summary>
	public CCAnimationData CurrAnimData
	{
		get { return mCurrentAnimation; }
	}

	/// <summary>
	/// The source SwitchAnimation draws from; it does not change the auto-switch setting.
	/// </summary>
	public void SetAnimationData(ISceneAnimationData pData)
	{
		m_AniData = pData;
	}

	public void SetAutoSwithEnable(bool enable)
	{
		m_AutoSwitchEanble = enable;
	}

	public void SetCrossEnable(bool enable)
	{
		m_CrossEnable = enable;
	}

	public void SetSoundEnable(bool enable)
	{
		m_SoundEnable = enable;
	}

	/// <summary>
	/// 設置動作控制器. If no controller loads, the previous controller and clip lookup stay.
	/// </summary>
	public void SetAnimatorController(string animator_name)
	{
		_AnimatorPath = animator_name;
		mRuntimeAnimatorController = Resources.Load<RuntimeAnimatorController>(animator_name);
		if (mRuntimeAnimatorController == null)
		{
			Debug.LogError("RuntimeAnimatorController is null : " + animator_name);
			return;
		}
		// The controller is cleared first and then reassigned, so the animator always receives
		// a fresh assignment.
		animator.runtimeAnimatorController = null;
		animator.runtimeAnimatorController = mRuntimeAnimatorController;
		m_ClipDict = new Dictionary<string, AnimationClip>();
		AnimationClip[] clips = mRuntimeAnimatorController.animationClips;
		if (clips != null)
		{
			foreach (AnimationClip clip in clips)
			{
				if (clip != null)
				{
					m_ClipDict[clip.name] = clip;
				}
			}
		}
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// 开始播放动作. Only one clip plays at a time: the one playing is stopped first.
	/// </summary>
	public void Play(CCAnimationData pAnimData)
	{
		if (pAnimData == null) { return; }
		Stop();
		m_Coroutine = StartCoroutine(CoroutinePlay(pAnimData));
	}

	/// <summary>
	/// Plays a state by name, looping, with no sound.
	/// </summary>
	public void Play(string clipName)
	{
		Play(new CCAnimationData(clipName, string.Empty, WrapMode.Loop));
	}

	/// <summary>
	/// Same as Play, but it can be yielded on and resumes when the clip ends. For a looping clip
	/// it never resumes.
	/// </summary>
	public IEnumerator StartPlay(CCAnimationData pAnimData)
	{
		if (pAnimData == null) { yield break; }
		Stop();
		m_Coroutine = StartCoroutine(CoroutinePlay(pAnimData));
		yield return m_Coroutine;
	}

	/// <summary>
	/// 切換動作. Nothing is switched while the object is inactive, because coroutines cannot
	/// start on an inactive object.
	/// </summary>
	public void SwitchAnimation()
	{
		if (gameObject.activeSelf == false) { return; }
		if (m_AniData == null) { return; }
		var tAnimData = m_AniData.GetNextAnimData();
		if (tAnimData != null)
		{
			this.Play(tAnimData);
		}
	}

	/// <summary>
	/// Stopping the play coroutine also clears the current animation.
	/// </summary>
	public void Stop()
	{
		if (m_Coroutine != null)
		{
			StopCoroutine(m_Coroutine);
			m_Coroutine = null;
			mCurrentAnimation = null;
		}
	}

	IEnumerator CoroutinePlay(CCAnimationData pAnimData)
	{
		this.mCurrentAnimation = pAnimData;
		AnimationClip animClip = GetAnimationClip(pAnimData.clipName);
		if (animClip == null)
		{
			yield break;
		}

		if (m_CrossEnable)
		{
			// Blends over 0.1 seconds in normalized time on layer 0, starting from the beginning
			// of the state.
			animator.CrossFade(pAnimData.clipName, 0.1f, 0, 0f);
		}
		else
		{
			animator.Play(pAnimData.clipName, 0, 0f);
		}
		if (m_SoundEnable)
		{
			// The sound on this object is always stopped, even when the new clip has none.
			TallenorAudio.StopOnTarget(gameObject);
			if (!string.IsNullOrEmpty(pAnimData.audio))
			{
				TallenorAudio.PlayOnTarget(gameObject, pAnimData.audio, false);
			}
		}

		if (pAnimData.wrapMode == WrapMode.Loop)
		{
			//循環播放: never ends by itself; the sound is replayed once per clip length.
			while (true)
			{
				yield return new WaitForSeconds(animClip.length);
				if (m_SoundEnable && !string.IsNullOrEmpty(pAnimData.audio))
				{
					TallenorAudio.PlayOnTarget(gameObject, pAnimData.audio, false);
				}
			}
		}
		else
		{
			//正常播完
			yield return new WaitForSeconds(animClip.length);
			m_Coroutine = null;
			// Auto-switch starts the next animation from the scene data.
			if (m_AutoSwitchEanble)
			{
				SwitchAnimation();
			}
		}
	}

	/// <summary>
	/// The clip's length in seconds, or 0 when the controller has no such clip.
	/// </summary>
	public float GetAnimatinClipLength(CCAnimationData pAnimData)
	{
		if (pAnimData == null)
		{
			return 0;
		}
		AnimationClip tAnimClip = GetAnimationClip(pAnimData.clipName);
		if (tAnimClip == null)
		{
			return 0;
		}
		return tAnimClip.length;
	}

	/// <summary>
	/// 获取动作片段
	/// </summary>
	public AnimationClip GetAnimationClip(string clip_name)
	{
		if (clip_name == null || !m_ClipDict.ContainsKey(clip_name))
		{
			Debug.LogWarning(_AnimatorPath + " : CharacterAnimator doesn't contain :" + clip_name);
			return null;
		}
		return m_ClipDict[clip_name];
	}
}
