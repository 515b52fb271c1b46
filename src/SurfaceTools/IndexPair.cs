/*
 * Declares IndexPair, a mutable holder for two integers named First and Second.
 */
namespace SurfaceTools
{
    class IndexPair
    {
        private int m_First;
        private int m_Second;
        public IndexPair(int first, int second) { First = first; Second = second; }
        public int First { get { return m_First; } set { m_First = value; } }
        public int Second { get { return m_Second; } set { m_Second = value; } }
    }
}
