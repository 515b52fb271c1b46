/*
 * Builds mesh vertices and faces for AlsatiaSurface from ordered rings of points, from a grid over
 * a parametric surface, and from a container profile swept around a circle. It also groups
 * existing faces into edge-connected regions. The revolve path divides a curve, rotates copies of
 * the points into rings and passes them to BuildFacesFromRings. That method joins each pair of
 * neighbouring rings with quads, or with triangle fans where a ring is a single point. The grid
 * path samples a NURBS surface at evenly spaced normalized parameters and adds one quad per cell.
 * JoinFaces uses the region search to merge two faces into one, then removes the originals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Geometry;
using SurfaceTools;

namespace Alsatia.Kernel.Geometry.BaseGeometry
{
    public partial class AlsatiaSurface : IDisposable
    {
        #region Static Methods

        /// <summary>
        /// Joins ring j to ring j+1 for every consecutive pair, so n rings give n-1 strips of
        /// faces. A ring of one point acts as an apex: as ring j it is fanned to ring j+1, and as
        /// the final ring it closes the last strip. Any other ring is joined with quads to the next
        /// one.
        /// </summary>
        private static void BuildFacesFromRings(List<List<Point3d>> points3D, out AlsatiaSurface meshes)
        {
            // The output is always a new instance, so a null input or fewer than two rings yields
            // an empty surface instead of null.
            meshes = new AlsatiaSurface();
            if (points3D == null) return;
            if (points3D.Count < 2) return;
            var mNum = points3D.Count;
            if (mNum < 2) return;
            for (var j = 0; j != mNum - 1; ++j)
            {
                var divideNum = points3D[j].Count;
                if (divideNum == 1)
                {
                    var divideNum_next = points3D[j + 1].Count;
                    // Fan case: ring j+1 with 5 points gives 4 triangles, each made of the apex
                    // and two consecutive points of ring j+1.
                    for (var i = 0; i != divideNum_next - 1; ++i)
                    {
                        var pt = points3D[j][0];
                        var ptNext = points3D[j + 1][i];
                        var ptNextNext = points3D[j + 1][i + 1];

                        var pts = new List<int>();
                        // pt
                        var ptIndex = meshes.Vertices.AddPoint(pt, true, 0);
                        pts.Add(ptIndex);
                        // ptNext
                        var ptNextIndex = meshes.Vertices.AddPoint(ptNext, true, 0);
                        // If AddPoint returns an index already in the list, that corner is
                        // dropped, so a collapsed corner does not repeat a vertex in the face.
                        if (!pts.Contains(ptNextIndex)) pts.Add(ptNextIndex);
                        //ptNextNext
                        var ptNextNextIndex = meshes.Vertices.AddPoint(ptNextNext, true, 0);
                        if (!pts.Contains(ptNextNextIndex)) pts.Add(ptNextNextIndex);
                        var faIndex = meshes.Faces.AddFace(pts);
                    }
                }
                else if (j == mNum - 2 && points3D[j + 1].Count == 1)
                {
                    // The closing fan runs only when j is the last pair and the last ring is a
                    // single point. Triangles are (ring point i, apex, ring point i+1).
                    for (var i = 0; i != divideNum - 1; ++i)
                    {
                        var pt = points3D[j][i];
                        var ptNext = points3D[j + 1][0];
                        var ptNextNext = points3D[j][i + 1];

                        var pts = new List<int>();
                        // pt
                        var ptIndex = meshes.Vertices.AddPoint(pt, true, 0);
                        pts.Add(ptIndex);
                        // ptNext
                        var ptNextIndex = meshes.Vertices.AddPoint(ptNext, true, 0);
                        if (!pts.Contains(ptNextIndex)) pts.Add(ptNextIndex);
                        //ptNextNext
                        var ptNextNextIndex = meshes.Vertices.AddPoint(ptNextNext, true, 0);
                        if (!pts.Contains(ptNextNextIndex)) pts.Add(ptNextNextIndex);
                        var faIndex = meshes.Faces.AddFace(pts);
                    }
                }
                else
                {
                    // Quad case: this indexes ring j+1 up to divideNum-1, so ring j+1 must have at
                    // least as many points as ring j. Corners go around the cell as (j,i),
                    // (j+1,i), (j+1,i+1), (j,i+1).
                    for (var i = 0; i != divideNum - 1; ++i)
                    {
                        var pt = points3D[j][i];
                        var pt_next = points3D[j + 1][i];
                        var pt_next_next = points3D[j + 1][i + 1];
                        var pt_next_next_next = points3D[j][i + 1];

                        var pts = new List<int>();
                        // pt
                        var ptIndex = meshes.Vertices.AddPoint(pt, true, 0);
                        pts.Add(ptIndex);
                        // pt_next
                        var ptNextIndex = meshes.Vertices.AddPoint(pt_next, true, 0);
                        if (!pts.Contains(ptNextIndex)) pts.Add(ptNextIndex);
                        //pt_next_next
                        var ptNextNextIndex = meshes.Vertices.AddPoint(pt_next_next, true, 0);
                        if (!pts.Contains(ptNextNextIndex)) pts.Add(ptNextNextIndex);
                        // pt_next_next_next
                        var ptNextNextNextIndex = meshes.Vertices.AddPoint(pt_next_next_next, true, 0);
                        if (!pts.Contains(ptNextNextNextIndex)) pts.Add(ptNextNextNextIndex);

                        var faIndex = meshes.Faces.AddFace(pts);
                    }
                }
            }
        }

        /// <summary>
        /// 生成曲面（揪出型）
        /// </summary>
        public static void CreateRevolvedSurface(RadialFillSettings parameter, out AlsatiaSurface surface)
        {
            // Assigned before the checks, so a missing curve or a division count below 1 returns
            // an empty surface.
            surface = new AlsatiaSurface();

            if (parameter.Curve == null) return;
            if (parameter.DivX < 1) return;
            if (parameter.DivY < 1) return;
            // The profile is duplicated before any change, so the caller's curve is never
            // reversed. Reverse works in place and only its bool result is discarded.
            var curve = parameter.Curve.DuplicateCurve();
            if (parameter.Flip)
            {
                var flip = curve.Reverse();
            }
            Point3d[] points;
            // For an open curve, DivideByCount with end points gives DivX+1 points. For a closed
            // curve it gives DivX points, so the first point is appended below to close the ring.
            var parLists = curve.DivideByCount(parameter.DivX, true, out points);
            var curveInital = new Polyline(points);
            if (parameter.Curve.IsClosed) curveInital.Add(curveInital[0]);
            var cls = new List<List<Point3d>>();
            // AngleToFill is treated as degrees, since each step goes through ToRadians. For
            // example, 360 with DivY 4 gives 90° steps.
            var deg = parameter.AngleToFill / parameter.DivY;
            // The loop is inclusive, so DivY+1 rings are made, at 0 and at the full angle. With
            // DivX 3 on an open curve and DivY 4, that is 5 rings of 4 points, giving 4 strips of
            // 3 quads each.
            for (var i = 0; i <= parameter.DivY; ++i)
            {
                // Every ring is rotated about the plane's normal through the plane's origin.
                var tran = Transform.Rotation(RhinoMath.ToRadians(i * deg),
                    parameter.Plane.Normal, parameter.Plane.Origin);
                var clone = new Polyline(curveInital);
                clone.Transform(tran);
                cls.Add(clone.ToList());
            }
            // All rings have the same point count, so BuildFacesFromRings only takes its quad
            // branch here.
            BuildFacesFromRings(cls, out surface);
        }

        /// <summary>
        /// 生成曲面（NurbSurface型）
        /// </summary>
        public static void CreateFromSurfaceGrid(Surface surface, int uDiv,
            int vDiv, out AlsatiaSurface meshes)
        {
            meshes = new AlsatiaSurface();
            // A null surface returns an empty mesh. A division of zero or less makes its loop run
            // zero times, so no faces are added.
            if (surface == null) return;

            var nurbsSurface = surface.ToNurbsSurface();

            var uNum = uDiv;
            var vNum = vDiv;

            var uInterval = nurbsSurface.Domain(0);
            var vInterval = nurbsSurface.Domain(1);

            // Grid positions are normalized fractions of each domain, mapped through
            // Interval.ParameterAt. For example, uDiv 2 samples u at 0, 0.5 and 1 of the domain.
            var uStep = 1.0 / uNum;
            var vStep = 1.0 / vNum;

            for (var i = 0; i < uNum; ++i)
            {
                for (var j = 0; j < vNum; ++j)
                {
                    // Each cell adds its four corners separately. Whether neighbouring cells share
                    // vertices depends on what AddPoint returns for a point already present.
                    var ptIndex = meshes.Vertices.AddPoint
                        (nurbsSurface.PointAt(uInterval.ParameterAt(i * uStep), vInterval.ParameterAt(j * vStep)), true, 0);

                    var ptXIndex = meshes.Vertices.AddPoint
                        (nurbsSurface.PointAt(uInterval.ParameterAt(i * uStep), vInterval.ParameterAt((j + 1) * vStep)), true, 0);

                    var ptXyIndex = meshes.Vertices.AddPoint
                        (nurbsSurface.PointAt(uInterval.ParameterAt((i + 1) * uStep), vInterval.ParameterAt((j + 1) * vStep)), true, 0);

                    var ptYIndex = meshes.Vertices.AddPoint
                        (nurbsSurface.PointAt(uInterval.ParameterAt((i + 1) * uStep), vInterval.ParameterAt((j) * vStep)), true, 0);


                    var faces = meshes.Faces;

                    // The corner order (i,j), (i,j+1), (i+1,j+1), (i+1,j) walks around the cell,
                    // so uDiv 2 and vDiv 3 give 6 quads.
                    var ptsList = new List<int> { ptIndex, ptXIndex, ptXyIndex, ptYIndex };
                    var fIndex = faces.AddFace(ptsList);
                }
            }
        }

        /// <summary>
        /// Builds three rectangular profiles and places them on three points of a circle of radius
        /// ScaleFactor/2. It sweeps matching sides of the profiles along that circle, then lofts a
        /// panel from the swept edges. It returns the panel surface, the three placement planes,
        /// and the three placed rectangles as curves.
        /// </summary>
        public static void CreateContainer(ModelingParameters chamber,
            out AlsatiaSurface surface, out Plane[] plane, out Curve[] curve)
        {
            if (chamber == null)
            {
                throw new ArgumentNullException(nameof(chamber));
            }
            

            var planes = new List<Plane>();
            var curves = new List<Curve>();

            // The circle lies in the world ZX plane and is centred at the origin. The rotation
            // turns it about the world Y axis, which keeps it in that plane.
            var circle = new Circle(Plane.WorldZX, chamber.ScaleFactor / 2);
            var bl =circle.Rotate(RhinoMath.ToRadians(180), Vector3d.YAxis);
            
            // Each rectangle is centred on its local x axis (width) and runs from 0 to its height
            // along y: WallThickness by BottomOffset, TopOffset by SideOffset, RimWidth by
            // FootWidth.
            var rectangleXy = new Rectangle3d(Plane.WorldXY, new Interval(-chamber.WallThickness / 2, chamber.WallThickness / 2),
                                                            new Interval(0, chamber.BottomOffset));
            var rectangleZx = new Rectangle3d(Plane.WorldXY, new Interval(-chamber.TopOffset / 2, chamber.TopOffset / 2),
                                                            new Interval(0, chamber.SideOffset));
            var rectangleYz = new Rectangle3d(Plane.WorldXY, new Interval(-chamber.RimWidth / 2, chamber.RimWidth / 2),
                                                new Interval(0, chamber.FootWidth));

            // The three placement origins (0,0,R), (R,0,0) and (0,0,-R), where R is ScaleFactor/2,
            // all lie on the circle.
            var planeYz = Plane.WorldYZ;
            planeYz.Origin = new Point3d(0, 0, chamber.ScaleFactor / 2);

            // The first rectangle is mirrored across the plane through the origin with normal X
            // before it is placed.
            var t = rectangleXy.Transform(Transform.Mirror(Plane.WorldXY.Origin, Vector3d.XAxis));
            var planeZx = Plane.WorldXY;
            var rf = planeZx.Rotate(-RhinoMath.ToRadians(90), planeZx.Normal);
            planeZx.Origin = new Point3d(chamber.ScaleFactor / 2, 0, 0);

            var planeYzFlip = Plane.WorldYZ;
            planeYzFlip.Origin = new Point3d(0, 0, -chamber.ScaleFactor / 2);
            var rf2 = planeYzFlip.Rotate(RhinoMath.ToRadians(180), planeYzFlip.Normal);

            // PlaneToPlane moves each rectangle from WorldXY onto its plane. The rectangles, and
            // therefore the output curves, are in placed positions.
            var r = rectangleXy.Transform(Transform.PlaneToPlane(Plane.WorldXY, planeYz));
            var r2 = rectangleZx.Transform(Transform.PlaneToPlane(Plane.WorldXY, planeZx));
            rectangleYz.Transform(Transform.PlaneToPlane(Plane.WorldXY, planeYzFlip));

            
            // The plane order matches the curve order below: top, +X side, bottom.
            planes.Add(planeYz);
            planes.Add(planeZx);
            planes.Add(planeYzFlip);

            var sweepOneRail = new SweepOneRail
            {
                ClosedSweep = false
            };

            var polylineRectangleXy = rectangleXy.ToPolyline();
            var polylineRectangleZx = rectangleZx.ToPolyline();
            var polylineRectangleYz = rectangleYz.ToPolyline();

            curves.Add((new PolylineCurve(polylineRectangleXy)));
            curves.Add(new PolylineCurve(polylineRectangleZx));
            curves.Add(new PolylineCurve(polylineRectangleYz));

            // This mirror happens after the second rectangle's PolylineCurve was built from this
            // polyline.
            polylineRectangleZx.Transform(Transform.Mirror(Plane.WorldXY.Origin, Vector3d.XAxis));

            var railListSource = new List<Curve>();
            var crvX = circle.ToNurbsCurve();
            // Rebuilt to 15 control points at degree 3, keeping end tangents, to serve as the
            // sweep path.
            crvX = crvX.Rebuild(15, 3, true);

            var crvSweepedLists = new List<Curve>();
            // Segment i of each rectangle is the same side in all three profiles. Sweeping those
            // three sides along the circle makes one strip per side.
            for (var i = 0; i < 4; ++i)
            {
                railListSource.Clear();
                var polLne = polylineRectangleYz.SegmentAt(i);
                var crv = polLne.ToNurbsCurve();

                var polLne2 = polylineRectangleZx.SegmentAt(i);
                var crv2 = polLne2.ToNurbsCurve();

                var polLne3 = polylineRectangleXy.SegmentAt(i);
                var crv3 = polLne3.ToNurbsCurve();

                railListSource.Add(crv);
                railListSource.Add(crv2);
                railListSource.Add(crv3);

                var b = sweepOneRail.PerformSweep(crvX, railListSource);
                // Only sweeps that produce exactly one Brep are used, and only from sides 0 and 2.
                // So at most four curves reach the loft.
                if (b.Length != 1) continue;
                if (!(i == 0 || i == 2)) continue;
           
                var nurbSurface = b[0].Faces[0].ToNurbsSurface();
                // The iso curves hold the second parameter fixed at its domain ends, which gives
                // the two long edges of the swept strip.
                var domain = nurbSurface.Domain(1);
                var uMin = domain.Min;
                var uMax = nurbSurface.Domain(1).Max;
                var iso = nurbSurface.IsoCurve(0, uMin);
                var iso2 = iso.DuplicateCurve();
                // Each edge is duplicated and the copy is mirrored across world YZ. Joining the
                // original with its mirror gives an edge that spans both sides of x = 0.
                var flipIso = iso2.Transform(Transform.Mirror(Plane.WorldYZ));

                var iso3 = nurbSurface.IsoCurve(0, uMax);
                var iso4 = iso3.DuplicateCurve();
                var flipIso3 = iso4.Transform(Transform.Mirror(Plane.WorldYZ));

                var cvsList= new List<Curve>
                {
                    iso,
                    iso2
                }; 
                var a = Curve.JoinCurves(cvsList);

                var cvsList2 = new List<Curve>
                {
                    iso3,
                    iso4
                };
                var a2 = Curve.JoinCurves(cvsList2);
                // The first joined curve of each pair is kept. The list order is side 0 min edge,
                // side 0 max edge, side 2 min edge, side 2 max edge.
                crvSweepedLists.Add(a[0]);
                crvSweepedLists.Add(a2[0]);
            }

            var tempGeo = new LoftedPanel(crvSweepedLists, chamber.SegmentCount, chamber.ProfileDivisions,
                chamber.WallDivisions, chamber.PathDivisions, chamber.CapDivisions);
            surface = tempGeo.Surface;
            plane = planes.ToArray();
            curve = curves.ToArray();
        }

        #endregion Static Methods

        #region Methods

        /// <summary>
        /// Merges two faces into one when they form one connected region. With check on, it first
        /// requires their computed normals to be exactly equal. The merged vertex loop comes from
        /// the region boundary, or from TryAddMergedFace around edge edgesNum. The new face is
        /// added, both originals are removed, and the last face's first edge is simplified.
        /// </summary>
        private void JoinFaces(int face1Num, int face2Num, int edgesNum, bool check = true)
        {
            if (check)
            {
                _mFaces[face1Num].CalculateNormal();
                _mFaces[face2Num].CalculateNormal();
                var normal1 = _mFaces[face1Num].Normal;
                var normal2 = _mFaces[face2Num].Normal;
                // Vector3d inequality compares components exactly, so nearly parallel normals also
                // stop the merge.
                if (normal1 != normal2) return;
            }

            List<List<int>> fas;
            List<List<int>> eds;
            FindFaceRegions(out fas, out eds, new List<int>() { face1Num, face2Num });
            // Zero regions, or two regions (faces not connected through their shared edges), leave
            // the mesh unchanged.
            if (fas.Count > 1 || fas.Count == 0) return;
            var rpt = 0;
            // Counts the boundary edge ids that also appear in the list returned by GetFaceIds. If
            // there are none, the boundary loop is ordered directly into the new face.
            var face_all = Faces.GetFaceIds();
            var edsAll = new List<int>();
            foreach (var ed in eds[0])
            {
                if (face_all.Contains(ed))
                {
                    ++rpt;
                    edsAll.Add(ed);
                }
            }
            var newFaPts = new List<int>();
            if (rpt == 0)
            {
                newFaPts = OrderLoopVertices(eds[0], true);
            }
            else
            {
                // Otherwise, each end of edgesNum is tested against those edges. The end touched
                // by exactly two of them picks which opposite vertex TryAddMergedFace starts from.
                var eddd = Edges.GetEdgeVertices(edgesNum).ToList();
                var ret = new int[2];
                foreach (var ed in edsAll)
                {
                    var verticess = Edges.GetEdgeVertices(ed).ToList();
                    if (verticess.Contains(eddd[0])) ++ret[0];
                    if (verticess.Contains(eddd[1])) ++ret[1];
                }

                if (ret[0] == 2)
                {
                    var fasss = new List<List<int>>();
                    var oPts1 = new List<int>();
                    var pta1 = TryAddMergedFace(edgesNum, eddd[1], ref fasss, ref oPts1);
                    newFaPts = new List<int>(fasss[0]);
                }
                else if (ret[1] == 2)
                {
                    var assss = new List<List<int>>();
                    var different = new List<int>();
                    var ptas = TryAddMergedFace(edgesNum, eddd[0], ref assss, ref different);
                    newFaPts = new List<int>(assss[0]);
                }
            }

            // The merged face is added before the two originals are removed.
            _mFaces.AddFace(newFaPts);

            //要求删除平面
            var faIndices = new int[2];
            faIndices[0] = face1Num;
            faIndices[1] = face2Num;

            RemoveFaces(new List<int>(faIndices));

            // After the removal, the face at the last index has its first edge simplified.
            var ff = Faces.Count - 1;
            SimplifyEdge(Faces[ff].GetEdgeList().First());
        }

        /// <summary>
        /// Splits the given face ids into groups connected through shared edges, by flood fill. For
        /// each group it returns the faces and the edges on the group's border. The caller's faIds
        /// list is consumed: each visited id is removed from it. For example, ids {3,7,9}, where
        /// only 3 and 7 share an edge, give groups [3,7] and [9].
        /// </summary>
        public void FindFaceRegions(out List<List<int>> vFaceIdList,
            out List<List<int>> vEdgeIdList, List<int> faIds)
        {
            vFaceIdList = new List<List<int>>();
            vEdgeIdList = new List<List<int>>();
            if (faIds == null) return;
            while (faIds.Count > 0)
            {
                var faNew = new List<int>();
                var edNew = new List<int>();
                var faQueue = new List<int>();
                var id = faIds.First();
                faQueue.Add(id);

                while (faQueue.Count > 0)
                {
                    id = faQueue.First();
                    var bol = faQueue.Remove(id);
                    // Removing the id from faIds here is what ends the outer loop and stops a
                    // later group from starting at a face already placed.
                    var bol2 = faIds.Remove(id);
                    // A face can be queued twice before it is processed. The second pop is
                    // skipped.
                    if (faNew.Contains(id))
                    {
                        continue;
                    }

                    faNew.Add(id);
                    var lines = _mFaces[id].GetEdgeList();
                    foreach (var eID in lines)
                    {
                        var faces1 = _mFaces.GetEdgeFaces(eID);
                        // An edge whose only face is this one is an open mesh border and belongs
                        // to the group's boundary.
                        if (faces1.Count == 1)
                        {
                            if (faces1[0] == id)
                            {
                                if (!edNew.Contains(eID))
                                {
                                    edNew.Add(eID);
                                }

                                continue;
                            }
                        }
                        var bol3 = faces1.Remove(id);
                        foreach (var num in faces1)
                        {
                            // A neighbour across the edge that is neither a remaining candidate
                            // nor already in this group makes the edge a boundary edge, recorded
                            // once.
                            if (!faIds.Contains(num))
                            {
                                if (!edNew.Contains(eID) && !faNew.Contains(num))
                                {
                                    edNew.Add(eID);
                                    continue;
                                }
                            }

                            if (!faNew.Contains(num))
                            {
                                faQueue.Add(num);
                            }
                        }
                    }
                }

                // Each group's face list and edge list are added together, so index k of both
                // outputs describes the same region.
                vFaceIdList.Add(faNew);
                vEdgeIdList.Add(edNew);
            }
        }

        /// <summary>
        /// Partitions every face of the mesh into edge-connected groups. For each group it returns
        /// the faces and the edges used by only one face. Empty mesh gives two empty lists. Each
        /// face lands in exactly one group, because it is queued only while unprocessed and not
        /// already queued.
        /// </summary>
        public void FindAllFaceRegions(out List<List<int>> vFaceIdListRes,
            out List<List<int>> vEdgeIdListRes)
        {
            vFaceIdListRes = new List<List<int>>();
            vEdgeIdListRes = new List<List<int>>();
            var vEdgeIdList = new List<int>();
            var vFaceIdList = new List<int>();
            // Face ids are taken to be 0 to Count-1.
            for (var i = 0; i < _mFaces.Count; ++i)
            {
                vFaceIdList.Add(i);
            }

            var vFaceId = new List<int>();
            if (vFaceIdList.Count == 0) return;
            var vFaceIdFirst = vFaceIdList.First();
            vFaceId.Add(vFaceIdFirst);

            var faceSingle = new List<int>();
            var edgeAll = new List<int>();
            while (vFaceId.Count > 0)
            {
                vFaceIdFirst = vFaceId.First();
                var remove = vFaceId.Remove(vFaceIdFirst);
                var remove2 = vFaceIdList.Remove(vFaceIdFirst);
                vEdgeIdList.Add(vFaceIdFirst);
                faceSingle.Add(vFaceIdFirst);
                // The edge list is copied, so the loop is not walking the face's own collection.
                var lines = new List<int>(_mFaces[vFaceIdFirst].MEdges);
                foreach (var i in lines)
                {
                    var fas = new List<int>(_mFaces.GetEdgeFaces(i));
                    if (fas.Count == 1)
                    {
                        if (!edgeAll.Contains(i))
                        {
                            edgeAll.Add(i);
                            continue;
                        }
                    }
                    // Only the first other face of each edge is followed. It is queued when still
                    // unprocessed and not yet in the queue.
                    var removeH = fas.Remove(vFaceIdFirst);
                    var vFaceIdListFirst = fas.First();
                    //如果还包罗在list中,并且不包罗在Face Queue队列中
                    if (!(vFaceIdList.Contains(vFaceIdListFirst) && !vFaceId.Contains(vFaceIdListFirst)))
                        continue;
                    //addFaceQueue
                    vFaceId.Add(vFaceIdListFirst);
                }

                // When the queue empties, the current group is finished. If faces remain, a new
                // group is seeded from the lowest remaining id with fresh lists.
                if (vFaceId.Count == 0)
                {
                    vFaceIdListRes.Add(faceSingle);
                    vEdgeIdListRes.Add(edgeAll);
                    if (vFaceIdList.Count > 0)
                    {
                        faceSingle = new List<int>();
                        edgeAll = new List<int>();
                        vFaceId.Add(vFaceIdList.First());
                    }
                }
            }
        }
        #endregion Methods
    }
}
