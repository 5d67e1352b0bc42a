// Stand-in for UnityScript.Lang.Array, the growable array of Unity's UnityScript runtime.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
    public class Array : IEnumerable
    {
        List<object> items = new List<object>();
        /// <summary>
        /// length is read-only in this stub, unlike UnityScript's Array, whose length can also be
        /// set to resize it.
        /// </summary>
        public int length { get { return items.Count; } }
        public object this[int index] { get { return items[index]; } set { items[index] = value; } }
        public void Push(object value) { items.Add(value); }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }
}
