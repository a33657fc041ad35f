using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Hook on a pooled object: GameObjectPoolMgr calls OnReset2Cache each time the object is
    /// recycled, before it goes back into the cache.
    /// </summary>
    public class PoolObjectComponent : MonoBehaviour
    {
        public virtual void OnReset2Cache()
        {
        }
    }
}
