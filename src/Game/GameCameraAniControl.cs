/*
 * Plays a camera move through the legacy Animation component on the same object: Play starts its
 * default clip and Length gives that clip's duration in seconds, so both need that component and a
 * clip.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using TabTale;
using ZenmeNia;
using System.Xml.Serialization;


namespace Game
{
    public class GameCameraAniControl : MonoBehaviour
    {
        public Transform m_MoveTrans;
        public Transform m_LookTrans;

        /// <summary>
        /// 动作长度
        /// </summary>
        /// <value>The length.</value>
        public float Length
        {
            get
            {
                return GetComponent<Animation>().clip.length;
            }
        }

        public void Play()
        {
            Animation tAnimation = GetComponent<Animation>();
            tAnimation.Play();
        }
    }
}
