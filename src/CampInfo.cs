/// <summary>
/// Camp stats; a new camp starts at level 1, 1000 blood, 50 attack.
/// </summary>
public class CampInfo
{
    public int Blood;
    public int Attack;
    public int Level = 1;

    public CampInfo()
    {
        Level = 1;
        Blood = 1000;
        Attack = 50;
    }
}
