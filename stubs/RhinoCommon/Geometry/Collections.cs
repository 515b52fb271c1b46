// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Rhino.Collections
{
    [Serializable]
    public class RhinoList<T> : IList<T>
    {
        protected List<T> m_items;

        public RhinoList()
        {
            m_items = new List<T>();
        }

        public RhinoList(IEnumerable<T> collection)
        {
            m_items = collection == null ? new List<T>() : new List<T>(collection);
        }

        public int Count => m_items.Count;
        public bool IsReadOnly => false;

        public T this[int index]
        {
            get { return m_items[index]; }
            set { m_items[index] = value; }
        }

        public T First => m_items.Count > 0 ? m_items[0] : default(T);
        public T Last => m_items.Count > 0 ? m_items[m_items.Count - 1] : default(T);

        public void Add(T item) { m_items.Add(item); }
        public void Insert(int index, T item) { m_items.Insert(index, item); }
        public bool Remove(T item) { return m_items.Remove(item); }
        public void RemoveAt(int index) { m_items.RemoveAt(index); }
        public void Clear() { m_items.Clear(); }
        public bool Contains(T item) { return m_items.Contains(item); }
        public int IndexOf(T item) { return m_items.IndexOf(item); }
        public void CopyTo(T[] array, int arrayIndex) { m_items.CopyTo(array, arrayIndex); }
        public void Reverse() { m_items.Reverse(); }
        public IEnumerator<T> GetEnumerator() { return m_items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_items.GetEnumerator(); }
    }

    [Serializable]
    public class Point3dList : RhinoList<Point3d>
    {
        public Point3dList() { }
        public Point3dList(IEnumerable<Point3d> collection) : base(collection) { }

        public BoundingBox BoundingBox => new BoundingBox(m_items);

        public void Transform(Transform xform)
        {
            for (int i = 0; i < m_items.Count; i++)
                m_items[i] = xform * m_items[i];
        }

        public static int ClosestIndexInList(IList<Point3d> list, Point3d testPoint)
        {
            int best = -1;
            double bestDistance = double.MaxValue;
            for (int i = 0; i < list.Count; i++)
            {
                double d = list[i].DistanceToSquared(testPoint);
                if (d < bestDistance)
                {
                    bestDistance = d;
                    best = i;
                }
            }
            return best;
        }
    }

    [Serializable]
    public class ArchivableDictionary
    {
        private readonly Dictionary<string, object> m_items = new Dictionary<string, object>();

        public object this[string key]
        {
            get { return m_items[key]; }
            set { m_items[key] = value; }
        }

        public bool TryGetValue(string key, out object value)
        {
            value = null;
            return key != null && m_items.TryGetValue(key, out value);
        }

        private bool SetItem(string key, object value)
        {
            if (key == null)
                return false;
            m_items[key] = value;
            return true;
        }

        public bool Set(string key, int val) { return SetItem(key, val); }
        public bool Set(string key, string val) { return SetItem(key, val); }
        public bool Set(string key, IEnumerable<byte> val) { return SetItem(key, val == null ? null : new List<byte>(val).ToArray()); }

        public ArchivableDictionary Clone()
        {
            var copy = new ArchivableDictionary();
            foreach (var pair in m_items)
                copy.m_items[pair.Key] = pair.Value is Array a ? a.Clone() : pair.Value;
            return copy;
        }
    }
}
