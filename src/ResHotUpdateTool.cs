/*
 * Wraps the Addressables hot update steps as awaitable methods that poll each operation handle
 * with Task.Delay until IsDone and then release it. InitHotUpdate initialises Addressables and
 * applies any newer catalogs, GetDownloadResSize measures what the given keys still need, and
 * DownloadResource fetches it. The size query and the download retry on failure. All three methods
 * write the shared static CurState, which callers read to tell a failed size query from a zero
 * size.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AddressableAssets.ResourceLocators;

public class ResHotUpdateTool
{
    
    /// <summary>
    /// current hot update state
    /// </summary>
    public static HotUpdateState CurState;

    /// <summary>
    /// init and check for hot update
    /// </summary>
    /// <returns>is whether continue download</returns>
    public static async Task<bool> InitHotUpdate()
    {
        AsyncOperationHandle<IResourceLocator> initHandler
            = Addressables.InitializeAsync();
        while (!initHandler.IsDone)
        {
            await Task.Delay(50);
        }
        CurState = HotUpdateState.CheckingUpdate;
        AsyncOperationHandle<List<string>> checkHandler =
            Addressables.CheckForCatalogUpdates(false);
    
        while (!checkHandler.IsDone)
        {
            await Task.Delay(50);
        }

        List<string> catalogs = checkHandler.Result;
        // Only the outcome of the catalog check is returned, and the result of UpdateCatalogs
        // below is not inspected.
        bool checkSucceeded = checkHandler.Status == AsyncOperationStatus.Succeeded;
        // A null or empty list means no catalog changed, so the update step is skipped.
        if (catalogs != null && catalogs.Count> 0)
        {
            CurState = HotUpdateState.UpdateCatalogs;
            AsyncOperationHandle<List<IResourceLocator>> updateHandler =
                Addressables.UpdateCatalogs(catalogs, false);
            while (!updateHandler.IsDone)
            {
                await Task.Delay(50);
            }

            Addressables.Release(updateHandler);
        }
        Addressables.Release(checkHandler);

        return checkSucceeded;
    }

    public static async Task<long> GetDownloadResSize(ArrayList labels, 
        Action<long> onComplete = null, int reTryCount = 3)
    {
        CurState = HotUpdateState.GetDownloadSize;
        long size = 0;
        AsyncOperationHandle<long> sizeHandle = 
            Addressables.GetDownloadSizeAsync(labels);
        while (!sizeHandle.IsDone)
        {
            await Task.Delay(30);
        }

        if (sizeHandle.Status == AsyncOperationStatus.Succeeded)
        {
            size = sizeHandle.Result;
        }
        else
        {
            // With the default of 3 the query runs at most four times, and each retry is a
            // recursive call whose result is returned directly.
            if (reTryCount > 0)
            {
                reTryCount--;
                return await GetDownloadResSize(labels, onComplete, reTryCount);
            }
            else
            {
                // After the last failed attempt size stays 0, so onComplete still receives 0 and
                // only CurState marks the error.
                CurState = HotUpdateState.DownloadError;
            }
        }
        Addressables.Release(sizeHandle);

        onComplete?.Invoke(size);
        return size;
    }

    /// <summary>
    /// download resource
    /// </summary>
    public static async Task DownloadResource(ArrayList labels,
        Action<float> progress = null,
        Action onError = null,
        Action onComplete = null,
        int reTryCount = 3)
    {
        CurState = HotUpdateState.Downloading;
        // Union merges the locations of all labels, so one handle downloads the dependencies of
        // every key.
        var downloadHandle = Addressables.DownloadDependenciesAsync(
            labels, Addressables.MergeMode.Union);
        while (!downloadHandle.IsDone)
        {
            var per =  downloadHandle.GetDownloadStatus().Percent;
            progress?.Invoke(per);
            await Task.Delay(20);
        }

        // A retry performs its own completion or error callback, so after it returns this level
        // invokes nothing and only releases its own handle.
        if (downloadHandle.Status == AsyncOperationStatus.Failed)
        {
            if (reTryCount > 0)
            {
                reTryCount--;
                await DownloadResource(labels, progress, onError, onComplete, reTryCount);
            }
            else
            {
                CurState = HotUpdateState.DownloadError;
                onError?.Invoke();
            }
        }
        else
        {
            CurState = HotUpdateState.DownloadComplete;
            onComplete?.Invoke();
        }
        Addressables.Release(downloadHandle);
    }
}
