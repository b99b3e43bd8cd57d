/*
 * Marks a seven-day sign-in entry as signed; day is 1-based, so day 1 sets index 0.
 */
using System.Collections.Generic;

public class SevenDayModelUtil : Singleton<SevenDayModelUtil>
{
    public List<SevenDayModel> SevenDayModels { get; private set; }

    protected override void Init()
    {
        base.Init();
    }

    public void SignSevenDay(int day)
    {
        SevenDayModels[day - 1].hasSign = true;
    }
}
