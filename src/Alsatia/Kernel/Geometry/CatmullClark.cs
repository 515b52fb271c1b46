/*
 * Subdivides a polygon surface in Catmull-Clark rounds. Each SmoothOnce call replaces every
 * n-sided face with n quads, built from the moved old vertices, one point per face and one point
 * per edge. Border and crease edges get plain midpoints, and vertices on two such edges follow
 * them, so sharp features stay sharp while the rest rounds off. Between rounds the class keeps
 * three kinds of state, all rewritten at the end of each round: a map from current faces back to
 * base-cage faces, a map from base edges to the edges they have split into, and the current crease
 * list. Lowering the level, Undo, TryRecompute and SetSurface start again from a copy of the base
 * cage and rerun SmoothOnce up to the target level, so the level and the maps stay in step. Static
 * helpers run the whole process in one call and return a mesh, or a subdivided surface with its
 * maps.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Alsatia.Kernel.Geometry.BaseGeometry;
using Rhino;
using Rhino.Geometry;
using SurfaceTools;
namespace Alsatia.Kernel.Geometry
{
    using AlsatiaSurface = Alsatia.Kernel.Geometry.BaseGeometry.AlsatiaSurface;
    /// <summary>
    /// Catmull-Clark subdivision of a AlsatiaSurface that keeps crease and border edges sharp and
    /// maps new faces and edges to the original ones. Surfaces are excluded from serialization, so
    /// a deserialized instance has none until SetSurface.
    /// </summary>
    [Serializable]
    internal class CatmullClark : IDisposable
    {
        #region Fields

        /// <summary>
        /// Level that TryRecompute restores into SmoothingLevel when OnPreview is set, before it
        /// rebuilds.
        /// </summary>
        private int MBackupSmoothLev;

        /// <summary>
        /// When true, TryRecompute clears it and rebuilds to MBackupSmoothLev instead of the
        /// current level.
        /// </summary>
        private bool OnPreview;
        /// <summary>
        /// Crease edges of the base cage as given at construction; Undo and SetSmoothingLevel copy
        /// them back into _mCreaseEdges when they restart from level zero.
        /// </summary>
        private readonly List<int> _mBasicCreaseEdges;
        /// <summary>
        /// Edges of the working surface that descend from base-cage edges, with key equal to value.
        /// At level zero SmoothOnce fills it with every edge; each round then replaces it with the
        /// two halves of each tracked edge.
        /// </summary>
        private SortedList<int, int> _mBasicEdges;
        /// <summary>
        /// The caller's cage. Rebuilds start from a DeepCopy of it, and smoothing writes only to
        /// MInputSurface.
        /// </summary>
        [NonSerialized] private AlsatiaSurface MBaseSurface;

        /// <summary>
        /// UpdateCreaseEdges walks it with keys 0 to Count-1 and replaces each edge list with the
        /// two halves of every listed edge.
        /// </summary>
        private readonly SortedDictionary<int, int[]> _mCreaseEdgeDictionary;
        /// <summary>
        /// Current-level sharp edges: the base creases plus every border edge found at level zero.
        /// After each round it holds the halves of those edges on the new surface.
        /// </summary>
        private List<int> _mCreaseEdges;
        /// <summary>
        /// Vertices met on sharp edges during the current round; UpdateCreaseEdges clears it, so it
        /// does not carry across rounds.
        /// </summary>
        private readonly List<int> _mCreaseVertex;
        /// <summary>
        /// Working surface: a level-zero copy of the base, replaced by the new surface at the end
        /// of each SmoothOnce.
        /// </summary>
        [NonSerialized] private AlsatiaSurface MInputSurface;
        /// <summary>
        /// Maps a base edge index to the current edges it has split into. At level zero edge e maps
        /// to {e}; each round replaces each listed edge with its two halves, so after k rounds an
        /// entry holds up to 2^k edges.
        /// </summary>
        private readonly SortedDictionary<int, List<int>> _mEdgeDictionary;
        /// <summary>
        /// Maps a current face index to a base-cage face index. It is empty at level zero, where
        /// SmoothOnce treats each face as its own origin.
        /// </summary>
        private SortedDictionary<int, int> _mFaceDictionary;
        /// <summary>
        /// Number of tasks used by the parallel vertex and edge passes, one per logical processor.
        /// </summary>
        private readonly int _numThreads;

        #endregion

        public CatmullClark()
        {
        }

        /// <summary>
        /// Takes the caller's surface as the base and works on a DeepCopy of it. Any failure while
        /// copying or reading the crease edges is rethrown as a plain Exception that carries only
        /// the message.
        /// </summary>
        public CatmullClark(ref AlsatiaSurface surface)
        {
            try
            {
                MBaseSurface = surface;
                MInputSurface = MBaseSurface.DeepCopy();
                _mFaceDictionary = new SortedDictionary<int, int>();
                _mCreaseEdgeDictionary = new SortedDictionary<int, int[]>();
                _mEdgeDictionary = new SortedDictionary<int, List<int>>();
                _mBasicEdges = new SortedList<int, int>();
                _mCreaseEdges = new List<int>(surface.Edges.CreaseEdges);
                _mCreaseVertex = new List<int>();
                _mBasicCreaseEdges = new List<int>(surface.Edges.CreaseEdges ?? new List<int>());
                _numThreads = Environment.ProcessorCount;
            }
            catch (Exception e)
            {
                throw new Exception(@"Error in CatmullClark filter: " + e.Message);
            }
        }

        /// <summary>
        /// Copies every list and array so a clone's smoothing leaves the source's tracking intact.
        /// The base cage is shared, as it belongs to the caller; Clone sets the input surface only
        /// when asked.
        /// </summary>
        private CatmullClark(CatmullClark source)
        {
            MBaseSurface = source.MBaseSurface;
            MBackupSmoothLev = source.MBackupSmoothLev;
            OnPreview = source.OnPreview;
            SmoothingLevel = source.SmoothingLevel;
            _numThreads = source._numThreads;
            _mBasicCreaseEdges = source._mBasicCreaseEdges != null ? new List<int>(source._mBasicCreaseEdges) : null;
            _mBasicEdges = source._mBasicEdges != null ? new SortedList<int, int>(source._mBasicEdges) : null;
            _mCreaseEdges = source._mCreaseEdges != null ? new List<int>(source._mCreaseEdges) : null;
            _mCreaseVertex = source._mCreaseVertex != null ? new List<int>(source._mCreaseVertex) : null;
            _mFaceDictionary = source._mFaceDictionary != null ? new SortedDictionary<int, int>(source._mFaceDictionary) : null;
            if (source._mCreaseEdgeDictionary != null)
            {
                _mCreaseEdgeDictionary = new SortedDictionary<int, int[]>();
                foreach (var pair in source._mCreaseEdgeDictionary)
                {
                    _mCreaseEdgeDictionary.Add(pair.Key, pair.Value != null ? pair.Value.ToArray() : null);
                }
            }
            if (source._mEdgeDictionary != null)
            {
                _mEdgeDictionary = new SortedDictionary<int, List<int>>();
                foreach (var pair in source._mEdgeDictionary)
                {
                    _mEdgeDictionary.Add(pair.Key, pair.Value != null ? new List<int>(pair.Value) : null);
                }
            }
        }

        /// <summary>
        /// Disposes only the working surface; the base cage is left to its owner.
        /// </summary>
        public void Dispose()
        {
            MInputSurface.Dispose();
            _mCreaseEdges.Clear();
            _mCreaseVertex.Clear();
            _mBasicCreaseEdges.Clear();
            _mFaceDictionary.Clear();
            _mCreaseEdgeDictionary.Clear();
            _mEdgeDictionary.Clear();
            _mBasicEdges.Clear();
        }

        /// <summary>
        /// Computes all new points from the current surface before any face is built, because face,
        /// edge and vertex points all read the old positions. The new surface then replaces
        /// MInputSurface, the edge and crease maps are moved onto it, and SmoothingLevel rises by
        /// one.
        /// </summary>
        public void SmoothOnce()
        {
            // The face point of each face is its Center, indexed like the faces.
            var facecount = MInputSurface.Faces.Count;
            var facePoints = new Point3d[facecount];
            for (var x = 0; x < facecount; x++)
                facePoints[x] = MInputSurface.Faces[x].Center;
            var edgePoints = new Dictionary<int, Point3d>();
            var vertCount = new Dictionary<int, int>();
            // At level zero the edge map is rebuilt from scratch, so each base edge starts as its
            // own single descendant.
            if (SmoothingLevel == 0)
            {
                _mEdgeDictionary.Clear();
            }
            var e = 0;
            while (e < MInputSurface.Edges.Count)
            {
                var edge = MInputSurface.Edges[e];
                var edgePoint = new Point3d(0, 0, 0);
                if (SmoothingLevel == 0)
                {
                    _mEdgeDictionary.Add(e, new List<int> { e });
                    // The guard avoids the duplicate-key exception SortedList.Add throws when
                    // _mBasicEdges already holds e.
                    if (!_mBasicEdges.ContainsKey(e))
                    {
                        _mBasicEdges.Add(e, e);
                    }
                    #region Smoothing Level=0

                    var face1 = MInputSurface.Faces.GetEdgeFaces(e);
                    // An edge with one face is a border. Borders and listed creases get the plain
                    // midpoint, so the subdivided outline stays on the old edge line. vertCount
                    // counts how many such sharp edges meet at each endpoint, and that count later
                    // chooses the vertex rule.
                    if (face1.Count == 1 || _mCreaseEdges.Contains(e))
                    {
                        edgePoint = (MInputSurface.Vertices[edge.I].MPoint + MInputSurface.Vertices[edge.J].MPoint) / 2;
                        // Borders found here join _mCreaseEdges, so UpdateCreaseEdges carries
                        // their halves into the next level's crease list.
                        if (face1.Count() == 1 && !_mCreaseEdges.Contains(e))
                        {
                            _mCreaseEdges.Add(e);
                        }
                        if (!_mCreaseVertex.Contains(edge.I))
                        {
                            _mCreaseVertex.Add(edge.I);
                        }
                        if (vertCount.ContainsKey(edge.I))
                        {
                            vertCount[edge.I] += 1;
                        }
                        else
                        {
                            vertCount.Add(edge.I, 1);
                        }
                        if (!_mCreaseVertex.Contains(edge.J))
                        {
                            _mCreaseVertex.Add(edge.J);
                        }
                        if (vertCount.ContainsKey(edge.J))
                        {
                            vertCount[edge.J] += 1;
                        }
                        else
                        {
                            vertCount.Add(edge.J, 1);
                        }
                    } 
                    else if (face1.Count > 0)
                    {
                        // Average of both adjacent face points and both endpoints. For endpoints
                        // (0,0,0) and (2,0,0) with face points (1,1,0) and (1,-1,0) it gives
                        // (1,0,0). An edge with no face matches neither branch and keeps the
                        // origin as its edge point.
                        edgePoint = (facePoints[face1[0]] + facePoints[face1[1]] + MInputSurface.Vertices[edge.I].MPoint + MInputSurface.Vertices[edge.J].MPoint) / 4;
                    }
                    #endregion
                }
                else
                {
                    #region Smoothing Level!=0


                    // From level one on, an edge that is not sharp is expected to have two faces,
                    // because face1[1] is read directly.
                    var face1 = MInputSurface.Faces.GetEdgeFaces(e);
                    if (_mCreaseEdges.Contains(e) || face1.Count == 1)
                    {
                        edgePoint = (MInputSurface.Vertices[edge.I].MPoint + MInputSurface.Vertices[edge.J].MPoint) / 2;
                        if (!_mCreaseVertex.Contains(edge.I))
                        {
                            _mCreaseVertex.Add(edge.I);
                        }
                        if (vertCount.ContainsKey(edge.I))
                        {
                            vertCount[edge.I] += 1;
                        }
                        else
                        {
                            vertCount.Add(edge.I, 1);
                        }
                        if (!_mCreaseVertex.Contains(edge.J))
                        {
                            _mCreaseVertex.Add(edge.J);
                        }
                        if (vertCount.ContainsKey(edge.J))
                        {
                            vertCount[edge.J] += 1;
                        }
                        else
                        {
                            vertCount.Add(edge.J, 1);
                        }
                    }
                    else
                    {
                        edgePoint = (facePoints[face1[0]] + facePoints[face1[1]] + MInputSurface.Vertices[edge.I].MPoint + MInputSurface.Vertices[edge.J].MPoint) / 4;

                    }
                    #endregion
                }
                // Keys are added as 0, 1, 2 and so on, and the quads below reach edge e's point at
                // edgePointStart + e.
                edgePoints.Add(e, edgePoint);
                e++;
            }

            var vertCount1 = MInputSurface.Vertices.Count;
            // The array sits inside a one-element array so the task state can pass vertPoints[0]
            // to Process by ref; a property of the anonymous state object could not be passed by
            // ref.
            var vertPoints = new[] { new Point3d[vertCount1] };
            // Above 10000 vertices the pass is split across _numThreads tasks, and each task
            // writes only its own index range. The last task takes the remainder: 10007 vertices
            // on 4 threads give the ranges 0–2501, 2501–5002, 5002–7503 and 7503–10007.
            if (vertCount1 > 10000)
            {
                var tasks = new List<Task>();
                var vertbatch = vertCount1 / _numThreads;
                for (var i = 0; i < _numThreads; i++)
                {
                    var taskTrackingState = new
                    {
                        SmoothPoints = vertPoints,
                        VertextPoint = facePoints,
                        EdgePoint = edgePoints,
                        EndV = i == _numThreads - 1 ? vertCount1 : vertbatch * (i + 1),
                        BeginV = i * vertbatch,
                        VerticesCounter1 = vertCount,
                        parent = this
                    };
                    tasks.Add(new Task(() => taskTrackingState.parent.Process(
                        taskTrackingState.VertextPoint,
                        taskTrackingState.EdgePoint,
                        taskTrackingState.VerticesCounter1,
                        ref taskTrackingState.SmoothPoints[0],
                        taskTrackingState.BeginV,
                        taskTrackingState.EndV)));
                    tasks.Last().Start();
                }
                // All ranges must be written before vertPoints is laid into the new surface.
                Task.WaitAll(tasks.ToArray());
            }
            else
            {
                for (var x = 0; x < vertCount1; x++)
                {
                    var avgV = MInputSurface.Vertices[x].MPoint;
                    // A vertex on no sharp edge or on just one uses the smooth rule. One on
                    // exactly two sharp edges follows the crease, and one on three or more stays
                    // put as a corner.
                    if (vertCount.ContainsKey(x) && vertCount[x] == 1 || !vertCount.ContainsKey(x))
                    {
                        var avgF = new Point3d();
                        var countF = 0;

                        foreach (var f in MInputSurface.Vertices.VertexFaces[x])
                        {
                            avgF += facePoints[f];
                            countF++;
                        }
                        avgF /= countF;
                        var avgE = new Point3d();

                        var countE = 0;

                        foreach (var v in MInputSurface.Vertices.ConnectedVertexs[x])
                        {
                            var edge = MInputSurface.Edges.FindEdgeIndex(x, v);
                            avgE += (MInputSurface.Edges.GetEdgeMidpoint(edge));
                            countE++;
                        }
                        avgE /= countE;
                        // (F + 2R + (n-3)P)/n, where F is the average of the adjacent face points,
                        // R the average of the incident edge midpoints (not the new edge points)
                        // and n the neighbour count. For n = 4 this is (F + 2R + P)/4; for n = 3
                        // the old position drops out.
                        var newPoints = (avgF + 2 * avgE + (countE - 3) * avgV) / countE;

                        vertPoints[0][x] = newPoints;
                    }
                    else if (vertCount.ContainsKey(x) && vertCount[x] == 2)
                    {
                        var sharp = new Point3d();
                        var count = 0;

                        foreach (var v in MInputSurface.Vertices.ConnectedVertexs[x])
                        {
                            var edge = MInputSurface.Edges.FindEdgeIndex(x, v);
                            if (_mCreaseEdges.Contains(edge))
                            {
                                sharp += (edgePoints[edge]);
                                count += 1;
                            }
                        }
                        sharp += avgV;
                        // With crease neighbours A and B the result is (P + (P+A)/2 + (P+B)/2)/3 =
                        // (4P + A + B)/6. Only edges still in _mCreaseEdges are counted, so count
                        // is the number of sharp edges found among the neighbours.
                        vertPoints[0][x] = (sharp / (count + 1));
                    }
                    else
                    {
                        // Corners, with three or more sharp edges, keep their old position.
                        vertPoints[0][x] = avgV;
                    }
                }
            }
            var newFaceDictionary = new SortedDictionary<int, int>();
            var newEdgeDictionary = new Dictionary<int, List<int>>();
            var edgeOfCreasedPolygon1 = new Dictionary<int, List<int>>();
            var edgeOfCreasedPolygon = new Dictionary<int, List<int>>();
            var newSurface = new AlsatiaSurface();
            // Layout of the new vertices: old vertices keep their indices 0..V-1, face points
            // follow at V + face index, and edge points sit at V + F + edge index. The quads below
            // index into this layout directly.
            newSurface.Vertices.AddPoints(vertPoints[0]);
            newSurface.Vertices.AddPoints(facePoints);
            newSurface.Vertices.AddPoints(edgePoints.Values);
            // facePointStart is the index where face points start, and edgePointStart is the index
            // where edge points start.
            var facePointStart = vertPoints[0].Count();
            var facePointCount = facePoints.Count();
            var edgePointStart = facePointStart + facePointCount;

            // Splits each n-gon into n quads, one per corner y, in this order: the corner vertex,
            // the point of the edge leaving it, the face point, and the point of the edge entering
            // it. Face a,b,c,d yields four quads starting at a, b, c and d; a triangle yields
            // three.
            for (var x = 0; x < MInputSurface.Faces.Count; x++)
            {
                var face = MInputSurface.Faces[x];
                var vertices = face.Vertices;
                var edgeOfFaces = face.MEdges;
                var oldFaceNum = 0;
                // Chains the face map. At level zero _mFaceDictionary is empty, so x itself is the
                // base face; later, the entry for x gives the base face that its parent came from.
                oldFaceNum = _mFaceDictionary.ContainsKey(x) ? _mFaceDictionary[x] : x;
                for (var y = 0; y < vertices.Count; y++)
                {
                    var quad = new List<int>();
                    int edge;
                    if (y == 0)
                    {
                        edge = MInputSurface.Edges.FindEdgeIndex(vertices[y], vertices[y + 1]);
                        quad.Add(vertices[y]);
                        quad.Add(edgePointStart + edge);
                        quad.Add(facePointStart + x);
                        // For the first corner the entering edge is taken as the face's last
                        // listed edge, which expects MEdges to end with the edge from the last
                        // vertex back to vertices[0].
                        quad.Add(edgePointStart + edgeOfFaces.Last());

                    }
                    else if (y == vertices.Count - 1)
                    {
                        quad.Add(vertices[y]);
                        quad.Add(edgePointStart + MInputSurface.Edges.FindEdgeIndex(vertices[y], vertices[0]));
                        quad.Add(facePointStart + x);
                        quad.Add(edgePointStart + MInputSurface.Edges.FindEdgeIndex(vertices[y - 1], vertices[y]));
                        // edge is set to the closing edge so the records below also cover the wrap
                        // from the last vertex to the first.
                        edge = MInputSurface.Edges.FindEdgeIndex(vertices[y], vertices[0]);
                    }
                    else
                    {
                        edge = MInputSurface.Edges.FindEdgeIndex(vertices[y], vertices[y + 1]);
                        quad.Add(vertices[y]);
                        quad.Add(edgePointStart + edge);
                        quad.Add(facePointStart + x);
                        quad.Add(edgePointStart + MInputSurface.Edges.FindEdgeIndex(vertices[y - 1], vertices[y]));
                    }
                    // For a crease edge, the triple start vertex, edge point and end vertex names
                    // the two halves it becomes. The ContainsKey check stores it once, though both
                    // adjacent faces visit it.
                    if (edge != -1)
                    {
                        if (_mCreaseEdges != null)
                        {
                            if (_mCreaseEdges.Contains(edge))
                            {
                                if (!edgeOfCreasedPolygon.ContainsKey(edge))
                                {
                                    edgeOfCreasedPolygon.Add(edge, y != vertices.Count - 1 ? new List<int> { vertices[y], edgePointStart + edge, vertices[y + 1] } : new List<int> { vertices[y], edgePointStart + edge, vertices[0] });
                                }

                            }
                        }
                    }
                    // The same triple is recorded for every tracked descendant of a base edge;
                    // Process uses these records to rewrite _mBasicEdges and _mEdgeDictionary.
                    if (edge != -1)
                    {
                        if (_mBasicEdges.ContainsKey(edge))
                        {
                            if (!edgeOfCreasedPolygon1.ContainsKey(edge))
                            {
                                edgeOfCreasedPolygon1.Add(edge, y != vertices.Count - 1 ? new List<int> { vertices[y], edgePointStart + edge, vertices[y + 1] } : new List<int> { vertices[y], edgePointStart + edge, vertices[0] });
                            }
                        }
                    }
                    var faceindex = newSurface.Faces.AddFace(quad);
                    newFaceDictionary.Add(faceindex, oldFaceNum);
                }
            }
            // The new surface is swapped in before the edge passes, because FindEdgeIndex must now
            // find the halves on the new surface.
            MInputSurface = newSurface;
            // Above 10000 records the halves are looked up in parallel. Each task takes one slice
            // of the record positions and one slice of the _mEdgeDictionary keys, with the last
            // slice taking the remainder, and puts the halves it finds into a shared
            // ConcurrentBag.
            if (edgeOfCreasedPolygon1.Count > 10000)
            {
                var creasedEdgesCollector = new ConcurrentBag<int>[1];
                var cd1 = new ConcurrentDictionary<int, List<int>>[1];
                var tasks = new List<Task>();
                var edgebatch1 = edgeOfCreasedPolygon1.Count / _numThreads;
                var edgebatch = _mEdgeDictionary.Count / _numThreads;
                // Capacity is twice the record count because each record yields at most two
                // halves.
                _mBasicEdges = new SortedList<int, int> { Capacity = edgeOfCreasedPolygon1.Count * 2 };
                creasedEdgesCollector[0] = new ConcurrentBag<int>(_mBasicEdges.Values.ToList());
                cd1[0] = new ConcurrentDictionary<int, List<int>>(edgeOfCreasedPolygon1);
                for (var i = 0; i < _numThreads; i++)
                {
                    var taskTrackingState = new
                    {
                        creasedEdges = creasedEdgesCollector,
                        edgeofCreasedPolygon = cd1,
                        EndV = i == _numThreads - 1 ? cd1[0].Count : edgebatch1 * (i + 1),
                        BeginV = i * edgebatch1,
                        EndV1 = i == _numThreads - 1 ? _mEdgeDictionary.Count : edgebatch * (i + 1),
                        BeginV1 = i * edgebatch,
                        parent = this
                    };
                    tasks.Add(new Task(() =>
                    {
                        if (taskTrackingState.creasedEdges[0] != null)
                        {
                            taskTrackingState.parent.Process(
                                ref taskTrackingState.edgeofCreasedPolygon[0],
                                ref taskTrackingState.creasedEdges[0],
                                taskTrackingState.BeginV,
                                taskTrackingState.EndV,
                                taskTrackingState.BeginV1,
                                taskTrackingState.EndV1);
                        }
                    }));
                    tasks.Last().Start();
                }
                Task.WaitAll(tasks.ToArray());
                var creasedEdgesList = creasedEdgesCollector[0].ToList();
                // Sorting first lets each SortedList.Add append in key order.
                creasedEdgesList.Sort();
                foreach (var edge in creasedEdgesList)
                {
                    _mBasicEdges.Add(edge, edge);
                }

                UpdateCreaseEdges(ref newEdgeDictionary, ref edgeOfCreasedPolygon);

            }
            else
            {
                // Below the threshold the same mapping runs on this thread.
                Process(ref edgeOfCreasedPolygon1);
                UpdateCreaseEdges(ref newEdgeDictionary, ref edgeOfCreasedPolygon);
            }
            // The old face map is replaced only now, because the face loop above still reads it to
            // chain origins.
            _mFaceDictionary = newFaceDictionary;
            SmoothingLevel++;
        }
        /// <summary>
        /// Replaces _mCreaseEdges with the two halves of every crease edge recorded this round,
        /// found by vertex pair on the new surface, so sharpness carries to the next level. Each
        /// _mCreaseEdgeDictionary entry is rewritten the same way, through the triples held in
        /// newEdgeDictionary.
        /// </summary>
        private void UpdateCreaseEdges(ref Dictionary<int, List<int>> newEdgeDictionary, ref Dictionary<int, List<int>> creaseEdgeRecords)
        {
            var creaseEdges = new List<int>();
            foreach (var keyValuePair in creaseEdgeRecords)
            {
                var edge = MInputSurface.Edges.FindEdgeIndex(keyValuePair.Value[0], keyValuePair.Value[1]);
                var edge1 = MInputSurface.Edges.FindEdgeIndex(keyValuePair.Value[1], keyValuePair.Value[2]);
                creaseEdges.Add(edge);
                creaseEdges.Add(edge1);
            }
            _mCreaseVertex.Clear();
            _mCreaseEdges = new List<int>(creaseEdges);
            for (var x = 0; x < _mCreaseEdgeDictionary.Count; x++)
            {
                var newedgelist = new List<int>();

                foreach (var v in _mCreaseEdgeDictionary[x])
                {
                    var temp = newEdgeDictionary[v];

                    var edge = MInputSurface.Edges.FindEdgeIndex(temp[0], temp[1]);
                    var edge1 = MInputSurface.Edges.FindEdgeIndex(temp[1], temp[2]);
                    newedgelist.Add(edge);
                    newedgelist.Add(edge1);
                }
                _mCreaseEdgeDictionary[x] = newedgelist.ToArray();
            }
        }
        /// <summary>
        /// Builds the new _mBasicEdges from the halves of all recorded edges, skipping lookups that
        /// return -1. It then rewrites each _mEdgeDictionary entry, replacing every listed edge
        /// with its two halves, so base edge e with {e} at level zero holds {h1,h2} after one
        /// round.
        /// </summary>
        private void Process(ref Dictionary<int, List<int>> edgeofCreasedPolygon1)
        {
            var creaseEdges = new SortedList<int, int>();
            foreach (var keyValuePair in edgeofCreasedPolygon1)
            {
                var edge = MInputSurface.Edges.FindEdgeIndex(keyValuePair.Value[0], keyValuePair.Value[1]);
                var edge1 = MInputSurface.Edges.FindEdgeIndex(keyValuePair.Value[1], keyValuePair.Value[2]);
                if (edge != -1)
                {
                    creaseEdges.Add(edge, edge);
                }
                if (edge1 != -1)
                {
                    creaseEdges.Add(edge1, edge1);

                }
            }
            _mBasicEdges = new SortedList<int, int>(creaseEdges);
            // Keys are walked as 0 to Count-1, matching the edge indices seeded at level zero.
            for (var x = 0; x < _mEdgeDictionary.Count; x++)
            {
                var newedgelist = new List<int>();

                foreach (var v in _mEdgeDictionary[x])
                {
                    var temp = edgeofCreasedPolygon1[v];

                    var edge = MInputSurface.Edges.FindEdgeIndex(temp[0], temp[1]);
                    var edge1 = MInputSurface.Edges.FindEdgeIndex(temp[1], temp[2]);
                    newedgelist.Add(edge);
                    newedgelist.Add(edge1);
                }
                _mEdgeDictionary[x] = newedgelist;
            }
        }
        /// <summary>
        /// Parallel form of the record pass. The task handles record positions begin to end within
        /// the key list, and base edges begin1 to end1 of _mEdgeDictionary, each rewritten as in
        /// the sequential Process.
        /// </summary>
        private void Process(ref ConcurrentDictionary<int, List<int>> edgeofCreasedPolygon1, ref ConcurrentBag<int> creasedEdgesCollector, int begin, int end, int begin1, int end1)
        {
            var edgeMap = edgeofCreasedPolygon1.Keys.ToList();
            for (var x = begin; x < end; x++)
            {
                var temp = edgeofCreasedPolygon1[edgeMap[x]];
                if (temp == null) return;
                var edge = MInputSurface.Edges.FindEdgeIndex(temp[0], temp[1]);
                var edge1 = MInputSurface.Edges.FindEdgeIndex(temp[1], temp[2]);
                if (edge != -1)
                {
                    creasedEdgesCollector.Add(edge);
                }
                if (edge1 != -1)
                {
                    creasedEdgesCollector.Add(edge1);
                }
            }
            for (var x = begin1; x < end1; x++)
            {
                var newedgelist = new List<int>();

                foreach (var v in _mEdgeDictionary[x])
                {
                    var temp = edgeofCreasedPolygon1[v];

                    var edge = MInputSurface.Edges.FindEdgeIndex(temp[0], temp[1]);
                    var edge1 = MInputSurface.Edges.FindEdgeIndex(temp[1], temp[2]);
                    newedgelist.Add(edge);
                    newedgelist.Add(edge1);
                }
                _mEdgeDictionary[x] = newedgelist;
            }
        }

        /// <summary>
        /// Applies the same three vertex rules as the sequential loop in SmoothOnce, limited to the
        /// range from begin up to end and writing into the shared array; a null map makes it return
        /// without writing.
        /// </summary>
        private void Process(IList<Point3d> facePoints, Dictionary<int, Point3d> edgePoints, Dictionary<int, int> verticesCounter, ref Point3d[] vertPoints, int begin, int end)
        {
            if (edgePoints == null) return;
            if (verticesCounter == null) return;
            for (var x = begin; x < end; x++)
            {
                var avgV = MInputSurface.Vertices[x].MPoint;
                if (verticesCounter.ContainsKey(x) && verticesCounter[x] == 1 || !verticesCounter.ContainsKey(x))
                {
                    var avgF = new Point3d();
                    var countF = 0;
                    foreach (var f in MInputSurface.Vertices.VertexFaces[x])
                    {
                        avgF += facePoints[f];
                        countF++;
                    }
                    avgF /= countF;
                    var avgE = new Point3d();

                    var countE = 0;
                    foreach (var v in MInputSurface.Vertices.ConnectedVertexs[x])
                    {
                        var edge = MInputSurface.Edges.FindEdgeIndex(x, v);
                        avgE += (MInputSurface.Edges.GetEdgeMidpoint(edge));
                        countE++;
                    }
                    avgE /= countE;
                    var newPoints = (avgF + 2 * avgE + (countE - 3) * avgV) / countE;

                    vertPoints[x] = newPoints;
                }
                else if (verticesCounter.ContainsKey(x) && verticesCounter[x] == 2)
                {
                    var sharp = new Point3d();
                    var count = 0;
                    foreach (var v in MInputSurface.Vertices.ConnectedVertexs[x])
                    {
                        var edge = MInputSurface.Edges.FindEdgeIndex(x, v);
                        if (_mCreaseEdges.Contains(edge))
                        {
                            sharp += (edgePoints[edge]);
                            count += 1;
                        }
                    }
                    sharp += avgV;
                    vertPoints[x] = (sharp / (count + 1));
                }
                else
                {
                    vertPoints[x] = avgV;
                }
            }
        }

        /// <summary>
        /// Steps back one level. From level 1 it only restores a copy of the base. From higher
        /// levels it resets to level zero and reruns SmoothOnce level−1 times, since rounds only go
        /// forward. At level zero it just prints a message.
        /// </summary>
        public void Undo()
        {
            if (SmoothingLevel == 1)
            {
                SmoothingLevel = 0;
                _mFaceDictionary.Clear();
                _mEdgeDictionary.Clear();
                _mBasicEdges = new SortedList<int, int>();
                _mCreaseEdgeDictionary.Clear();
                _mCreaseEdges = new List<int>(_mBasicCreaseEdges);
                _mCreaseVertex.Clear();
                MInputSurface = MBaseSurface.DeepCopy();
            }
            else if (SmoothingLevel > 0)
            {
                var tempLevel = SmoothingLevel - 1;
                SmoothingLevel = 0;
                _mBasicEdges = new SortedList<int, int>();
                _mFaceDictionary.Clear();
                _mEdgeDictionary.Clear();
                _mCreaseEdgeDictionary.Clear();
                _mCreaseEdges = new List<int>(_mBasicCreaseEdges);
                _mCreaseVertex.Clear();
                MInputSurface = MBaseSurface.DeepCopy();
                SubdivideLevels(tempLevel);
            }
            else
            {
                RhinoApp.WriteLine(@"no CatmullClark applied");
            }
        }

        /// <summary>
        /// Runs SmoothOnce nLevel times; a zero or negative count does nothing.
        /// </summary>
        public void SubdivideLevels(int nLevel)
        {
            for (var i = 0; i < nLevel; i++)
            {
                SmoothOnce();
            }
        }

        /// <summary>
        /// Without useInputSurface the clone has no working surface until SetSurface, TryRecompute
        /// or a lowering SetSmoothingLevel assigns one from the base.
        /// </summary>
        public CatmullClark Clone(bool useInputSurface = false)
        {
            var newObj = new CatmullClark(this);
            if (useInputSurface)
            {
                newObj.MInputSurface = MInputSurface.DeepCopy();
            }
            return newObj;
        }

        /// <summary>
        /// Rebuilds from the base to the current level, or to the backed-up level when a preview is
        /// active. Errors are shown in the panel and reported by returning false, with the level
        /// reached so far kept.
        /// </summary>
        public bool TryRecompute()
        {
            if (OnPreview)
            {
                OnPreview = false;
                SmoothingLevel = MBackupSmoothLev;
            }
            var snapshot = SmoothingLevel;
            SmoothingLevel = 0;
            MInputSurface = MBaseSurface.DeepCopy();
            _mFaceDictionary.Clear();
            _mCreaseEdgeDictionary.Clear();
            _mCreaseEdges = new List<int>(MBaseSurface.Edges.CreaseEdges);
            _mEdgeDictionary.Clear();
            try
            {
                SubdivideLevels(snapshot);
            }
            catch (Exception err)
            {
                RecentCommandsTracker.ShowPanel(@"Error in CatmullClark update:" + err.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Adopts newInputSurface itself as the base, not a copy of it, and rebuilds to the level
        /// held before the call.
        /// </summary>
        public void SetSurface(AlsatiaSurface newInputSurface)
        {
            var snapshot = SmoothingLevel;
            SmoothingLevel = 0;
            MBaseSurface = newInputSurface;
            MInputSurface = MBaseSurface.DeepCopy();
            _mFaceDictionary.Clear();
            _mCreaseEdgeDictionary.Clear();
            _mBasicEdges = new SortedList<int, int>();
            _mCreaseEdges = new List<int>(MBaseSurface.Edges.CreaseEdges);
            _mEdgeDictionary.Clear();
            SubdivideLevels(snapshot);
        }
        /// <summary>
        /// Raising the level adds rounds on top of the current surface. Lowering it resets all maps
        /// and rebuilds from the base. Any failure is rethrown with a prefix taken from the string
        /// resources.
        /// </summary>
        internal void SetSmoothingLevel(int requestedSmoothLev)
        {
            try
            {
                if (requestedSmoothLev > SmoothingLevel)
                {
                    var diff = requestedSmoothLev - SmoothingLevel;
                    SubdivideLevels(diff);
                }
                else if (requestedSmoothLev < SmoothingLevel)
                {
                    var newsmoothlevel = requestedSmoothLev;
                    SmoothingLevel = 0;
                    _mFaceDictionary.Clear();
                    _mEdgeDictionary.Clear();
                    _mBasicEdges.Clear();
                    _mCreaseEdgeDictionary.Clear();
                    _mCreaseEdges = new List<int>(_mBasicCreaseEdges);
                    _mCreaseVertex.Clear();
                    MInputSurface = MBaseSurface.DeepCopy();
                    SubdivideLevels(newsmoothlevel);
                }
                // if requestedSmoothLev==SmoothingLevel nothing to do!
            }
            catch (Exception e)
            {
                throw new Exception(StringResources.GetString(21663) + e.Message);
            }
        }
        /// <summary>
        /// Moves the working surface's vertices only. Any later rebuild from MBaseSurface, such as
        /// Undo, lowering the level, TryRecompute or SetSurface, discards the change.
        /// </summary>
        internal void TransformSurface(Transform moveTransform)
        {
            MInputSurface.TransformVertices(moveTransform);
        }
        /// <summary>
        /// Keys are vertex indices of the working surface at the current level. A bad index ends in
        /// the rethrown exception after earlier entries have already been applied.
        /// </summary>
        public void SetVertexPoints(Dictionary<int, Point3d> newPositions)
        {
            try
            {
                foreach (var newPos in newPositions)
                {
                    MInputSurface.Vertices[newPos.Key].MPoint = newPos.Value;
                }
            }
            catch (Exception e)
            {

                throw new Exception(@"Error in SetNewPositionVertices: " + e.Message.ToString(CultureInfo.InvariantCulture));
            }

        }
        /// <summary>
        /// Like TransformSurface but limited to the given vertex indices; a rebuild from the base
        /// discards it too.
        /// </summary>
        internal void TransformSelected(List<int> vertexIndices, Transform moveTransform)
        {
            MInputSurface.TransformVertices(vertexIndices, moveTransform);
        }
        /// <summary>
        /// Replaces the base with a copy of backupsurface without rebuilding, so MInputSurface and
        /// the maps keep the old result until the next rebuild.
        /// </summary>
        internal void ResetSurface(ref AlsatiaSurface backupsurface)
        {
            MBaseSurface = backupsurface.DeepCopy();
        }
        #region StaticMethods


        /// <summary>
        /// Renders the surface at nlevel and exports the mesh together with every drawn curve as a
        /// polyline.
        /// </summary>
        public static Mesh SubdivideToMesh(AlsatiaSurface surface, int nlevel, out List<Polyline> edgePolylines)
        {
            Mesh mesh;
            try
            {
                var surfaceRenderer = new AlsatiaSurfaceObject(surface, SelectionMode2.Light, VisualizationMode2.RenderObjects, nlevel);
                var searchList = surfaceRenderer.GetDrawnCurves();

                edgePolylines = new List<Polyline>();
                foreach (var curve in searchList)
                {
                    if (curve != null)
                    {
                        curve.TryGetPolyline(out var poly);
                        edgePolylines.Add(poly);
                    }

                }
                surfaceRenderer.TryExportMesh(out mesh);

                surfaceRenderer.Dispose();
            }
            catch
            {
                surface.CreateMesh(out mesh, false);
                surface.TryGetPolylines(out edgePolylines);
            }
            // Normals are computed only when a mesh was produced.
            mesh?.Normals.ComputeNormals();
            return mesh;
        }
        /// <summary>
        /// Runs nlevel rounds on a working copy and returns it with the map from each new face to
        /// its face on the input surface.
        /// </summary>
        public static AlsatiaSurface SubdivideWithFaces(AlsatiaSurface surface, int nlevel, out SortedDictionary<int, int> faceMap)
        {
            var smoother = new CatmullClark(ref surface);
            smoother.SubdivideLevels(nlevel);
            faceMap = smoother.FaceDictionary;
            return smoother.MInputSurface;
        }
        /// <summary>
        /// Also returns the map from each input edge to the edges it has split into after nlevel
        /// rounds.
        /// </summary>
        public static AlsatiaSurface SubdivideWithFacesAndEdges(AlsatiaSurface surface, int nlevel, out SortedDictionary<int, int> faceMap, out SortedDictionary<int, List<int>> edgesDictionary)
        {
            var smoother = new CatmullClark(ref surface);
            smoother.SubdivideLevels(nlevel);
            faceMap = smoother.FaceDictionary;
            edgesDictionary = smoother.EdgeDictionary;
            return smoother.MInputSurface;
        }
        #endregion
        /// <summary>
        /// SmoothOnce raises it by one; rebuilds set it to zero before rerunning the rounds.
        /// </summary>
        internal int SmoothingLevel { get; private set; }
        /// <summary>
        /// Returns the live dictionary, which the next round replaces and Undo or a rebuild clears.
        /// </summary>
        public SortedDictionary<int, int> FaceDictionary
        {
            get { return _mFaceDictionary; }
        }

        /// <summary>
        /// Returns the live dictionary, whose entries each round rewrites in place.
        /// </summary>
        public SortedDictionary<int, List<int>> EdgeDictionary
        {
            get { return _mEdgeDictionary; }
        }
        /// <summary>
        /// Returns the live working surface, which the next SmoothOnce replaces.
        /// </summary>
        public AlsatiaSurface GetSurface()
        {
            return MInputSurface;
        }
    }
}
