/*
 * Builds a Rhino mesh from the surface's shared vertex list and its faces. Quads and triangles go
 * straight in. Larger faces are meshed from a closed planar boundary when coplanar, or else split
 * into triangles on a plane set by the face's own center. A private overload also records which
 * surface face each mesh face came from, and RayCasting uses that map to report the surface faces
 * a ray hits. Combine, the CopySurface overloads and MorphPoints merge, re-index or move topology,
 * and the Tags helpers are small edge, face and loop predicates and selectors.
 */
#region # using

using System; // System
using System.Collections.Generic; // List
using System.Globalization; // CultureInfo
using System.IO; // Stream
using System.Linq; // IEnumerable
using System.Runtime.Serialization; // IFormatter
using System.Runtime.Serialization.Formatters.Binary; // BinaryFormatter
using Rhino.Geometry; // Mesh, Vector3d, Polyline, MeshingParameters, NurbsCurve, Point3d, Plane
using Rhino.Geometry.Intersect; // Intersection
using Rhino.Render; // TextureMapping
using SurfaceTools; // FaceTriangulator, LoopTuple, IndexedItem, PointPair

#endregion

namespace Alsatia.Kernel.Geometry.BaseGeometry
{
    public partial class AlsatiaSurface : IDisposable
    {
        #region #  Initialize methods 

        #region # mesh

        /// <summary>
        /// mesh is always assigned, even on a false return. Quads and triangles index the
        /// shared vertex list directly; larger faces are meshed as below.
        /// </summary>
        public bool CreateMesh(out Mesh mesh, bool calculateVertexNormals = false)
        {
            mesh = new Mesh();

            // Only the vertex list is checked; a null vertex list returns false with the empty
            // mesh assigned above.
            if (_mVertexs == null) return false;

            var cubeMesh = new Mesh();

            // Vertices are added in surface order, so a mesh vertex index equals the surface
            // vertex id, and face vertex ids below can be passed to AddFace unchanged.
            cubeMesh.Vertices.AddVertices(_mVertexs.GetPoints());

            var count = _mFaces.Count;
            for (var i = 0; i < count; ++i)
            {
                if (_mFaces[i].Count == 4)
                {
                    var fVertices = _mFaces[i].Vertices;
                    var res = cubeMesh.Faces.AddFace(
                        fVertices[0],
                        fVertices[1],
                        fVertices[2],
                        fVertices[3]);
                }
                else if (_mFaces[i].Count == 3)
                {
                    var fVertices = _mFaces[i].Vertices;
                    var res = cubeMesh.Faces.AddFace(
                        fVertices[0],
                        fVertices[1],
                        fVertices[2]);
                }
                else
                {
                    // Faces with any count other than 3 or 4 land here, including counts below 3.
                    var npoly = new Polyline();
                    var pts = Faces[i].Vertices;
                    var facePts = pts.Select(s => GetVertexPoint(s)).ToList();

                    // An empty face aborts the whole build and returns false, so the caller gets
                    // the empty mesh from the start, not the partial one.
                    if (facePts.Count == 0) return false;

                    // With a tolerance of 1e-12, nearly flat faces count as non-planar and take
                    // the triangulator branch.
                    var isPlanaire = Point3d.ArePointsCoplanar(facePts, 1e-12);

                    if (isPlanaire)
                    {
                        foreach (var id in pts) npoly.Add(new Point3d(Vertices[id].MPoint));
                        // Repeating the first point closes the polyline, so its NURBS curve is a
                        // closed boundary for CreateFromPlanarBoundary. The appended mesh brings
                        // its own vertices, so these faces share no vertices with the rest.
                        npoly.Add(new Point3d(Vertices[pts[0]].MPoint));
                        var msh = Mesh.CreateFromPlanarBoundary(npoly.ToNurbsCurve(), MeshingParameters.Minimal);
                        cubeMesh.Append(msh);
                    }
                    else
                    {
                        // The plane normal points from the bounds center to the face center. For
                        // example, bounds center (0,0,0) and face center (0,0,5) give a plane
                        // through (0,0,5) with normal +Z.
                        var dirFace = Faces[i].Center - ComputeBounds().Center;
                        var ptFace = new Point3d(Faces[i].Center);
                        var tgtFace = new Plane(ptFace, dirFace);

                        var polycouvert = new List<Point3d>(Faces[i].Points);
                        var triangulate = new FaceTriangulator(polycouvert, tgtFace);
                        // Each triangle holds positions within the face's point list, not vertex
                        // ids, and pts[...] turns them back into shared vertex ids.
                        var trigs = triangulate.GetTriangles();
                        foreach (var t in trigs)
                        {
                            // Entries with fewer than three indices are skipped rather than added.
                            if (t.Count < 3) continue;
                            var res = cubeMesh.Faces.AddFace(pts[t[0]], pts[t[1]], pts[t[2]]);
                        }
                    }
                }
            }

            var box = cubeMesh.GetBoundingBox(true);
            cubeMesh.TextureCoordinates.Clear();
            // The sphere is centered on the mesh bounds with radius equal to the bounds diagonal.
            // For example, a box from (0,0,0) to (2,2,1) has diagonal 3, giving radius 3 around
            // (1,1,0.5).
            var sphere = new Sphere(box.Center, box.Diagonal.Length);
            var textureCoords = cubeMesh.TextureCoordinates.SetTextureCoordinates(TextureMapping.CreateSphereMapping(sphere));

            // Vertex normals are cleared in both branches; only the chosen kind is recomputed.
            if (calculateVertexNormals)
            {
                cubeMesh.Normals.Clear();
                var ok = cubeMesh.Normals.ComputeNormals();
            }
            else
            {
                cubeMesh.Normals.Clear();
                var ok = cubeMesh.FaceNormals.ComputeFaceNormals();
            }

            mesh = cubeMesh;
            // The mesh is assigned even when invalid, so a false return can still come with a
            // filled mesh.
            return mesh.IsValid;
        }

