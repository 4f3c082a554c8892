using System;
using System.Collections.Generic;

namespace GarnoNo
{
    /// <summary>
    /// Serializable list wrapper, subclassed per element type so Unity can serialize it.
    /// </summary>
    [Serializable]
    public class ReorderableList<T>
    {
        public List<T> List = new List<T>();

        public T this[int index]
        {
            get { return List[index]; }
        }

        public int Count
        {
            get { return List.Count; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return List.GetEnumerator();
        }
    }
}
