/*
 * Defines the ordered spa steps and two signals that carry a step. SpaCategoryExtensions maps each
 * step to the step after it, to resource paths for its plant, icon and mask, and to a paint-canvas
 * layer number. SpaNextSignal reports a finished step, and SpaCategorySignal announces a step
 * change to the nozzle view.
 */
using System.IO;
using strange.extensions.signal.impl;
using UnityEngine.UI;

public class SpaCategorySignal : Signal<SpaCategory>
{

}


public enum SpaCategory
{
    /// <summary>
    /// None is -1, so GetPaintLayer maps it to 299 and GetNext returns it for any step outside the
    /// chain.
    /// </summary>
    None = -1,
    /// <summary>
    /// Cleanser starts at 0, which makes each later member's value its position in the list.
    /// </summary>
    Cleanser = 0,
    Mask,               // 面膜
    Pimple,             // 祛痘
    Nosestrip,          // 去负侧
    Steam,              // 蒸脸
    Pouch,              // 去眼袋
    Concealer,          // 遮瑕
    Perfume,            // 喷香水
    PimpleSwab,         // the swab layer of the pimple step (308)
}


/// <summary>
/// The nozzle view dispatches this signal with the completed step. SpaCategoryButton listens for it
/// and marks the matching button finished.
/// </summary>
public class SpaNextSignal : Signal<SpaCategory>
{

}


public static class SpaCategoryExtensions
{

    /// <summary>
    /// Runs Cleanser to Perfume in declaration order. Perfume maps to itself as the last step,
    /// while PimpleSwab and None return None.
    /// </summary>
    public static SpaCategory GetNext(this SpaCategory category)
    {
        switch (category)
        {
            case SpaCategory.Cleanser: return SpaCategory.Mask;
            case SpaCategory.Mask: return SpaCategory.Pimple;
            case SpaCategory.Pimple: return SpaCategory.Nosestrip;
            case SpaCategory.Nosestrip: return SpaCategory.Steam;
            case SpaCategory.Steam: return SpaCategory.Pouch;
            case SpaCategory.Pouch: return SpaCategory.Concealer;
            case SpaCategory.Concealer: return SpaCategory.Perfume;
            case SpaCategory.Perfume: return SpaCategory.Perfume;
            default: return SpaCategory.None;
        }
    }

    /// <summary>
    /// Categories without an entry, such as PimpleSwab, return an empty string.
    /// </summary>
    public static string GetPlantName(this SpaCategory category)
    {
        switch (category)
        {
            case SpaCategory.Cleanser:              return "spa_plant/cleaner";              
            case SpaCategory.Mask:                  return "spa_plant/mask";                 
            case SpaCategory.Pimple:                return "spa_plant/pimple";               
            case SpaCategory.Nosestrip:             return "spa_plant/nosestrip";            
            case SpaCategory.Steam:                 return "spa_plant/steam";                
            case SpaCategory.Pouch:                 return "spa_plant/pouch";                
            case SpaCategory.Concealer:             return "spa_plant/concealer";            
            case SpaCategory.Perfume:               return "spa_plant/perfume";              
            default:return string.Empty;
        }
    }

    /// <summary>
    /// Categories without an entry return the literal text "null", not a null reference.
    /// </summary>
    public static string GetSpriteName_Normal(this SpaCategory category)
    {
        switch (category)
        {
            case SpaCategory.Cleanser:              return "spa_category/ico_cleanser";
            case SpaCategory.Mask:                  return "spa_category/ico_mask";
            case SpaCategory.Pimple:                return "spa_category/ico_pimple";
            case SpaCategory.Nosestrip:             return "spa_category/ico_nosestrip";
            case SpaCategory.Steam:                 return "spa_category/ico_steam_front";
            case SpaCategory.Pouch:                 return "spa_category/ico_pouch";
            case SpaCategory.Concealer:             return "spa_category/ico_concealer";
            case SpaCategory.Perfume:               return "spa_category/ico_perfumer";
            default:return "null";
        }
    }

    /// <summary>
    /// The layer is 300 plus the enum value: Cleanser gives 300, Mask 301 and Perfume 307.
    /// </summary>
    public static int GetPaintLayer(this SpaCategory category)
    {
        return 300 + (int)category;
    }

    /// <summary> 得到当前涂色mask   地址 </summary>
    public static string GetMaskName(this SpaCategory category)
    {
        switch (category)
        {
            case SpaCategory.Cleanser:              
                return string.Format("Spa{0}cleanser_002", Path.AltDirectorySeparatorChar);
            case SpaCategory.Mask:                  
                return string.Format("Spa{0}mask_004", Path.AltDirectorySeparatorChar);
            case SpaCategory.Nosestrip:             
                return string.Format("Spa{0}noseStrip_001", Path.AltDirectorySeparatorChar);
            case SpaCategory.Steam:                 
                return string.Format("Spa{0}steam_001", Path.AltDirectorySeparatorChar);
            case SpaCategory.Pouch:                 
                return string.Format("Spa{0}pouch_001", Path.AltDirectorySeparatorChar);
            case SpaCategory.Concealer:             
                return string.Format("Spa{0}concealer", Path.AltDirectorySeparatorChar);
            default:
                return string.Empty;
        }
    }

}
