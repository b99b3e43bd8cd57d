/*
 * Lazily created single instance per type: Singleton<T>.Ins makes a T on first use, stores it and
 * then calls its Init, so an Init that reads T.Ins again (PlayerModel.Init does) gets the same
 * object instead of recursing. Singleton.ClearAll drops every instance made so far, so that after a
 * logout (Trunk.ClearData) the models are built again from the new save.
 */
using System;
using System.Collections.Generic;

public class Singleton<T> where T : Singleton<T>, new()
{
    private static T ins;

    public static T Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new T();
                Singleton.Register(() => ins = null);
                ins.Init();
            }
            return ins;
        }
    }

    protected virtual void Init()
    {
    }
}

public static class Singleton
{
    private static List<Action> clearActions = new List<Action>();

    internal static void Register(Action clear)
    {
        clearActions.Add(clear);
    }

    /// <summary>
    /// Forgets every instance; the next Ins of each type makes and initialises a new one.
    /// </summary>
    public static void ClearAll()
    {
        List<Action> actions = clearActions;
        clearActions = new List<Action>();
        for (int i = 0; i < actions.Count; i++)
        {
            actions[i]();
        }
    }
}
