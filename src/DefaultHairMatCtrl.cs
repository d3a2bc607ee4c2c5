/*
 * Pushes one colour or one selection index into every procedural material in mats, then rebuilds
 * each material's textures so the change shows.
 */
using UnityEngine;

public class DefaultHairMatCtrl : MonoBehaviour 
{
    public Material[] mats;

    public ParticleSystem hairPar;

	public void InitDefaultHaitMat (Color color)
	{
        for(int i =0;i< mats.Length;++i)
        {
            // The as-cast yields null for a non-procedural entry, so every element of mats has to
            // be a procedural material.
            ProceduralMaterial mat = mats[i] as ProceduralMaterial;
            mat.SetProceduralColor("Output_Color", color);
            mat.RebuildTextures(); 
        }
	}

    public void ChangeLightEffect(int index)
    {
        for(int i = 0;i < mats.Length;++i)
        {
            ProceduralMaterial mat = mats[i] as ProceduralMaterial;
            mat.SetProceduralFloat("Input_Selection",index);
            mat.RebuildTextures();
        }
    }
}
