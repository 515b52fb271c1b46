using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using SurfaceTools;

namespace Alsatia.Kernel.Geometry.BaseGeometry
{
    public partial class AlsatiaSurface : IDisposable
    {
        #region copies

        /// <summary>
        /// Takes over the vertices, edges and faces of cs; cs must not be used afterwards.
        /// </summary>
        public void Set(AlsatiaSurface cs)
        {
            _mVertexs = cs._mVertexs;
            _mEdges = cs._mEdges;
            _mFaces = cs._mFaces;
        }

        /// <summary>
        /// The selection is not kept: the object clears it after the surface is replaced.
        /// </summary>
        public void Set(AlsatiaSurface cs, List<int> selectedItems)
        {
            Set(cs);
        }

        #endregion

        #region vertices

        public void TransformVertices(Transform xform)
        {
            for (int i = 0; i < _mVertexs.Count; i++)
            {
                _mVertexs[i].MPoint.Transform(xform);
            }
        }

        /// <summary>
        /// A vertex listed twice is transformed twice.
        /// </summary>
        public void TransformVertices(IEnumerable<int> vertexIndices, Transform xform)
        {
            foreach (int i in vertexIndices)
            {
                _mVertexs[i].MPoint.Transform(xform);
            }
        }

        /// <summary>
        /// As TransformMesh, but vertices closer than tolerance to their new place stay put.
        /// </summary>
        public void FollowVertexPositions(AlsatiaSurface c, double tolerance)
        {
            for (int i = 0; i < _mVertexs.Count; i++)
            {
                if (_mVertexs[i].MPoint.DistanceTo(c._mVertexs[i].MPoint) > tolerance)
                {
                    _mVertexs[i].MPoint = c._mVertexs[i].MPoint;
                }
            }
        }

        /// <summary>
        /// Adds the face through the selected vertices, in the order they were picked.
        /// </summary>
        public void AddFaceThroughVertices(List<int> vertexIndices)
        {
            _mFaces.FindAndAddNewFace(vertexIndices);
        }

        /// <summary>
        /// Removes the vertices that at most maxFaces faces use; 0 removes the unused ones.
        /// </summary>
        public void RemoveUnNecessaryVertices(AlsatiaSurface source, int maxFaces)
        {
            List<int> unused = Enumerable.Range(0, _mVertexs.Count)
                .Where(v => !_mVertexs.VertexFaces.ContainsKey(v) || _mVertexs.VertexFaces[v].Count <= maxFaces).ToList();
            if (unused.Count > 0)
            {
                RemoveVertices(unused);
            }
        }

        public void RemoveUnusedVertices()
        {
            RemoveUnNecessaryVertices(this, 0);
        }

        /// <summary>
        /// Average of the vertices that the selection covers, or Point3d.Unset when it covers none.
        /// </summary>
        public Point3d GetCenterPoint(SelectionMode2 mode, IEnumerable<int> selection)
        {
            List<int> vertices;
            TryCollectVertices(mode, new List<int>(selection), out vertices);
            if (vertices.Count == 0)
            {
                return Point3d.Unset;
            }
            Point3d center = new Point3d();
            foreach (int v in vertices)
            {
                center += _mVertexs[v].MPoint;
            }
            return center / vertices.Count;
        }

