/*
 * Curve and index queries for the surface object: selected item indices, drawn edge curves, the
 * surface polylines, and silhouette curves around an edge or a vertex. The silhouette methods take
 * an ordered list of edge indices from _mPrimitiveSurface and turn it into curves through
 * _mDrawer.GetBasicEdges. They can also report which edge each curve came from. The small private
 * helpers check index bounds, look up faces by edge or vertex, and build or read IndexPair2
 * values.
 */
namespace Alsatia.Kernel.Geometry
{
    using System.Collections.Generic;
    using System.Linq;

    using Alsatia.Kernel.Geometry.BaseGeometry;

    using Rhino.DocObjects;
    using Rhino.DocObjects.Custom;
    using Rhino.Geometry;

    using SurfaceTools;

	public partial class AlsatiaSurfaceObject : CustomMeshObject
    {
        public List<int> GetSelectedItemIndices()
        {
            // A new list is returned, so changes a caller makes to it do not alter SelectedItems.
            return new List<int>(SelectedItems);
        }

        public IEnumerable<PolylineCurve> GetDrawnCurves()
        {
            return _mDrawer.GetBasicEdges();
        }

        private List<PolylineCurve> GetFaceCurves(int faceIndex)
        {
            // The face's edge list comes from Faces, not from _mPrimitiveSurface.
            List<int> completeFace = Faces[faceIndex].GetEdgeList();
            return _mDrawer.GetBasicEdges(completeFace);
        }

        public List<Polyline> GetPolylines()
        {
            List<Polyline> polylines;
            _mPrimitiveSurface.TryGetPolylines(out polylines);
            return polylines;
        }

        public List<PolylineCurve> GetFaceCurvesWithMap(int edgeIndex, out Dictionary<int, int> curveToEdge, bool draw = false)
        {
            curveToEdge = new Dictionary<int, int>();
            List<int> completeFace = _mPrimitiveSurface.GetCompleteEdgeSilhouette(edgeIndex);
            // With draw set, curves are built directly from the surface polylines, using each edge
            // index as a polyline index, and curveToEdge is returned empty.
            if (draw)
            {
                List<Polyline> pLines;
                _mPrimitiveSurface.TryGetPolylines(out pLines);
                return completeFace.Select(index => new PolylineCurve(pLines[index])).ToList();
            }
            List<PolylineCurve> curves = _mDrawer.GetBasicEdges(completeFace);

            // Curve position maps to edge index: if completeFace is [7, 3], curve 0 maps to edge 7
            // and curve 1 to edge 3. completeFace must hold at least curves.Count entries, or the
            // indexing throws.
            for (int i = 0; i < curves.Count; i++)
            {
                curveToEdge.Add(i, completeFace[i]);
            }

            return curves;
        }

        public List<PolylineCurve> GetCurvesWithMap(int vertexIndex, out Dictionary<int, int> curveToEdge)
        {
            // Same position-to-edge mapping as GetFaceCurvesWithMap, starting from the polygon
            // silhouette around a vertex, with no draw option.
            List<int> completeFace = _mPrimitiveSurface.GetSilhouetteOfPolygon(vertexIndex);
            List<PolylineCurve> curves = _mDrawer.GetBasicEdges(completeFace);
            curveToEdge = new Dictionary<int, int>();
            for (int i = 0; i < curves.Count; i++)
            {
                curveToEdge.Add(i, completeFace[i]);
            }

            return curves;
        }

        public bool TryGetFaceLines(int faceIndex, out List<Line> completEdges)
        {
            return _mPrimitiveSurface.TryGetQuadDiagonals(faceIndex, out completEdges);
        }

        private static int ReturnIndex(Point3d point, int index)
        {
            return index;
        }

        private List<int> FilterIndices(List<int> otherIndices)
        {
            return ResolveSelection(SelectionMode2.Face2, SelectionMode2.Maximum, otherIndices, false);
        }

        private Point3d OffsetByVertex(Point3d point, int index)
        {
            // Translates point by the vertex position: (1,0,0) with a vertex at (2,3,0) gives
            // (3,3,0).
            return point + _mPrimitiveSurface.Vertices[index].MPoint;
        }

        private bool HasDrawMesh(int i)
        {
            return _mAlsatiaSurfaceToDrawMesh.ContainsKey(i);
        }

        private bool IsFaceIndexOutOfRange(int index)
        {
            // Only the upper bound is tested, so a negative index is reported as in range.
            return index >= _mPrimitiveSurface.Faces.Count;
        }

        private bool IsEdgeIndexOutOfRange(int index)
        {
            return index >= _mPrimitiveSurface.Edges.Count;
        }

        private bool IsVertexIndexOutOfRange(int index)
        {
            return index >= _mPrimitiveSurface.Vertices.Count;
        }

        private IEnumerable<int> GetFaceIndices(int index)
        {
            return Faces.GetEdgeFaces(index);
        }

        private static IndexPair2<int, int> MakePair(int index, int value)
        {
            return new IndexPair2<int, int>(index, value);
        }

        private static int GetPairValue(IndexPair2<int, int> pair)
        {
            return pair.fac;
        }

        private IEnumerable<int> GetVertexFaces(int index)
        {
            return _mPrimitiveSurface.Vertices.VertexFaces[index];
        }

        private static IndexPair2<int, int> CreatePair(int index, int value)
        {
            return new IndexPair2<int, int>(index, value);
        }

        private static int GetPairItem(IndexPair2<int, int> pair)
        {
            return pair.fac;
        }

        private List<int> GetFaceEdges(int index)
        {
            // Returns the face's vertex mesh indices from Faces.
            return Faces.GetFaceVertexMeshIndices(index);
        }
    }
}
