/*
 * Asset cache by name. Get loads an asset through Addressables on first use and keeps it until
 * Clear; GetFromRes loads from Resources, for the panels that exist before any bundle (UILogin,
 * UILoading). CacheRes stands for preloading a game state's labels: as Get loads by name, it only
 * calls done.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;

public static class ResCache
{
    private static Dictionary<string, UnityEngine.Object> assets = new Dictionary<string, UnityEngine.Object>();

    /// <summary>
    /// progress and releaseOnFailure (the fight passes null, false) have nothing to act on here.
    /// </summary>
    public static void CacheRes(List<object> loadLabels, Action done, Action<float> progress = null, bool releaseOnFailure = true)
    {
        done();
    }

    public static T Get<T>(string name) where T : UnityEngine.Object
    {
        string key = typeof(T).Name + "/" + name;
        UnityEngine.Object asset;
        if (assets.TryGetValue(key, out asset) && asset != null)
        {
            return asset as T;
        }
        T loaded = Addressables.LoadAssetAsync<T>(name).Result;
        assets[key] = loaded;
        return loaded;
    }

    public static T GetFromRes<T>(string name) where T : UnityEngine.Object
    {
        return Resources.Load<T>(name);
    }

    public static void Clear()
    {
        assets.Clear();
    }
}
