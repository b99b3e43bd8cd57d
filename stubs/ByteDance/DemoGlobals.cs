/*
 * Stands in for the ad SDK's demo scripts that the game's RewardAd uses, in the global namespace:
 * Example (the main thread's id, and the last play-again count asked about) and LogUtils (logs the
 * mediation layer's price and load data, one line each).
 */
using System.Threading;
using ByteDance.Union.Mediation;
using UnityEngine;

public class Example
{
    /// <summary>The thread that first uses this class: the game loop's.</summary>
    public static int MainThreadId = Thread.CurrentThread.ManagedThreadId;

    public static int MNextPlayAgainCount;
}

public static class LogUtils
{
    public static void LogMediationAdEcpmInfo(MediationAdEcpmInfo info, string from)
    {
        Debug.Log("CSJM_Unity " + from + ": " + info);
    }

    public static void LogAdLoadInfo(MediationAdLoadInfo info)
    {
        Debug.Log("CSJM_Unity AdLoadInfo: " + info);
    }
}
