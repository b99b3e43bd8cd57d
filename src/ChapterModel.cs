/*
 * One fight level as the fight reads it: the fight fields of a ChapterLevel row (chapter levels)
 * or of a ChapterRisk row (adventure stages), built by ChapterUtil.
 */
public class ChapterModel
{
    public int ID;
    public int Chapter;
    public string backImg;
    public int TotalTime;
    public int bossId;
    public int blood;
    public int attack;
    public int[] summoner;
    public int[] summoncd;
    public int[] summonlv;
    public float Rate;
    public int[] rewardIds;
    public int[] rewardValues;
    public int[] extraParam1;
}
