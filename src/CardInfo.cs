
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


public class ShopItemInfo
{
    public int itemId;
    public int buyCount;
    public int buyCount2;
    public long buyTime;
    
}
