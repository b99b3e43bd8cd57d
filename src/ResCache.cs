/*
 * Asset cache by name. CacheRes marks the Addressables labels a game state needs (the assets
 * themselves are loaded by name on first Get, through Addressables, and kept until Clear);
 * GetFromRes loads from Resources, for the panels that exist before any bundle (UILogin,
 * UILoading).
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;

public static class ResCache
{
    private static Dictionary<string, UnityEngine.Object> assets = new Dictionary<string, UnityEngine.Object>();
    private static List<object> labels = new List<object>();

    /// <summary>
    /// Marks the labels as cached, reports progress and then calls done. The last argument (the
    /// fight passes false) is kept for the callers' form; loading by name cannot fail part-way here.
    /// </summary>
    public static void CacheRes(List<object> loadLabels, Action done, Action<float> progress = null, bool releaseOnFailure = true)
    {
        for (int i = 0; i < loadLabels.Count; i++)
        {
            if (!labels.Contains(loadLabels[i]))
            {
                labels.Add(loadLabels[i]);
            }
            progress?.Invoke((i + 1) / (float)loadLabels.Count);
        }
        done?.Invoke();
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
        if (loaded == null)
        {
            loaded = Resources.Load<T>(name);
        }
        if (loaded == null)
        {
            Debug.LogError("ResCache: no asset " + name);
            return null;
        }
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
        labels.Clear();
    }
}
