/*
 * Builds and edits a polygon surface held as three linked tables: vertices, edges and faces. The
 * edge table is constructed with the vertex table, and the face table with both, so the three are
 * used as one unit. A Rhino mesh is welded and converted toward quads, then copied in, points
 * first and faces second. Removing one edge either drops an edge with no faces and shifts every
 * stored edge index above it down by one, removes its single face, or joins its two faces.
 * Removing a connected set of edges first builds a merged polygon for each affected face pair,
 * checking each projected outline for self-intersection, and only then adds the new faces and
 * removes the old ones.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Rhino;
using Rhino.Collections;
using Rhino.DocObjects;
using Rhino.FileIO;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using Rhino.Geometry.Intersect;
using SurfaceTools;

#endregion

namespace Alsatia.Kernel.Geometry.BaseGeometry
{
    [Serializable]
    public partial class AlsatiaSurface :
        IDisposable
    {
        /// <summary>
        /// Edges is constructed with the vertex field passed by ref, and Faces with both the vertex
        /// and edge fields, so the three fields are created together in each constructor.
        /// </summary>
        private Edges _mEdges;
        private Faces _mFaces;
        private Vertexs _mVertexs;

        public AlsatiaSurface()
        {
            _mVertexs = new Vertexs();
            _mEdges = new Edges(ref _mVertexs);
            _mFaces = new Faces(ref _mVertexs, ref _mEdges);
            // Starts as an empty list rather than null because RemoveEdge iterates CreaseEdges
            // when it renumbers edge indexes.
            _mEdges.CreaseEdges = new List<int>();
        }

        public AlsatiaSurface(Mesh mesh)
        {
            // Merges vertices at the same location, ignoring normals and other per-vertex data, so
            // coincident corners of neighbouring faces end up with one shared index.
            mesh.Vertices.CombineIdentical(true, true);
            // Pairs of triangles are joined into quads when they meet within a 15 degree angle
            // tolerance, using 1.0 as the minimum diagonal ratio.
            mesh.Faces.ConvertTrianglesToQuads(RhinoMath.ToRadians(15.0), 1.0);
            _mVertexs = new Vertexs();
            _mEdges = new Edges(ref _mVertexs);
            _mFaces = new Faces(ref _mVertexs, ref _mEdges);
            _mEdges.CreaseEdges = new List<int>();

            LoadMesh(mesh);
        }

        public Edges Edges
        {
            get { return _mEdges; }
        }

        public Vertexs Vertices
        {
            get { return _mVertexs; }
        }

        public Faces Faces
        {
            get { return _mFaces; }
        }

        public bool IsValid
        {
            get { return HasDistinctFaceVertices(); }
        }

        private void LoadMesh(Mesh mesh)
        {
            // The vertex table is new and empty here and the points go in mesh order, so the mesh
            // face corner indexes A to D can be passed straight to the face table.
            _mVertexs.AddPoints(mesh.Vertices.ToPoint3dArray().ToList());
            foreach (MeshFace mF in mesh.Faces)
            {
                // A Rhino triangle repeats C as D, so only three corners are taken for non-quads.
                if (mF.IsQuad)
                {
                    List<int> lQ = new List<int> {mF.A, mF.B, mF.C, mF.D};
                    int fi = _mFaces.FindAndAddNewFace(lQ);
                }
                else
                {
                    List<int> lT = new List<int> {mF.A, mF.B, mF.C};
                    int fi = _mFaces.FindAndAddNewFace(lT);
                }
            }
        }

        /// <summary>
        /// Only drops the references; afterwards Edges, Vertices and Faces return null.
        /// </summary>
        public void Dispose()
        {
            _mVertexs = null;
            _mFaces = null;
            _mEdges = null;
        }


        //operation below

        /// <summary>
        /// Odstraní se hrana a pokud jsou k ní připojeny dvě plochy, tak se spojí taky ty.
        /// </summary>
        /// <param name="indexToDelete">Index mazané hrany</param>
        private void RemoveEdge(int indexToDelete)
        {
            // Copied so the list no longer depends on the face table while faces and edges change
            // below.
            List<int> edgeFaces = new List<int>(Faces.GetEdgeFaces(indexToDelete));
            //Když už se k hraně nepřiřazuje nic, tak by to teoreticky nemělo nastávat, ale třeba v budoucnosti by se to mohlo udělat, že se teda ta hrana hodí pryč
            if (edgeFaces.Count == 0)
            {
                // Once the edge is gone, every edge index above the deleted one is one lower, so
                // the three stored index lists below must be renumbered to match.
                Edges.RemoveEdge(indexToDelete);

                // Keys below the deleted index stay, keys above drop by one and the deleted key
                // itself is left out; deleting edge 3 turns keys {1, 3, 5} into {1, 4}.
                Dictionary<int,List<int>> edgeFacesChanged = new Dictionary<int, List<int>>();
                foreach (KeyValuePair<int,List<int>> a in Faces.EdgeFaces)
                {
                    int updateIndex = -1;
                    if (a.Key < indexToDelete)
                    {
                        updateIndex = a.Key;
                    } if (a.Key > indexToDelete)
                    {
                        updateIndex = a.Key - 1;
                    }

                    if (updateIndex != -1)
                    {
                        edgeFacesChanged.Add(updateIndex, a.Value);
                    }
                }

                //obnovení EdgeFaces pro upravení informace o odstraněných hranách
                Faces.EdgeFaces = new Dictionary<int, List<int>>(edgeFacesChanged);

                // Same renumbering for crease edges: an entry equal to the deleted index is
                // dropped, so deleting edge 3 turns {2, 3, 6} into {2, 5}.
                List<int> changeCreaseEdges = new List<int>();
                foreach (int Index in Edges.CreaseEdges)
                {
                    if (Index > indexToDelete)
                    {
                        changeCreaseEdges.Add(Index - 1);
                        continue;
                    }
                    if (Index < indexToDelete)
                    {
                        changeCreaseEdges.Add(Index);
                    }
                }

                //obnovení CreaseEdges
                Edges.CreaseEdges = new List<int>(changeCreaseEdges);

                //obnovení hran u jednotlivých ploch
                for (int i = 0; i < Faces.Count; i++)
                {
                    List<int> meColumn = new List<int>();

                    // Each face's edge references are renumbered the same way; an edge with no
                    // faces should not appear in any face's edge list.
                    foreach (int Index in Faces[i].MEdges)
                    {
                        if (Index == indexToDelete)
                        {
                            // Only prints a console message; the loop still adds the index through
                            // the else branch.
                            RhinoApp.WriteLine(ConstBackLang.NAPADJE_ALE_NEMELO);
                        }
                        if (Index > indexToDelete)
                        {
                            meColumn.Add(Index - 1);
                        }
                        else
                        {
                            meColumn.Add(Index);
                        }
                    }
                    Faces[i].MEdges = meColumn;
                }

                return;
            }
            // An edge on the border belongs to one face, and that face is removed with it.
            if (edgeFaces.Count == 1)
            {
                RemoveFace(edgeFaces.First());
                return;
            }
            // An interior edge shared by two faces is removed by joining them; an edge with more
            // than two faces is left unchanged.
            if (edgeFaces.Count == 2)
            {
                JoinFaces(edgeFaces.First(), edgeFaces.Last(), indexToDelete, false);
            }
        }

        /// <summary>
        /// Odsranění jedné nebo více hran. Ale všechny musí být připojeny alespoň k jedné ploše.
        /// </summary>
        /// <param name="edgesToDelete">Pokud je hran více, tak musí být prvky v tomto poli souvislé</param>
        public void RemoveEdgeSet(List<int> edgesToDelete)
        {
            // The message constant is passed as the parameter name of the exception.
            if (edgesToDelete == null) throw new ArgumentNullException(ConstBackLang.NENI_NIC_PRO_SMAZANI);
            if (edgesToDelete.Count == 0)
            {
                return;
            }
            if (edgesToDelete.Count == 1)
            {
                // A single edge goes through the one-edge rules of RemoveEdge instead of the loop
                // logic.
                RemoveEdge(edgesToDelete[0]);
                return;
            }
            // Only the counts are compared; a list as long as the edge table removes every face by
            // index 0 to Faces.Count - 1.
            if (edgesToDelete.Count == Edges.Count)
            {
                List<int> allFaces = new List<int>();
                for (int i = 0; i < Faces.Count; i++)
                {
                    allFaces.Add(i);
                }
               RemoveFaces(allFaces);
               return;
            }

            {

                // Splits the requested edges into groups of connected edges, so that each group
                // can be treated as one loop.
                List<List<int>> edgesToDeleteSeparated = GroupConnectedEdges(edgesToDelete);

                // Only the first connected group for which HasSeveralEdges holds is processed, and the
                // break leaves any other groups untouched.
                foreach (
                    List<int> edgesToDelete1 in
                        from n in edgesToDeleteSeparated.Select(n => new {s = n, f = HasSeveralEdges(n)})
                        where n.f == true
                        select n.s)
                {
                    AddFacesFromLoop(edgesToDelete1);
                    break;
                }
            }
        }

        /// <summary>
        /// Odstranění velkého množství hran najednou
        /// </summary>
        /// <param name="edgesToDelete">Pole hran k odstranění</param>
        private void AddFacesFromLoop(List<int> edgesToDelete)
        {
            // Merged polygons and the indexes of the faces they replace are collected here first;
            // nothing in the surface changes until every edge has passed, so an early return
            // leaves the mesh as it was.
            List<List<int>> allNewDeletedPolygonsIndexes = new List<List<int>>();

            List<int> allFacesDeletedIndexes = new List<int>();

            //1 deleting edge
            if (ClassifyFaceLoop(edgesToDelete) == LoopKind.Closed)
            {
                // For a closed loop every edge must have exactly two faces, and each edge adds one
                // merged polygon and its two face indexes.
                foreach (
                    int ed in edgesToDelete)
                {
                    if (TryCollectEdgeFaces(ed, ref allNewDeletedPolygonsIndexes, ref allFacesDeletedIndexes))
                    {
                        continue;
                    } //Přidá se k existující ploše nebo nově vytvořené ploše
                    // This edge does not have two faces, so the whole set is abandoned before any
                    // face is added or removed.
                    return;
                }
            }
            else
            {
                // For an open chain the returned list is read as edge indexes in chain order: the
                // two end edges are handled separately, and the inner ones go through the same
                // two-face rule.
                List<int> bigPol = OrderLoopVertices(edgesToDelete, false);

                for (int d = 1; d < bigPol.Count - 1; d++)
                {
                    if (TryCollectEdgeFaces(bigPol[d], ref allNewDeletedPolygonsIndexes,
                                                ref allFacesDeletedIndexes))
                    {
                        continue;
                    } //Přidá se k existující ploše nebo nově vytvořené ploše
                    return;
                }
                {
                    //hrany se všemi okolními plochami
                    int ei1 = _mEdges[bigPol[0]].I;
                    // The end edge's vertex that the neighbouring edge does not share is the free
                    // end of the chain; for end edge (4, 7) next to edge (7, 9) it is 4, and it is
                    // kept in the merged face.
                    int ei2 = _mEdges[bigPol[0]].J;
                    List<int> allVertOtherF =new List<int>(Edges.GetEdgeVertices(bigPol[1]));
                    int noveE0 = allVertOtherF.Contains(ei1) ? ei2 : ei1;
                    if (!(TryAddMergedFace(bigPol[0], noveE0, ref allNewDeletedPolygonsIndexes,
                        ref allFacesDeletedIndexes))) return;
                    // The other end of the chain gets the same treatment, using the second-to-last
                    // edge as its neighbour.
                    ei1 =_mEdges[bigPol.Last()].I;
                    ei2 = _mEdges[bigPol.Last()].J;
                    allVertOtherF = new List<int>(Edges.GetEdgeVertices(bigPol[bigPol.Count - 2])); 
                    noveE0 = allVertOtherF.Contains(ei1) ? ei2 : ei1 ;
                    if( !(TryAddMergedFace(bigPol.Last(), noveE0, ref allNewDeletedPolygonsIndexes, ref allFacesDeletedIndexes))) return;
                }
            }

            // The collected face indexes were all taken before any face was added or removed here.
            foreach(List<int> pol in allNewDeletedPolygonsIndexes)
            {
                _mFaces.FindAndAddNewFace(pol);
                
            }

            //2 Odstraní se pole ploch, které byly spojeny
            RemoveFaces(allFacesDeletedIndexes);
        }

        /// <summary>
        /// Zjistí, zda se polygon z daných vrcholů po promítnutí do roviny sám neprotíná
        /// </summary>
        private bool IsSimplePlanarLoop(ICollection<int> vertexIndexes)
        {
            // The message constant is passed as the parameter name of the exception.
            if (vertexIndexes == null) throw new ArgumentNullException(ConstBackLang.NENI_NIC_PRO_SMAZANI);
            List<Point3d> pt = new List<Point3d>();
            Point3d pts = new Point3d();
            foreach (int vi in vertexIndexes)
            {
                Point3d pt1 = new Point3d(Vertices[vi].MPoint);
                pt.Add(pt1);
                pts = pts + pt1;
            }
            // The vertex average is the plane origin, and the normal comes from the open vertex
            // list before the closing point is added below.
            pts = pts/vertexIndexes.Count;

            Plane pl1 = new Plane(pts, Face.FindNormal(pt));
            pt.Add(pt.First());
            PolylineCurve plctest = new PolylineCurve(pt);
            // Flattening onto the plane turns the 3D outline into a planar polygon, so any
            // crossing found is a crossing in that plane rather than an offset between points.
            plctest.Transform(Transform.PlanarProjection(pl1));
            CurveIntersections a = Intersection.CurveSelf(plctest, RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);
            // Uses the active document's absolute tolerance; true means no self-intersection was
            // found.
            return a.Count <= 0;
        }

        /// <summary>
        /// Postup při rozhodnutí, zda je lepší smazat plochu o kterou se vedle této hrany zároveň nejedná
        /// </summary>
        private bool TryCollectEdgeFaces(int indexOfEdge, ref List<List<int>> indexesOfNewPolygons,
                                             ref List<int> faceIndexes)
        {
            List<int> edgeFaces = Faces.GetEdgeFaces(indexOfEdge);
            if (edgeFaces.Count == 2)
            {
                // Both face indexes are recorded for later removal as soon as the edge is known to
                // have two faces.
                faceIndexes.AddRange(edgeFaces);
                List<int> face1 = new List<int>(Faces[edgeFaces[0]].Vertices);

                List<int> face2 = new List<int>(Faces[edgeFaces[1]].Vertices);
                int[] a = Edges.GetEdgeVertices(indexOfEdge);
                int firstVertex = a[0];
                int secondVertex = a[1];
                int face1StartBegining = face1.FindIndex(n => n == firstVertex);
                List<int> finalFace1 = new List<int>(face1);
                // Face2 is spliced in where the edge's first vertex sits in face1, and then both
                // edge vertices are removed; face1 [0,1,2,3], face2 [1,0,4,5], edge (0,1) gives
                // [1,0,4,5,0,1,2,3] and then [4,5,2,3]. If face1 lacks the vertex, FindIndex
                // returns -1 and InsertRange throws.
                finalFace1.InsertRange(face1StartBegining, face2);
                finalFace1.RemoveAll(x => x == firstVertex);
                finalFace1.RemoveAll(x => x == secondVertex);
                bool isMeshCorrect = IsSimplePlanarLoop(finalFace1);
                // When the flattened outline crosses itself, face2 is spliced in reversed instead,
                // giving [5,4,2,3] in the example, and this order is used without a second check.
                if (!isMeshCorrect)
                {
                    finalFace1 = new List<int>(face1);
                    List<int> face2ToReverse = new List<int>(face2);
                    face2ToReverse.Reverse();
                    finalFace1.InsertRange(face1StartBegining, face2ToReverse);
                    finalFace1.RemoveAll(x => x == firstVertex);
                    finalFace1.RemoveAll(x => x == secondVertex);
                }
                indexesOfNewPolygons.Add(finalFace1);
                return true;
            }
            // An edge with more or fewer than two faces adds nothing to either list.
            return false;
        }

        /// <summary>
        /// Funkce zpřesňuje postup při rozhodnutí, zda je lepší smazat plochu o kterou se vedle této hrany zároveň nejedná
        /// </summary>
        private bool TryAddMergedFace(int indexOfEdge, int indexOfEdgeOrientation,
                                             ref List<List<int>> indexesOfNewPolygons, ref List<int> faceIndexes)
        {
            if (indexesOfNewPolygons == null)
                throw new ArgumentNullException(ConstBackLang.NENI_NIC_PRO_SMAZANI);
            if (faceIndexes == null) throw new ArgumentNullException(ConstBackLang.NENI_NIC_PRO_SMAZANI);
            List<int> edgeFaces = Faces.GetEdgeFaces(indexOfEdge);
            if (edgeFaces.Count == 2)
            {
                //vytvoření vektorů jednotlivých ploch u hrany, kterou chceme smazat
                //za začátort buďto I a pokud není orientovaná správně, tak J
                List<int> face1 = new List<int>(Faces[edgeFaces.First()].Vertices);

                List<int> face2 = new List<int>(Faces[edgeFaces[1]].Vertices);
                int[] a = Edges.GetEdgeVertices(indexOfEdge);
                // c is the edge vertex that is not the orientation vertex; it is removed from the
                // result, while the orientation vertex survives.
                int c;
                if (a[0] == indexOfEdgeOrientation)
                {
                    c = a[1];
                }
                else
                {
                    c = a[0];
                }
                int face1StartBegining = face1.FindIndex(n => n == c);
                List<int> finalFace1 = new List<int>(face1);
                // Removes only the first occurrence of the orientation vertex from face2, so face1
                // supplies it exactly once; face1 [0,1,2,3], face2 [1,0,4,5], edge (0,1),
                // orientation 0 gives c = 1, then [0,1,4,5,1,2,3] and [0,4,5,2,3].
                face2.Remove(indexOfEdgeOrientation);
                finalFace1.InsertRange(face1StartBegining, face2);
                finalFace1.RemoveAll(x => x == c);
                bool isMeshCorrect = IsSimplePlanarLoop(finalFace1);
                // As in TryCollectEdgeFaces, a crossing outline falls back to face2 reversed,
                // giving [0,5,4,2,3] in the example, and that order is not checked again.
                if (!isMeshCorrect)
                {
                    finalFace1 = new List<int>(face1);
                    List<int> face2ToReverse = new List<int>(face2);
                    face2ToReverse.Reverse();
                    finalFace1.InsertRange(face1StartBegining, face2ToReverse);
                    finalFace1.RemoveAll(x => x == c);
                }
                indexesOfNewPolygons.Add(finalFace1);
                // Unlike TryCollectEdgeFaces, the face indexes are recorded only after the merged
                // polygon has been built.
                faceIndexes.AddRange(edgeFaces);
                return true;
            }
            return false;
        }
    }
}
