/// <summary>
/// Lists client-side event identifiers by implicit ordinal, with TestEventCode at 0. Inserting or
/// reordering members shifts every later value, so any stored or compared raw number would change
/// meaning.
/// </summary>
public enum ClientEventCode
{
    //---------测试协议--------------
    TestEventCode,
    RefreshFightTimer,
    RefreshLoading,

    CardAdd,
    CardLvUp,
    CardToFight,

    UpdateCoin,
    UpdateEnergy,
    UpdateEnergyTimer,
    UpdateMoney,
    UpdateCup,
    UpdateTicket,
    UpdateBrick,
    UpdateExp,
    UpdateChapterNode,
    UpdateName,
    UpdateHeadIcon,

    UpdateHeroEquip,
    UpdataFightValue,
    UpdateTaskUpdate,

    LvUpCamp,

    SetItemInfo,

    RefreshGameState,
    RefreshGuideState,

    OnSummonSolider,
    OnSoliderSkill,
    OnHeroDeath,

    OnGetSevenDay,
    OnGetHandMonster,

    //战场技能
    OnCampSkillUsed,
    OnCampSkillLvUp,

}
