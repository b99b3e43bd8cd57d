/*
 * Saved state of one camp skill (CampSkill row ID): its level (from 1), the skill pieces held and
 * whether it is the one the camp uses in a fight.
 */
public class CampSkillInfo
{
    public int ID;
    public int Lv = 1;
    public int PieceCount;
    public bool used;
}
