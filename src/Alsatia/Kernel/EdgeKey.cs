/*
 * Holds an edge as two vertex indices in the order given. The nested comparer matches keys
 * whatever their order, so dictionaries and sets built with it treat (2,5) and (5,2) as one edge.
 * The constructor reports through ok whether the two indices differ.
 */
using System;
using System.Collections.Generic;

namespace Alsatia.Kernel
{
    /// <summary>
    /// 边的键：两个顶点索引，不分先后
    /// </summary>
    [Serializable]
    public class EdgeKey
    {
        public EdgeKey(int i, int j, out bool ok)
        {
            I = i;
            J = j;
            // False when both vertices are the same, which names no edge.
            ok = i != j;
        }

        public int I;

        public int J;

        public int Key1
        {
            get { return I; }
        }

        public int Key2
        {
            get { return J; }
        }

        public int GetI()
        {
            return I;
        }

        public int GetJ()
        {
            return J;
        }

        public int MinIndex()
        {
            return Math.Min(I, J);
        }

        public int MaxIndex()
        {
            return Math.Max(I, J);
        }

        /// <summary>
        /// Keys match whichever way round their vertices were given: (2,5) equals (5,2).
        /// </summary>
        [Serializable]
        public class EqualityComparer : IEqualityComparer<EdgeKey>
        {
            public bool Equals(EdgeKey x, EdgeKey y)
            {
                return x.MinIndex() == y.MinIndex() && x.MaxIndex() == y.MaxIndex();
            }

            public int GetHashCode(EdgeKey key)
            {
                // Using min and max makes swapped keys hash alike: (2,5) and (5,2) both give 2 *
                // 397 ^ 5, which is 794 ^ 5 = 799, since * binds tighter than ^.
                return key.MinIndex() * 397 ^ key.MaxIndex();
            }
        }
    }
}
