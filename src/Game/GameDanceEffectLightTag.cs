/*
 * Pooled light effect that, like the dance tag, hides itself at zero scale and follows a named
 * node on a role for workTime seconds. Unlike the dance tag, the light stays on the ground plane
 * plus offSetPos and shows at 0.6 scale. It has no particle system field to start or stop.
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
    public class GameDanceEffectLightTag : GameView
    {
        public bool isFollowPlayer = false;
        public GameObject followParent;

        public Vector3 offSetPos;
        public int m_Index;
        public int m_RoleIndex;


        [SerializeField]
        private string targetFollowName = string.Empty;
        private string selfCategoryName = string.Empty;

        [SerializeField]
        private float workTime = 8;



        protected override void OnRegister()
        {
            base.OnRegister();
            this.transform.localScale = Vector3.zero;
            // Needs an underscore in the object's name, because otherwise Substring is given -1
            // and throws.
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
            // Sets the node's height to zero before adding the offset. A node at (2, 1.4, 3) with
            // offSetPos (0, 0.05, 0) puts the light at (2, 0.05, 3).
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
                this.transform.localScale = Vector3.one * 0.6f;
            }
            // Runs even when no follow target was found. It is started by name so StopEffect can
            // stop it by name.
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
            this.transform.localScale = Vector3.zero;
        }

    }
}
