/*
 * Extrudes each selected face region held in _mFaces, _mEdges and _mVertexs into walls, and
 * records in surfacePara which edges end up on the bottom, top, walls and inner rings.
 * FindFaceRegions splits the selection into face groups and their edge sets, CopyRegionFaces
 * duplicates each group, and quads are then built between each original boundary vertex and its
 * copy, with Segments - 1 extra vertex rings in between when Segments is above 1. The original
 * region faces then go through RemoveFacesAndRemap, and every stored vertex index is translated
 * through the targets lists it returns. Edges are then looked up again in Edges.EdgeDirectory by
 * endpoint pair, or by point position when only positions were kept. Finally the copied faces
 * become the new selection, and regions and normals are recomputed from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Collections;
using Alsatia.Kernel.Geometry;
using SurfaceTools;

 
namespace Alsatia.Kernel.Geometry.BaseGeometry
{
    public partial class AlsatiaSurface : IDisposable
    {
        #region--Build Geometry
        /// <summary>
        /// Turns each face region of the selection into walls. Every visible boundary edge of a
        /// region gets Segments stacked quads, running from its original vertices to the copies
        /// made by CopyRegionFaces. The results are written back into surfacePara. Segments must
        /// be at least 1: at 0 or below the ring list is indexed at -1 and throws once an edge is
        /// processed.
        /// </summary>
        internal void SubdivideSelectedFaces(ref ExtrudedSurfaceData surfacePara)
        {
            // bottomEds is filled on both paths, but topEds and wallEds are only filled on the
            // Segments == 1 path. The Segments > 1 path writes straight into the surfacePara lists
            // instead.
            List<int> selectedFaces = surfacePara.SelectedFaces, bottomEds, topEds, wallEds;
            bottomEds = new List<int>();
            topEds = new List<int>();
            wallEds = new List<int>();

            #region--For PushPulled Surface Edges
            // These edges are stored as point pairs, not indices, and are matched back to vertex
            // indices by position after RemoveFacesAndRemap has run.
            List<PointPair> pulledEdge, holedEdge;
            pulledEdge = new List<PointPair>();
            holedEdge = new List<PointPair>();
            #endregion

            // Holds are cleared before the empty check, so an empty selection still clears them.
            this._mFaces.ClearFaceHolds();
            if (selectedFaces.Count == 0)
            {
                return;
            }
            List<List<int>> loops, planarGroups;
            // loops[k] holds the faces of region k and planarGroups[k] the edges walled for it.
            // Both lists are walked in step through loopIndex.
            FindFaceRegions(out loops, out planarGroups, selectedFaces);
            // Hidden edges get no wall quad and are also left out of assortEds.
            var excluded = this._mFaces.GetHiddenEdges();
            int loopIndex = 0;
            List<int> sFes = new List<int>(), pvds;

            // Taken before any change: the endpoint positions of every visible region edge. These
            // positions are matched again at the end to find the bottom edges.
            var assortEds = (from g in planarGroups from ed in g where !excluded.Contains(ed) select new PointPair(this._mVertexs[this._mEdges[ed].I].MPoint, this._mVertexs[this._mEdges[ed].J].MPoint)).ToList();
            loopIndex = 0;

            // Both lists are replaced on each call, so data from an earlier call is dropped even
            // if no region gets walls.
            surfacePara.GroupSegmentVertexs = new List<List<List<int>>>();
            surfacePara.SegmentsEdges = new List<int>();

            // Ring edges inside the wall: the ring-0 and middle-ring horizontal edges between
            // extra vertices. They are filled only when Segments > 1.
            var orgInEDs = new List<VertexPair>();
            // Top edges between two copied vertices, filled only when Segments > 1.
            var uppEDs = new List<VertexPair>();
            // Vertical side pieces of the walls, filled only when Segments > 1.
            var orgSurEDs = new List<VertexPair>();

            foreach (var groupH in loops)
            {
                // Maps each boundary position of the region to the first vertex index seen there.
                // Keys are exact coordinates, so two vertices at one position share one entry. It
                // is handed to CopyRegionFaces by ref.
                SortedDictionary<Point3d, int> bvptsE = new SortedDictionary<Point3d, int>();
                foreach (int item in planarGroups[loopIndex])
                {
                    if (!bvptsE.ContainsKey(this._mVertexs[this._mEdges[item].I].MPoint))
                    {
                        bvptsE.Add(this._mVertexs[this._mEdges[item].I].MPoint, this._mEdges[item].I);
                    }
                    if (!bvptsE.ContainsKey(this._mVertexs[this._mEdges[item].J].MPoint))
                    {
                        bvptsE.Add(this._mVertexs[this._mEdges[item].J].MPoint, this._mEdges[item].J);
                    }
                }
                // Only faces created by CopyRegionFaces for this region go into sFes, from fNow
                // up to the count right after the call. The wall faces added below are not part of
                // it, and sFes becomes the new selection.
                int fNow = this._mFaces.Count;

                SortedDictionary<Point3d, int> generateT;
                // generateT comes back mapping boundary positions to the indices of the copied
                // vertices. Each wall quad joins bvptsE (the original side) to generateT (the
                // copied side) for the same position.
                CopyRegionFaces(groupH, ref bvptsE, out generateT);

                for (int i = fNow, edsc = this._mFaces.Count; i < edsc; i++)
                {
                    sFes.Add(i);
                }
                // Maps an original vertex index to its Segments - 1 extra vertices, ordered bottom
                // to top. It is rebuilt for every region.
                Dictionary<int, List<int>> segmentVertexDic = new Dictionary<int, List<int>>();
                // idvsInSegments[j] is ring j of this region. With Segments == 1 it stays a single
                // empty list.
                List<List<int>> idvsInSegments = new List<List<int>>();
                for (int i = 0; i < surfacePara.Segments; i++)
                {
                    idvsInSegments.Add(new List<int>());
                }
                // Each visible boundary edge of the region produces either one quad (Segments ==
                // 1) or a column of Segments quads.
                foreach (var ped in planarGroups[loopIndex])
                {
                    if (excluded.Contains(ped))
                    {
                        continue;
                    }
                    if (surfacePara.Segments == 1)
                    {
                        // build a front face for a bevel edge(with segment == 1)
                        Point3d pvs = this._mVertexs[this._mEdges[ped].I].MPoint, pve = this._mVertexs[this._mEdges[ped].J].MPoint;
                        // fi is the first face on ped that belongs to this region. If no region
                        // face touches ped, FindIndex gives -1 and the indexer throws, so every
                        // edge in planarGroups must border a face of its own region.
                        pvds = this._mFaces.GetEdgeFaces(ped);
                        var fi = pvds[pvds.FindIndex(f => loops[loopIndex].Contains(f))];
                        // id0 and id1 are the positions of the edge ends in fi's vertex loop, and
                        // they decide the winding of the wall quad.
                        int id0 = this._mFaces[fi].MVertex.FindIndex(pv => pvs == this._mVertexs[pv].MPoint), id1 = this._mFaces[fi].MVertex.FindIndex(pv => pve == this._mVertexs[pv].MPoint);

                        int[] pfvs;
                        //define the loop vertices by order
                        if (id0 <= id1)
                        {
                            // Example: if the edge sits at positions 1 and 2 of a four-corner fi,
                            // then id0 < id1 and the quad is copy(s), orig(s), orig(e), copy(e).
                            pfvs = new[] { generateT[pvs], bvptsE[pvs], bvptsE[pve], generateT[pve] };
                        }
                        else
                        {
                            pfvs = new[] { generateT[pvs], generateT[pve], bvptsE[pve], bvptsE[pvs] };
                        }
                        var pfVes = new List<int>(pfvs);

                        // An edge that closes fi's loop, such as positions 0 and 3, runs against
                        // index order, so its quad is reversed. Positions 0 and 1 (or 1 and 0) are
                        // an ordinary step and keep their order.
                        if (id0 == 0 && id1 != 1 || id1 == 0 && id0 != 1)
                        {
                            pfVes.Reverse();
                        }
                        this._mFaces.AddFace(pfVes);
                        //find the origin vertices which define the wall surface (except edges of the bevel surface)

                        var inED = new EdgeKey(generateT[pve], bvptsE[pve], out bool isforEdges);
                        // Both vertical edges of the quad are kept as positions for the wall
                        // search. An edge is looked up only when EdgeKey sets its out flag to
                        // true.
                        if (isforEdges)
                        {
                            int eid = this.Edges.EdgeDirectory[inED];
                            holedEdge.Add(new PointPair(this.Vertices[this.Edges[eid].I].MPoint, this.Vertices[this.Edges[eid].J].MPoint));
                        }

                        var seD = new EdgeKey(generateT[pvs], bvptsE[pvs], out isforEdges);
                        if (isforEdges)
                        {
                            int eid = this.Edges.EdgeDirectory[seD];
                            holedEdge.Add(new PointPair(this.Vertices[this.Edges[eid].I].MPoint, this.Vertices[this.Edges[eid].J].MPoint));
                        }
                        // The top edge between the two copies must give a true flag; otherwise the
                        // method stops with a resource-string exception, leaving the faces added
                        // so far in place.
                        var suseD = new EdgeKey(generateT[pvs], generateT[pve], out isforEdges);
                        if (isforEdges)
                        {
                            int eid = this.Edges.EdgeDirectory[suseD];
                            pulledEdge.Add(new PointPair(this.Vertices[this.Edges[eid].I].MPoint, this.Vertices[this.Edges[eid].J].MPoint));
                        }
                        else { throw new Exception(StringResources.GetString(23253)); }
                    }
                    // apply for Build the front face of bevel edge with non-1 surface para(surfacePara.Segments > 1)
                    else
                    {
                        var pvs = this._mVertexs[this._mEdges[ped].I].MPoint;
                        var pve = this._mVertexs[this._mEdges[ped].J].MPoint;
                        pvds = this._mFaces.GetEdgeFaces(ped);
                        //find the face of the current group that includes side-line ped
                        var fi = pvds[pvds.FindIndex(f => loops[loopIndex].Contains(f))];
                        int id0 = this._mFaces[fi].MVertex.FindIndex(pv => pvs == this._mVertexs[pv].MPoint), id1 = this._mFaces[fi].MVertex.FindIndex(pv => pve == this._mVertexs[pv].MPoint);

                        // Each corner gets Segments - 1 extra vertices at its own position. They
                        // are made once per original vertex index and shared by both boundary
                        // edges meeting there. Ring j of idvsInSegments takes the j-th extra
                        // vertex; the last ring takes the CopyRegionFaces copy. Example:
                        // Segments = 3 gives two extra vertices per corner and rings 0, 1 and 2.
                        if (!segmentVertexDic.ContainsKey(this._mEdges[ped].I))
                        {
                            //add some new vertices to cut edges
                            List<int> id2p = new List<int>();
                            // Extras are added at the same position as the original corner and
                            // with the same AddPoint arguments for both ends.
                            for (int j = 0; j < surfacePara.Segments - 1; j++)
                            {
                                int idv_ped = this._mVertexs.AddPoint(pvs, false, 0d);
                                id2p.Add(idv_ped);
                                idvsInSegments[j].Add(idv_ped);
                            }
                            // The copy fills the last ring, so each ring lists its vertices in the
                            // order the corners are first met in this region.
                            idvsInSegments[surfacePara.Segments - 1].Add(generateT[pvs]);
                            // Because the key is the original vertex index, the second edge
                            // meeting at a corner finds ContainsKey true and reuses the same
                            // extras.
                            segmentVertexDic.Add(this._mEdges[ped].I, id2p);
                        }
                        if (!segmentVertexDic.ContainsKey(this._mEdges[ped].J))
                        {
                            List<int> id2t = new List<int>();
                            for (int j = 0; j < surfacePara.Segments - 1; j++)
                            {
                                int idv_ped = this._mVertexs.AddPoint(pve, false, 0d);
                                id2t.Add(idv_ped);
                                idvsInSegments[j].Add(idv_ped);
                            }
                            idvsInSegments[surfacePara.Segments - 1].Add(generateT[pve]);
                            segmentVertexDic.Add(this._mEdges[ped].J, id2t);
                        }

                        int[] pfvs;
                        List<int> pfVes;

                        // ids walks the rings from bottom to top. Example: Segments = 2 gives one
                        // extra per corner and only a bottom and a top quad, and both use that
                        // extra; Segments = 3 adds one middle quad between extras 0 and 1.
                        for (int ids = 0; ids < surfacePara.Segments; ids++)
                        {
                            //build the first (bottom) segement of a cutting edge
                            if (ids == 0)
                            {
                                //define the loop vertices by order
                                if (id0 <= id1)
                                {
                                    // Bottom quad: joins the first extras to the original boundary
                                    // vertices, with the same winding rule as the Segments == 1
                                    // case.
                                    pfvs = new[] { segmentVertexDic[this._mEdges[ped].I][0], bvptsE[pvs], bvptsE[pve], segmentVertexDic[this._mEdges[ped].J][0] };
                                }
                                else
                                {
                                    pfvs = new[] { segmentVertexDic[this._mEdges[ped].I][0], segmentVertexDic[this._mEdges[ped].J][0], bvptsE[pve], bvptsE[pvs] };
                                }

                                pfVes = new List<int>(pfvs);

                                if (id0 == 0 && id1 != 1 || id1 == 0 && id0 != 1)
                                {
                                    pfVes.Reverse();
                                }
                                //edges for Surfaces tool
                                var sideS = new VertexPair(segmentVertexDic[this._mEdges[ped].I][0], bvptsE[pvs]);
                                var sideE = new VertexPair(bvptsE[pve], segmentVertexDic[this._mEdges[ped].J][0]);
                                // Each ring-0 horizontal edge is added without a repeat check.
                                // Repeats are filtered by edge id when SegmentsEdges is filled.
                                orgInEDs.Add(new VertexPair(segmentVertexDic[this._mEdges[ped].I][0], segmentVertexDic[this._mEdges[ped].J][0]));
                                // A side piece at a corner is reached from both edges meeting
                                // there, so Contains keeps repeats of the same pair out.
                                if (!orgSurEDs.Contains(sideS))
                                {
                                    orgSurEDs.Add(sideS);
                                }
                                if (!orgSurEDs.Contains(sideE))
                                {
                                    orgSurEDs.Add(sideE);
                                }
                            }
                            //build the last (top) segement of a cutting edge
                            else if (ids == surfacePara.Segments - 1)
                            {
                                //define the loop vertices by order
                                if (id0 <= id1)
                                {
                                    // Top quad: joins the copied vertices to the last extras at
                                    // each end.
                                    pfvs = new[] { generateT[pvs], segmentVertexDic[this._mEdges[ped].I].Last(), segmentVertexDic[this._mEdges[ped].J].Last(), generateT[pve] };
                                }
                                else
                                {
                                    pfvs = new[] { generateT[pvs], generateT[pve], segmentVertexDic[this._mEdges[ped].J].Last(), segmentVertexDic[this._mEdges[ped].I].Last() };
                                }
                                pfVes = new List<int>(pfvs);

                                if (id0 == 0 && id1 != 1 || id1 == 0 && id0 != 1)
                                {
                                    pfVes.Reverse();
                                }
                                //edges for Surfaces tool
                                var topEd = new VertexPair(generateT[pvs], generateT[pve]);
                                // Top edges are kept unique by pair before remapping.
                                if (!uppEDs.Contains(topEd))
                                {
                                    uppEDs.Add(topEd);
                                }
                                var sideS = new VertexPair(generateT[pvs], segmentVertexDic[this._mEdges[ped].I].Last());
                                var sideE = new VertexPair(segmentVertexDic[this._mEdges[ped].J].Last(), generateT[pve]);
                                if (!orgSurEDs.Contains(sideS))
                                {
                                    orgSurEDs.Add(sideS);
                                }
                                if (!orgSurEDs.Contains(sideE))
                                {
                                    orgSurEDs.Add(sideE);
                                }
                            }
                            //build the middle segement of a cutting edge
                            else
                            {
                                if (id0 <= id1)
                                {
                                    // Middle quad: joins extras ids - 1 and ids at both ends. Its
                                    // ring edge at level ids goes to orgInEDs below.
                                    pfvs = new[] { segmentVertexDic[this._mEdges[ped].I][ids], segmentVertexDic[this._mEdges[ped].I][ids - 1], segmentVertexDic[this._mEdges[ped].J][ids - 1], segmentVertexDic[this._mEdges[ped].J][ids] };
                                }
                                else
                                {
                                    pfvs = new[] { segmentVertexDic[this._mEdges[ped].I][ids], segmentVertexDic[this._mEdges[ped].J][ids], segmentVertexDic[this._mEdges[ped].J][ids - 1], segmentVertexDic[this._mEdges[ped].I][ids - 1] };
                                }
                                pfVes = new List<int>(pfvs);

                                if (id0 == 0 && id1 != 1 || id1 == 0 && id0 != 1)
                                {
                                    pfVes.Reverse();
                                }
                                //edges for Surfaces tool
                                var sideJ = new VertexPair(segmentVertexDic[this._mEdges[ped].J][ids - 1], segmentVertexDic[this._mEdges[ped].J][ids]);
                                var sideI = new VertexPair(segmentVertexDic[this._mEdges[ped].I][ids], segmentVertexDic[this._mEdges[ped].I][ids - 1]);
                                var segEd = new VertexPair(segmentVertexDic[this._mEdges[ped].I][ids], segmentVertexDic[this._mEdges[ped].J][ids]);
                                if (!orgSurEDs.Contains(sideJ))
                                {
                                    orgSurEDs.Add(sideJ);
                                }
                                if (!orgSurEDs.Contains(sideI))
                                {
                                    orgSurEDs.Add(sideI);
                                }
                                orgInEDs.Add(segEd);
                            }
                            try
                            {
                                // The new face index is not used. A failure from AddFace is
                                // rethrown with a resource-string prefix followed by the original
                                // message.
                                int _1500 = this._mFaces.AddFace(pfVes);
                            }
                            catch (Exception ex)
                            {
                                throw new Exception(StringResources.GetString(23302) + ex.Message.ToString());
                            }

                        }
                    }
                }
                // Rings are stored in region order, so GroupSegmentVertexs[k] matches loops[k].
                surfacePara.GroupSegmentVertexs.Add(idvsInSegments);
                loopIndex++;
            }
            #region--Reset Edge Index
            // pedIds lists every original region face, and these are handed to RemoveFacesAndRemap
            // together with the new faces in sFes.
            List<int> pedIds = new List<int>();
            foreach (var groupH in loops)
            {
                pedIds.AddRange(groupH);
            }

            List<List<int>> targets = new List<List<int>>();
            Dictionary<int, List<int>> pedSegments = new Dictionary<int, List<int>>();

            var li = 0;
            var vi = 0;
            var ringVertices = new List<int>();
            // Flattens all rings into one list and notes where each entry came from. Example: if
            // region 0 has rings [a,b] and [c,d], then vi 0 to 3 map to [0,0,0], [0,0,1], [0,1,0]
            // and [0,1,1], and region 1 continues at vi 4.
            foreach (var lsegs in surfacePara.GroupSegmentVertexs)
            {
                var Ni = 0;
                foreach (var ls in lsegs)
                {
                    var ki = 0;
                    foreach (var lk in ls)
                    {
                        ringVertices.Add(lk);
                        pedSegments.Add(vi, new List<int>(new[] { li, Ni, ki }));
                        vi++;
                        ki++;
                    }

                    Ni++;
                }

                li++;
            }
            // Order matters: index 0 holds the ring vertices, 1 the top-edge endpoints in pairs
            // and 2 the wall-side endpoints in pairs. The code after the call reads them by these
            // positions.
            targets.Add(ringVertices);

            //linked up egdes
            targets.Add(uppEDs.SelectMany(ik => new[] { ik.Start, ik.End }).ToList());
            //linked wall egdes
            targets.Add(orgSurEDs.SelectMany(ik => new[] { ik.Start, ik.End }).ToList());

            // ringVertices is the same list object as targets[0], so this separate copy keeps the
            // indices from before the call.
            var originalRingVertices = new List<int>(ringVertices);
            var ringMap = new Dictionary<int, int>();
            // Afterwards targets[0][i] is read as the new index of ring vertex i, so the call must
            // keep entries in place.
            this.RemoveFacesAndRemap(pedIds, sFes, ref targets);

            //Update Edge Index

            if (targets.Count != 0)
            {
                // Writes each new index back to its region, ring and slot through pedSegments, and
                // records old -> new in ringMap.
                for (int i = 0; i < targets[0].Count; i++)
                {
                    var le = pedSegments[i];
                    surfacePara.GroupSegmentVertexs[le[0]][le[1]][le[2]] = targets[0][i];
                    ringMap[originalRingVertices[i]] = targets[0][i];
                }
                // Ring edges are translated through ringMap. A pair with an end that is not in
                // ringMap is dropped.
                orgInEDs = orgInEDs.Where(se => ringMap.ContainsKey(se.Start) && ringMap.ContainsKey(se.End)).Select(se => new VertexPair(ringMap[se.Start], ringMap[se.End])).ToList();
                if (targets.Count > 1)
                {
                    surfacePara.TopEdges = new List<int>();
                    // Read in steps of two, so (targets[1][0], targets[1][1]) is the first top
                    // edge. The count must be even or i + 1 runs past the end.
                    for (int i = 0; i < targets[1].Count; i += 2)
                    {
                        EdgeKey edgeKey = new EdgeKey(targets[1][i], targets[1][i + 1], out bool isCreated);
                        if (isCreated)
                        {
                                // Only pairs that name an existing edge are added.
                                if (this.Edges.EdgeDirectory.ContainsKey(edgeKey))
                                {
                                    surfacePara.TopEdges.Add(this.Edges.EdgeDirectory[edgeKey]);
                                }
                        }
                    }
                    // uppEDs is emptied once the top edges have been rebuilt here, so the Segments
                    // > 1 branch below adds nothing more to TopEdges.
                    uppEDs = new List<VertexPair>();
                }
                // Wall sides are rebuilt from targets[2] the same way as the top edges.
                if (targets.Count == 3)
                {
                    surfacePara.WallEdges = new List<int>();
                    for (int i = 0; i < targets[2].Count; i += 2)
                    {
                        EdgeKey edgeKey = new EdgeKey(targets[2][i], targets[2][i + 1], out bool isCreated);
                        if (isCreated)
                        {
                                if (this.Edges.EdgeDirectory.ContainsKey(edgeKey))
                                {
                                    surfacePara.WallEdges.Add(this.Edges.EdgeDirectory[edgeKey]);
                                }
                        }
                    }
                    // orgSurEDs is emptied for the same reason, so WallEdges is not extended a
                    // second time below.
                    orgSurEDs = new List<VertexPair>();
                }
            }


            #endregion

            //Update group data and selection for rebuild
            selectedFaces = new List<int>(sFes);
            // The copied faces become the selection used for the rebuild and for the region search
            // at the end.
            surfacePara.SelectedFaces = new List<int>(sFes);

            #region --ReFinding BottomEdges

            // pcs is a snapshot of all vertex positions after remapping, so list indices equal
            // vertex indices.
            List<Point3d> pcs = this.Vertices.GetPoints();
            foreach (var oed in assortEds)
            {
                // FindIndex gives the lowest vertex index at each position, so when several
                // vertices share a point the earliest one is taken.
                int vs = pcs.FindIndex(pv => pv == oed.Start), ve = pcs.FindIndex(pv => pv == oed.End);
                var seKey = new EdgeKey(vs, ve, out var todoFind);
                if (todoFind)
                {
                    if (this.Edges.EdgeDirectory.ContainsKey(seKey))
                    {
                        bottomEds.Add(this.Edges.EdgeDirectory[seKey]);
                    }
                }
            }

            // Set on both paths; the Segments == 1 branch assigns it again as a copy.
            surfacePara.BottomEdges = bottomEds;
            #endregion

            #region--refinding top edges and side edges

            // On this path edges were kept as positions, so they are found by searching pcs.
            if (surfacePara.Segments == 1)
            {
                foreach (var oed in pulledEdge)
                {
                    // FindLastIndex takes the highest index at each position, so top edges are
                    // matched to the latest vertices at those points.
                    int vs = pcs.FindLastIndex(pv => pv == oed.Start), ve = pcs.FindLastIndex(pv => pv == oed.End);
                    var seKey = new EdgeKey(vs, ve, out var todoFind);
                    if (todoFind)
                    {
                        if (this.Edges.EdgeDirectory.ContainsKey(seKey))
                        {
                            topEds.Add(this.Edges.EdgeDirectory[seKey]);
                        }
                    }
                }
                foreach (var oed in holedEdge)
                {
                    // The start takes the lowest index and the end the highest, so two different
                    // vertices are picked even when both ends sit at one position.
                    int vs = pcs.FindIndex(pv => pv == oed.Start), ve = pcs.FindLastIndex(pv => pv == oed.End);
                    var seKey = new EdgeKey(vs, ve, out var todoFind);
                    if (todoFind)
                    {
                        if (this.Edges.EdgeDirectory.ContainsKey(seKey))
                        {
                            int eid = this.Edges.EdgeDirectory[seKey];
                            if (!wallEds.Contains(eid))
                            {
                                wallEds.Add(eid);
                            }
                        }
                    }
                }
                // The three lists are replaced with copies, discarding anything the remap step put
                // into WallEdges or TopEdges.
                surfacePara.WallEdges = new List<int>(wallEds);
                surfacePara.TopEdges = new List<int>(topEds);
                surfacePara.BottomEdges = new List<int>(bottomEds);
            }
            else
            {
                // orgSurEDs and uppEDs were emptied above when targets kept all three lists, and
                // then these two loops add nothing.
                foreach (var fe in orgSurEDs)
                {
                    EdgeKey edgeKey = new EdgeKey(fe.Start, fe.End, out bool isCreated);
                    if (isCreated)
                    {
                        if (this.Edges.EdgeDirectory.ContainsKey(edgeKey))
                        {
                            int eid = this.Edges.EdgeDirectory[edgeKey];
                            // -1 entries in EdgeDirectory are skipped.
                            if (eid != -1)
                            {
                                if (!surfacePara.WallEdges.Contains(eid))
                                {
                                    surfacePara.WallEdges.Add(eid);
                                }
                            }
                        }
                    }
                }
                foreach (var ed in uppEDs)
                {
                    EdgeKey edgeKey = new EdgeKey(ed.Start, ed.End, out bool isCreated);
                    if (isCreated)
                    {
                        if (this.Edges.EdgeDirectory.ContainsKey(edgeKey))
                        {
                            int eid = this.Edges.EdgeDirectory[edgeKey];
                            if (eid != -1)
                            {
                                if (!surfacePara.TopEdges.Contains(eid))
                                {
                                    surfacePara.TopEdges.Add(eid);
                                }
                            }
                        }
                    }
                }
                // The remapped ring edges feed SegmentsEdges. It was reset at the start, so only
                // this call's ring edges appear there, each once.
                foreach (var se in orgInEDs)
                {
                    EdgeKey edgeKey = new EdgeKey(se.Start, se.End, out bool isCreated);
                    if (isCreated)
                    {
                        if (this.Edges.EdgeDirectory.ContainsKey(edgeKey))
                        {
                            int eid = this.Edges.EdgeDirectory[edgeKey];
                            if (eid != -1)
                            {
                                if (!surfacePara.SegmentsEdges.Contains(eid))
                                {
                                    surfacePara.SegmentsEdges.Add(eid);
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            // Regions are recomputed from the new selection so Groups and Normals describe the
            // faces made by CopyRegionFaces rather than the removed originals.
            FindFaceRegions(out loops, out planarGroups, selectedFaces);

            // Groups holds the new regions built from the copied faces, and the list is a copy of
            // loops.
            surfacePara.Groups = new List<List<int>>(loops);
            surfacePara.Normals = new List<Vector3d>();

            // One normal is computed per group, in the same order as Groups.
            foreach (var group in loops)
            {
                surfacePara.Normals.Add(ComputeNormal(group, SelectionMode2.Face2));
            }
        }
        #endregion
    }
}
