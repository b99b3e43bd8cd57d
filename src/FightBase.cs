/*
 * Abstract fight mode holding its chapter model, with enter, per-frame update and exit hooks.
 */
using UnityEngine;

public abstract class FightBase
{
    public ChapterModel FightModel;
    public abstract void Enter(ChapterModel model);
    public abstract void Update();
    public abstract void Exit();
}
