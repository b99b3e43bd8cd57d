/*
 * Reuses GameObjects by name. Each name keys a list of the live instances created for it, and an
 * instance counts as free when it is inactive. GetObj returns the first inactive instance, or
 * instantiates a new one from ResCache, then activates it. PutObj deactivates an object and
 * parents it under a per-name holder beneath a persistent root. Init must run first to create the
 * dictionaries and the root. Because object names are the pool keys, renaming a pooled object
 * sends it to a different pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
    // key，对象池名称-》通过key访问到的是这种类型的对象池集合
    Dictionary<string, List<GameObject>> gameObjectPool;
    Dictionary<string, Transform> poolParent;

    GameObject poolManager;

    /// <summary>
    /// Cap on a pool's list size; once a pool holds this many entries, PutObj destroys the returned
    /// object.
    /// </summary>
    static int MAXSIZE = 1000;

    public void Init()
    {
        gameObjectPool = new Dictionary<string, List<GameObject>>();
        poolParent = new Dictionary<string, Transform>();
        CreatePool();
    }

    public void ClearPool()
    {
        // Destroys every pooled instance, active ones included, and then every holder; the
        // persistent root itself stays.
        foreach(var poolData in gameObjectPool)
        {
            for (int i = 0; i< poolData.Value.Count; i++)
            {
                Destroy(poolData.Value[i].gameObject);
            }
        }
        gameObjectPool.Clear();

        foreach(var poolParentData in poolParent)
        {
            Destroy(poolParentData.Value.gameObject);
        }
        poolParent.Clear();
    }

    private void CreatePool()
    {
        poolManager = new GameObject("PoolManager");
        DontDestroyOnLoad(poolManager);
    }

    private List<GameObject> GetPool(string poolName)
    {
        //需要判断对象池是否存在 没有则创建   
        //返回对象池里的数据
        List<GameObject> pool = null;
        // Creates the pool on first use, so this method never returns null.
        if(!gameObjectPool.TryGetValue(poolName,out pool))
        {
            pool = new List<GameObject>();
            gameObjectPool.Add(poolName, pool);
        }
        return pool;
    }

    public GameObject GetObj(string objName)
    {
        GameObject obj = null;

        var pool = GetPool(objName);
        if(pool != null)
        {
            // Linear scan. An object counts as free only if it is itself inactive, so an active
            // object under an inactive parent is not reused.
            for(int i = 0;i < pool.Count; i++)
            {
                if(!pool[i].activeSelf)
                {
                    obj = pool[i];
                    break;
                }
            }
        }

        if(obj == null)
        {
            obj = Instantiate(ResCache.Get<GameObject>(objName));
            // Naming the clone after the key drops Unity's "(Clone)" suffix, which lets PutObj
            // find the same pool from obj.name.
            obj.name = objName;
            if (!gameObjectPool.ContainsKey(objName))
            {
                gameObjectPool[objName] = new List<GameObject>();
            }
            gameObjectPool[objName].Add(obj);
        }

        obj.SetActive(true);
        return obj; 
    }

    public void PutObj(GameObject obj)
    {
        string objName = obj.name;

        if(objName.Contains("Bullet_1007_Effect"))
        {
            Debug.Log("");
        }

        var pool = GetPool(objName);
        // The list counts every instance created under this name, in use or not. At 1000 entries a
        // returned object leaves the list and is destroyed instead of parked. An object that GetObj
        // did not create is parked but never added to the list, so GetObj cannot hand it out.
        if(pool.Count >= MAXSIZE)
        {
            pool.Remove(obj);
            Destroy(obj);
            return;
        }

        Transform parent = null;
        poolParent.TryGetValue(objName,out parent);
        // The holder is created lazily per name and reset to zero position and unit scale under
        // the root.
        if(parent == null)
        {
            parent = new GameObject(objName + "Pool").transform;
            parent.SetParent(poolManager.transform);
            parent.localPosition = Vector3.zero;
            parent.localScale = Vector3.one;

            poolParent[objName] = parent;
        }

        // Deactivating is what marks the object as free for GetObj; the reparenting only groups
        // it.
        obj.SetActive(false);
        obj.transform.SetParent(parent);
    }
}
