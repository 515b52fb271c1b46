/*
 * Builds and explores AlsatiaSurface meshes. Two traversals gather the edge or face ids reachable
 * from seed ids, and several static builders turn point loops or curves into new meshes. The swept
 * and bulged builders reduce their curves to ordered point rings and pass the ring list to
 * BuildFacesFromRings for the side faces. They can then add cap faces from the first and last
 * rings and mark the cap edges as creases. The bulged builder cuts both curves into matching
 * pieces, meshes each piece and appends the later pieces onto the first. Tolerance checks read the
 * active Rhino document's absolute tolerance.
 */
namespace Alsatia.Kernel.Geometry.BaseGeometry
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Rhino;
    using Rhino.Display;
    using Rhino.Geometry;
    using System.Drawing;
    using Rhino.DocObjects;
    using SurfaceTools;


    public partial class AlsatiaSurface : IDisposable
    {
        #region Methods
        /// <summary>
        /// Starting from the given ids, collects every id reachable through adjacent edges, skipping crease edges and ids already collected
        /// </summary>
        /// <param name="seedEdges">Starting ids, ids that don't exist are removed from this list</param>
        /// <param name="edges">All collected ids</param>
        /// <returns>false when none of the starting ids exist</returns>
        internal bool CollectConnectedEdges(List<int> seedEdges, out List<int> edges)
        {
            if (seedEdges == null)
            {
                throw new ArgumentNullException(StringResources.GetString(22718));
            }
            edges = new List<int>();
            // remove first edge IDs that don't exist
            var removedCount = seedEdges.RemoveAll(id => id < 0 || id > Edges.Count - 1);
            if (seedEdges.Count == 0)
            { return false; }
            // This is a breadth-first walk: pendingEdges works as a FIFO queue, and visitedEdges
            // is both the result and the record of ids already expanded.
            var visitedEdges = new List<int>();
            var pendingEdges = new List<int>();
            pendingEdges.AddRange(seedEdges);
            while (pendingEdges.Count > 0)
            {
                var faceId = pendingEdges.First();
                pendingEdges.RemoveAt(0);
                visitedEdges.Add(faceId);
                var adjacentEdges = Edges.GetAdjacentEdges(faceId);
                // A crease edge is never entered from a neighbour, so creases bound the region. A
                // seed that is itself a crease is still visited and expanded, because seeds bypass
                // this filter.
                removedCount = adjacentEdges.RemoveAll(id => Edges.CreaseEdges.Contains(id) || visitedEdges.Contains(id));
                foreach (var vert in adjacentEdges)
                {
                    // The pending check keeps an id from being queued twice while it waits, and
                    // the visited filter keeps it from being queued again after expansion, so each
                    // reached non-seed id appears once in the result.
                    if (!pendingEdges.Contains(vert)) { pendingEdges.Add(vert); }
                }
            }
            edges = visitedEdges;
            return true;
        }

        /// <summary>
        /// Starting from the given face ids, collects every existing face id reachable through adjacent edges
        /// </summary>
        /// <param name="vertexIds">Starting ids, ids that don't exist are removed from this list</param>
        /// <param name="faceIds">All collected ids</param>
        /// <returns>false when none of the starting ids exist</returns>
        internal bool CollectConnectedFaces(List<int> vertexIds, out List<int> faceIds)
        {
            faceIds = new List<int>();
            var usedVertexIds = new List<int>();
            // Valid ids come from Faces.GetFaceIds rather than a 0..Count range, and the seed list
            // passed in is pruned in place.
            var existingIds = Faces.GetFaceIds();
            // remove first face IDs that don't exist
            var removedCount = vertexIds.RemoveAll(id => !existingIds.Contains(id));
            if (vertexIds.Count == 0)
            { return false; }
            var unsufedVertexIds = new List<int>();
            unsufedVertexIds.AddRange(vertexIds);
            while (unsufedVertexIds.Count > 0)
            {
                var vertexId = unsufedVertexIds.First();
                unsufedVertexIds.RemoveAt(0);
                usedVertexIds.Add(vertexId);
                // Neighbours come from Edges.GetAdjacentEdges on the current id and are kept only
                // if they are existing face ids not yet visited; unlike CollectConnectedEdges
                // there is no crease filter, so creases do not stop this walk.
                var edgesIDs = Edges.GetAdjacentEdges(vertexId);
                edgesIDs.RemoveAll(id => usedVertexIds.Contains(id) || !existingIds.Contains(id));
                foreach (var edge in edgesIDs)
                {
                    if (!unsufedVertexIds.Contains(edge)) { unsufedVertexIds.Add(edge); }
                }
            }
            faceIds = usedVertexIds;
            return true;
        }

        /// <summary>
        /// ReBuilds a list of points as a closed planar mesh
        /// </summary>
        /// <param name="flatPoints">List of points companing the closed boundary these points should be already flattened in the XY plane</param>
        public static void CreateFromPointLoop(List<Point3d> flatPoints, out AlsatiaSurface alsatiaMesh)
        {
            if (flatPoints == null)
            {
                throw new ArgumentNullException(StringResources.GetString(23219));
            }
            // add first point twice to create a closed suface from an opened curve
            var sPt = flatPoints[0];
            // The closing point is appended to the caller's list, not to a copy, and only when the
            // ends lie farther apart than the document tolerance, so an already closed loop does
            // not get a second copy of its start.
            if (sPt.DistanceTo(flatPoints[flatPoints.Count - 1]) > RhinoDoc.ActiveDoc.ModelAbsoluteTolerance)
                flatPoints.Add(flatPoints[0]);
            alsatiaMesh = new AlsatiaSurface();
            // Every point, including any appended closing point, goes to AddPointsWithTolerance
            // with zero tolerance, and the returned vertex ids, in loop order, become one face.
            List<int> vertexIDs = alsatiaMesh.Vertices.AddPointsWithTolerance(flatPoints, 0d);
            int faceIdx = alsatiaMesh.Faces.AddFace(vertexIDs);
        }

        /// <summary>
        /// Extrudes the control polygon of c1 along plane.ZAxis in equal steps, one ring per step,
        /// meshes the rings and optionally caps both ends; every path that completes returns true.
        /// </summary>
        private static bool BuildSweptSurface(Plane plane, Curve c1, double distance, int divisions, bool bothSides, bool cap, bool creaseStart, bool creaseEnd, out AlsatiaSurface alsatiaMesh)
        {
            var c2 = new Polyline();
            // This is the step between rings; for example, distance 10 and divisions 2 give 5.
            var interDist = distance / divisions;
            var tmpPolyPtList = new List<Point3d>();
            // check if crv is valid
            if (c1 != null)
            {
                // The ring comes from the NURBS control point locations, not from points on the
                // curve, with exact repeats dropped so each location appears once in first-seen
                // order.
                var pNumb = c1.ToNurbsCurve().Points.Count;
                var ptLst = c1.ToNurbsCurve().Points;
                for(var i=0;i<pNumb;i+=1)
                {
                    var pt = ptLst[i].Location;
                    if(!tmpPolyPtList.Contains(pt))
                    {
                        tmpPolyPtList.Add(pt);
                    }
                }

                // A closed curve gets its first point repeated at the end so the ring wraps
                // around; the cap step below removes this repeat again.
                if (c1.IsClosed) { tmpPolyPtList.Add(tmpPolyPtList[0]); }

                c2 = new Polyline(tmpPolyPtList);
            }
            List<List<Point3d>> pts = new List<List<Point3d>>();
            // With bothSides the rings below the plane come first, from -distance up to
            // -interDist, so pts stays ordered along the axis; distance 10 and divisions 2 give
            // offsets -10 and -5 here, then 0, 5 and 10 below, five rings in all, or three without
            // bothSides.
            if (bothSides)
            {
                for (int n = 0; n < divisions; n++)
                {
                    var tmpPts = new List<Point3d>();
                    foreach (Point3d pt in c2)
                    {
                        var transPt = new Point3d(pt);
                        transPt.Transform(Transform.Translation(-plane.ZAxis * (divisions - n) * interDist));
                        tmpPts.Add(transPt);
                     
                    }
                    pts.Add(tmpPts);
                }
            }
            // The n <= divisions bound gives divisions + 1 rings, including the untranslated one
            // at offset 0.
            for (int n = 0; n <= divisions; n++)
            {
                List<Point3d> tmpPts = new List<Point3d>();
                foreach (Point3d pt in c2)
                {
                    Point3d transPt = new Point3d(pt);
                    transPt.Transform(Transform.Translation(plane.ZAxis * (n * interDist)));
                    tmpPts.Add(transPt);
                }
                pts.Add(tmpPts);
            }
            // Side faces are built before the cap step trims closing points from the end rings;
            // those rings are the same list objects held in pts.
            BuildFacesFromRings(pts, out alsatiaMesh);
            if (cap)
            {
                // firstLayer is the top ring at +distance, and lastLayer is the bottom ring, which
                // sits at -distance with bothSides or is the base curve otherwise.
                List<Point3d> firstLayer = pts[pts.Count - 1];
                List<Point3d> lastLayer = pts[0];
                if (c1.IsClosed)
                {
                    firstLayer.RemoveAt(firstLayer.Count - 1);
                    lastLayer.RemoveAt(lastLayer.Count - 1);
                }
                Polyline PlineFirstLayer = new Polyline(firstLayer);
                Polyline PlineLastLayer = new Polyline(lastLayer);
                var tmpVertexIndices = new List<int>();
                foreach (var vrt in PlineLastLayer)
                {
                    tmpVertexIndices.Add(alsatiaMesh.Vertices.AddPoint(vrt, true, 0));
                }

                // The bottom cap is added first and creaseEnd marks its edges, while creaseStart
                // governs the top cap added next.
                var lastAddedFaceIndex = alsatiaMesh.Faces.AddFace(tmpVertexIndices);
                if (creaseEnd)
                {
                    var lastFaceEdgesIndices = alsatiaMesh.Faces[lastAddedFaceIndex].GetEdgeList();
                    alsatiaMesh.Edges.CreaseEdges.AddRange(lastFaceEdgesIndices);
                }
                // Reversing the top ring winds it opposite to the bottom cap, so seen along the
                // sweep axis the two caps turn in opposite directions.
                PlineFirstLayer.Reverse(); // we need to reverse the point order
                tmpVertexIndices = new List<int>();
                foreach (var vrt in PlineFirstLayer)
                {
                    tmpVertexIndices.Add(alsatiaMesh.Vertices.AddPoint(vrt, true, 0));
                }

                lastAddedFaceIndex = alsatiaMesh.Faces.AddFace(tmpVertexIndices);
                if (creaseStart)
                {
                    var lastFaceEdgesIndices = alsatiaMesh.Faces[lastAddedFaceIndex].GetEdgeList();
                    alsatiaMesh.Edges.CreaseEdges.AddRange(lastFaceEdgesIndices);
                }
            }
            return true;
        }

        public static void CreateFromSettings(CurveSweep rA, out AlsatiaSurface alsatiaMesh)
        {
            bool check = BuildSweptSurface(rA.Plane, rA.SourceCurve, rA.Distance, rA.Divisions, rA.BothSides, rA.Cap, rA.CreaseStart, rA.CreaseEnd, out alsatiaMesh);
            // BuildSweptSurface returns true on every path, so the flip runs whenever rA.Flip is
            // set.
            if (check) { if (rA.Flip) { alsatiaMesh.FlipAllFacesNormal(); } }
        }

        /// <summary>
        /// Fills pts1 and pts2 with the control polygons of copies of c1 and c2, rebuilt as degree
        /// 3 curves with div + 1 control points, for example 5 points each for div 4; a null input
        /// on either side leaves both lists empty.
        /// </summary>
        private static void GetRebuiltControlPolygons(Curve c1, Curve c2, int div, out List<Point3d> pts1, out List<Point3d> pts2)
        {
            pts1 = new List<Point3d>();
            pts2 = new List<Point3d>();
            if (c1 == null) { return; }
            if (c2 == null) { return; }
            // The curves are duplicated so that the caller's curves keep their own control points.
            var cvDupl1 = c1.DuplicateCurve();
            var cvDupl2 = c2.DuplicateCurve();
            var crv1 = cvDupl1.Rebuild(div + 1, 3, true);
            var crv2 = cvDupl2.Rebuild(div + 1, 3, true);
            pts1.AddRange(crv1.Points.ControlPolygon());
            pts2.AddRange(crv2.Points.ControlPolygon());
        }

        public static bool CreateBulgedSurfaces(ClayExtrudeSettings sA, out AlsatiaSurface alsatiaMesh, out List<Point3d> srfPointsList)
        {
            // Both outputs are set before the null checks, so a false return still hands back an
            // empty surface and an empty list.
            srfPointsList = new List<Point3d>();
            alsatiaMesh = new AlsatiaSurface();
            if (sA.Curve1 == null) { return false; }
            if (sA.Curve2 == null) { return false; }
            var meshList = new List<AlsatiaSurface>();


            #region  Cache crv Inputs and split curves By Height Threshold Values
            Curve crv1 = sA.Curve1.DuplicateCurve();
            Curve crv2 = sA.Curve2.DuplicateCurve();
            if (sA.FlipCurve1) { crv1.Reverse(); }
            if (sA.FlipCurve2) { crv2.Reverse(); }
            // Sampling uses the original curves, not the possibly reversed copies, so the flip
            // options do not change which points are paired; 100 segments with ends included give
            // 101 parameters on an open curve.
            double[] crv1params = sA.Curve1.DivideByCount(100, true);
            double[] crv2params = sA.Curve2.DivideByCount(100, true);
            List<Point3d> crv1Pts = crv1params.Select(val => sA.Curve1.PointAt(val)).ToList();
            List<Point3d> crv2Pts = crv2params.Select(val => sA.Curve2.PointAt(val)).ToList();
            #endregion

            #region get maximun dist between points so Arcs of curves can get bigger 
            // maxDist is the largest distance between same-index samples, and it scales the bulge
            // height when VariableHeight is on.
            double maxDist = double.MinValue;
            for(int n = 0;n<crv1Pts.Count;n++)
            {
                double dist = crv1Pts[n].DistanceTo(crv2Pts[n]);
                if(dist>maxDist)
                {
                    maxDist = dist;
                }
            }
            #endregion

            var allSrfLists = new List<List<Point3d>>();
            var pt1tParams = new List<double>();
            var pt2tParams = new List<double>();

            #region Make Slashed Paths and create the surface

            // Each slash gives one split parameter per curve, Start for the first curve and End
            // for the second, and these are applied to the possibly reversed copies.
            foreach (var item in sA.SlashInfo)
            {
                pt1tParams.Add(item.Start);
                pt2tParams.Add(item.End);
            }

            Curve[] crv1Split = crv1.Split(pt1tParams);
            Curve[] crv2Split = crv2.Split(pt2tParams);

            // split failed control mode to single arc
            if (crv1Split.Length != crv2Split.Length)
            {
                // Pieces are paired one to one, so when the counts differ both curves fall back to
                // a single whole piece.
                crv1Split = new Curve[] { crv1 };
                crv2Split = new Curve[] { crv2 };
            }

            for (int i = 0;i<crv1Split.Length;i++)
            {

                Curve crv1S = crv1Split[i];
                Curve crv2S = crv2Split[i];
                // When MultipleDivisions is not empty it is read by piece index, so it needs an
                // entry for each piece.
                int Divisions = (sA.MultipleDivisions.Count == 0) ? sA.Divisions : sA.MultipleDivisions[i];

                GetRebuiltControlPolygons(crv1S, crv2S, Divisions, out List<Point3d> pts1, out List<Point3d> pts2);

                var srfList = new List<List<Point3d>>();
                // alsatiaMesh is replaced for each piece, while meshList keeps the earlier pieces.
                alsatiaMesh = new AlsatiaSurface();
                srfPointsList = new List<Point3d>();

                #region SlashSurface

                // Rings pair the two polygons point by point, so any count mismatch aborts the
                // whole build with false.
                if (pts1.Count != pts2.Count) { return false; }
                int listNumber = pts1.Count;
                for (var c = 0; c < listNumber; c++)
                {
                    // Points closer than the document tolerance make a ring of that single point
                    // instead of an arc.
                    if ((pts1[c] - pts2[c]).Length < RhinoDoc.ActiveDoc.ModelAbsoluteTolerance)
                    {
                        srfList.Add(new List<Point3d> { pts2[c] });
                        continue;
                    }
                    // Make Line
                    Line crvLine = new Line(pts1[c], pts2[c]);
                    Point3d crvPt = crvLine.PointAt(0.5f);
                    double multiHeight = sA.Height;
                    if (sA.VariableHeight)
                    {
                        // Height scales with the gap between the paired points: with Height 4, a
                        // gap of 5 and maxDist 10, the bulge is 2.
                        double multiplier = crvLine.Length / maxDist;
                        multiHeight = sA.Height * multiplier;
                    }

                    Plane pl = sA.Plane;

                    // The midpoint is lifted along the settings plane normal, and the arc through
                    // both ends and this lifted point forms the profile.
                    crvPt.Transform(Transform.Translation(pl.Normal * multiHeight));

                    Arc srfArc = new Arc(pts1[c], crvPt, pts2[c]);
                    ArcCurve crvArc = new ArcCurve(srfArc);
                    Point3d crvPtNeg = crvLine.PointAt(0.5f);
                    crvPtNeg.Transform(Transform.Translation(-sA.Plane.Normal * multiHeight));
                    Arc srfArcNeg = new Arc(pts1[c], crvPtNeg, pts2[c]);
                    ArcCurve crvArcNeg = new ArcCurve(srfArcNeg);
                    // The opposite arc is reversed so it runs from pts2 back to pts1, carrying on
                    // where the first arc ends.
                    crvArcNeg.Reverse();
                    // Sides segments with ends included give Sides + 1 points running from pts1 to
                    // pts2.
                    double[] divsts = crvArc.DivideByCount(sA.Sides, true);
                    if (divsts == null)
                    {
                        return false;
                    }

                    var ptsdivi = divsts.Select(crvArc.PointAt).ToList();
                    if (sA.Symmetry)
                    {
                        var divpsNeg = crvArcNeg.DivideByCount(sA.Sides, true);
                        if (divpsNeg == null)
                        {
                            return false;
                        }

                        // Starting at index 1 skips the point equal to pts2, which is already the
                        // last point of the first arc, so with Sides 4 the ring holds 5 + 4 = 9
                        // points and ends back at pts1.
                        for (var n = 1; n < divpsNeg.Length; n++)
                        {
                            ptsdivi.Add(crvArcNeg.PointAt(divpsNeg[n]));
                        }
                    }
                    // Flip reverses each ring, which winds it the other way.
                    if (sA.Flip)
                    {
                        ptsdivi.Reverse();
                    }

                    srfList.Add(ptsdivi);
                }
                BuildFacesFromRings(srfList, out alsatiaMesh);
                #endregion


                allSrfLists.AddRange(srfList);
                meshList.Add(alsatiaMesh);
               
            }
            #region Merge Slash surfaces
            // The first piece's mesh becomes the result, and later pieces are appended onto it,
            // passing the fixed 0.01 value to appendSurface.
            if (meshList.Count == 0) { return false; }
            alsatiaMesh = meshList[0];
            for (var x = 1; x < meshList.Count; x++)
            {
                alsatiaMesh.appendSurface(meshList[x], 0.01);
            }
            #endregion
            #region Cap Slash
            if (sA.CapStart || sA.CapEnd)
            {
                // allSrfLists holds the rings of every piece in order, so the caps use the very
                // first and very last rings; these are the same list objects the meshes were built
                // from.
                var firstSrfCrv = allSrfLists[allSrfLists.Count - 1];
                var lastSrfCrv = allSrfLists[0];
                // special Case on Symmetric Mode it needs to removePoint to avoid Point duplication
                if (sA.Symmetry) { firstSrfCrv.RemoveAt(firstSrfCrv.Count - 1); }
                if (sA.Symmetry) { lastSrfCrv.RemoveAt(lastSrfCrv.Count - 1); }
                Polyline capCrv1 = new Polyline(firstSrfCrv);
                Polyline capCrv2 = new Polyline(lastSrfCrv);
                // The end cap uses the first ring and CreaseEnd, while the start cap uses the last
                // ring, reversed, and CreaseStart.
                if (sA.CapEnd)
                {
                    // alsatiaMesh is an out parameter, which a C# lambda cannot use, so it is
                    // copied to a local before the Select.
                    var surface = alsatiaMesh;
                    var vertexIndices = capCrv2.Select(item => surface.Vertices.AddPoint(item, true, 0)).ToList();
                    var lastAddedFaceIndex = alsatiaMesh.Faces.AddFace(vertexIndices);
                    if (sA.CreaseEnd)
                    {
                        var lastFaceEdgesIndices = alsatiaMesh.Faces[lastAddedFaceIndex].GetEdgeList();
                        alsatiaMesh.Edges.CreaseEdges.AddRange(lastFaceEdgesIndices);
                    }
                }
                if (sA.CapStart)
                {
                    capCrv1.Reverse();
                    var surface = alsatiaMesh;
                    var vertexIndices = capCrv1.Select(item => surface.Vertices.AddPoint(item, true, 0)).ToList();
                    var lastAddedFaceIndex = alsatiaMesh.Faces.AddFace(vertexIndices);
                    if (sA.CreaseStart)
                    {
                        var lastFaceEdgesIndices = alsatiaMesh.Faces[lastAddedFaceIndex].GetEdgeList();
                        alsatiaMesh.Edges.CreaseEdges.AddRange(lastFaceEdgesIndices);
                    }
                }
            }
            #endregion
            #endregion
            return true;
        }

        #endregion
    }
}
