/*
 * Holds the spa session state that other scripts share, through a single instance created on first
 * use. The state is fixed UV spots for pimples, pouches and concealer, cleanser drop points,
 * cucumber slots and pimple progress lists. It also holds references to the character and particle
 * controls, which other code assigns. The constructor fills the pimple, pouch and concealer data
 * once. The cleanser and cucumber lists are created only by InitCleanserData and InitMaskData.
 * Other code removes entries from them as steps are done, so an empty list means that step is
 * finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpaData
{
    /// <summary>
    /// Assigned from outside; the static CharacterControl property returns it through Instance.
    /// </summary>
    public SpaCharacterControl m_CharacterControl;
    public SpaParticleControl m_Particle;
    private static SpaData _this;
    public bool isPasteMask = false;
    // 痘痘的位置
    public Vector2[] m_PimplePos;
    public SpaItemData m_PouchData;
    public SpaItemData m_ConcealerData;
    public bool canDrag = true;
    
    public List<Vector2> m_PaintPosList;//清洁乳的下落的位置
    public List<Vector2> m_NozzlePos;//扩展液的位置
    public List<Vector3> m_CucumberPos;
    private SpaData()
    {
        InitSpaData();
    }
    public static SpaCharacterControl CharacterControl
    {
        get
        {
            return Instance.m_CharacterControl;
        }
    }
    public static SpaParticleControl Particle
    {
        get
        {
            return Instance.m_Particle;
        }
    }
    public static SpaData Instance
    {
        get
        {
            // A static field keeps its value across scene loads, so this state carries over unless
            // it is re-initialised.
            if (_this == null)
            {
                _this = new SpaData();
            }
            return _this;
        }
    }
    /// <summary>
    /// Builds a new array on each call, in this fixed order; PimpleSwab is not in it.
    /// </summary>
    public static SpaCategory[] GetCategory()
    {
        SpaCategory[] categeories = new SpaCategory[] {
            SpaCategory.Cleanser,
            SpaCategory.Mask,
            SpaCategory.Pimple,
            SpaCategory.Nosestrip,
            SpaCategory.Steam,
            SpaCategory.Pouch,
            SpaCategory.Concealer,
            SpaCategory.Perfume
        };
        return categeories;
    }
   
    private void InitSpaData()
    {
        // Pixel positions on a 1024 texture turned into UV; for example (531, 580) becomes about
        // (0.5186, 0.5664).
        m_PimplePos = new Vector2[] { GetUVPoint(531,580), GetUVPoint(610 ,561), GetUVPoint(592, 475), GetUVPoint(393, 321), GetUVPoint(438, 241), GetUVPoint(687,336), GetUVPoint(765, 294) };
        m_PouchData = new SpaItemData(new Vector2[] { new Vector2(0.313f, 0.381f), new Vector2(0.811f, 0.387f) });
        m_ConcealerData = new SpaItemData(new Vector2[] {new Vector2(0.299f, 0.306f),new Vector2(0.431f, 0.306f),
        new Vector2(0.684f, 0.302f),new Vector2(0.823f, 0.311f)});
    }
    private Vector2 GetUVPoint(float pX , float pY) {
        // Assumes a square texture of 1024 pixels.
        return new Vector2(pX/1024,pY/1024);
    }
    public void InitCleanserData()
    {
        m_PaintPosList = new List<Vector2>();
        m_PaintPosList.Add(new Vector2(0.412f, 0.575f));
        m_PaintPosList.Add(new Vector2(0.554f, 0.623f));
        m_PaintPosList.Add(new Vector2(0.711f, 0.579f));
        m_PaintPosList.Add(new Vector2(0.560f, 0.399f));
        m_PaintPosList.Add(new Vector2(0.381f, 0.283f));
        m_PaintPosList.Add(new Vector2(0.464f, 0.321f));
        m_PaintPosList.Add(new Vector2(0.642f, 0.328f));
        m_PaintPosList.Add(new Vector2(0.738f, 0.302f));
        m_PaintPosList.Add(new Vector2(0.588f, 0.173f));
        // A separate copy of the same nine points, so removing from one list leaves the other
        // unchanged.
        m_NozzlePos = new List<Vector2>(m_PaintPosList);
    }
    public void InitMaskData()
    {
        // Exactly two slots; InCucumberState and InCucumberFinished depend on this count.
        m_CucumberPos = new List<Vector3>();
        //黄瓜片的位置 
        m_CucumberPos.Add(new Vector3(-324,324,0));
        m_CucumberPos.Add(new Vector3(-168,324,0));
    }
    public Vector3 GetCucumberPos()
    {
        if (m_CucumberPos == null || m_CucumberPos.Count==0)
        {
            Debug.LogError(" GetCucumberPos null");
            return Vector3.zero;
        }
        // Hands out slots first in, first out, removing each one so it cannot be used twice.
        Vector3 pos = m_CucumberPos[0];
        m_CucumberPos.RemoveAt(0);
        return pos;
    }
    public Vector3 GetCucumberNearPos(Vector3 pos)
    {
        if (m_CucumberPos == null || m_CucumberPos.Count == 0)
        {
            Debug.LogError(" GetCucumberPos null");
            return Vector3.zero;
        }
        int index = -1;
        // Picks the closest remaining slot, and a tie keeps the earlier slot. For example, pos
        // (-200, 300, 0) is about 126.3 from (-324, 324) and 40 from (-168, 324), so the second
        // slot is returned.
        float minDistance = 10000;
        int count = m_CucumberPos.Count;
        for (int i = 0; i < count; i++)
        {
            float distance = (m_CucumberPos[i] - pos).magnitude;
            if (distance < minDistance)
            {
                minDistance = distance;
                index = i;
            }
        }
        Vector3 resPos = m_CucumberPos[index];
        m_CucumberPos.RemoveAt(index);
        return resPos;
    }
    public bool InCucumberState()
    {
        // True once at least one of the two slots has been taken; InitMaskData must have run
        // first.
        return m_CucumberPos.Count != 2;
    }
    public bool InCucumberFinished()
    {
        return m_CucumberPos.Count == 0;
    }
    #region pimple data
    // 痘痘数据
    public List<int> m_PimpleSwabData = new List<int>();
    public List<int> m_PimpleData = new List<int>();
   
    public void InitPimpleData()
    {
        m_PimpleSwabData.Clear();
        m_PimpleData.Clear();

    }
    public void AddPimple(int index)
    {
        m_PimpleData.Add(index);
    }
    //扩展液结束后  才添加痘痘数据
    public void AddPimpleSwab(int index)
    {
        m_PimpleSwabData.Add(index);
    }
    public bool ContainsPimpleSwab(int index)
    {
        return m_PimpleSwabData.Contains(index);
    }
    public bool ContainsPimpleZhen(int index)
    { 
        return m_PimpleData.Contains(index);
    }
    #endregion
    // 清洁乳判断洗掉乳液 是否洗完
    public bool IsCleaserFinished()
    {
        // Done when every cleanser point has been removed; InitCleanserData must have created the
        // list first.
        return SpaData.Instance.m_PaintPosList.Count == 0;
    }

}