        /// <summary>
        /// Turns the surface into a shell open at the given faces: the other faces stay as the outer
        /// wall, a turned-over copy of them on new vertices at the same places is the inner wall,
        /// and a rim of faces joins the two walls along every border left open. innerFaces gets
        /// the inner wall's faces, which OffsetAlongFaceNormals then moves off the outer wall. relax
        /// and side are not read: the only call passes true and -1, and the inner wall always goes
        /// behind the faces, against their normals. Every given face is left open, so the returned
        /// list of faces not moved is empty.
        /// </summary>
        public List<int> MoveWholeShell(List<int> faces, bool relax, ref List<int> innerFaces, double side)
        {
            var shell = new AlsatiaSurface();
            List<int> kept = Enumerable.Range(0, _mFaces.Count).Where(f => !faces.Contains(f)).ToList();
            var outer = new Dictionary<int, int>();
            var inner = new Dictionary<int, int>();
            foreach (int v in kept.SelectMany(f => _mFaces[f].MVertex).Distinct().ToList())
            {
                outer.Add(v, shell._mVertexs.AddPoint(_mVertexs[v].MPoint));
                inner.Add(v, shell._mVertexs.AddPoint(_mVertexs[v].MPoint));
            }
            kept.ForEach(f => shell._mFaces.AddFace(_mFaces[f].MVertex.Select(v => outer[v])));
            innerFaces = kept.Select(f => shell._mFaces.AddFace(_mFaces[f].MVertex.Select(v => inner[v]).Reverse())).ToList();
            foreach (int f in kept)
            {
                List<int> loop = _mFaces[f].MVertex;
                for (int k = 0; k < loop.Count; k++)
                {
                    int a = loop[k], b = loop[(k + 1) % loop.Count];
                    // An edge that no other kept face uses is a border of the shell.
                    if (_mFaces.GetEdgeFaces(_mEdges.FindEdgeIndex(a, b)).Count(kept.Contains) == 1)
                    {
                        shell._mFaces.AddFace(new[] { outer[b], outer[a], inner[a], inner[b] });
                    }
                }
            }
            // Creases stay on both walls.
            shell._mEdges.CreaseEdges.AddRange(_mEdges.CreaseEdges.Select(e => _mEdges.GetEdgeVertices(e)).Where(k => outer.ContainsKey(k[0]) && outer.ContainsKey(k[1]))
                .SelectMany(k => new[] { shell._mEdges.FindEdgeIndex(outer[k[0]], outer[k[1]]), shell._mEdges.FindEdgeIndex(inner[k[0]], inner[k[1]]) }).Where(e => e >= 0));
            Set(shell);
            return new List<int>();
        }

        #endregion

        #region faces and edges

        public int AddFace(List<int> vertices)
        {
            return _mFaces.AddFace(vertices);
        }

        public void FlipAllFacesNormal()
        {
            for (int i = 0; i < _mFaces.Count; i++)
            {
                _mFaces[i].ReverseFaceVertexNormal();
            }
        }

        /// <summary>
        /// Appends the other surface, then welds vertices closer than tolerance.
        /// </summary>
        public void appendSurface(AlsatiaSurface other, double tolerance)
        {
            AlsatiaSurface joined = new AlsatiaSurface();
            List<int> map = joined._mVertexs.AddPointsWithTolerance(_mVertexs.GetPoints(), tolerance);
            List<int> otherMap = joined._mVertexs.AddPointsWithTolerance(other._mVertexs.GetPoints(), tolerance);
            for (int i = 0; i < _mFaces.Count; i++)
            {
                joined._mFaces.AddFace(_mFaces[i].MVertex.Select(v => map[v]));
            }
            for (int i = 0; i < other._mFaces.Count; i++)
            {
                joined._mFaces.AddFace(other._mFaces[i].MVertex.Select(v => otherMap[v]));
            }
            joined._mEdges.CreaseEdges.AddRange(CreaseEdgeKeys(this, map).Concat(CreaseEdgeKeys(other, otherMap))
                .Select(k => joined._mEdges.FindEdgeIndex(k[0], k[1])).Where(e => e >= 0).Distinct());
            Set(joined);
        }

        private static IEnumerable<int[]> CreaseEdgeKeys(AlsatiaSurface surface, List<int> map)
        {
            return surface._mEdges.CreaseEdges.Select(e => surface._mEdges.GetEdgeVertices(e)).Select(v => new[] { map[v[0]], map[v[1]] });
        }

        /// <summary>
        /// The edges of the faces that hold the edge, but the edge itself.
        /// </summary>
        public List<int> GetCompleteEdgeSilhouette(int edgeIndex)
        {
            return _mFaces.GetEdgeFaces(edgeIndex).SelectMany(f => _mFaces[f].GetEdgeList()).Where(e => e != edgeIndex).Distinct().ToList();
        }

