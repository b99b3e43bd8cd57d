/*
 * Reuses plain objects of one type: GetPooled hands out a returned object or a new one, and
 * OnDispose (which overrides end with base.OnDispose()) puts the object back. An object disposed
 * twice before it is handed out again goes into the pool only once.
 */
using System.Collections.Generic;

public class Poolable<T> where T : Poolable<T>, new()
{
    private static Stack<T> pool = new Stack<T>();

    private bool inPool;

    public static T GetPooled()
    {
        T item = pool.Count > 0 ? pool.Pop() : new T();
        item.inPool = false;
        return item;
    }

    public virtual void OnDispose()
    {
        if (inPool)
        {
            return;
        }
        inPool = true;
        pool.Push((T)this);
    }
}
