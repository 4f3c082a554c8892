using System.Collections.Generic;
using UnityEngine;

namespace GarnoNo
{
    /// <summary>
    /// Hands out pooled copies of its templates. A pooled object is free while it is inactive,
    /// that is after its Deactivate; when none is free a new clone of the template is made.
    /// </summary>
    public class ObjectPooler : MonoSingleton<ObjectPooler>
    {
        private class PooledEntry
        {
            public PoolableObject Template;
            public PoolableObject Object;
        }

        [SerializeField]
        private List<PoolableObject> templates = new List<PoolableObject>();

        private readonly List<PooledEntry> pool = new List<PooledEntry>();

        /// <summary>
        /// Returns an active T with Init done. Templates match by exact type, and by name when a
        /// name is given; an unknown type logs an error and returns null.
        /// </summary>
        public T GetPooledObject<T>(string name = "") where T : PoolableObject
        {
            // Objects destroyed along with a parent outside the pool are dropped.
            pool.RemoveAll(entry => entry.Object == null);

            PooledEntry free = pool.Find(entry => !entry.Object.gameObject.activeSelf && IsMatch<T>(entry.Template, name));
            T pooledObject;
            if (free != null)
            {
                pooledObject = (T)free.Object;
            }
            else
            {
                PoolableObject template = templates.Find(t => t != null && IsMatch<T>(t, name));
                if (template == null)
                {
                    Debug.LogError("ObjectPooler has no template for " + typeof(T).Name + (string.IsNullOrEmpty(name) ? "" : " named " + name));
                    return null;
                }
                pooledObject = (T)Instantiate(template, transform);
                pool.Add(new PooledEntry { Template = template, Object = pooledObject });
            }

            pooledObject.gameObject.SetActive(true);
            pooledObject.Init();
            return pooledObject;
        }

        private static bool IsMatch<T>(PoolableObject template, string name)
        {
            return template.GetType() == typeof(T) && (string.IsNullOrEmpty(name) || template.name == name);
        }
    }
}
