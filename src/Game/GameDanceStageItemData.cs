using UnityEngine;
using ZenmeNia;

namespace Game
{
/// <summary>
/// One entry of a stage category; m_Index is the position within its category and is compared
/// across buttons.
/// </summary>
public class GameDanceStageItemData
{
    public int m_Index;
    public bool m_Select;
    public Game.DanceStageCategory CategoryID;
    public string m_IconPath;//button icon sprite path
    public TallenorLockType m_LockType;
    public string m_TargetObjPath; // path of item in scene
    public string m_TargetObjPath_Hiphop;
}
}
