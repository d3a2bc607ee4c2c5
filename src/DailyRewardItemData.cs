/*
 * Holds one daily reward: its type plus either a dress item or a coin amount, each filled by its
 * own constructor.
 */
using UnityEngine;

using ZenmeNia;
public class DailyRewardItemData
{
    public DailyRewardType type;
    public string ItemId;//商品ID
    public TallenorRoleDressItemHolder itemData;//衣服信息
    public int CoinNum;//奖励货币数量

    public bool IsNeedRV;

    /// <summary>
    /// Leaves CoinNum at 0; the coin constructor leaves itemData null.
    /// </summary>
    public DailyRewardItemData(DailyRewardType type, TallenorRoleDressItemHolder dressData)
    {
        this.type = type;
        this.itemData = dressData;
    }

    public DailyRewardItemData(DailyRewardType type, int coinnum)
    {
        this.type = type;
        this.CoinNum = coinnum;
    }
}
