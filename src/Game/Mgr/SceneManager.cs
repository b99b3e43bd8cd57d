/*
 * Loads a scene type asynchronously and swaps the current SceneBase once loading ends. LoadScene
 * ignores a call while a load is running, or when the requested type is already current. It exits
 * the old scene before the load starts. After the coroutine finishes, it sets CurScene and calls
 * EnterScene with the given parameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Mgr
{
    public class SceneManager : MonoBehaviour
    {
        public SceneBase CurScene;

        private bool isLoading;

        public void LoadScene<T>(SceneParam sceneParam = null) where T:SceneBase, new()
        {
            if (isLoading)
            {
                return;
            }
            if(CurScene != null && CurScene.GetType() == typeof(T))
            {
                return;
            }
            SceneBase newScene = new T();
            if (CurScene != null)
            {
                CurScene.ExitScene();
            }
            isLoading = true;
            StartCoroutine(LoadAsync(newScene.SceneName(), () => {
                isLoading = false;
                CurScene = newScene;
                CurScene.EnterScene(sceneParam);
            }));
        }

        IEnumerator LoadAsync(string scene, Action finishCallBack)
        {
            AsyncOperation asyncOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(
                scene, LoadSceneMode.Single);
            while (!asyncOperation.isDone)
            {
                Debug.Log("加载进度。。" + asyncOperation.progress);
                // Publishes progress for the loading panel as a value and a text. For example,
                // progress 0.5 rounds to 0.5 and shows as 50%.
                Trunk.EventMgr.EventTrigger(ClientEventCode.RefreshLoading, new object [] { asyncOperation.progress , "资源加载..." + (Math.Round(asyncOperation.progress, 2) * 100).ToString() + "%" }) ;
                yield return null;
            }

            // A final value of 1 is sent after isDone, and the loading panel treats that value as
            // complete.
            Trunk.EventMgr.EventTrigger(ClientEventCode.RefreshLoading, new object[] { 1, "资源加载完成" });


            finishCallBack?.Invoke();
        }
    }
}
