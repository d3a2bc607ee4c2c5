/*
 * Stage effect whose particle system plays together with a sound. It plays when a stage item
 * button with the same index is clicked, or when InitFollowParent ties it to a role node. The
 * click subscription lives between AddListeners and RemoveListeners. While following, Update keeps
 * the effect on the ground plane under the node plus offSetPos until StopEffect, reached after
 * workTime seconds, stops the particles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.CompilerServices;
using TabTale;
using ZenmeNia;

using ZenmeNia;
using System.Xml.Serialization;
using Object = UnityEngine.Object;


namespace Game
{
    public class GameDanceEffectStageTag : GameView
    {
        public int m_Index;


        /// <summary>
        /// 当前音效
        /// </summary>
        [SerializeField]
        private TallenorAudioID m_CurAudioID;

        public bool isFollowPlayer = false;
        public GameObject followParent;

        public Vector3 offSetPos;
        public int m_RoleIndex;


        [SerializeField]
        private string targetFollowName = string.Empty;

        [SerializeField]
        private float workTime = 8;

        /// <summary>
        /// Filled by injection. AddListeners subscribes on it directly, so it must be set by then.
        /// </summary>
        [Inject]
        public GameDanceEffectStageItemClickSignal danceEffectStageItemClickSignal
        {
            get;
            set;
        }


        protected override void AddListeners()
        {
            base.AddListeners();
            danceEffectStageItemClickSignal.AddListener(OnDanceEffectStageItemClick);
        }

        protected override void RemoveListeners()
        {
            danceEffectStageItemClickSignal.RemoveListener(OnDanceEffectStageItemClick);
            base.RemoveListeners();
        }

        private void OnDanceEffectStageItemClick(GameDanceEffectStageItemButton button)
        {
            // A button with index 7 never triggers the effect, even when the indices match.
            if (button.m_Index == m_Index && button.m_Index != 7)
            {
                this.PlayEffect();
            }
        }


        public void PlayEffect()
        {
            // Needs a ParticleSystem on this same object, looked up again on each call.
            GetComponent<ParticleSystem>().Play();
            TallenorAudio.PlaySound(m_CurAudioID);
        }

        private void Update()
        {
            if (isFollowPlayer == false || followParent == null) { return; }
            var tPos = followParent.transform.position;
            tPos.y = 0;
            tPos += offSetPos;
            this.transform.position = tPos;
        }

        public void InitFollowParent(TallenorRoleEntity role)
        {

            Transform target = role.transform.FindNode(targetFollowName);
            if (target != null)
            {
                followParent = target.gameObject;
            }
            if (followParent != null)
            {
                isFollowPlayer = true;
            }
            this.StartCoroutine("WaitTime");
            // Plays straight away, whether or not the follow node was found.
            this.PlayEffect();
        }

        IEnumerator WaitTime()
        {
            yield return new WaitForSeconds(workTime);
            this.StopEffect();
        }


        public void StopEffect()
        {
            this.StopCoroutine("WaitTime");
            isFollowPlayer = false;
            // Stops only the particles; unlike the other effect tags, it does not hide the object
            // by scale.
            GetComponent<ParticleSystem>().Stop();
        }



    }
}
