/*
 * The warning flash shown for two seconds when a chapter fight starts (FightChapter opens and
 * closes it); it shows only what its prefab holds.
 */
public class UIWaring : UIPanelBase
{
}
