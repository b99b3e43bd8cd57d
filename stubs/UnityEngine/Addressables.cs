/*
 * Stand-in for Unity Addressables (UnityEngine.AddressableAssets, UnityEngine.ResourceManagement).
 * Nothing is remote: the catalog has no updates, the download size is 0 and every operation is
 * complete when it is returned. LoadAssetAsync answers with the blank asset of the key's name that
 * the placeholders give (a prefab for a GameObject, a SpriteAtlas, a Sprite, ...).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AddressableAssets.ResourceLocators;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.StandIn;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus
    {
        None,
        Succeeded,
        Failed
    }

    /// <summary>Nothing is downloaded: Percent is 1 once the operation is done.</summary>
    public struct DownloadStatus
    {
        public bool IsDone;

        public float Percent => IsDone ? 1f : 0f;
    }

    /// <summary>The state behind a handle: set once, when the operation is made.</summary>
    internal sealed class OperationState
    {
        public object Result;
        public AsyncOperationStatus Status;
    }

    public struct AsyncOperationHandle
    {
        internal readonly OperationState state;

        internal AsyncOperationHandle(OperationState state)
        {
            this.state = state;
        }

        public bool IsDone => state != null;
        public AsyncOperationStatus Status => state?.Status ?? AsyncOperationStatus.None;

        public DownloadStatus GetDownloadStatus()
        {
            return new DownloadStatus { IsDone = IsDone };
        }
    }

    public struct AsyncOperationHandle<TObject>
    {
        internal readonly OperationState state;

        internal AsyncOperationHandle(OperationState state)
        {
            this.state = state;
        }

        public bool IsDone => state != null;
        public AsyncOperationStatus Status => state?.Status ?? AsyncOperationStatus.None;
        public TObject Result => state?.Result is TObject r ? r : default(TObject);

        public static implicit operator AsyncOperationHandle(AsyncOperationHandle<TObject> handle)
        {
            return new AsyncOperationHandle(handle.state);
        }
    }
}

namespace UnityEngine.AddressableAssets.ResourceLocators
{
    public interface IResourceLocator
    {
    }

    /// <summary>The one local catalog: every key resolves to a placeholder.</summary>
    internal sealed class LocalCatalog : IResourceLocator
    {
    }
}

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        public enum MergeMode
        {
            Union = 1
        }

        static AsyncOperationHandle<T> Done<T>(T result)
        {
            return new AsyncOperationHandle<T>(new OperationState { Result = result, Status = AsyncOperationStatus.Succeeded });
        }

        public static AsyncOperationHandle<IResourceLocator> InitializeAsync()
        {
            return Done<IResourceLocator>(new LocalCatalog());
        }

        /// <summary>No catalog has changed: an empty list.</summary>
        public static AsyncOperationHandle<List<string>> CheckForCatalogUpdates(bool autoReleaseHandle = true)
        {
            return Done(new List<string>());
        }

        public static AsyncOperationHandle<List<IResourceLocator>> UpdateCatalogs(IEnumerable<string> catalogs = null, bool autoReleaseHandle = true)
        {
            return Done(new List<IResourceLocator>());
        }

        /// <summary>Everything is local: 0 bytes to download.</summary>
        public static AsyncOperationHandle<long> GetDownloadSizeAsync(IEnumerable keys)
        {
            return Done(0L);
        }

        public static AsyncOperationHandle DownloadDependenciesAsync(IEnumerable keys, MergeMode mode, bool autoReleaseHandle = false)
        {
            return Done<object>(null);
        }

        /// <summary>A blank asset named after the key.</summary>
        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            string name = key?.ToString() ?? "";
            Type type = typeof(TObject);
            object asset = typeof(Object).IsAssignableFrom(type) ? Placeholders.Load(type, name) : null;
            if (asset == null)
            {
                return new AsyncOperationHandle<TObject>(new OperationState { Status = AsyncOperationStatus.Failed });
            }
            return Done((TObject)asset);
        }

        /// <summary>A finished stand-in operation holds nothing to free.</summary>
        public static void Release<TObject>(AsyncOperationHandle<TObject> handle)
        {
        }

        public static void Release(AsyncOperationHandle handle)
        {
        }
    }
}
