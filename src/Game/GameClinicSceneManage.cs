using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

namespace Game
{
	/// <summary>
	/// The clinic: the dancer lies in as the patient. A tool found on its ailment is held while
	/// its treatment clip plays, then marked finished, and its value goes to the progress bar.
	/// </summary>
	public class GameClinicSceneManage : GameGenericSceneBase
	{
		[Inject]
		public GameClinicData clinicData { get; set; }

		[Inject]
		public GameClinicItemFindSignal itemFindSignal { get; set; }

		[Inject]
		public GameClinicItemFinishSignal itemFinishSignal { get; set; }

		[Inject]
		public ProcessBarAddSignal processBarAddSignal { get; set; }

		private List<GameClinicItemId> mInTreatment = new List<GameClinicItemId>();

		protected override void AddListeners()
		{
			base.AddListeners();
			itemFindSignal.AddListener(OnItemFind);
		}

		protected override void RemoveListeners()
		{
			itemFindSignal.RemoveListener(OnItemFind);
			base.RemoveListeners();
		}

		/// <summary>
		/// The patient takes the clinic's animator and clips, shared by every role.
		/// </summary>
		protected override void initCharacter()
		{
			base.initCharacter();
			m_CurRole.gameObject.SetActive(true);
			SceneRoleAnimator sceneRole = gameGlobalData.SceneRoleAnimator.Find(t => t.sceneID == m_SceneID && t.roleID == GameRoleID.None);
			m_CurRole.Animation.SetAnimationData(sceneRole.AnimatorControl);
			m_CurRole.Animation.SetAnimatorController(sceneRole.AnimatorControlPath);
			m_CurRole.Animation.SetAutoSwithEnable(true);
			m_CurRole.Animation.SwitchAnimation();
		}

		/// <summary>
		/// A find comes on every move over the ailment; only the first starts the treatment.
		/// </summary>
		private void OnItemFind(GameClinicItemId pID, GameClinicSickItemView pView, TallenorUIDragButton pButton)
		{
			if (clinicData.ItemFinish(pID) || mInTreatment.Contains(pID))
			{
				return;
			}
			mInTreatment.Add(pID);
			StartCoroutine(Treat(pID, pView, (GameClinicItemNormalDragView)pButton));
		}

		private IEnumerator Treat(GameClinicItemId pID, GameClinicSickItemView pView, GameClinicItemNormalDragView pTool)
		{
			pTool.canOperation = false;
			// Listeners of the same find (the spray particles) still see the tool unfinished.
			yield return null;
			IEnumerator treatment = TreatmentClip(pTool.dragObject);
			if (treatment != null)
			{
				yield return StartCoroutine(treatment);
			}
			pTool.canOperation = true;
			clinicData.SetItemFinish(pID);
			pView.hadFinished = true;
			mInTreatment.Remove(pID);
			itemFinishSignal.Dispatch(pID);
			processBarAddSignal.Dispatch(clinicData.GetItemValue(pID));
		}

		/// <summary>
		/// The treatment clip on the tool's drag art, if it has one.
		/// </summary>
		private IEnumerator TreatmentClip(GameObject pArt)
		{
			GameClinicInstanceInjectAnimation inject = pArt.GetComponentInChildren<GameClinicInstanceInjectAnimation>();
			if (inject != null)
			{
				return inject.PlayAnim();
			}
			GameClinicInstanceStethoscopeAnimation stethoscope = pArt.GetComponentInChildren<GameClinicInstanceStethoscopeAnimation>();
			if (stethoscope != null)
			{
				return stethoscope.PlayAnim();
			}
			GameClinicInstanceTemperatureAnimation temperature = pArt.GetComponentInChildren<GameClinicInstanceTemperatureAnimation>();
			if (temperature != null)
			{
				return temperature.PlayAnim();
			}
			GameClinicInstanceBoneAnimation bone = pArt.GetComponentInChildren<GameClinicInstanceBoneAnimation>();
			return bone != null ? bone.PlayAnim() : null;
		}
	}
}
