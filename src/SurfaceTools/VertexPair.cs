/*
 * Stores a start and end as two ints rather than points; both are fixed by the constructor, since
 * the setters are private and are called only there.
 */
namespace SurfaceTools
{
    internal class VertexPair
    {
        private int _start;
        private int _end;
        public VertexPair(int start, int end) {
            Start = start;
            End = end;
        }

        public int Start {
            get {
                return _start;
            }
            private set { 
                _start = value;
            }
        }
        public int End {
            get {
                return _end;
            }
            private set {
                _end = value;
            }
        }
    }
}
