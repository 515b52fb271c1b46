/*
 * Defines two read-only holders: EdgeSplit pairs an edge index with a vertex index, and NewVertex
 * stores one Point3d. Values are set once in each constructor through private setters.
 */
using Rhino;
using Rhino.Geometry;

namespace SurfaceTools
{
    internal class EdgeSplit
    {
        private int _edge1;
        private int _newVert1;
        public EdgeSplit(int edge1, int newVert1) {
            Edge1 = edge1;
            NewVert1 = newVert1;
        }

        public int Edge1 {
            get {
                return _edge1;
            }
            private set { 
                _edge1 = value;
            }
        }
        public int NewVert1 {
            get {
                return _newVert1;
            }
            private set {
                _newVert1 = value;
            }
        }
    }
    internal class NewVertex
    {
        private Point3d _newVert1;
        public NewVertex(Point3d targetVertex) {
            NewVert1 = targetVertex;
        }

        /// <summary>
        /// Point3d is a struct, so reading this property returns a copy, and changes made to that
        /// copy never reach the stored point.
        /// </summary>
        public Point3d NewVert1 {
            get {
                return _newVert1;
            }
            private set {
                _newVert1 = value;
            }
        }
    }
}
