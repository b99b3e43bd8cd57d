/*
 * A card's or soldier's numbers at a level. Blood and Attack are the soldier's own values: the
 * SoliderM base plus its growth per level above 1, then +20% each for every skill level reached
 * (DataUtil.LevelIndexs 6, 10, 14: the "血量+20% 攻击+20%" rows of the card info). BloodLvAdd and
 * AttackLvAdd are the player-level bonus (PlayerLevel.Addation percent) that the player's cards get;
 * they are recomputed when the player levels up (HoldCardModel.PlayerLvUpUpdate).
 * isSolider: id is a soldier id (SoliderM) rather than a card id; such a value (a soldier made in a
 * fight, either side) gets no player bonus and its card may be null.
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
        int soliderId;
        if (isSolider)
        {
            soliderId = id;
            card = System.Array.Find(config.CardData.Card, a => a.Solider == id);
        }
        else
        {
            card = config.GetCard(id);
            soliderId = card.Solider;
        }
        soliderm = config.GetSoliderM(soliderId);
        int skillId = soliderm.skill != null && soliderm.skill.Length > 0 ? soliderm.skill[0] : soliderId;
        skillm = config.GetSkillM(skillId);
        skillv = config.GetSkillV(skillId);

        Lv = lv >= 0 ? lv : (card != null ? card.Level : 1);
        Lv = Mathf.Max(1, Lv);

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

        FightValue = MathUtil.GetSoliderFight(Lv, card != null ? card.Quality : soliderm.Quality);
    }
}
