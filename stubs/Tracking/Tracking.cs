/*
 * Stands in for the analytics SDK's Tracking singleton: login, register, custom events and ad-show
 * reports. Nothing is sent anywhere; each call prints one line, "[Tracking] ...", with what it was
 * asked to record, on the console.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class Tracking
{
    public static Tracking Instance { get; } = new Tracking();

    public void login(string accountId, string gameServer, string extra)
    {
        Print("login accountId=" + accountId + " gameServer=" + gameServer + " extra=" + extra);
    }

    public void register(string accountId)
    {
        Print("register accountId=" + accountId);
    }

    public void setEvent(string eventName, Dictionary<string, object> properties)
    {
        string values = properties == null ? "" : string.Join(", ", properties.Select(p => p.Key + "=" + p.Value));
        Print("event " + eventName + " {" + values + "}");
    }

    public void setTrackAdShow(string adPlatform, string adId, bool success)
    {
        Print("adShow platform=" + adPlatform + " id=" + adId + " success=" + success);
    }

    static void Print(string line)
    {
        Console.WriteLine("[Tracking] " + line);
    }
}
