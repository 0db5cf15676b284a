using System.Collections.Generic;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// Keeps field objects that left the field (characters, by body type; the player under "Player") so that the next
    /// level can take them again instead of instantiating new ones. Kept objects are inactive and live under this
    /// manager, which outlives the level scenes.
    /// </summary>
    public class ObjectPoolingManager : MonoBehaviour
    {
        private static ObjectPoolingManager _instance;

        private readonly Dictionary<string, List<GameObject>> _pools = new Dictionary<string, List<GameObject>>();

        /// <summary>
        /// Finds an existing manager in the scene or creates one. It is marked DontDestroyOnLoad so
        /// kept objects survive scene loads.
        /// </summary>
        public static ObjectPoolingManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<ObjectPoolingManager>();

                    if (_instance == null)
                    {
                        var go = new GameObject("ObjectPoolingManager");
                        _instance = go.AddComponent<ObjectPoolingManager>();
                    }

                    DontDestroyOnLoad(_instance.gameObject);
                }

                return _instance;
            }
        }

        /// <summary>
        /// Keeps the object in the pool of the key under the given name: it is deactivated and moved under the manager.
        /// </summary>
        public void PushToObjectPool(string poolKey, GameObject obj, string objName)
        {
            Debug.LogFormat("[PushToObjectPool] poolKey : {0}, objName : {1}", poolKey, objName);

            // The call is still logged even when obj is null.
            if (obj == null)
            {
                return;
            }

            List<GameObject> pool;
            // A pool is created on the first push for its key.
            if (!_pools.TryGetValue(poolKey, out pool))
            {
                pool = new List<GameObject>();
                _pools.Add(poolKey, pool);
            }

            obj.name = objName;
            obj.SetActive(false);
            // worldPositionStays false keeps the object's local position, rotation and scale
            // values under the manager.
            obj.transform.SetParent(transform, false);

            // Pushing the same object twice keeps one entry. It is still renamed and reparented
            // again.
            if (!pool.Contains(obj))
            {
                pool.Add(obj);
            }
        }

        /// <summary>
        /// Takes an object out of the pool of the key: the one kept under the given name if there is one, else any;
        /// null when the pool is empty. The object stays inactive, under the manager, until the caller places it.
        /// </summary>
        public GameObject GetObject(string poolKey, string objName)
        {
            Debug.LogFormat("[GetObject] poolKey : {0}, objName : {1}", poolKey, objName);

            List<GameObject> pool;
            if (!_pools.TryGetValue(poolKey, out pool))
            {
                return null;
            }

            // Drops entries whose objects were destroyed, for example by a scene unload, since
            // Unity compares destroyed objects equal to null.
            pool.RemoveAll(a => a == null);

            if (pool.Count == 0)
            {
                return null;
            }

            // If no object has the given name, the first one is taken and renamed to objName.
            var obj = pool.Find(a => string.Equals(a.name, objName)) ?? pool[0];
            pool.Remove(obj);

            obj.name = objName;

            return obj;
        }
    }
}
