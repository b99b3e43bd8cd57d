/// <summary>
/// Plain data holder: an item id, two integer counts and a long time value.
/// </summary>
public class ShopItemInfo
{
    public int itemId;
    public int buyCount;
    public int buyCount2;
    public long buyTime;
    
}
