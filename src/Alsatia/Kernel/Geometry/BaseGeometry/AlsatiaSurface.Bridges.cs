/*
 * A partial AlsatiaSurface adds quad faces between edge loops and selections of a mesh-like
 * surface held in _mVertexs, _mEdges and _mFaces. StitchLoops joins two equal-length edge loops
 * with one quad per paired edge. BridgeLoops splits a face selection into two regions, aligns
 * their boundary vertex rings from four anchor vertices and fills the gap with one or more rows of
 * quads. After that it hands the selection and the new faces to RemoveFacesAndRemap and then
 * ReorientFaces. CollapseLoop closes a loop, or a boundary path found by TryFindBoundaryPath, with
 * one face. OrderLoopVertices turns an unordered edge set into an ordered edge or vertex sequence
 * and is the shared ordering step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Rhino.Geometry;
using Rhino.Collections;
using System.Reflection;
using System.Globalization;
using SurfaceTools;

namespace Alsatia.Kernel.Geometry.BaseGeometry
{
    public partial class AlsatiaSurface : IDisposable
    {
        /// <summary>
        /// Ajout de face
        /// </summary>
        /// <param name="pL1">Liste des I</param>
        /// <param name="pL2">Liste des J (pAssert I.Count = J.Count)</param>
        public void StitchLoops(List<int> pL1, List<int> pL2)
        {
            // Both loops must be non-empty and the same length, since every edge of pL1 gets
            // exactly one quad against its partner in pL2.
            if (pL1 == null || pL2 == null || pL1.Count != pL2.Count || pL1.Count == 0)
            {
                throw new Exception("Une erreur est survenue lors de l'ajout de faces");
            }
            try
            {
                List<List<int>> l = new List<List<int>> {
                    pL1,
                    pL2
                };
                // Both loop centres go by ref into PairLoopEdges, which may update them; any
                // failure below, including a dic lookup on an unpaired edge, is caught and
                // rethrown with the message prefixed.
                Point3d cp1 = GetCenterPoint(SelectionMode2.Edge2, pL1);
                Point3d cp2 = GetCenterPoint(SelectionMode2.Edge2, pL2);
                Dictionary<int, int> dic = PairLoopEdges(l, ref cp1, ref cp2); // Key = index Edge 1 // Value = index Edge 2
                // On a tous les tuples 
                foreach (int el in pL1)
                {
                    // The translation from the partner edge's midpoint to this edge's midpoint; a
                    // line through el.I along it points roughly at the partner vertex that matches
                    // el.I.
                    var dic_value = _mEdges.GetEdgeMidpoint(el) - _mEdges.GetEdgeMidpoint(dic[el]);
                    var l_index = new List<int>();
                    var r = new Line(_mVertexs[_mEdges[el].I].MPoint, dic_value);
                    // Unbounded distances (false) from that line to each end of the partner edge;
                    // the nearer end corresponds to el.I.
                    var s1 = r.DistanceTo(_mVertexs[_mEdges[dic[el]].J].MPoint, false);
                    var s2 = r.DistanceTo(_mVertexs[_mEdges[dic[el]].I].MPoint, false);
                    if (s1 > s2)
                    {
                        l_index.Add(_mEdges[el].I);
                        l_index.Add(_mEdges[el].J);
                        l_index.Add(_mEdges[dic[el]].J);
                        l_index.Add(_mEdges[dic[el]].I);
                    }
                    else
                    {
                        l_index.Add(_mEdges[el].I);
                        l_index.Add(_mEdges[el].J);
                        l_index.Add(_mEdges[dic[el]].I);
                        l_index.Add(_mEdges[dic[el]].J);
                    }
                    var f = _mFaces.AddFace(l_index);
                    // Runs once per new face, right after it is added.
                    SimplifyEdge(el);
                }
            }
            catch (Exception e)
            {
                throw new Exception("Erreur lors de l'insertion d'une face : " + e.Message.ToString(CultureInfo.InvariantCulture));
            }
        }
        #region METHODE PRIVEE (POUR LA METHODE BridgeLoops)
        /// <summary>
        /// Retourne le plan du cercle qui suit les indexs
        /// </summary>
        /// <param name="c1">L</param>
        /// <returns></returns>
        private Plane GetLoopPlane(List<int> c1)
        {
            // The plane's origin is the centre of the given face indices and its normal is their
            // computed normal.
            var center = GetCenterPoint(SelectionMode2.Face2, c1);
            var v = ComputeNormal(c1, SelectionMode2.Face2);
            return new Plane(center, v);
        }

        #endregion

        internal List<int> BridgeLoops(out List<List<int>> out_listofcurvesindexs, List<int> pIndexsOfOuterCircle, ref int pIndexV1CIR, ref int pIndexV2CIR, ref int pIndexV3CIR, ref int pIndexV4CIR, out Plane pPlane, int pNumberOfFace = 1)
        {
            // Out parameters are set first so they hold defined values on the early null returns.
            out_listofcurvesindexs = new List<List<int>>();
            pPlane = Plane.Unset;
            List<List<int>> outputs;
            List<List<int>> c1;
            // A copy is passed, so nothing FindFaceRegions does to its list reaches
            // pIndexsOfOuterCircle, which is used again by RemoveFacesAndRemap.
            FindFaceRegions(out outputs, out c1, new List<int>(pIndexsOfOuterCircle));
            // Bridging needs exactly two regions and boundary loops of equal edge count, because
            // vertex i of one ring is joined to vertex i of the other.
            if (outputs.Count != 2)
            {
                return null;
            }
            if (c1[0].Count != c1[1].Count)
            {
                return null;
            }
            // Ajout des points ici
            pPlane = GetLoopPlane(outputs[0]);
            var v_o = OrderLoopVertices(c1[0], true);
            var v_e = OrderLoopVertices(c1[1], true);
            Point3d p, p2;
            // The four anchors are computed only when all are -1; through ref they go back to the
            // caller, and any other values are used as given.
            if (pIndexV1CIR == -1 && pIndexV2CIR == -1 && pIndexV3CIR == -1 && pIndexV4CIR == -1)
            {
                // Each region's face indices are folded into a point sum by OffsetByFaceCenter or
                // AddFaceCenterOffset, and dividing by the count gives one average point per
                // region; v runs from the first to the second.
                p = outputs[0].Aggregate(new Point3d(), OffsetByFaceCenter);
                p /= outputs[0].Count; // Center pt 1
                p2 = outputs[1].Aggregate(new Point3d(), AddFaceCenterOffset);
                p2 /= outputs[1].Count; // Center pt 2
                Vector3d v = new Vector3d(p2-p);
                // The first edge of the first loop fixes V1 and V2; p is now its midpoint.
                p = _mEdges.GetEdgeMidpoint(c1[0][0]);
                pIndexV1CIR = _mEdges[c1[0][0]].I;
                pIndexV2CIR = _mEdges[c1[0][0]].J;
                var d = Double.MaxValue;
                Line l = new Line(p, v);
                var g = -1;
                // The second loop's edge whose midpoint is nearest the finite segment from p to p
                // + v (true limits it to the segment) becomes g.
                foreach( var el in c1[1])
                {
                    p2 = _mEdges.GetEdgeMidpoint(el);
                    var k = l.DistanceTo(p2, true);
                    if (k < d)
                    {
                        d = k;
                        g = el;
                    }
                }
                // The end of g nearer the line through V1 along v becomes V3, so V1 pairs with V3
                // and V2 with V4.
                l = new Line(Vertices[pIndexV1CIR].MPoint, v);
                var dv1 = l.DistanceTo(Vertices[_mEdges[g].I].MPoint, true);
                var dv2 = l.DistanceTo(Vertices[_mEdges[g].J].MPoint, true);
                if (dv1 < dv2)
                {
                    pIndexV3CIR = _mEdges[g].I;
                    pIndexV4CIR = _mEdges[g].J;
                }
                else
                {
                    pIndexV3CIR = _mEdges[g].J;
                    pIndexV4CIR = _mEdges[g].I;
                }
            }
            // Alignement des EDGES avec le BON sens (sens trigo)
            var ring_o = new CircularList<int>(v_o);
            // Each ring is rotated so its anchor is the head; if the next vertex is not the second
            // anchor, the ring is reversed, so both rings run the same way from matching vertices.
            ring_o.TryMoveToHead(pIndexV1CIR);
            int sv_o_2;
            ring_o.TryGetAt(1, out sv_o_2);
            if (pIndexV2CIR != sv_o_2) // Si il n'est pas dans le bon sens
            {
                ring_o.Reverse();
            }
            // Reversing can move the anchor off the head, so it is rotated back.
            if (ring_o.GetHead() != pIndexV1CIR) // Double check
            {
                ring_o.TryMoveToHead(pIndexV1CIR);
            }
            v_o = ring_o.ToList();
            var ring_e = new CircularList<int>(v_e);
            ring_e.TryMoveToHead(pIndexV3CIR);
            int sv_e_2;
            ring_e.TryGetAt(1, out sv_e_2);
            if (pIndexV4CIR != sv_e_2) // Si il n'est pas dans le bon sens
            {
                ring_e.Reverse();
            }
            if (ring_e.GetHead() != pIndexV3CIR) // Double check2
            {
                ring_e.TryMoveToHead(pIndexV3CIR);
            }
            v_e = ring_e.ToList();
            // Listes à retourner
            var outlist = new List<int>();
            // One row: column i joins v_o[i], v_o[i+1], v_e[i+1], v_e[i], wrapping at the end;
            // with 4 vertices per ring that makes 4 quads, the last using index 0.
            if (pNumberOfFace <= 1)
            {
                for (int i = 0; i < v_o.Count; i++)
                {
                    var pivot_first = i;
                    var pivot_second = i + 1;
                    if (i == v_o.Count - 1)
                    {
                        pivot_second = 0;
                    }
                    var v_in = new List<int>(new int[4] {
                        v_o[pivot_first],
                        v_o[pivot_second],
                        v_e[pivot_second],
                        v_e[pivot_first]
                    });
                    outlist.Add(_mFaces.AddFace(v_in));
                }
            }
            else
            {
                // On créé les différentes edges en bout ici :
                for(int i = 1;i<pNumberOfFace;i++)
                {
                    out_listofcurvesindexs.Add(new List<int>());
                }
                // Interior points of each v_o[i]–v_e[i] segment, stored by an EdgeKey of its two
                // vertex indices so the face loop can look them up.
                var ed = new Dictionary<EdgeKey, List<int>>(new EdgeKey.EqualityComparer());
                for (int i = 0; i < v_o.Count; i++)
                {
                    Point3d a = new Point3d(_mVertexs[v_o[i]].MPoint);
                    Point3d b = new Point3d(_mVertexs[v_e[i]].MPoint);
                    var dl = new LineCurve(a, b);
                    // With ends included, DivideByCount gives pNumberOfFace + 1 parameters, and
                    // only the interior ones become vertices; for pNumberOfFace = 3 that is t[1]
                    // and t[2], added to rings 0 and 1.
                    var t = dl.DivideByCount(pNumberOfFace, true);
                    EdgeKey eok;
                    bool is_reverted;
                    eok = new EdgeKey(v_o[i], v_e[i], out is_reverted);
                    // Dictionary.Add throws if two columns produce equal keys.
                    ed.Add(eok, new List<int>());
                    // Ajout des points
                    for (int o = 1; o < t.Count() - 1; o++)
                    {
                        var indx = _mVertexs.AddVertex(new Vertex(dl.PointAt(t[o])));
                        ed[eok].Add(indx);
                        out_listofcurvesindexs[o-1].Add(indx);
                    }
                }
                // Ajouter les faces
                for (int i = 0; i < v_o.Count; i++)
                {
                    var pivot_first = i;
                    var pivot_second = i + 1;
                    if (i == v_o.Count - 1)
                    {
                        pivot_second = 0;
                    }                  
                    EdgeKey ek;
                    bool is_reversed;               
                    ek = new EdgeKey(v_o[pivot_first], v_e[pivot_first], out is_reversed);
                    var edge_points_1 = ed[ek];
                    ek = new EdgeKey(v_o[pivot_second], v_e[pivot_second], out is_reversed);
                    var edge_points_2 = ed[ek];
                    // Each column gets pNumberOfFace quads; o == 0 builds two (outer ring to first
                    // interior point, then the next band), and the last o closes to v_e.
                    for (int o = 0; o < edge_points_1.Count; o++)
                    {
                        List<int> v_in;
                        if (o == 0)
                        {
                            v_in = new List<int>(new int[4] {
                                v_o[pivot_first],
                                v_o[pivot_second],
                                edge_points_2[o],
                                edge_points_1[o]
                            });
                            outlist.Add(_mFaces.AddFace(v_in));                            
                            // When only one interior point exists (pNumberOfFace = 2), the second
                            // face of o == 0 goes straight to the v_e ring.
                            if (o != edge_points_1.Count - 1)
                            {
                                v_in = new List<int>(new int[4] {
                                edge_points_1[o],
                                edge_points_2[o],
                                edge_points_2[o+1],
                                edge_points_1[o+1],
                            });
                            }
                            else
                            {
                                 v_in = new List<int>(new int[4] {
                                edge_points_1[o],
                                edge_points_2[o],
                                v_e[pivot_second],
                                v_e[pivot_first]
                            });
                            }
                        }
                        else if(o == edge_points_1.Count-1)
                        {
                            v_in = new List<int>(new int[4] {
                                edge_points_1[o],
                                edge_points_2[o],
                                v_e[pivot_second],
                                v_e[pivot_first],
                            });
                        } 
                        else
                        {
                            v_in = new List<int>(new int[4] {
                                edge_points_1[o],
                                edge_points_2[o],
                                edge_points_2[o+1],
                                edge_points_1[o+1],
                            });
                        }
                        // Adds the face built in the branch above; for o == 0 this is its second
                        // face.
                        outlist.Add(_mFaces.AddFace(v_in));
                    }
                }
                
            }
            var specIndex = new List<List<int>>();
            try
            {

                // Update faces {Traitement des faces voisines}
                RemoveFacesAndRemap(pIndexsOfOuterCircle, outlist, ref specIndex);
                ReorientFaces();
            }
            catch(Exception e)
            {
                throw new Exception("Erreur Selection de face : " + e.Message);
            }
            return outlist;
        }

        /// <summary>
        /// Insert a specific face with indexs collection
        /// </summary>
        /// <param name="pL">Edges of the loop</param>
        /// <param name="rectifylist">Edges used by the new face</param>
        public void CollapseLoop(List<int> pL, out List<int> rectifylist)
        {
            #region Verif
            if (pL == null)
            {
                throw new ArgumentNullException("Null Pointer");
            }
            #endregion
            rectifylist = new List<int>();
            // A loop that is not closed is replaced by the boundary path found from its first
            // edge; if none is found the method returns with rectifylist empty and no face added.
            bool is_closed = ClassifyFaceLoop(pL) == LoopKind.Closed;
            if (!is_closed)
            {
                List<int> path;
                bool found = TryFindBoundaryPath(pL, out path);
                if (!found)
                {
                    return;
                }
                pL = new List<int>(path);
            }
            var ordered = OrderLoopVertices(pL, true);
            // rectifylist holds each edge of the loop once, in its first-seen order.
            foreach (var e in pL)
            {
                if (!rectifylist.Contains(e))
                {
                    rectifylist.Add(e);
                }
            }
            // The face uses the ordered vertex sequence, and only the first loop edge is then
            // passed to SimplifyEdge.
            _mFaces.AddFace(ordered);
            SimplifyEdge(rectifylist[0]);
        }
        /// <summary>
        /// Verifie que les edges d'entrées sont sur une même courbe
        /// </summary>
        /// <param name="pL"></param>
        /// <param name="pPath"></param>
        /// <returns></returns>
        private bool TryFindBoundaryPath(List<int> pL, out List<int> pPath)
        {
            // Walk state shares this surface with the IsNotOnPath predicate used below.
            var walk = new BoundaryWalkState();
            walk.Surface = this;
            if (pL == null)
            {
                throw new ArgumentNullException("Null Pointer");
            }
            List<int> l = new List<int>(pL);
            walk.PathEdges = new List<int>();
            pPath = new List<int>();
            // If any input edge matches IsSharedEdge, no path is sought. Only the first input edge
            // seeds the walk.
            if (pL.Any(IsSharedEdge))
            {
                return false;
            }
            // The walk starts at the seed's boundary neighbours: it moves from the first one along
            // unshared edges until it reaches the last one, which closes a boundary loop through
            // the seed.
            int source_ed = l.First();
            // PathEdges holds edge indices here: the seed edge, then each edge walked,
            // ending with target_ed.
            walk.PathEdges.Add(source_ed);
            var s = _mEdges.GetAdjacentEdges(source_ed);
            s = s.FindAll(IsBoundaryEdge);
            // At least two boundary neighbours are needed to have distinct start and target edges.
            if (s.Count < 2)
            {
                return false;
            }
            source_ed = s.First();
            int target_ed = s.Last();
            while (true)
            {
                if(source_ed == target_ed)
                {
                    walk.PathEdges.Add(target_ed);
                    pPath = walk.PathEdges;
                    return true;
                }
                walk.PathEdges.Add(source_ed);
                s = _mEdges.GetAdjacentEdges(source_ed);
                // Each step needs at least two unshared neighbours, one behind and one ahead, and
                // moves to the first one not yet on the path.
                s = s.FindAll(IsUnsharedEdge);
                if(s.Count < 2)
                {
                    return false;
                }
                source_ed = s.Find(walk.IsNotOnPath);

            }
        }

        /// <summary>
        /// The edges are ordered by adjacency within the set; pAsVertices decides whether edge
        /// indices or the vertex chain from OrderEdgeChain is returned, and null means no order
        /// could be formed.
        /// </summary>
        public List<int> OrderLoopVertices(List<int> pL, bool pAsVertices = true)
        {
            try
            {
                var ring = new LoopRingState();
                if (pL == null || pL.Count == 0)
                {
                    return null;
                }
                // A single edge gives either itself or its two end vertices in I, J order.
                if (pL.Count == 1)
                {
                    if (!pAsVertices)
                    {
                        return pL;
                    }
                    return new List<int> {
                        Edges[pL[0]].I,
                        Edges[pL[0]].J
                    };
                }
                ring.Selected = new List<int>(pL);
                ring.Excluded = new List<int>();
                // For each edge, the number of its neighbours that are also in the set: 0 means an
                // isolated edge and 3 a branch, and either returns null.
                var counts = ring.Selected
                    .Select(e => GetEdgeNeighbours(e))
                    .Select(n => ring.FilterSelected(n))
                    .Select(n => CountItems(n))
                    .ToList();
                if (counts.Contains(0) || counts.Contains(3))
                {
                    return null;
                }
                // An edge with one neighbour in the set is an open-chain end; starting there, each
                // taken edge adds its selected neighbours to the front, e.g. chain a-b-c gives a,
                // b, c.
                var start = counts.FindIndex(IsOne);
                if (start != -1)
                {
                    var cur = ring.Selected[start];
                    ring.Excluded.Add(cur);
                    ring.Selected.Remove(cur);
                    var front = Edges.GetAdjacentEdges(cur);
                    front = front.FindAll(ring.Selected.Contains);
                    while (ring.Selected.Count > 1)
                    {
                        cur = front.First();
                        front.Remove(cur);
                        ring.Excluded.Add(cur);
                        ring.Selected.Remove(cur);
                        var next = Edges.GetAdjacentEdges(cur);
                        front.AddRange(next.FindAll(ring.Selected.Contains));
                    }
                    // The last remaining edge is appended without a search.
                    ring.Excluded.Add(ring.Selected.First());
                }
                else
                {
                    // With no end edge the set is walked as a loop from pL[0]: its first neighbour
                    // is followed, and the walk stops on reaching the second; e.g. a square e0..e3
                    // gives e0, e1, e2, e3.
                    var cur = pL[0];
                    var neighbours = new List<int>(_mEdges.GetAdjacentEdges(cur));
                    ring.Excluded.Add(cur);
                    ring.Selected.Remove(cur);
                    if (ring.Selected.Count > 0)
                    {
                        var candidates = neighbours.FindAll(ring.Selected.Contains);
                        // With only one neighbour left in the set, that edge ends the order
                        // directly.
                        if (candidates.Count == 1)
                        {
                            ring.Excluded.Add(candidates[0]);
                        }
                        else
                        {
                            cur = candidates[0];
                            var last = candidates[1];
                            while (ring.Selected.Count > 0)
                            {
                                ring.Excluded.Add(cur);
                                ring.Selected.Remove(cur);
                                neighbours = new List<int>(_mEdges.GetAdjacentEdges(cur));
                                candidates = neighbours.FindAll(ring.IsSelectedNotExcluded);
                                cur = candidates.First();
                                if (cur == last)
                                {
                                    ring.Excluded.Add(last);
                                    break;
                                }
                                if (ring.Selected.Count == 1)
                                {
                                    ring.Excluded.Add(ring.Selected.First());
                                    break;
                                }
                            }
                        }
                    }
                }
                if (!pAsVertices)
                {
                    return ring.Excluded;
                }
                return OrderEdgeChain(ring.Excluded);
            }
            catch (Exception e)
            {
                // Any failure is rethrown with a resource string prepended to the original
                // message.
                throw new Exception(StringResources.GetString(24342) + e.Message.ToString(CultureInfo.InvariantCulture));
            }
        }
    }
}
