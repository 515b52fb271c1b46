/*
 * Lets the user pick a break location on one or more surface objects by hovering in a viewport.
 * Under the cursor each surface's mesh is ray-cast, the edge curve nearest the hit is highlighted,
 * and the point snaps to a surface vertex when one is close enough. The constructors build
 * per-surface lists of meshes, edge curves and vertex clouds, then hook a GetPoint's mouse-move
 * and draw events. OnMouseMove updates the hover state, which OnDynamicDraw renders and
 * TryPickBreak reads. Once a first break exists, curves come from a mapped query, picked indices
 * are translated through edgeIndexMap, and a line is drawn from the first break point.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Rhino;
using Rhino.Geometry;
using Rhino.Input.Custom;
using System.Windows.Forms;
using Alsatia.Kernel.Geometry;

namespace SurfaceTools
{
    class SurfaceVertexPicker
    {
        private readonly List<AlsatiaSurfaceObject> surfaces;

        public EdgeBreakInfo breakState;

        /// <summary>
        /// Index into the hovered surface's vertex cloud; it only means something while IsVertex is
        /// true.
        /// </summary>
        public int vertexIndex;

        /// <summary>
        /// Outer index follows the surface and mesh index used by OnMouseMove; inner index is the
        /// position of a curve in that surface's list.
        /// </summary>
        private List<List<Curve>> edgeCurves;

        private GetPoint getPoint;

        private Point3d breakPoint;

        /// <summary>
        /// Stays null when curves come from GetDrawnCurves; otherwise it maps a curve's position in
        /// edgeCurves to the edge index reported in EdgeIndex.
        /// </summary>
        private Dictionary<int, int> edgeIndexMap;

        /// <summary>
        /// In the multi-surface path an entry is null where no mesh could be exported, and
        /// OnMouseMove skips it.
        /// </summary>
        private List<Mesh> meshes;

        /// <summary>
        /// World-space snap distance, recomputed in OnDynamicDraw and read by the next OnMouseMove;
        /// it is zero until the first draw sets it, so no vertex snap happens before then.
        /// </summary>
        private double vertexTolerance;

        private List<PointCloud> vertexClouds;

        private bool isVertex;

        private int edgeIndex;

        private int surfaceIndex;

        private Point3d vertexPoint;

        public SurfaceVertexPicker(List<AlsatiaSurfaceObject> surfaceList, EdgeBreakInfo breakInfo, PickSettings settings)
        {
            this.surfaces = surfaceList;
            this.breakState = new EdgeBreakInfo();
            this.InitializeMultiple();
        }

        /// <summary>
        /// Wraps the surface in a one-element list so the index-0 lookups shared with the hover
        /// code work, and keeps the caller's break info.
        /// </summary>
        public SurfaceVertexPicker(AlsatiaSurfaceObject surface, EdgeBreakInfo breakInfo, PickSettings settings)
        {
            this.surfaces = new List<AlsatiaSurfaceObject>();
            this.surfaces.Add(surface);
            this.breakState = breakInfo;
            this.InitializeSingle();
        }

        /// <summary>
        /// Rewritten on every mouse move; true only when the nearest edge point lay within
        /// vertexTolerance of a surface vertex.
        /// </summary>
        public bool IsVertex
        {
            get
            {
                return this.isVertex;
            }
            set
            {
                this.isVertex = value;
            }
        }

        /// <summary>
        /// -1 after a miss; when edgeIndexMap is set this is the mapped edge index, not the curve's
        /// position in the list.
        /// </summary>
        public int EdgeIndex
        {
            get
            {
                return this.edgeIndex;
            }
            set
            {
                this.edgeIndex = value;
            }
        }

        /// <summary>
        /// -1 when no mesh is under the cursor; otherwise it indexes surfaces, meshes, edgeCurves
        /// and vertexClouds alike.
        /// </summary>
        public int SurfaceIndex
        {
            get
            {
                return this.surfaceIndex;
            }
            set
            {
                this.surfaceIndex = value;
            }
        }

        /// <summary>
        /// Holds the nearest point on the chosen edge curve, or the vertex location once snapped.
        /// </summary>
        public Point3d VertexPoint3d
        {
            get
            {
                return this.vertexPoint;
            }
            set
            {
                this.vertexPoint = value;
            }
        }

        public List<List<Curve>> EdgeCurves
        {
            get
            {
                return this.edgeCurves;
            }
            set
            {
                this.edgeCurves = value;
            }
        }

        private void InitializeSingle()
        {
            this.meshes = new List<Mesh>();
            Mesh mesh = null;
            // If export fails, meshes stays empty and every ray cast misses, so nothing can be
            // picked.
            if (this.surfaces[0].TryExportMesh(out mesh) && mesh != null)
            {
                this.meshes.Add(mesh);
            }
            this.edgeCurves = new List<List<Curve>>();
            // With no first break yet, all drawn curves are used, list positions equal edge
            // indices, and edgeIndexMap stays null.
            if (this.breakState.CooSurface == null)
            {
                List<Curve> curves = new List<Curve>();
                foreach (PolylineCurve drawnCurve in this.surfaces[0].GetDrawnCurves())
                {
                    curves.Add(drawnCurve.ToNurbsCurve());
                }
                this.edgeCurves.Add(curves);
            }
            else
            {
                List<Curve> mappedCurves = new List<Curve>();
                this.edgeIndexMap = new Dictionary<int, int>();
                List<PolylineCurve> polylines;
                // A vertex first break asks for the curves around that vertex; an edge first break
                // asks for the face curves of that edge. Either way the map records each returned
                // curve's edge index.
                if (this.breakState.IsVertex1)
                {
                    polylines = this.surfaces[0].GetCurvesWithMap(this.breakState.VertexIndex1, out this.edgeIndexMap);
                }
                else
                {
                    polylines = this.surfaces[0].GetFaceCurvesWithMap(this.breakState.EdgeIndex1, out this.edgeIndexMap, false);
                }
                foreach (PolylineCurve polyline in polylines)
                {
                    mappedCurves.Add(polyline.ToNurbsCurve());
                }
                this.edgeCurves.Add(mappedCurves);
            }
            this.vertexClouds = new List<PointCloud>();
            for (int i = 0; i < this.surfaces.Count; i++)
            {
                PointCloud cloud = new PointCloud(this.surfaces[0].Vertexs);
                this.vertexClouds.Add(cloud);
            }
            // Handlers are attached only after the meshes, curves and clouds exist, because the
            // events read them.
            this.getPoint = new GetPoint();
            this.getPoint.SetCommandPrompt(StringResources.GetString(21530));
            this.getPoint.MouseMove += new System.EventHandler<GetPointMouseEventArgs>(this.OnMouseMove);
            this.getPoint.DynamicDraw += new System.EventHandler<GetPointDrawEventArgs>(this.OnDynamicDraw);
        }

        private void InitializeMultiple()
        {
            this.meshes = new List<Mesh>();
            for (int i = 0; i < this.surfaces.Count; i++)
            {
                Mesh mesh = null;
                if (this.surfaces[i].TryExportMesh(out mesh))
                {
                    if (mesh != null)
                    {
                        this.meshes.Add(mesh);
                        continue;
                    }
                }
                // A placeholder keeps meshes aligned with surfaces when no mesh is available.
                this.meshes.Add(null);
            }
            this.edgeCurves = new List<List<Curve>>();
            if (this.breakState.CooSurface == null)
            {
                for (int i = 0; i < this.surfaces.Count; i++)
                {
                    List<Curve> curves = new List<Curve>();
                    foreach (PolylineCurve drawnCurve in this.surfaces[i].GetDrawnCurves())
                    {
                        curves.Add(drawnCurve.ToNurbsCurve());
                    }
                    this.edgeCurves.Add(curves);
                }
            }
            else
            {
                // In the mapped case the curves come from the break info's surface and form a
                // single list at outer index 0.
                List<Curve> mappedCurves = new List<Curve>();
                this.edgeIndexMap = new Dictionary<int, int>();
                List<PolylineCurve> polylines;
                if (this.breakState.IsVertex1)
                {
                    polylines = this.breakState.CooSurface.GetCurvesWithMap(this.breakState.VertexIndex1, out this.edgeIndexMap);
                }
                else
                {
                    polylines = this.breakState.CooSurface.GetFaceCurvesWithMap(this.breakState.EdgeIndex1, out this.edgeIndexMap, false);
                }
                foreach (PolylineCurve polyline in polylines)
                {
                    mappedCurves.Add(polyline.ToNurbsCurve());
                }
                this.edgeCurves.Add(mappedCurves);
            }
            this.vertexClouds = new List<PointCloud>();
            for (int i = 0; i < this.surfaces.Count; i++)
            {
                PointCloud cloud = new PointCloud(this.surfaces[i].Vertexs);
                this.vertexClouds.Add(cloud);
            }
            this.getPoint = new GetPoint();
            this.getPoint.SetCommandPrompt(StringResources.GetString(21530));
            this.getPoint.MouseMove += new System.EventHandler<GetPointMouseEventArgs>(this.OnMouseMove);
            this.getPoint.DynamicDraw += new System.EventHandler<GetPointDrawEventArgs>(this.OnDynamicDraw);
        }

        private void OnMouseMove(object sender, GetPointMouseEventArgs args)
        {
            // Resetting first means a cursor over empty space leaves SurfaceIndex and EdgeIndex at
            // -1 and IsVertex false.
            this.SurfaceIndex = -1;
            this.EdgeIndex = -1;
            var windowPoint = args.WindowPoint;
            Line frustumLine;
            args.Viewport.GetFrustumLine(windowPoint.X, windowPoint.Y, out frustumLine);
            // The ray starts at the frustum line's To point and runs back along the line.
            Ray3d ray = new Ray3d(frustumLine.To, -frustumLine.UnitTangent);
            double minDistance = double.MaxValue;
            this.IsVertex = false;
            for (int meshIndex = 0; meshIndex < this.meshes.Count; meshIndex++)
            {
                if (this.meshes[meshIndex] == null)
                {
                    continue;
                }
                double rayParameter = Rhino.Geometry.Intersect.Intersection.MeshRay(this.meshes[meshIndex], ray);
                Point3d hitPoint = ray.PointAt(rayParameter);
                // Only a positive ray parameter counts as a hit; otherwise this mesh's curves are
                // skipped.
                if (rayParameter > 0)
                {
                    for (int curveIndex = 0; curveIndex < this.edgeCurves[meshIndex].Count; curveIndex++)
                    {
                        double curveParameter;
                        this.edgeCurves[meshIndex][curveIndex].ClosestPoint(hitPoint, out curveParameter);
                        Point3d curvePoint = this.edgeCurves[meshIndex][curveIndex].PointAt(curveParameter);
                        double distance = curvePoint.DistanceTo(hitPoint);
                        // minDistance is shared across all meshes, so the winner is the edge
                        // nearest its own hit point over every hit surface. Because the comparison
                        // is strict, ties keep the earlier curve.
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            this.SurfaceIndex = meshIndex;
                            if (this.edgeIndexMap == null)
                            {
                                this.EdgeIndex = curveIndex;
                            }
                            else
                            {
                                // Translates the list position into the edge index expected by the
                                // break info.
                                this.EdgeIndex = this.edgeIndexMap[curveIndex];
                            }
                            this.VertexPoint3d = curvePoint;
                        }
                    }
                }
            }
            if (this.SurfaceIndex > -1)
            {
                // Snaps to the nearest cloud vertex when it is strictly closer than the tolerance;
                // for example, with a tolerance of 5 a vertex 3 units away snaps and one 6 away
                // does not.
                int closestIndex = this.vertexClouds[this.SurfaceIndex].ClosestPoint(this.VertexPoint3d);
                if (this.vertexClouds[this.SurfaceIndex][closestIndex].Location.DistanceTo(this.VertexPoint3d) < this.vertexTolerance)
                {
                    this.IsVertex = true;
                    this.vertexIndex = closestIndex;
                    this.VertexPoint3d = this.vertexClouds[this.SurfaceIndex][closestIndex].Location;
                }
            }
        }

        private void OnDynamicDraw(object sender, GetPointDrawEventArgs args)
        {
            double scale;
            // Converts a fixed screen size into world units so the snap radius stays constant on
            // screen while zooming.
            if (args.Viewport.GetWorldToScreenScale(Plane.WorldXY.Origin, out scale))
            {
                if (scale > 0.000000014901161193847656)
                {
                    // For example, a scale of 3 gives 60 / 3 / 4 = 5 world units; the result is
                    // inversely proportional to the scale.
                    this.vertexTolerance = 60.0 / scale / 4.0;
                }
            }
            // A snapped vertex is drawn as a larger point (8) than a plain edge point (5).
            if (this.IsVertex)
            {
                args.Display.DrawPoint(this.VertexPoint3d, Rhino.Display.PointStyle.ActivePoint, 8, System.Drawing.Color.Red);
            }
            else
            {
                args.Display.DrawPoint(this.VertexPoint3d, Rhino.Display.PointStyle.ActivePoint, 5, System.Drawing.Color.Red);
            }
            if (this.SurfaceIndex > -1)
            {
                if (this.EdgeIndex > -1)
                {
                    // The mapped edge index may not be a valid position in this curve list, so the
                    // curve is drawn only when the index is in range.
                    if (this.EdgeIndex < this.edgeCurves[this.SurfaceIndex].Count)
                    {
                        args.Display.DrawCurve(this.edgeCurves[this.SurfaceIndex][this.EdgeIndex], System.Drawing.Color.Yellow, 5);
                    }
                }
            }
            // With a first break present, a line from that break to the current point previews the
            // cut.
            if (this.breakState.CooSurface != null)
            {
                this.breakPoint = this.breakState.PBreak1;
                args.Display.DrawLine(new Line(this.breakPoint, this.VertexPoint3d), System.Drawing.Color.Yellow);
            }
        }

        public bool TryPickBreak(ref EdgeBreakInfo breakInfo)
        {
            // Events are switched off for the blocking Get and switched back on right after it.
            MainPlugIn.Core.ActiveSettings.EventsEnabled = false;
            Rhino.Input.GetResult result = this.getPoint.Get();
            MainPlugIn.Core.ActiveSettings.EventsEnabled = true;
            if (result == Rhino.Input.GetResult.Point)
            {
                // A click that hit no surface returns false and leaves breakInfo unchanged.
                if (this.SurfaceIndex == -1)
                {
                    return false;
                }
                // The surface is recorded only on the first pick, and later picks keep it.
                if (breakInfo.CooSurface == null)
                {
                    breakInfo.CooSurface = this.surfaces[this.SurfaceIndex];
                }
                if (this.IsVertex)
                {
                    // Slot 1 counts as empty when it is neither a vertex nor has an edge index;
                    // the first pick fills slot 1 and any later pick fills slot 2.
                    if (!breakInfo.IsVertex1 && breakInfo.EdgeIndex1 == -1)
                    {
                        breakInfo.IsVertex1 = true;
                        breakInfo.VertexIndex1 = this.vertexIndex;
                        breakInfo.PBreak1 = this.VertexPoint3d;
                    }
                    else
                    {
                        breakInfo.IsVertex2 = true;
                        breakInfo.VertexIndex2 = this.vertexIndex;
                        breakInfo.PBreak2 = this.VertexPoint3d;
                    }
                }
                else
                {
                    if (!breakInfo.IsVertex1 && breakInfo.EdgeIndex1 == -1)
                    {
                        breakInfo.IsVertex1 = false;
                        breakInfo.PBreak1 = this.VertexPoint3d;
                        breakInfo.EdgeIndex1 = this.EdgeIndex;
                    }
                    else
                    {
                        breakInfo.IsVertex2 = false;
                        breakInfo.PBreak2 = this.VertexPoint3d;
                        breakInfo.EdgeIndex2 = this.EdgeIndex;
                    }
                }
                return true;
            }
            return false;
        }
    }
}
