/*
 * Unity component that builds one stretched layer object per EUILayer value under Trunk/Canvas and
 * keeps a list of open panels. Open instantiates a panel prefab, parents it to the layer its
 * UIPanelBase names and fits it there. It then runs Init and Open and adds the panel to the list.
 * Close and CloseAll call the panel's Close and drop it from the list. Init must run first,
 * because it creates the list and the layer dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Mgr
{
    public class PanelManager : MonoBehaviour
    {
        public Transform RootCanvas;


        /// <summary>
        /// 所有打开的UIPanel
        /// </summary>
        private List<UIPanelBase> panelList;

        /// <summary>
        /// 各个Layer
        /// </summary>
        private Dictionary<EUILayer, Transform> layerTranDic;
        /// <summary>
        /// This is valid only after Init, which adds a layer for every EUILayer value.
        /// </summary>
        public Transform GetLayer(EUILayer layer)
        {
            return layerTranDic [layer];
        }
        public void Init()
        {
            panelList = new List<UIPanelBase>();
            RootCanvas = GameObject.Find("Trunk/Canvas").transform;
           
            layerTranDic = new Dictionary<EUILayer, Transform>();
            // Layers are created as siblings in enum order, so under Unity's UI sibling order a
            // later layer draws above an earlier one.
            foreach (
                 EUILayer layer in
                    Enum.GetValues(typeof(EUILayer))
             )
            {
                GameObject g;
                g = new GameObject(layer.ToString());
                g.AddComponent<RectTransform>();
                g.transform.SetParent(RootCanvas);
                ResetTran(g.transform);
                layerTranDic.Add(layer, g.transform);
            }

            Debug.Log("");
        }


        /// <summary>
        /// Zeroes position and rotation, sets unit scale and stretches the rect to fill its parent
        /// exactly. The transform must be a RectTransform, otherwise the casts yield null and
        /// throw.
        /// </summary>
        public void ResetTran(Transform tran)
        {
            tran.localPosition = Vector3.zero;
            tran.localRotation = Quaternion.identity;
            tran.localScale = Vector3.one;
            (tran as RectTransform).anchorMin = Vector2.zero;
            (tran as RectTransform).anchorMax = Vector2.one;
            (tran as RectTransform).offsetMin = Vector2.zero;
            (tran as RectTransform).offsetMax = Vector2.zero;
        }

        /// <summary>
        /// panelName is the asset name loaded from ResCache, the GameObject name and the lookup
        /// key, so it must equal the class name of the prefab's UIPanelBase component. Any open
        /// panel with that name is closed and removed first, so the list holds at most one per
        /// name. res picks ResCache.GetFromRes over ResCache.Get.
        /// </summary>
        public void Open(string panelName, UIParam param,bool res = false)
        {
            UIPanelBase panel = panelList.Find(a => a.GetType().Name.Equals(panelName));
            if (panel != null)
            {
                panel.Close();
                panelList.Remove(panel);
            }
            GameObject panelObj  = GameObject.Instantiate(res ? ResCache.GetFromRes<GameObject>(panelName) : ResCache.Get<GameObject>(panelName));
            panelObj.name = panelName;
            panel = panelObj.GetComponent<UIPanelBase>();
            // The layer is read from the instantiated panel, so the prefab decides where the panel
            // sits.
            panelObj.transform.SetParent(layerTranDic[panel.layer]);
            panelObj.transform.localScale = Vector3.one;
            panelObj.transform.localPosition = Vector3.zero;
            ResetTran(panelObj.transform);
            panel.Init(param);
            panel.Open();
            panelList.Add(panel);
        }

        /// <summary>
        /// Same steps as the string overload, using the type's simple name as panelName. The cast
        /// back to T holds when the prefab's component is a T.
        /// </summary>
        public T Open<T>(UIParam param = null,bool res = false) where T : UIPanelBase
        {
            string panelName = typeof(T).Name;
            UIPanelBase panel = panelList.Find(a => a.GetType().Name.Equals(panelName));
            if (panel != null)
            {
                panel.Close();
                panelList.Remove(panel);
            }
            Debug.Log(panelName);
            GameObject panelObj = GameObject.Instantiate(res ? ResCache.GetFromRes<GameObject>(panelName) : ResCache.Get<GameObject>(panelName));
            panelObj.name = panelName;
            panel = panelObj.GetComponent<UIPanelBase>();
            panelObj.transform.SetParent(layerTranDic[panel.layer]);
            panelObj.transform.localScale = Vector3.one;
            panelObj.transform.localPosition = Vector3.zero;
            ResetTran(panelObj.transform);
            panel.Init(param);
            panel.Open();
            panelList.Add(panel);
            return (T)panel;
        }



        /// <summary>
        /// 关闭UIPanel
        /// </summary>
        public UIPanelBase Close(string panelName)
        {
            UIPanelBase panel = panelList.Find(a => a.GetType().Name.Equals(panelName));

            if (panel != null)
            {
                panel.Close();
                panelList.Remove(panel);
                return panel;
            }
            return null;
        }


        /// <summary>
        /// This matches the exact runtime type, unlike Close(string), which compares simple names,
        /// so a subclass of T is not found here.
        /// </summary>
        public T Close<T>() where T : UIPanelBase
        {
            UIPanelBase panel = panelList.Find(a => a.GetType() == typeof(T));

            if (panel != null)
            {
                panel.Close();
                panelList.Remove(panel);
                return panel as T;
            }
            return null;
        }

        /// <summary>
        /// 关闭所有的UIPanel
        /// </summary>
        public void CloseAll()
        {
            for (int i = 0; i < panelList.Count; i++)
            {
                panelList[i].Close();
            }
            panelList.Clear();
        }

        public UIPanelBase Get(string panelName)
        {
            UIPanelBase panel = panelList.Find(a => a.GetType().Name.Equals(panelName));
            // Unity's bool conversion is false for a null or destroyed object, so a destroyed
            // panel still in the list gives null.
            if (panel)
            {
                return panel;
            }
            return null;
        }

        public T Get<T>() where T : UIPanelBase
        {
            UIPanelBase panel = panelList.Find(a => a.GetType() == typeof(T));
            if (panel)
            {
                return panel as T;
            }
            return null;
        }

        public UIPanelBase GetTop()
        {
            return null;
        }


    }
}
