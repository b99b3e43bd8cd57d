/*
 * Holds a PlayerInfo property that outside code can read but only this class can assign. The get
 * methods take separate success and failure callbacks, and the set methods take an optional state
 * callback.
 */
using System;
using UnityEngine;

public class ModelManager : MonoBehaviour
{
    public PlayerInfo PlayerInfo { get; private set; }

    public void GetPlayerInfo(string accountId, Action successCallBack, Action failedCallBack)
    {
    }

    public void SetPlayerInfo(Action<EMsgState> callBack = null)
    {
    }

    public void GetCardInfo(Action successCallBack,Action failedCallBack)
    {
    }

    public void SetCardInfo(Action<EMsgState> callBack = null)
    {
    }

    public void GetCampInfo(Action successCallBack, Action failedCallBack)
    {

    }
}
