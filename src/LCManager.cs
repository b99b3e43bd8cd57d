/*
 * Reads and writes cloud save records through LeanCloud Storage, using the class name that MsgDic
 * gives for each message id. GetData and SetData attach ContinueWith continuations that are not
 * bound to Unity's main thread. Instead of calling back directly, they queue a CallBackObj holding
 * the result state and text. Update dequeues one result per frame and invokes its callback on the
 * main thread. Init must run before any request so that LeanCloud is configured.
 */
using LeanCloud;
using LeanCloud.Storage;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One finished request's state and text, plus the callback that Trigger runs with them.
/// </summary>
public class CallBackObj
{
    public int MsgId;
    public EMsgState MsgState;
    public string Res;
    public Action<EMsgState,string> CallBack;

    public void Trigger()
    {
        CallBack?.Invoke(MsgState,Res);
    }
}

public class LCManager : MonoBehaviour
{
    string AppId = "YOUR_APP_ID";
    string AppKey = "YOUR_APP_KEY";


    /// <summary>
    /// Maps message ids to LeanCloud class names. For an id not listed here, GetData and SetData
    /// return without ever invoking the callback.
    /// </summary>
    public Dictionary<int, string> MsgDic = new Dictionary<int, string>()
    { { 10001,"PlayerInfo" },
      { 10002,"CardInfo" } };

    ConcurrentQueue<CallBackObj> MsgQueue = new ConcurrentQueue<CallBackObj>();
    public void Init()
    {
        // 初始化
        LCApplication.Initialize(AppId, AppKey, "https://lcapi.example");
    }

    /// <summary>
    /// Delivers at most one result per frame, so results queued together reach their callbacks over
    /// successive frames.
    /// </summary>
    private void Update()
    {
        if(MsgQueue.TryDequeue(out CallBackObj callObj))
        {
            callObj.Trigger();
        }
    }

    public async void GetData(string accountId,int msgId, Action<EMsgState,string> callBack)
    {
        LCUser user = new LCUser();

        string className;
        if(MsgDic.TryGetValue(msgId,out className))
        {
            //远程获取玩家存档
            LCQuery<LCObject> query = new LCQuery<LCObject>(className);
            query.WhereEqualTo("accountId", accountId);
            await query.First().ContinueWith(r =>
            {
                CallBackObj callObj = new CallBackObj();
                callObj.CallBack = callBack;
                // There are three outcomes. ReceiveError when the query throws, ReceiveFailed when
                // no record matches, and ReceiveSuccess with the stored text otherwise. Res is
                // empty for the first two.
                if (r.Exception != null)
                {
                    //远程获取失败
                    callObj.MsgState = EMsgState.ReceiveError;
                    callObj.Res = "";
                }
                else if (r.Result == null)
                {
                    //可能是没有对应账号信息
                    callObj.MsgState = EMsgState.ReceiveFailed;
                    callObj.Res = "";
                }
                else
                {
                    //获取成功
                    LC.Newtonsoft.Json.Linq.JObject result = LC.Newtonsoft.Json.Linq.JObject.Parse(r.Result.ToString());
                    callObj.MsgState = EMsgState.ReceiveSuccess;
                    // The payload lives in a field named after the class plus "_Msg", e.g.
                    // "PlayerInfo_Msg" for id 10001, matching what SetData writes.
                    callObj.Res = result[className + "_Msg"].ToString();
                }

                MsgQueue.Enqueue(callObj);
            });

        }
    }

    public async void SetData(string accountId, int msgId, string msgData, Action<EMsgState, string> callBack)
    {
        string className;
        if (MsgDic.TryGetValue(msgId, out className))
        {
            // The account's record is updated in place: GetData reads the first match, so a new
            // record on every save would never be read back.
            LCQuery<LCObject> query = new LCQuery<LCObject>(className);
            query.WhereEqualTo("accountId", accountId);
            LCObject lCObject = await query.First().ContinueWith(r => r.Exception == null ? r.Result : null) ?? new LCObject(className);
            lCObject["accountId"] = accountId;
            lCObject[className + "_Msg"] = msgData;
            // Res is always empty after a save, so only MsgState tells success from failure.
            await lCObject.Save().ContinueWith(d => 
            {
                CallBackObj callObj = new CallBackObj();
                callObj.CallBack = callBack;
                callObj.Res = "";

                if (d.Exception != null)
                {
                    //写入失败
                    callObj.MsgState = EMsgState.ReceiveError;
                }
                else
                {
                    //写入成功
                    callObj.MsgState = EMsgState.ReceiveSuccess;
                }

                MsgQueue.Enqueue(callObj);
            });
        }
    }


}