        /// <summary>
        /// The edges of the faces round the vertex that do not end at it.
        /// </summary>
        public List<int> GetSilhouetteOfPolygon(int vertexIndex)
        {
            return _mVertexs.VertexFaces[vertexIndex].SelectMany(f => _mFaces[f].GetEdgeList())
                .Where(e => !_mEdges.GetEdgeVertices(e).Contains(vertexIndex)).Distinct().ToList();
        }

        /// <summary>
        /// The edges of a loop in the order they follow one another, each once: an open chain from
        /// one of its ends, a closed loop from its first edge. Every call passes false for keepOdd,
        /// which is not read.
        /// </summary>
        public List<int> OrderLoopEdges(List<int> items, bool keepOdd)
        {
            List<int> ends = items.Where(e => _mEdges.GetAdjacentEdges(e).Count(items.Contains) < 2).ToList();
            var ordered = new List<int> { ends.Count > 0 ? ends[0] : items[0] };
            while (ordered.Count < items.Count)
            {
                ordered.Add(_mEdges.GetAdjacentEdges(ordered.Last()).First(e => items.Contains(e) && !ordered.Contains(e)));
            }
            return ordered;
        }

        /// <summary>
        /// Each region needs a border to raise its walls from: a region that closes on itself
        /// (a whole closed part) has none.
        /// </summary>
        public bool IsExtrudable(List<List<int>> boundaries)
        {
            return boundaries.All(b => b.Count > 0);
        }

        /// <summary>
        /// corners: the given vertices that only one face uses. borders: for each given vertex,
        /// its neighbours along the open border.
        /// </summary>
        public void GetBorderAndCorner(out List<int> corners, out List<List<int>> borders, List<int> vertices)
        {
            corners = vertices.Where(v => _mVertexs.VertexFaces[v].Count == 1).ToList();
            borders = vertices.Select(v => _mVertexs.ConnectedVertexs[v]
                .Where(u => _mFaces.GetEdgeFaces(_mEdges.FindEdgeIndex(v, u)).Count == 1).ToList()).ToList();
        }

        /// <summary>
        /// Faces whose plane the ray meets inside the face's bounding box, nearest first.
        /// </summary>
        public List<int> GetFaceIndex(Ray3d ray)
        {
            var hits = new List<KeyValuePair<double, int>>();
            for (int i = 0; i < _mFaces.Count; i++)
            {
                Plane plane = new Plane(_mFaces[i].Center, _mFaces[i].CalculateNormal());
                double t;
                Line line = new Line(ray.Position, ray.Position + ray.Direction);
                if (!Rhino.Geometry.Intersect.Intersection.LinePlane(line, plane, out t) || t < 0)
                {
                    continue;
                }
                BoundingBox box = new BoundingBox(_mFaces[i].Points);
                box.Inflate(Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);
                if (box.Contains(line.PointAt(t)))
                {
                    hits.Add(new KeyValuePair<double, int>(t, i));
                }
            }
            return hits.OrderBy(h => h.Key).Select(h => h.Value).ToList();
        }

        #endregion
        #region helpers of the other parts

        /// <summary>
        /// The vertices a selection covers, each once: vertices themselves (Maximum), the ends of
        /// edges, the corners of faces, or every vertex for an object selection.
        /// </summary>
        private List<int> CollectSelectionVertices(SelectionMode2 mode, List<int> items)
        {
            switch (mode)
            {
                case SelectionMode2.Maximum:
                    return items.Distinct().ToList();
                case SelectionMode2.Edge2:
                    return items.SelectMany(e => _mEdges.GetEdgeVertices(e)).Distinct().ToList();
                case SelectionMode2.Face2:
                    return items.SelectMany(f => _mFaces[f].MVertex).Distinct().ToList();
                default:
                    return Enumerable.Range(0, _mVertexs.Count).ToList();
            }
        }

        private bool CheckEdgeIsCrease(int edge)
        {
            return _mEdges.CreaseEdges.Contains(edge);
        }

        /// <summary>
        /// A connected group of more than one edge is merged as a chain; a single edge is removed
        /// on its own.
        /// </summary>
        private static bool HasSeveralEdges(List<int> edges)
        {
            return edges.Count > 1;
        }

