/*
 * Stands in for UnityEngine.Time, UnityEngine.SceneManagement (SceneManager.LoadSceneAsync,
 * LoadSceneMode) and UnityEngine.Resources (Load by name gives the placeholder of that name).
 * Time advances in fixed frames of 1/30 s (scaled by timeScale), set by the frame loop.
 */
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Time
    {
        internal static float s_DeltaTime;
        internal static double s_Time;
        internal static double s_UnscaledTime;
        internal static double s_FixedTime;
        internal static int s_FrameCount;
        internal static float s_TimeScale = 1f;
        internal static readonly float s_FixedDeltaTime = 0.02f;
        internal static bool s_InFixedUpdate;

        public static float deltaTime
        {
            get { return s_InFixedUpdate ? s_FixedDeltaTime : s_DeltaTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return Engine.FrameTime; }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = Math.Max(0f, value); }
        }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
        }

        public static float unscaledTime
        {
            get { return (float)s_UnscaledTime; }
        }

        public static float realtimeSinceStartup
        {
            // Same value as unscaledTime, whereas Unity's realtimeSinceStartup also advances
            // within a frame.
            get { return (float)s_UnscaledTime; }
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            // Only the name after the last slash is looked up, unlike Unity, which uses the whole
            // path under Resources.
            string name = path.Substring(path.LastIndexOf('/') + 1);
            return Placeholders.Load(systemTypeInstance, name);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Engine.QueueSceneLoad(sceneName);
        }
    }
}
