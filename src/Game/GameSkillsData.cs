/*
 * Plain record for one skill: its index, icon path, unlock condition, dance animation data, the
 * delay from starting that animation to the skill appearing, and a camera animation path.
 */
using System;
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
    /// 技能数据
    /// </summary>
    public class GameSkillsData
    {
        public int m_Index;                     //索引
        public string m_IconPath;               //图标
        public TallenorLockType m_LockType;         //解锁条件    
        public GameDanceAniData m_TargetAnis;   //技能动作
        public float m_AniTime;                 //开始动作到播放出技能时间        
        public string m_AniCameraPath;          //动画人物摄像机动画
    }

}
