/*
 * Plays the attached particle system for two seconds each time the clinic signals that the spray
 * item was found, unless the spray step is already finished. The listener is added and removed
 * through the base view's listener hooks. The particle system is fetched in Start, so it must sit
 * on the same GameObject.
 */
using UnityEngine;
using System.Collections;
using ZenmeNia;

namespace Game
{
    public class GameClinicSprayParticleControlView : TabTale.GameView
    {
        [Inject]
        public GameClinicItemFindSignal findSignal { get; set; }

        [Inject]
        public GameClinicData clinicData { get; set; }

        private ParticleSystem mParticleSystem;

        protected override void AddListeners()
        {
            base.AddListeners();
            findSignal.AddListener(OnFind);
        }

        protected override void RemoveListeners()
        {
            findSignal.RemoveListener(OnFind);
            base.RemoveListeners();
        }

        protected override void Start()
        {
            base.Start();
            mParticleSystem = transform.GetComponent<ParticleSystem>();
        }

        private void OnFind(GameClinicItemId pID, GameClinicSickItemView pView, TallenorUIDragButton pBtn)
        {
            if (clinicData.ItemFinish(GameClinicItemId.Spray))
            {
                return;
            }

            if (pID != GameClinicItemId.Spray)
                return;

            // A new find while the effect runs stops the old coroutine first, so the two-second
            // window restarts from the latest find and an earlier Stop cannot cut it short.
            if (mCoroutine != null)
            {
                StopCoroutine(mCoroutine);
                mCoroutine = null;
            }

            mCoroutine = StartCoroutine(PlayParticle());
        }

        private Coroutine mCoroutine;

        IEnumerator PlayParticle()
        {
            mParticleSystem.Play();
            yield return new WaitForSeconds(2);
            mParticleSystem.Stop();
        }
    }
}
