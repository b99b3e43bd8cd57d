/*
 * Runs a resource hot update for a set of keys and reports one EHotUpdateRes through an optional
 * callback. Catalogs are initialised and checked first, then the download size is queried, and
 * content is downloaded only when that size is positive. Failure of the size query is detected
 * through the static CurState that ResHotUpdateTool sets.
 */
using Game;
using static Game.Trunk;
using System;
using System.Collections;
using UnityEngine;
public class ResHotUpdateMgr
{
    
    /// <summary>
    /// START RES HOT UPDATE
    /// </summary>
    public static async void StartResHotUpdate(ArrayList resKeys, Action<EHotUpdateRes> callBack = null)
    {
        if (await ResHotUpdateTool.InitHotUpdate())
        {
            long size = await ResHotUpdateTool.GetDownloadResSize(resKeys);
            // CurState is reset at the start of the size query, so DownloadError here means that
            // query failed on every retry and size was left at 0.
            if (ResHotUpdateTool.CurState == HotUpdateState.DownloadError)
            {
                callBack?.Invoke(EHotUpdateRes.NetWorkError);
            }
            else if (size > 0)
            {
                DownLoadRes(resKeys, () =>
                {
                    callBack?.Invoke(EHotUpdateRes.Success);
                }, () =>
                {
                    callBack?.Invoke(EHotUpdateRes.NetWorkError);
                });
            }
            else
            {
                OnHotUpdateComplete(() =>
                {
                    callBack?.Invoke(EHotUpdateRes.HasDone);
                });
            }
        }
        else
        {
            Debug.Log("network is lost!");
            callBack?.Invoke(EHotUpdateRes.NetWorkError);
        }
    }

    private static void OnHotUpdateComplete(Action completeCallBack)
    {
        completeCallBack?.Invoke();
    }

    public static void DownLoadRes(ArrayList resKeys, Action callBack = null, Action onError = null)
    {
        // The returned Task is not awaited, so success and failure arrive only through the
        // callbacks.
        ResHotUpdateTool.DownloadResource(resKeys, OnResDownloadProgress, onError, OnDownLoadComplete);
        void OnResDownloadProgress(float p)
        {
            // Progress p is rounded to two decimals and then scaled, so 0.5 is shown as 50%.
            EventMgr.EventTrigger(ClientEventCode.RefreshLoading, p, $"资源更新中..." + ((Math.Round(p, 2) * 100).ToString() + "%"));
        }
        void OnDownLoadComplete()
        {
            callBack?.Invoke();
        }
    }


}
