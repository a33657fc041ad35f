using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Pools of prefab copies by name. Cached copies wait inactive under this object; a recycled
    /// copy goes through its PoolObjectComponent hooks before it is cached.
    /// </summary>
    public class GameObjectPoolMgr : TMonoSingleton<GameObjectPoolMgr>
    {
        private class Pool
        {
            public GameObject prefab;
            public int maxCacheCount;
            public List<GameObject> cacheList = new List<GameObject>();
        }

        private Dictionary<string, Pool> m_PoolMap = new Dictionary<string, Pool>();

        #region Public
        /// <summary>
        /// Creates initCount copies up front. At most maxCacheCount copies wait in the cache; a
        /// copy recycled into a full cache is destroyed.
        /// </summary>
        public void AddPool(string poolName, GameObject prefab, int maxCacheCount, int initCount)
        {
            Pool pool = new Pool();
            pool.prefab = prefab;
            pool.maxCacheCount = maxCacheCount;
            m_PoolMap[poolName] = pool;

            for (int i = 0; i < initCount; ++i)
            {
                Cache(pool, CreateObject(poolName, pool));
            }
        }

        /// <summary>
        /// Returns an active copy, taken from the cache or newly created, or null if no pool has
        /// that name.
        /// </summary>
        public GameObject Allocate(string poolName)
        {
            Pool pool;
            if (!m_PoolMap.TryGetValue(poolName, out pool))
            {
                Log.e("GameObjectPoolMgr has no pool named " + poolName);
                return null;
            }

            GameObject go;
            if (pool.cacheList.Count > 0)
            {
                go = pool.cacheList[pool.cacheList.Count - 1];
                pool.cacheList.RemoveAt(pool.cacheList.Count - 1);
            }
            else
            {
                go = CreateObject(poolName, pool);
            }

            go.SetActive(true);
            return go;
        }

        /// <summary>
        /// Puts a copy back into the pool it came from; its name is its pool name. A null object
        /// or one already in the cache is left alone.
        /// </summary>
        public void Recycle(GameObject go)
        {
            if (go == null)
            {
                return;
            }

            Recycle(go.name, go);
        }

        public void Recycle(string poolName, GameObject go)
        {
            if (go == null)
            {
                return;
            }

            Pool pool;
            if (!m_PoolMap.TryGetValue(poolName, out pool))
            {
                Log.w("GameObjectPoolMgr destroys " + go.name + ", which comes from no pool");
                Object.Destroy(go);
                return;
            }

            if (pool.cacheList.Contains(go))
            {
                return;
            }

            ResetObject(go);
            go.SetActive(false);
            go.transform.SetParent(transform);
            Cache(pool, go);
        }
        #endregion

        #region Private
        /// <summary>
        /// Copies stay inactive until allocated, so their Awake and OnEnable run on first use.
        /// </summary>
        private GameObject CreateObject(string poolName, Pool pool)
        {
            GameObject go = Object.Instantiate(pool.prefab, transform);
            go.SetActive(false);
            go.name = poolName;
            return go;
        }

        private void Cache(Pool pool, GameObject go)
        {
            if (pool.cacheList.Count >= pool.maxCacheCount)
            {
                Object.Destroy(go);
                return;
            }
            pool.cacheList.Add(go);
        }

        private void ResetObject(GameObject go)
        {
            foreach (PoolObjectComponent com in go.GetComponents<PoolObjectComponent>())
            {
                com.OnReset2Cache();
            }
        }
        #endregion
    }
}