        #endregion

        #region # mesh with face

        /// <summary>
        /// Same build as the public CreateMesh, but it also fills a map from mesh face index to
        /// surface face index, where several mesh faces can map to one surface face. It always
        /// computes face normals and uses GetVertexLocation for the planarity test.
        /// </summary>
        private bool CreateMesh(out Mesh monde, out Dictionary<int, int> indexFaceAndIds)
        {
            monde = new Mesh();
            indexFaceAndIds = new Dictionary<int, int>();
            if (_mVertexs == null) return false;

            var mesh = new Mesh();

            mesh.Vertices.AddVertices(_mVertexs.GetPoints());

            var count = _mFaces.Count;
            for (var am = 0; am < count; am++)
            {
                if (_mFaces[am].Count == 4)
                {
                    var faceVertices = _mFaces[am].Vertices;
                    var res = mesh.Faces.AddFace(faceVertices[0], faceVertices[1], faceVertices[2], faceVertices[3]);
                    // The key is the index AddFace returns for the new mesh face, and the value is
                    // the surface face it came from.
                    indexFaceAndIds.Add(res, am);
                }
                else if (_mFaces[am].Count == 3)
                {
                    var faceVertices = _mFaces[am].Vertices;
                    var res = mesh.Faces.AddFace(faceVertices[0], faceVertices[1], faceVertices[2]);
                    indexFaceAndIds.Add(res, am);
                }
                else
                {
                    var polyline = new Polyline();
                    var fVertIndices = Faces[am].Vertices;
                    var pts = fVertIndices.Select(s => GetVertexLocation(s)).ToList();

                    if (pts.Count == 0) return false;

                    var isPlanaire = Point3d.ArePointsCoplanar(pts, 1e-12);

                    if (isPlanaire)
                    {
                        foreach (var id in fVertIndices)
                        {
                            var pt = new Point3d(Vertices[id].MPoint);
                            polyline.Add(pt);
                        }

                        polyline.Add(new Point3d(Vertices[fVertIndices[0]].MPoint));

                        var msh = Mesh.CreateFromPlanarBoundary(polyline.ToNurbsCurve(), MeshingParameters.Minimal);

                        // Counting faces before and after Append maps every face from the boundary
                        // mesh to this surface face. For example, 10 faces before and 13 after map
                        // ids 10, 11 and 12 to am.
                        var nCountB = mesh.Faces.Count;
                        mesh.Append(msh);
                        var nCountF = mesh.Faces.Count;
                        for (var id = nCountB; id < nCountF; id++) indexFaceAndIds.Add(id, am);
                    }
                    else
                    {
                        // face not planaire
                        var dirFace = Faces[am].Center - ComputeBounds().Center;
                        var ptFace = new Point3d(Faces[am].Center);
                        var tgtFace = new Plane(ptFace, dirFace);
                        var polycouvert = new List<Point3d>(Faces[am].Points);
                        var triangulate = new FaceTriangulator(polycouvert, tgtFace);
                        var trigs = triangulate.GetTriangles();

                        foreach (var trig in trigs)
                        {
                            if (trig.Count < 3) continue;
                            // Triangle entries are positions in the face's vertex list, translated
                            // to shared vertex ids before adding.
                            var res = mesh.Faces.AddFace(fVertIndices[trig[0]], fVertIndices[trig[1]], fVertIndices[trig[2]]);
                            indexFaceAndIds.Add(res, am);
                        }
                    }
                }
            }

            var box = mesh.GetBoundingBox(true);
            mesh.TextureCoordinates.Clear();
            var sph = new Sphere(box.Center, box.Diagonal.Length);
            mesh.TextureCoordinates.SetTextureCoordinates(TextureMapping.CreateSphereMapping(sph));

            mesh.Normals.Clear();
            var ok = mesh.FaceNormals.ComputeFaceNormals();

            monde = mesh;
            return monde.IsValid;
        }

