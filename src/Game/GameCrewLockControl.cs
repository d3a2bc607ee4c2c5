/*
 * Sets up the lock data for one crew team slot and keeps this UI element pinned over a scene
 * object. InitCrewState needs roleTeamEntity to be assigned first. It builds the item key from the
 * global current role, the team and the index, then picks a lock type from the index. It passes
 * both, with the injected model, to InitState. LateUpdate projects followObject through crewCamera
 * onto this RectTransform.
 */
using UnityEngine;
using ZenmeNia;

namespace Game
{
	public class GameCrewLockControl : TallenorLockableStateControl
	{
		[Inject]
		public GameItemStateModel itemStateModel
		{
			get;
			set;
		}

		[HideInInspector]
		public GameCrewRoleTeamEntity roleTeamEntity;

		private string itemkey = string.Empty;

		[Inject]
		public GameGlobalData globalDate
		{
			get;
			set;
		}

        [HideInInspector]
        public UnityEngine.GameObject followObject;
        [HideInInspector]
        public UnityEngine.Camera crewCamera;

        private UnityEngine.Vector3 mPos;

		public TallenorLockableItemData lockState;

		public void InitCrewState()
		{
			// The slot number is index+1 padded to three digits, so index 4 gives the suffix 005.
			itemkey = string.Format(
                "{0}_crew_{1}_{2:D3}",
				(TallenorRoot.GetInstance<GameGlobalData>().curRole == GameRoleID.Ballet)?"Crew Selection Ballerina":"Crew Selection Hip Hop",
				roleTeamEntity.data.crewTeam.ToString(),
				roleTeamEntity.data.index + 1
			);
			
			lockState = new TallenorLockableItemData();
			
			// Index 0 gets no lock type here. Later slots cycle by index mod 3: 1, 4 and 7 get RV;
			// 2, 5 and 8 get IAP; 3, 6 and 9 get Non.
			if (roleTeamEntity.data.index > 0)
			{// lock
				if (roleTeamEntity.data.index %3==1)
				{
					lockState.lockType = TallenorLockType.RV;
				}
				else if (roleTeamEntity.data.index % 3 == 2)
				{
					lockState.lockType = TallenorLockType.IAP;
				}
				else
				{
					lockState.lockType = TallenorLockType.Non;
				}
			}
			
			lockState.flurryKey = itemkey;
			lockState.itemId = itemkey;
			lockState.storeProductId = TallenorStoreID.AllItems;
			
			InitState(lockState, itemStateModel);
		}

        void LateUpdate()
        {
            // LateUpdate runs after every Update, so the followed object's position is final for
            // this frame.
            if (crewCamera == null || followObject == null)
                return;
            mPos = followObject.transform.position;

            mPos = crewCamera.WorldToScreenPoint(mPos);

            UnityEngine.RectTransformUtility.ScreenPointToWorldPointInRectangle(transform.GetComponent<RectTransform>(), mPos, crewCamera, out mPos);
    
                transform.position = mPos;
        }

		public void ShowRV()
		{
			TallenorMainController.AdsControl.RequesetRV(this);
		}
	}
}
