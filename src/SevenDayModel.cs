/*
 * One day of the seven-day sign-in (an entry of SevenDayModelUtil.SevenDayModels).
 */
public class SevenDayModel
{
    public bool hasSign;
}
