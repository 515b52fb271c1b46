/*
 * Five small serializable generic holders that each pair two values in public fields set by the
 * constructor. None of them checks its arguments or overrides Equals, so two holders with equal
 * fields are still different objects when compared.
 */
using System;

namespace SurfaceTools
{
    /// <summary>
    /// Serializable covers the two public fields, so serializing a holder only succeeds when both
    /// type arguments are serializable too.
    /// </summary>
    [Serializable]
    public class IndexPair2<TIndex, TFace>
    {
        public IndexPair2(TIndex index, TFace fac)
        {
            this.index = index;
            this.fac = fac;
        }

        public TIndex index;

        public TFace fac;
    }

    [Serializable]
    public class IndexedItem<TItem, TIndex>
    {
        public IndexedItem(TItem item, TIndex i)
        {
            this.item = item;
            this.i = i;
        }

        public TItem item;

        public TIndex i;
    }

    [Serializable]
    public class ConnectedSet<TIndex, TSet>
    {
        public ConnectedSet(TIndex i, TSet set)
        {
            this.i = i;
            this.set = set;
        }

        public TIndex i;

        public TSet set;
    }

    [Serializable]
    public class EdgeLink<TEdge, TLink>
    {
        public EdgeLink(TEdge ed, TLink link)
        {
            this.ed = ed;
            this.link = link;
        }

        public TEdge ed;

        public TLink link;
    }

    [Serializable]
    public class LoopTuple<TItems, TFlag>
    {
        public LoopTuple(TItems t, TFlag isLoop)
        {
            this.t = t;
            this.isLoop = isLoop;
        }

        public TItems t;

        public TFlag isLoop;
    }
}
