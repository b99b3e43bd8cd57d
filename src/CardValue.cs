/*
 * A card's or soldier's numbers at a level. Blood and Attack: the SoliderM base plus its growth per
 * level above 1, +20% for each skill level reached (DataUtil.LevelIndexs 6, 10, 14). BloodLvAdd and
 * AttackLvAdd: the player-level bonus (PlayerLevel.Addation percent) of the player's cards.
 * isSolider: id is a soldier id (a soldier made in a fight); it has no card and no player bonus.
 */
using Game.Util;
using UnityEngine;

public class CardValue
{
    private const float SkillLevelAddition = 0.2f;

    public Card card;
    public SoliderM soliderm;
    public SkillM skillm;
    public SkillV skillv;
    public int Lv;
    public int Blood;
    public int BloodLvAdd;
    public int Attack;
    public int AttackLvAdd;
    public int FightValue;

    public CardValue(int id, int lv, bool isSolider)
    {
        var config = Game.Trunk.ConfigMgr;
        card = isSolider ? null : config.GetCard(id);
        int soliderId = isSolider ? id : card.Solider;
        soliderm = config.GetSoliderM(soliderId);
        int skillId = soliderm.skill != null && soliderm.skill.Length > 0 ? soliderm.skill[0] : soliderId;
        skillm = config.GetSkillM(skillId);
        skillv = config.GetSkillV(skillId);

        Lv = Mathf.Max(1, lv >= 0 ? lv : card.Level);

        int reached = 0;
        for (int i = 1; i < DataUtil.LevelIndexs.Length; i++)
        {
            if (Lv >= DataUtil.LevelIndexs[i])
            {
                reached++;
            }
        }
        float multi = 1 + SkillLevelAddition * reached;
        Blood = Mathf.CeilToInt((soliderm.blood + soliderm.bloodGrow * (Lv - 1)) * multi);
        Attack = Mathf.CeilToInt((soliderm.attack + soliderm.attackGrow * (Lv - 1)) * multi);

        int addition = isSolider ? 0 : AttributeUtil.PlayerLevelAddition();
        BloodLvAdd = Mathf.FloorToInt(Blood * addition / 100f);
        AttackLvAdd = Mathf.FloorToInt(Attack * addition / 100f);

        FightValue = MathUtil.GetSoliderFight(Lv, isSolider ? soliderm.Quality : card.Quality);
    }
}
