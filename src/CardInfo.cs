
/// <summary>
/// A card's count, level and stats; Card fetches its config row from ConfigMgr by Id on each read.
/// </summary>
public class CardInfo
{
    public int Id;
    public int Count;
    public int Lv;
    public int CardPot;
    
    public int Attack;
    public int AttackExtra;
    public int Blood;
    public int BloodExtra;
    public int Fight;
    
    public Card Card
    {
        get { return Game.Trunk.ConfigMgr.GetCard(Id); }
    }
}
