/*
 * Defines the record for a timed scene effect, and a pooled dance effect that attaches to a named
 * node on a role. The effect hides itself at zero scale. InitFollowParent shows and starts it,
 * Update snaps it onto the node's position each frame, and StopEffect hides it again after
 * workTime seconds. OnUnRegister also hides it.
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
    /// <summary>
    /// 场景接到的模型类
    /// </summary>
    public class GameSceneEffectData
    {
        public float m_Time;                                //触发时间点
        public DanceEffectCategory m_EffectCategory = 0;    //触发的特效
        public int m_Index;                                 //游戏内索引
    }

    public class GameDanceEffectDanceTag : GameView
    {
        public bool isFollowPlayer = false;
        public GameObject followParent;

        public Vector3 offSetPos;
        public int m_Index;
        public int m_RoleIndex;


        /// <summary>
        /// Optional: when assigned, it plays when following starts and stops in StopEffect.
        /// </summary>
        [SerializeField]
        private ParticleSystem m_ParticleSystem;

        /// <summary>
        /// Name of the node searched under the role's transform; the effect follows that node.
        /// </summary>
        [SerializeField]
        private string targetFollowName = string.Empty;

        private string selfCategoryName = string.Empty;

        [SerializeField]
        private float workTime = 8;

        protected override void OnRegister()
        {
            base.OnRegister();
            this.transform.localScale = Vector3.zero;
            // The object's name must contain an underscore, because with none LastIndexOf gives -1
            // and Substring throws. For a name like Spark_03 the part kept is Spark.
            int tIndex = this.transform.name.LastIndexOf("_");
            selfCategoryName = this.transform.name.Substring(0, tIndex);
        }

        protected override void OnUnRegister()
        {
            this.CancelInvoke();
            followParent = null;
            this.transform.localScale = Vector3.zero;
            base.OnUnRegister();
        }



        private void Update()
        {
            if (isFollowPlayer == false || followParent == null) { return; }
            var tPos = followParent.transform.position;
            this.transform.position = tPos;
        }

        public void InitFollowParent(TallenorRoleEntity role)
        {
            // When the node is not found, followParent keeps whatever it held, so after
            // OnUnRegister cleared it the effect stays hidden while the timer still starts.
            Transform target = role.transform.FindNode(targetFollowName);
            if (target != null)
            {
                followParent = target.gameObject;
            }
            if (followParent != null)
            {
                isFollowPlayer = true;
                this.transform.localScale = Vector3.one;
                if (m_ParticleSystem != null)
                {
                    m_ParticleSystem.Play();
                }

            }
            // Started by name so that StopEffect can stop it with StopCoroutine using the same
            // string.
            this.StartCoroutine("WaitTime");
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
            if (m_ParticleSystem != null)
            {
                m_ParticleSystem.Stop();
            }

            this.transform.localScale = Vector3.zero;
        }

    }
}
