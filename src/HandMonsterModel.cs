/*
 * A monster in the collection: met in a fight (ID = Monster row), and whether its collection
 * reward (Monster.Reward) has been taken.
 */
public class HandMonsterModel
{
    public int ID;
    public bool GetReward;
}