        #endregion

        #region # Raycasting

        /// <summary>
        /// Calculer les faces d'un volume intersectées par un rayon
        /// </summary>
        public List<int> RayCasting(Ray3d ray)
        {
            Mesh baseMesh;
            var idFaces = new Dictionary<int, int>();
            var outputF = new List<int>();
            // The mesh with its face map is rebuilt on every call, and nothing is cached between
            // rays.
            if (CreateMesh(out baseMesh, out idFaces))
            {
                int[] ints;
                // Hit face indices refer to the temporary mesh and are translated through idFaces.
                Intersection.MeshRay(baseMesh, ray, out ints);
                // Mesh face ids are mapped to surface face ids, and a surface face hit through
                // several of its mesh faces is listed once. For example, hits {4,5} that both map
                // to face 2 give {2}. An invalid mesh or no hit gives an empty list.
                if (ints != null)
                    foreach (var faceId in from id in ints select idFaces[id] into faceId where !outputF.Contains(faceId) select faceId) outputF.Add(faceId);
            }

            return outputF;
        }

        #endregion

        /// <summary>
        /// Permet de faire une deepcopy d'un AlsatiaSurface
        /// </summary>
        /// <returns>AlsatiaSurface</returns>
        public AlsatiaSurface DeepCopy()
        {
            // Deep copy a surface
            try
            {
                // The copy is a binary serialize/deserialize round trip of the whole object graph,
                // so every reachable type must be serializable.
                IFormatter formatter = new BinaryFormatter();
                using (Stream stream = new MemoryStream())
                {
                    formatter.Serialize(stream, this);

                    // The stream is rewound to its start before deserializing, because Serialize
                    // leaves the position at the end.
                    long lgth = stream.Seek(0, SeekOrigin.Begin);
                    return (AlsatiaSurface)formatter.Deserialize(stream);
                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception carrying only the prefixed message.
                throw new Exception("Erreur clonage objet AlsatiaSurface:" + ex.Message.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Cette méthode combine deux AlsatiaSurface ensemble
        /// </summary>
        /// <param name="cage">The cage.</param>
        public void Combine(AlsatiaSurface cage)
        {
            // Counts are captured before anything is appended and serve as offsets for all of the
            // cage's indices. For example, with 8 vertices, 12 edges and 6 faces here, cage vertex
            // 0 becomes 8, cage edge 3 becomes 15 and cage face 1 becomes 7.
            var vertCount = _mVertexs.Count;
            var eCount = _mEdges.Count;
            var fCount = _mFaces.Count;

            // Points are appended first so that offset vertex ids refer to the cage's points.
            this._mVertexs.AddPoints(cage._mVertexs.GetPoints());

            foreach (var otherVertIdArray in cage._mVertexs.VertexFaces)
            {
                var offSetVert = otherVertIdArray.Key + vertCount; // Additionner de vertCount
                var faces = otherVertIdArray.Value.Select(s => s + fCount)
                    .ToList();
                // Offset keys start at the old vertex count, so they don't collide with existing
                // keys as long as existing keys stay below that count.
                this._mVertexs.VertexFaces.Add(offSetVert, faces);
            }

            foreach (var otherVertIdArray in cage._mEdges.VertexEdges)
            {
                var offSetVert = otherVertIdArray.Key + vertCount; // Additionner de vertCount
                var edges = new List<int>();
                foreach (var edge in otherVertIdArray.Value)
                    edges.Add(edge + eCount);
                this._mEdges.VertexEdges.Add(offSetVert, edges);
            }

            for (var i = 0; i < cage._mEdges.Count; i++)
            {
                // Edges are added with offset endpoints in cage order, which is what the edge-id
                // offset above relies on.
                var ijd = this._mEdges.AddEdge(cage._mEdges[i].I + vertCount, cage._mEdges[i].J + vertCount);
            }

            for (var i = 0; i < cage._mFaces.Count; ++i)
            {
                var fvci = new List<int>();
                foreach (var vid in cage._mFaces[i].MVertex)
                    fvci.Add(vid + vertCount);

                // Faces are rebuilt from the cage's vertex ids shifted by vertCount.
                var res = this._mFaces.AddFace(fvci);
            }

            foreach (var otherEdgeFaces in cage._mFaces.EdgeFaces)
            {
                var idEdge = otherEdgeFaces.Key + eCount;
                var otherFaces = otherEdgeFaces.Value.Select(s => s + fCount).ToList();
                // Keys already present, such as those registered while adding the faces above, are
                // kept and the cage's list is skipped.
                if (!_mFaces.EdgeFaces.ContainsKey(idEdge))
                    // prvention d'un ID HE geré par le Face
                    _mFaces.EdgeFaces.Add(idEdge, otherFaces);
            }

            // Crease edge ids get the same edge offset as everything else.
            foreach (var otherCrease in cage._mEdges.CreaseEdges)
                _mEdges.CreaseEdges.Add(otherCrease + eCount);
        }

        /// <summary>
        /// Cette méthode copie les liaisons en definissant un autre IDs Collection en fonction de celle de base
        /// </summary>
        /// <param name="toCopy">AlsatiaSurface that contains the vertices to get to make sure ids match.</param>
        /// <param name="sizeRetract">Size Retract of the vertices (compare them).</param>
        /// <exception cref="System.Exception">Erreur CopySurface:  + ex.Message.ToString(CultureInfo.InvariantCulture)</exception>
        public void CopySurface(AlsatiaSurface toCopy, double sizeRetract = 0.0)
        {
            // Copy the faces relationships from another surface using a new ids dictionary
            try
            {
                // create a new ids dictionary
                var vertsId = Vertices.AddPointsWithTolerance(toCopy.Vertices.GetPoints(), sizeRetract);

                // vertsId is indexed by the source vertex id and gives this surface's vertex id.
                // Faces are rebuilt from those ids.
                for (var i = 0; i < toCopy.Faces.Count; ++i)
                {
                    var fVertIdsB = new List<int>();
                    foreach (var vid in toCopy.Faces[i].Vertices)
                        fVertIdsB.Add(vertsId[vid]);
                    var res = this.Faces.AddFace(fVertIdsB);
                }

                // Creases are resolved after the faces are added, by endpoint pair, so a crease
                // carries over only if EdgeDirectory holds an edge with both remapped endpoints.
                foreach (var ints in toCopy.Edges.CreaseEdges)
                {
                    var indices = toCopy.Edges.GetEdgeVertices(ints);
                    int id0 = vertsId[indices[0]],
                        id1 = vertsId[indices[1]];
                    bool headsLeft;
                    // headsLeft is not used; only the key is needed for the lookup.
                    var eId = new EdgeKey(id0, id1, out headsLeft);
                    if (this.Edges.EdgeDirectory.ContainsKey(eId))
                        this.Edges.CreaseEdges.Add(this.Edges.EdgeDirectory[eId]);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur CopySurface: " + ex.Message.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Cette méthode copie les liaisons en definissant un autre IDs Collection en fonction de celle entrée
        /// </summary>
        /// <param name="toCopy">AlsatiaSurface that contains the vertices to get to make sure ids match.</param>
        /// <param name="vertsId">Ids des sommets déja definie par imprecision.</param>
        /// <exception cref="System.ArgumentNullException">
        /// toCopy
        /// or
        /// vertsInd
        /// </exception>
        /// <exception cref="System.Exception">Erreur CopySurface: + ex.Message.ToString(CultureInfo.InvariantCulture)</exception>
        internal void CopySurface(AlsatiaSurface toCopy, IEnumerable<int> vertsId)
        {
            if (toCopy == null)
                throw new ArgumentNullException("toCopy");
            if (vertsId == null)
                throw new ArgumentNullException("vertsInd");
            try
            {
                // The given source ids are turned into their points, and those points are handed
                // to AddPointsExcluding along with all source points.
                var vertPt = vertsId.Select(s => toCopy.Vertices[s].MPoint).ToList();
                var vertsInd = this.Vertices.AddPointsExcluding(toCopy.Vertices.GetPoints(), vertPt);

                for (var i = 0; i < toCopy.Faces.Count; ++i)
                {
                    // Face vertex ids are remapped through the collection AddPointsExcluding
                    // returned, indexed by source vertex id.
                    var fVertIdsB = toCopy.Faces[i].Vertices.Select(vid => vertsInd[vid]).ToList();
                    var res = this.Faces.AddFace(fVertIdsB);
                }

                foreach (var ints in toCopy.Edges.CreaseEdges)
                {
                    var indices = toCopy.Edges.GetEdgeVertices(ints);
                    // Crease endpoints go through the same remap, and the lookup works as in the
                    // tolerance overload.
                    int id0 = vertsInd[indices[0]],
                        id1 = vertsInd[indices[1]];
                    bool headsLeft;
                    var eId = new EdgeKey(id0, id1, out headsLeft);
                    if (this.Edges.EdgeDirectory.ContainsKey(eId))
                        this.Edges.CreaseEdges.Add(this.Edges.EdgeDirectory[eId]);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur CopySurface: " + ex.Message.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Cette méthode transforme les positions des points dans un sense ou un autre.
        /// </summary>
        /// <param name="morph">The morph ref.</param>
        public void MorphPoints(SpaceMorph morph)
        {
            // Only vertex positions change; edges, faces and their ids stay as they are.
            for (var i = 0; i < _mVertexs.Count; i++)
                _mVertexs[i].MPoint = morph.MorphPoint(_mVertexs[i].MPoint);
        }

        #endregion

        #region  Tags 

        private LoopTuple<List<int>, bool> WrapHalfEdgeRing(List<int> heids)
        {
            // The loop flag is true when ClassifyFaceLoop gives anything other than
            // LoopKind.Invalid.
            return new LoopTuple<List<int>, bool>(heids, ClassifyFaceLoop(heids) != LoopKind.Invalid);
        }

        private static bool IsLoopSelected(LoopTuple<List<int>, bool> x)
        {
            return x.isLoop;
        }

        private static List<int> GetLoopEdges(LoopTuple<List<int>, bool> x)
        {
            return x.t;
        }

        private bool FaceCountIsZero(int ed)
        {
            // True when the edge has no faces in the face list's edge-to-face map.
            return _mFaces.GetEdgeFaces(ed).Count == 0;
        }

        private bool EdgeFaceHasZeroFace(int ed)
        {
            // Same test as FaceCountIsZero.
            return _mFaces.GetEdgeFaces(ed).Count == 0;
        }

        private int[] GetEdgeVertIndices(int ed)
        {
            return _mEdges.GetEdgeVertices(ed);
        }

        private Point3d GetVert(int vind)
        {
            return _mVertexs[vind].MPoint;
        }

        private Point3d GetVertexPosition(int vind)
        {
            return _mVertexs[vind].MPoint;
        }

        private bool HasTwoLinkedFaces(int vind)
        {
            // Passes the argument to GetEdgeFaces as an edge id and is true when exactly two faces
            // share that edge.
            return Faces.GetEdgeFaces(vind).Count == 2;
        }

        private bool IsNotCreaseEdge(int edge)
        {
            return !Edges.CreaseEdges.Contains(edge);
        }

        private static IEnumerable<int> SelectHalfHalfEdges(List<int> x)
        {
            return x;
        }

        private static IndexedItem<List<int>, int> SelectAndWrapHE(List<int> heids, int hVIndIndex)
        {
            return new IndexedItem<List<int>, int>(heids, hVIndIndex);
        }

        /// <summary>
        /// s.i is used as an edge index, and the result pairs the positions of that edge's two
        /// endpoint vertices.
        /// </summary>
        private PointPair ListIdsToEdges(IndexedItem<List<int>, int> s)
        {
            return new PointPair(Vertices[this.Edges[s.i].I].MPoint,
                Vertices[this.Edges[s.i].J].MPoint);
        }

        private bool HalfEdgeCount(int ed)
        {
            // True when exactly two faces share the edge.
            return Faces.GetEdgeFaces(ed).Count == 2;
        }

        private IEnumerable<int> GetEdgeFLinks(int eid)
        {
            // Indexes the face list with the argument and returns that face's edge ids.
            return _mFaces[eid].MEdges;
        }

        #endregion
    }
}
