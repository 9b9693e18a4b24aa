using System.Collections.Generic;

namespace Utils
{
    /// <summary>
    /// A LIFO store of reusable objects, locked on every access: the last object released is the
    /// next one handed out. GetObject returns null when the store is empty, so callers create a new
    /// object. Releasing an object twice lets two callers receive it.
    /// </summary>
    public class ObjectsPool<T> where T : class
    {
        LinkedList<T> pooled = new LinkedList<T>();

        public T GetObject()
        {
            lock (pooled)
            {
                if (pooled.Count > 0)
                {
                    T obj = pooled.First.Value;
                    pooled.RemoveFirst();
                    return obj;
                }
            }

            return null;
        }

        public void ReleaseObject(T pooledObject)
        {
            lock (pooled)
            {
                pooled.AddFirst(pooledObject);
            }
        }

        public void Clear()
        {
            lock (pooled)
            {
                pooled.Clear();
            }
        }
    }
}
