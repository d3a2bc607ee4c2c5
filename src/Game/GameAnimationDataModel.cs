/*
 * Holds one animation request: clip name, audio to play with it, wrap mode, and an optional
 * resource path. A call with two strings builds a Normal model with an empty path, and a call with
 * three strings builds a Load model.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;
using TabTale;
using ZenmeNia;
using System.Xml.Serialization;
using Object = UnityEngine.Object;


namespace Game
{
    public class GameAnimationDataModel
    {
        public string animPath;
        public string clipName;
        public string audio;
        public WrapMode wrapMode;
        public AnimationDataType animType;

        public GameAnimationDataModel(string pClipName, string pAudio, WrapMode pWrapMode = WrapMode.Once)
        {
            animPath = string.Empty;
            clipName = pClipName;
            audio = pAudio;
            wrapMode = pWrapMode;
            animType = AnimationDataType.Normal;
        }

        /// <summary>
        /// Leaves every field at its default value, so animType is the enum's zero value.
        /// </summary>
        public GameAnimationDataModel()
        {

        }

        public GameAnimationDataModel(string pAnimPath, string pClipName, string pAudio, WrapMode pWrapMode = WrapMode.Once)
        {
            animPath = pAnimPath;
            clipName = pClipName;
            audio = pAudio;
            wrapMode = pWrapMode;
            animType = AnimationDataType.Load;
        }
    }
}
