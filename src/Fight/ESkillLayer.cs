/*
 * Skill layers valued 0 to 2, with the same names and values as ParentType.
 */
namespace Fight
{
    public enum ESkillLayer
    {
        Ground = 0,  //地上的火焰
        Solider = 1,  //战士的libobuff
        Up = 2,  //飞行物体
    }
}