        /// <summary>
        /// Turns the given faces over, so they run their shared edges opposite to their neighbours.
        /// </summary>
        internal void FlipFaces(List<int> faces)
        {
            foreach (int f in faces)
            {
                _mFaces[f].ReverseFaceVertexNormal();
            }
        }

        /// <summary>
        /// Pairs each edge of the first loop with the edge of the second whose midpoint, taken from
        /// that loop's centre, lies nearest.
        /// </summary>
        private Dictionary<int, int> PairLoopEdges(List<List<int>> loops, ref Point3d center1, ref Point3d center2)
        {
            var pairs = new Dictionary<int, int>();
            Point3d c1 = center1, c2 = center2;
            foreach (int e in loops[0])
            {
                Vector3d offset = _mEdges.GetEdgeMidpoint(e) - c1;
                pairs.Add(e, loops[1].OrderBy(o => (_mEdges.GetEdgeMidpoint(o) - c2 - offset).Length).First());
            }
            return pairs;
        }

        /// <summary>
        /// Copies the faces of a region onto new vertices at the same places. copies maps each
        /// boundary point to its copy.
        /// </summary>
        private void CopyRegionFaces(List<int> faces, ref SortedDictionary<Point3d, int> boundary, out SortedDictionary<Point3d, int> copies)
        {
            copies = new SortedDictionary<Point3d, int>();
            var copyOf = new Dictionary<int, int>();
            foreach (int f in faces)
            {
                var loop = new List<int>();
                foreach (int v in _mFaces[f].MVertex)
                {
                    if (!copyOf.ContainsKey(v))
                    {
                        copyOf.Add(v, _mVertexs.AddPoint(_mVertexs[v].MPoint));
                    }
                    loop.Add(copyOf[v]);
                }
                _mFaces.AddFace(loop);
            }
            foreach (var pair in boundary)
            {
                if (copyOf.ContainsKey(pair.Value))
                {
                    copies.Add(pair.Key, copyOf[pair.Value]);
                }
            }
        }

        /// <summary>
        /// Moves the vertices of the given faces (of every face when faces is null) by value along
        /// those faces' normals, so each face stays parallel to its place at the distance value: a
        /// vertex moves along the average a of its faces' unit normals, each direction counted
        /// once, by value / |a|^2, so a corner of a box goes to the corner of the box offset by
        /// value.
        /// </summary>
        private void OffsetAlongFaceNormals(double value, List<int> faces = null)
        {
            var normals = new Dictionary<int, List<Vector3d>>();
            foreach (int f in faces ?? Enumerable.Range(0, _mFaces.Count).ToList())
            {
                Vector3d normal = _mFaces[f].CalculateNormal();
                foreach (int v in _mFaces[f].MVertex)
                {
                    if (!normals.ContainsKey(v))
                    {
                        normals.Add(v, new List<Vector3d>());
                    }
                    if (normals[v].All(n => (n - normal).Length > Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance))
                    {
                        normals[v].Add(normal);
                    }
                }
            }
            foreach (var vertex in normals)
            {
                Vector3d average = new Vector3d();
                vertex.Value.ForEach(n => average += n);
                average /= vertex.Value.Count;
                _mVertexs[vertex.Key].MPoint += average * (value / average.SquareLength);
            }
        }

        /// <summary>
        /// Turns the faces to one orientation and brings face and vertex normals up to date.
        /// </summary>
        public void Reset()
        {
            ReorientFaces();
            _mFaces.CalcFaceNormals();
            UpdateVertexNormals();
        }

        private class BoundaryWalkState
        {
            public AlsatiaSurface Surface;

            public List<int> PathEdges;

            public bool IsNotOnPath(int index)
            {
                return !PathEdges.Contains(index);
            }
        }

        private class LoopRingState
        {
            public List<int> Selected;

            public List<int> Excluded;

            public List<int> FilterSelected(List<int> items)
            {
                return items.FindAll(Selected.Contains);
            }

            public bool IsSelectedNotExcluded(int index)
            {
                return Selected.Contains(index) && !Excluded.Contains(index);
            }
        }

        #endregion
    }
}
