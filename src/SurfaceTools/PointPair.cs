/*
 * Holds a start and end Point3d as a fixed pair; the constructor assigns both through private
 * setters, and since Point3d is a value type, each getter hands out a copy.
 */
using Rhino;
using Rhino.Geometry;

namespace SurfaceTools
{
    internal class PointPair
    {
        private Point3d _start;
        private Point3d _end;
        public PointPair(Point3d start, Point3d end) {
            Start = start;
            End = end;
        }

        public Point3d Start {
            get {
                return _start;
            }
            private set { 
                _start = value;
            }
        }
        public Point3d End {
            get {
                return _end;
            }
            private set {
                _end = value;
            }
        }
    }
}
