/*
 * Keeps the hero's equipment, hero info and attack/blood numbers, and turns worn items into stat
 * bonuses. HeroModel.Init loads the saved equipment and hero info, runs HeroEquipInfo.Init to fill
 * the four slots, then computes totals. Totals start from base values derived from the player's
 * level. Each occupied slot then adds a bonus that HeroEquipInfo.GetEquipAddAttribute scales from
 * those base values by item type and quality. Equipment changes go through HeroEquipInfo or the
 * methods here, which flip IsEquip flags, update slot references and save the whole AllEquips
 * list; totals are rebuilt only when RefreshHeroTotalAttribute runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeroModel : Singleton<HeroModel>
{
    /// <summary>
    /// 装备
    /// </summary>
    public HeroEquipInfo HeroEquip;
    /// <summary>
    /// 英雄信息
    /// </summary>
    public HeroInfo HeroInfo;
    /// <summary>
    /// 基础属性
    /// </summary>
    public HeroAttributeData HeroBaseAttribute;
    /// <summary>
    /// 最终属性
    /// </summary>
    public HeroAttributeData HeroTotalAttribute;
    
    /// <summary>
    /// Order matters: HeroEquip must be loaded and its slots filled before
    /// RefreshHeroTotalAttribute reads them, and PlayerModel must already hold PlayerInfo because
    /// the base values read its Lv.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        HeroEquip = Game.Trunk.SaveMgr.GetHeroEquipInfo();
        // Running Init again is harmless because slots are reassigned from IsEquip flags and
        // defaults are appended only when no item of that type exists. Defaults appended in one
        // pass reach their slots on a later pass, since the slot loop runs before them.
        HeroEquip.Init();
        HeroInfo = Game.Trunk.SaveMgr.GetHeroInfo();
        RefreshHeroTotalAttribute();
    }

    /// <summary>
    /// Base values grow linearly with the player's level: Lv 2 gives blood 500 + 150*2 = 800 and
    /// attack 185 + 50*2 = 285. The object is created once and then overwritten in place, so
    /// references held elsewhere see the new values.
    /// </summary>
    public void RefreshHeroBaseAttribute()
    {
        if (HeroBaseAttribute == null)
        {
            HeroBaseAttribute = new HeroAttributeData();
        }
        HeroBaseAttribute.CurBlood = 500 + 150 * PlayerModel.Ins.PlayerInfo.Lv;
        HeroBaseAttribute.CurAttack = 185 + 50 * PlayerModel.Ins.PlayerInfo.Lv;
    }

    /// <summary>
    /// 刷新英雄属性
    /// </summary>
    public void RefreshHeroTotalAttribute()
    {
        // Base is refreshed first because every slot bonus below is a ratio of it.
        RefreshHeroBaseAttribute();
        if (HeroTotalAttribute == null)
        {
            HeroTotalAttribute = new HeroAttributeData();
        }
        // Totals restart from base on each call, so repeated refreshes don't stack bonuses. Each
        // bonus is a ratio of base rather than of the running total, so slot order doesn't change
        // the result. For example, at Lv 2 a quality-1 weapon whose config AttackType is 0 adds
        // ceil(285*0.15) = 43 attack and 800*0.5 = 400 blood, giving 328 attack and 1200 blood.
        HeroTotalAttribute.CurAttack = HeroBaseAttribute.CurAttack;
        HeroTotalAttribute.CurBlood = HeroBaseAttribute.CurBlood;
        //计算武器加值
        if (HeroEquip.WuqiEquip != null)
        {
            HeroAttributeData extraAttribute = HeroEquip.GetEquipAddAttribute(HeroEquip.WuqiEquip, HeroBaseAttribute);
            HeroTotalAttribute.CurAttack += extraAttribute.CurAttack;
            HeroTotalAttribute.CurBlood += extraAttribute.CurBlood;
        }
        //计算头盔加值
        if (HeroEquip.HeadEquip != null)
        {
            HeroAttributeData extraAttribute = HeroEquip.GetEquipAddAttribute(HeroEquip.HeadEquip, HeroBaseAttribute);
            HeroTotalAttribute.CurAttack += extraAttribute.CurAttack;
            HeroTotalAttribute.CurBlood += extraAttribute.CurBlood;
        }
        //计算上衣加值
        if (HeroEquip.UpEquip != null)
        {
            HeroAttributeData extraAttribute = HeroEquip.GetEquipAddAttribute(HeroEquip.UpEquip, HeroBaseAttribute);
            HeroTotalAttribute.CurAttack += extraAttribute.CurAttack;
            HeroTotalAttribute.CurBlood += extraAttribute.CurBlood;
        }
        //计算下衣加值
        if (HeroEquip.DownEquip != null)
        {
            HeroAttributeData extraAttribute = HeroEquip.GetEquipAddAttribute(HeroEquip.DownEquip, HeroBaseAttribute);
            HeroTotalAttribute.CurAttack += extraAttribute.CurAttack;
            HeroTotalAttribute.CurBlood += extraAttribute.CurBlood;
        }
    }

    
    #region 装备相关
    /// <summary>
    /// 装备某个装备
    /// </summary>
    /// <param name="itemInfo"></param>
    public void EquipUsed(EquipItemInfo itemInfo)
    {
        // Only slots and flags change here; call RefreshHeroTotalAttribute afterwards for the new
        // item to count in the totals.
        HeroEquip.Used(itemInfo);
    }

    /// <summary>
    /// 卸下装备
    /// </summary>
    /// <param name="itemInfo"></param>
    public void EquipUnUsed(EquipItemInfo itemInfo)
    {
        // Totals still include the removed item until RefreshHeroTotalAttribute is called again.
        HeroEquip.UnUsed(itemInfo);
    }

    /// <summary>
    /// 计算装备升级需要的装备
    /// </summary>
    /// <param name="itemInfo"></param>
    /// <param name="count"></param>
    public List<EquipItemInfo> LvUpNeedEquips(EquipItemInfo itemInfo, int count)
    {
        // Gathers up to count unequipped copies that match both ID and Quality, in AllEquips
        // order, and skips the item being upgraded by reference. The list is shorter than count
        // when not enough copies exist, so callers compare its Count before upgrading. A count of
        // 0 or less returns an empty list.
        List<EquipItemInfo> needEquips = new List<EquipItemInfo>();
        for (int i = 0; i < HeroEquip.AllEquips.Count; i++)
        {
            EquipItemInfo tempInfo = HeroEquip.AllEquips[i];
            //不计算需要强化的装备
            if (tempInfo.IsEquip == false && tempInfo != itemInfo)
            {
                if (tempInfo.ID == itemInfo.ID && tempInfo.Quality == itemInfo.Quality)
                {
                    if (needEquips.Count < count)
                    {
                        needEquips.Add(tempInfo);
                    }
                }
            }
        }
        return needEquips;
    }
    
    /// <summary>
    /// 装备升级
    /// </summary>
    /// <param name="itemInfo"></param>
    public void EquipLvUp(EquipItemInfo itemInfo, List<EquipItemInfo> equipItems, int coin)
    {
        // Consumed items are removed by reference, and ones not in AllEquips are skipped. The list
        // is expected to come from LvUpNeedEquips, so worn items and the target item aren't
        // removed.
        for (int i = 0; i < equipItems.Count; i++)
        {
            EquipItemInfo equipItem = equipItems[i];
            if (HeroEquip.AllEquips.Contains(equipItem))
            {
                HeroEquip.AllEquips.Remove(equipItem);
            }
        }
        // GetEquipAddAttribute indexes four-entry tables with Quality - 1, so stat lookups need
        // Quality between 1 and 4.
        itemInfo.Quality++;
        // The cost is passed negated, so coin is subtracted. The save comes after both the
        // removals and the quality bump, so the stored list holds both changes.
        PlayerModel.Ins.UpdateCoin(-coin);
        Game.Trunk.SaveMgr.SaveEquipItems(HeroEquip.AllEquips);
    }

    /// <summary>
    /// 获取新装备
    /// </summary>
    /// <param name="id"></param>
    public void EquipGet(int id, int quality)
    {
        // Builds an unequipped item from config. EquipType comes from the config row, and EquuipId
        // is the ID modulo 100; for example, ID 9102 gives 2. The list is saved after this single
        // add.
        Equip cfg = Game.Trunk.ConfigMgr.GetEquip(id);
        EquipItemInfo itemInfo = new EquipItemInfo();
        itemInfo.EquipType = (EHeroEquipType)cfg.EquipType;
        itemInfo.IsEquip = false;
        itemInfo.EquuipId = cfg.ID % 100;
        itemInfo.ID = cfg.ID;
        itemInfo.Quality = quality;
        HeroEquip.AllEquips.Add(itemInfo);
        Game.Trunk.SaveMgr.SaveEquipItems(HeroEquip.AllEquips);
    }
    
    /// <summary>
    /// 获取新装备
    /// </summary>
    /// <param name="id"></param>
    public void EquipGet(List<int> ids, List<int> qualitys)
    {
        // ids and qualitys are parallel, with qualitys[i] belonging to ids[i], so qualitys must be
        // at least as long as ids. One save covers the whole batch.
        for (int i = 0; i < ids.Count; i++)
        {
            Equip cfg = Game.Trunk.ConfigMgr.GetEquip(ids[i]);
            EquipItemInfo itemInfo = new EquipItemInfo();
            itemInfo.EquipType = (EHeroEquipType)cfg.EquipType;
            itemInfo.IsEquip = false;
            itemInfo.EquuipId = cfg.ID % 100;
            itemInfo.ID = cfg.ID;
            itemInfo.Quality = qualitys[i];
            HeroEquip.AllEquips.Add(itemInfo);
        }
        Game.Trunk.SaveMgr.SaveEquipItems(HeroEquip.AllEquips);
    }
    
    /// <summary>
    /// 获取新装备
    /// </summary>
    /// <param name="id"></param>
    public void EquipGet(List<EquipItemInfo> itemInfos)
    {
        // Items are added as given: their IsEquip flags are unchanged and no slot is assigned.
        HeroEquip.AllEquips.AddRange(itemInfos);
        Game.Trunk.SaveMgr.SaveEquipItems(HeroEquip.AllEquips);
    }
    #endregion
    
}


/// <summary>
/// Default hero data for a new object: level 1 and a fixed name.
/// </summary>
public class HeroInfo
{
    public int HeroLv;
    public string HeroName;

    public HeroInfo()
    {
        HeroLv = 1;
        HeroName = "狗蛋";
    }
}

/// <summary>
/// Attack and blood pair used for base values, totals and per-item bonuses alike.
/// </summary>
public class HeroAttributeData
{
    /// <summary>
    /// 当前血量
    /// </summary>
    public int CurBlood;
    /// <summary>
    /// 当前攻击力
    /// </summary>
    public int CurAttack;
}

/// <summary>
/// Holds the four equipment slots plus every owned item. Slots point at entries of AllEquips, and
/// an item's IsEquip flag marks it as worn.
/// </summary>
public class HeroEquipInfo
{
    /// <summary>
    /// 头部装备
    /// </summary>
    public EquipItemInfo HeadEquip;
    /// <summary>
    /// 铠甲装备
    /// </summary>
    public EquipItemInfo UpEquip;
    /// <summary>
    /// 靴子装备
    /// </summary>
    public EquipItemInfo DownEquip;
    /// <summary>
    /// 武器装备
    /// </summary>
    public EquipItemInfo WuqiEquip;
    /// <summary>
    /// 拥有的装备
    /// </summary>
    public List<EquipItemInfo> AllEquips = new List<EquipItemInfo>();
    //计算武器
    private float[] _shortWuqiAttack = new float[] { 0.15f, 0.5f, 1f, 2f };
    /// <summary>
    /// Each table is indexed by Quality - 1, so entry 0 is quality 1 and entry 3 is quality 4.
    /// Values are multipliers on base stats. Weapons whose config AttackType is 0 use the short
    /// pair, and all other weapons use the far pair.
    /// </summary>
    private float[] _shortWuqiBlood = new float[] { 0.5f, 1.5f, 2.5f, 3f };
    private float[] _farWuqiAttack = new float[4];
    private float[] _farWuqiBlood = new float[] { 0.35f, 0.8f, 1f, 3.5f };
    //头盔
    private float[] _headAttack = new float[4];
    private float[] _headBlood = new float[] { 0.2f, 0.45f, 0.8f, 1.5f };
    //铠甲
    private float[] _upAttack = new float[] { 0.2f, 0.45f, 0.8f, 1.5f };
    private float[] _upBlood = new float[] { 0.3f, 0.5f, 1.2f, 2.5f };
    //靴子
    private float[] _downAttack = new float[] { 0.2f, 0.45f, 0.8f, 1.5f };
    private float[] _downBlood = new float[] { 0.3f, 0.5f, 1.2f, 2.5f };
    

    /// <summary>
    /// Loads owned items from save and fills slots and defaults at once. Slots are nulled first so
    /// that only IsEquip flags decide them.
    /// </summary>
    public HeroEquipInfo()
    {
        AllEquips = Game.Trunk.SaveMgr.GetEquipItems();
        WuqiEquip = null;
        HeadEquip = null;
        UpEquip = null;
        DownEquip = null;
        Init();
    }

    public void Init()
    {
        // Each item flagged IsEquip fills the slot for its type; if several share a type, the last
        // one in the list wins.
        for (int i = 0; i < AllEquips.Count; i++)
        {
            EquipItemInfo itemInfo = AllEquips[i];
            if (itemInfo.IsEquip && itemInfo.EquipType == EHeroEquipType.WuQi)
            {
                WuqiEquip = itemInfo;
            }
            if (itemInfo.IsEquip && itemInfo.EquipType == EHeroEquipType.Head)
            {
                HeadEquip = itemInfo;
            }
            if (itemInfo.IsEquip && itemInfo.EquipType == EHeroEquipType.UpEquip)
            {
                UpEquip = itemInfo;
            }
            if (itemInfo.IsEquip && itemInfo.EquipType == EHeroEquipType.DownEquip)
            {
                DownEquip = itemInfo;
            }
        }

        // Guarantees at least one item of each of the four types. The check matches any owned item
        // of that type, worn or not, so a default is added only when none exists at all. Defaults
        // are marked IsEquip but appended after the slot loop, so they reach a slot on the next
        // Init pass.
        if (AllEquips.Find(a => a.EquipType == EHeroEquipType.WuQi) == null)
        {
            //添加一个新武器
            EquipItemInfo itemInfo = new EquipItemInfo();
            itemInfo.EquipType = EHeroEquipType.WuQi;
            itemInfo.IsEquip = true;
            itemInfo.EquuipId = 2;
            itemInfo.ID = 9002;
            itemInfo.Quality = 1;
            AllEquips.Add(itemInfo);
        }
        
        if (AllEquips.Find(a => a.EquipType == EHeroEquipType.Head) == null)
        {
            //添加一个新头盔
            EquipItemInfo itemInfo = new EquipItemInfo();
            itemInfo.EquipType = EHeroEquipType.Head;
            itemInfo.IsEquip = true;
            itemInfo.EquuipId = 2;
            itemInfo.ID = 9102;
            itemInfo.Quality = 1;
            AllEquips.Add(itemInfo);
        }
        
        if (AllEquips.Find(a => a.EquipType == EHeroEquipType.UpEquip) == null)
        { 
            //添加一个新护甲
            EquipItemInfo itemInfo = new EquipItemInfo();
            itemInfo.EquipType = EHeroEquipType.UpEquip;
            itemInfo.IsEquip = true;
            itemInfo.EquuipId = 1;
            itemInfo.ID = 9201       ;
            itemInfo.Quality = 1;
            AllEquips.Add(itemInfo);
        }
        
        if (AllEquips.Find(a => a.EquipType == EHeroEquipType.DownEquip) == null)
        { 
            //添加一个新靴子
            EquipItemInfo itemInfo = new EquipItemInfo();
            itemInfo.EquipType = EHeroEquipType.DownEquip;
            itemInfo.IsEquip = true;
            itemInfo.EquuipId = 1;
            itemInfo.ID = 9301;
            itemInfo.Quality = 1;
            AllEquips.Add(itemInfo);
        }
    }

    /// <summary>
    /// Equipping clears the flag on the current occupant, then points the slot at the new item.
    /// Re-equipping the item already worn clears its flag and then sets it again, so it ends up
    /// equipped. The full list is saved after every change.
    /// </summary>
    public void Used(EquipItemInfo itemInfo)
    {
        switch (itemInfo.EquipType)
        {
            case EHeroEquipType.WuQi:
                if (WuqiEquip != null)
                {
                    WuqiEquip.IsEquip = false;
                }
                WuqiEquip = itemInfo;
                break;
            case EHeroEquipType.Head:
                if (HeadEquip != null)
                {
                    HeadEquip.IsEquip = false;
                }
                HeadEquip = itemInfo;
                break;
            case EHeroEquipType.UpEquip:
                if (UpEquip != null)
                {
                    UpEquip.IsEquip = false;
                }
                UpEquip = itemInfo;
                break;
            case EHeroEquipType.DownEquip:
                if (DownEquip != null)
                {
                    DownEquip.IsEquip= false;
                }

                DownEquip = itemInfo;
                break; 
        }
        itemInfo.IsEquip = true;
        Game.Trunk.SaveMgr.SaveEquipItems(AllEquips);
    }

    /// <summary>
    /// The slot is cleared by the item's type alone, so the item passed should be the one currently
    /// in that slot.
    /// </summary>
    public void UnUsed(EquipItemInfo itemInfo)
    {
        switch (itemInfo.EquipType)
        {
            case EHeroEquipType.WuQi:
                itemInfo.IsEquip = false;
                WuqiEquip = null;
                break;
            case EHeroEquipType.Head:
                itemInfo.IsEquip = false;
                HeadEquip = null;
                break;
            case EHeroEquipType.UpEquip:
                itemInfo.IsEquip = false;
                UpEquip = null;
                break;
            case EHeroEquipType.DownEquip:
                itemInfo.IsEquip= false;
                DownEquip = null;
                break; 
        }
        Game.Trunk.SaveMgr.SaveEquipItems(AllEquips);
    }
    /// <summary>
    /// 计算装备增加的属性
    /// </summary>
    /// <param name="equipItem"></param>
    /// <returns></returns>
    public HeroAttributeData GetEquipAddAttribute(EquipItemInfo equipItem, HeroAttributeData heroBase)
    {
        // The type and AttackType come from the config row for equipItem.ID, not from the item's
        // own EquipType. A type outside the four cases leaves both ratios at 0 and returns a zero
        // bonus.
        HeroAttributeData extraAttribute = new HeroAttributeData();
        Equip equipData = Game.Trunk.ConfigMgr.GetEquip(equipItem.ID);
        float attackRatio = 0f;
        float bloodRatio = 0f;

        switch ((EHeroEquipType)equipData.EquipType)
        {
            case EHeroEquipType.WuQi:
                if (equipData.AttackType == 0)
                {
                    attackRatio = _shortWuqiAttack[equipItem.Quality - 1];
                    bloodRatio = _shortWuqiBlood[equipItem.Quality - 1];
                }
                else
                {
                    attackRatio = _farWuqiAttack[equipItem.Quality - 1];
                    bloodRatio = _farWuqiBlood[equipItem.Quality - 1];
                }
                break;
            case EHeroEquipType.Head:
                attackRatio = _headAttack[equipItem.Quality - 1];
                bloodRatio = _headBlood[equipItem.Quality - 1];
                break;
            case EHeroEquipType.UpEquip:
                attackRatio = _upAttack[equipItem.Quality - 1];
                bloodRatio = _upBlood[equipItem.Quality - 1];
                break;
            case EHeroEquipType.DownEquip:
                attackRatio = _downAttack[equipItem.Quality - 1];
                bloodRatio = _downBlood[equipItem.Quality - 1];
                break;
        }
        
        // Bonuses round up: base attack 285 with ratio 0.15 gives 42.75, which becomes 43.
        extraAttribute.CurAttack = Mathf.CeilToInt(heroBase.CurAttack * attackRatio);
        extraAttribute.CurBlood = Mathf.CeilToInt(heroBase.CurBlood * bloodRatio);

        return extraAttribute;
    }
    
}

/// <summary>
/// One owned equipment entry. Entries are compared by reference in slot checks and removals, so two
/// items with the same ID and Quality stay distinct.
/// </summary>
public class EquipItemInfo
{
    /// <summary>
    /// 装备类型
    /// </summary>
    public EHeroEquipType EquipType;
    /// <summary>
    /// 是否装备者
    /// </summary>
    public bool IsEquip;
    /// <summary>
    /// 装备Id
    /// </summary>
    public int EquuipId;
    /// <summary>
    /// 装备稀有度
    /// </summary>
    public int Quality;
    /// <summary>
    /// 表格Id
    /// </summary>
    public int ID;
}
