/*
 * Plays the story scenes for the chapter stored in save, in config order, through the plot panel.
 * In both paths the stored chapter is cleared to -1 before the callback runs, so the same scenes
 * do not play again.
 */
using Game.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlotModel : Singleton<PlotModel>
{
    //发生剧情的章节
    public List<int> ChapterIds;

    protected override void Init()
    {
        base.Init();
    }

    public void CheckPlot(Action callBack)
    {
        int currentChapter = Game.Trunk.SaveMgr.GetCurrentPlot();
        Queue<Plot> plots = new Queue<Plot>();
        for (int i = 0; i < Game.Trunk.ConfigMgr.PlotData.Plot.Length; i++)
        {
            var p = Game.Trunk.ConfigMgr.PlotData.Plot[i];
            if (p.chapterId == currentChapter)
            {
                plots.Enqueue(p);
            }
        }
        if (plots.Count > 0)
        {
            Game.Trunk.PanelMgr.Open<UIPlot>(new UIPlot.Param(plots, () => { Game.Trunk.SaveMgr.SetCurrentPlot(-1); callBack?.Invoke(); }), false);
        }
        else
        {
            Game.Trunk.SaveMgr.SetCurrentPlot(-1);
            callBack?.Invoke();
        }
    }
}
