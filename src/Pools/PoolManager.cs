/*
 * Keeps instances of prefab components for reuse, deactivating and storing them instead of
 * destroying them. PoolList adds one PoolObject component per prefab to a holder, fills it and
 * maps each prefab to its pool; callers take objects with GetObject and hand them back with
 * AddToPool. Every instance a PoolObject creates carries a PrefabRef to its prefab, which is how
 * GetPoolByObject finds the pool an object belongs to.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Pools
{
    /// <summary>
    /// Base that PoolList adds with AddComponent; its constructors and FillPool do nothing, so a
    /// subclass such as PoolObject does the filling.
    /// </summary>
    public class PoolInterface: MonoBehaviour
    {
        public int poolSize = 100;

        public PoolInterface() { }
        public PoolInterface(int size, Transform parent, Component prefab)
        {

        }

        public virtual void FillPool(int size, Transform parent, Component prefab)
        {

        }
    }

    public class PoolList<T, K> where T: PoolInterface where K: Component
    {
        private T[] poolList;
        private Dictionary<K, T> dictPool;
        private K[] prefabs;
       
        /// <summary>
        /// One pool per prefab, index-aligned with prefabs; a prefab listed twice makes
        /// Dictionary.Add throw, and all pools use holder both as component host and as parent of
        /// their instances.
        /// </summary>
        public PoolList(K[] prefabs, GameObject holder, int defpoolSize, int maxPoolSize)
        {
            this.prefabs = prefabs;
            dictPool = new Dictionary<K, T>();
            poolList = new T[prefabs.Length];
            for (int i = 0; i < prefabs.Length; i++)
            {                
                poolList[i] = holder.AddComponent<T>(); //добавлять
                poolList[i].poolSize = maxPoolSize;
                poolList[i].FillPool(defpoolSize, holder.transform, prefabs[i]);
                dictPool.Add(prefabs[i], poolList[i]);
            }
        }

        public PoolList(K prefab, GameObject holder, int defpoolSize, int maxPoolSize)
        {
            this.prefabs = new K[1] { prefab };
            dictPool = new Dictionary<K, T>();
            poolList = new T[prefabs.Length];
            for (int i = 0; i < prefabs.Length; i++)
            {
                poolList[i] = holder.AddComponent<T>(); //добавлять
                poolList[i].poolSize = maxPoolSize;
                poolList[i].FillPool(defpoolSize, holder.transform, prefabs[i]);
                dictPool.Add(prefabs[i], poolList[i]);
            }
        }

        public static T Create(K prefab, GameObject holder, int defPoolSize, int maxPoolSize)
        {
            T pool = holder.AddComponent<T>(); //добавлять
            pool.poolSize = maxPoolSize;
            pool.FillPool(defPoolSize, holder.transform, prefab);
            return pool;
        }

        public T GetRandomPool()
        {
            int select = Random.Range(0, poolList.Length);
            return dictPool[prefabs[select]];
        }

        public T GetPool(int poolID)
        {
            // Wraps the ID, e.g. poolID 7 with 3 pools selects index 1.
            int select = poolID % poolList.Length;
            return dictPool[prefabs[select]];
        }

        public T GetPool()
        {
            // Returns the first pool the dictionary enumerates, or null when there is none; with a
            // single prefab that is its only pool.
            foreach (KeyValuePair<K, T> pool in dictPool)
            {
                return pool.Value;
            }
            return null;
        }

        public T GetPoolByPrefab(K prefab)
        {
            return dictPool[prefab];
        }

        public T GetPoolByObject(K obj)
        {
            // Needs the PrefabRef that PoolObject attaches to each instance it creates; its prefab
            // is the same component used as the dictionary key.
            PrefabRef prefab = obj.GetComponent<PrefabRef>();
            return GetPoolByPrefab(prefab.prefab as K);
        }

        public int GetPoolIDByPrefab(K prefab)
        {
            // Returns prefabs.Length when the prefab is absent, e.g. 3 for a missing prefab among
            // three.
            int result = 0;
            foreach (K pref in prefabs)
            {
                if (pref == prefab)
                {
                    return result;
                }
                result++;
            }
            return result;
        } 
    }

    public class PoolObject<T>: PoolInterface where T: Component
    {
        public T prefab;
        private List<T> pool;
        private float defaultSize;
        private bool isDefSizeSet;

        public PoolObject()
        {
            pool = new List<T>();
        }
        public PoolObject(int filledSize, Transform parent, Component prefab, int poolSize = 100)
        {
            this.poolSize = poolSize;
            pool = new List<T>();
            FillPool(filledSize, parent, prefab);
        }

        public static PoolObject<T> MakePool(int filledSize, Transform parent, Component prefab, int poolSize)
        {
            // Attaches the pool to parent's GameObject, which also becomes the parent of the
            // filled instances.
            return PoolList<PoolObject<T>, T>.Create(prefab as T, parent.gameObject, filledSize, poolSize); //добавлять
        }

        private void AddPrefabPref(T obj)
        {
            PrefabRef prefabRef = obj.transform.gameObject.GetComponent<PrefabRef>();

            if (prefabRef == null) 
            {
                prefabRef = obj.transform.gameObject.AddComponent<PrefabRef>();
            }

            // Stores the pool's prefab field, so FillPool has to assign that field before the
            // first instance is tagged.
            prefabRef.prefab = prefab;
        }

        public T GetObject(Transform parent)
        {
            // Reuses the oldest stored object first and reactivates it; a reused object keeps its
            // current parent, and parent applies only to new instances.
            if (pool.Count > 0)
            {
                T temp = pool[0];
                pool.RemoveAt(0);
                FixBeforeGet(temp);
                return temp;
            }

            // Empty pool: a new instance keeps the prefab's active state and is tagged like the
            // filled ones.
            T tempItem = Instantiate(prefab) as T;
            AddPrefabPref(tempItem);
            tempItem.transform.SetParent(parent);
            return tempItem;
        }

        public float GetDefaultSize()
        {
            // Reads the prefab's Renderer bounds width once and caches it; the prefab needs a
            // Renderer.
            if (!isDefSizeSet) 
            {
                defaultSize = prefab.GetComponent<Renderer>().bounds.size.x;
                isDefSizeSet = true;
            }
            return defaultSize;
        }

        //заполняет пул объектами
        public override void FillPool(int filledSize, Transform parent, Component prefab)
        {
            // Each new instance goes through AddToPool, so a filledSize above poolSize keeps
            // poolSize objects and destroys the rest, e.g. 15 with poolSize 10 destroys 5.
            this.prefab = prefab as T;
            for (int i = 0; i < filledSize; i++)
            {
                T tempItem = Instantiate(prefab) as T;
                AddPrefabPref(tempItem);
                tempItem.transform.SetParent(parent);
                AddToPool(tempItem);
            }
        }

        public void AddToPool(T obj)
        {
            //если стоит ограничение на макс. размер пула и он при добавлении его будет достигнут - груп объект
            if (pool.Count >= poolSize)
            {
                // A full pool destroys the returned object, e.g. with poolSize 10 and 10 stored
                // the eleventh is destroyed.
                Destroy(obj.gameObject);
            }
            else
            {
                
                obj.transform.gameObject.SetActive(false);
                pool.Add(obj);
            }
        }

        public void ClearPool()
        {
            // Destroys only stored objects; instances currently handed out are untouched.
            foreach (T obj in pool)
                Destroy(obj.gameObject);

            pool.Clear();
        }

        private void FixBeforeGet(T obj)
        {

            obj.transform.gameObject.SetActive(true);
        }
    }
}
