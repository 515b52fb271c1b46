/*
 * Draws a distance map in every viewport: points sampled along chosen curves are joined by
 * coloured lines to their closest points on one merged mesh built from chosen objects, keeping
 * only distances inside a min–max range. RebuildGeometry turns the id lists into the merged mesh
 * and the point list, and ComputeMatches turns those into the shared line list. Enabling the
 * overlay hooks two display pipeline events. The bounding-box handler rebuilds geometry,
 * recomputes lines and sets scene extents. The draw handler only reads the lines left by the last
 * bounding-box pass, then draws labels and a legend.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino;

namespace SurfaceTools
{
    public class DistanceOverlay
    {
        #region members
        /// <summary>
        /// Legend image loaded once from resources and drawn as a sprite each frame.
        /// </summary>
        readonly DisplayBitmap m_bitmap;
        List<Guid> m_meshGuids;
        int m_divisions;
        bool m_enabled;
        List<Guid> m_curveGuids;
        double m_MaxDistance;

        /// <summary>
        /// Every selected object's mesh appended into one, so a single ClosestPoint query covers
        /// them all; stays null until a rebuild runs with both id lists set.
        /// </summary>
        Mesh m_combinedMesh;
        double m_minimalDistance;
        List<Point3d> m_curvePoints;
        /// <summary>
        /// Written by ComputeMatches and read by the draw handler; null until the first match pass.
        /// </summary>
        List<DistanceLine> m_lines;
        bool m_showDistance;
        RhinoDoc m_doc;
        bool m_realTime;
        #endregion

        #region constractor
        public DistanceOverlay(RhinoDoc doc)
        {
            m_doc = doc;
            m_enabled = false;
            m_minimalDistance = 1.0;
            m_MaxDistance = 10.0;
            m_divisions = 10;
            RealTime = true;
            m_bitmap = new DisplayBitmap(IconResources.DistanceGraph);
        }
        #endregion

        #region properties
        public bool ShowLabels
        {
            get { return m_showDistance; } 
            set { m_showDistance = value; }
        }

        public bool RealTime { get => m_realTime; set => m_realTime = value; }
        public List<Guid> CurveIds
        {
            get { return m_curveGuids; }
            set 
            {
                // Rebuilds at once, but RebuildGeometry returns without work until MeshIds is also
                // set.
                m_curveGuids = value; RebuildGeometry();
            }
        }

        public List<Guid> MeshIds
        {
            get { return m_meshGuids; }
            set
            {
                m_meshGuids = value; RebuildGeometry();
            }
        }

        public double MinDistance
        {
            get { return m_minimalDistance; }
            // Changing the range does not rebuild; it takes effect at the next ComputeMatches,
            // which the bounding-box handler runs on every pass.
            set { m_minimalDistance = value; }
        }

        public double MaxDistance
        {
            get { return m_MaxDistance; }
            set { m_MaxDistance = value; }
        }

        public int DivisionCount
        {
            get { return m_divisions; }
            set { m_divisions = value; RebuildGeometry(); }
        }

        public bool OverlayEnabled
        {
            get { return m_enabled; }
            set
            {
                m_enabled = value;
                if (m_enabled)
                {
                    // Both handlers must be attached together, since drawing relies on the lines
                    // the bounding-box pass computes.
                    DisplayPipeline.DrawOverlay += new EventHandler<DrawEventArgs>(RhinoDisplayPipeline_DrawOverlay);
                    DisplayPipeline.CalculateBoundingBox += new EventHandler<CalculateBoundingBoxEventArgs>(DisplayPipeline_CalculateBoundingBox);
                }
                else
                {
                    // Removal with a new delegate instance works because delegate equality
                    // compares target and method.
                    DisplayPipeline.DrawOverlay -= new EventHandler<DrawEventArgs>(RhinoDisplayPipeline_DrawOverlay);
                    DisplayPipeline.CalculateBoundingBox -= new EventHandler<CalculateBoundingBoxEventArgs>(DisplayPipeline_CalculateBoundingBox);
                }
            }
        }

        void DisplayPipeline_CalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
        {
            // Geometry and matches are redone on every bounding-box pass, so edits to the source
            // objects show up without resetting the id lists.
            RebuildGeometry();
            ComputeMatches();
            if(m_lines!=null)
            {
                foreach (var p in m_lines)
                {
                    // Adding each line's box to the scene extents keeps the lines inside the
                    // view's clipping range.
                    e.IncludeBoundingBox(p.Line.BoundingBox);
                }
            }
        }

        void RhinoDisplayPipeline_DrawOverlay(object sender, DrawEventArgs e)
        {
            if (m_lines != null)
            {
                foreach (var p in m_lines)
                {
                    if (m_showDistance)
                    {
                        // The label is the line length, which equals the matched distance, and is
                        // placed at Line.To, the curve point.
                        var str = string.Format("{0:N2}", p.Line.Length);
                        e.Display.Draw2dText(str, Color.Black, p.Line.To, false);
                    }
                    e.Display.DrawLine(p.Line, p.Color, 2);
                }
            }
            var vportRect = e.Viewport.Size;
            var legendRect = new Rectangle(vportRect.Width - 40, 300, 23, 303);

            var minStr = string.Format("{0:N2}", m_minimalDistance);
            var maxStr = string.Format("{0:N2}", m_MaxDistance);
                       
            // Legend positions are fixed pixel offsets from the viewport's right edge, with the
            // min value printed above and the max value below.
            e.Display.DrawSprite(m_bitmap,new Point2d(vportRect.Width - 160, 171), 300);
            e.Display.Draw2dText(minStr, Color.White, new Point2d(vportRect.Width - 27, 10), true);
            e.Display.Draw2dText(maxStr, Color.White, new Point2d(vportRect.Width - 27, 330), true);
        }

        public void RebuildGeometry()
        {
            if (m_curveGuids == null)
                return;
            if (m_meshGuids == null)
                return;

            RhinoObject rObj;
            CurveObject cObj;

            m_combinedMesh = new Mesh();
            foreach (var guid in m_meshGuids)
            {
                rObj = m_doc.Objects.Find(guid);
                if (rObj != null)
                {
                    // When no meshes come back, the raw geometry is used instead: a Mesh is
                    // appended directly, and a Brep is meshed with Mesh.CreateFromBrep and
                    // appended by the loop below.
                    rObj.CreateMeshes(MeshType.Any, Rhino.Geometry.MeshingParameters.Default, true);
                    Mesh[] meshes = rObj.GetMeshes(MeshType.Any);
                    if (meshes.Length == 0)
                    {
                        var geo = rObj.Geometry;
                        if (geo is Mesh)
                        {
                            m_combinedMesh.Append(geo as Mesh);
                        }
                        if (geo is Brep)
                        {
                            var b = geo as Brep;
                            meshes = Mesh.CreateFromBrep(b);
                        }
                    }
                    foreach (var mesh in meshes)
                    {
                        m_combinedMesh.Append(mesh);
                    }
                }
            }

            m_curvePoints = new List<Point3d>();

            foreach (var j in m_curveGuids)
            {
                rObj = m_doc.Objects.Find(j);
                if (rObj != null)
                {
                    cObj = (CurveObject)rObj;
                    if (cObj != null)
                    {
                        var curve = cObj.CurveGeometry.DuplicateCurve();
                        // Passing true includes the ends, so 10 divisions give 11 parameters on an
                        // open curve and 10 on a closed one.
                        var doubles = curve.DivideByCount(m_divisions, true);
                        foreach ( double d in doubles)
                        {
                            var t = (double)d;
                            var p = curve.PointAt(t);
                            // Uses exact Point3d equality, so only identical points are dropped,
                            // such as shared endpoints of touching curves.
                            if (!m_curvePoints.Contains(p))
                            {
                                m_curvePoints.Add(p);
                            }
                        }
                    }
                }
            }
        }

        public bool ComputeMatches()
        {
            if (m_combinedMesh == null)
                return false;

            m_lines = new List<DistanceLine>();
            foreach (var cp in m_curvePoints)
            {
                var p = m_combinedMesh.ClosestPoint(cp);
                var dis = p.DistanceTo(cp);
                // The range is inclusive; with min 1 and max 10, distances of exactly 1.0 and 10.0
                // are both kept.
                if (dis >= m_minimalDistance && dis<=m_MaxDistance)
                {
                    var line = new Line(p, cp);
                    DistanceLine gp;
                    gp.Line = line;
                    gp.Color = GetColor(dis);
                    m_lines.Add(gp);
                }
            }
            return true;
        }

        private Color GetColor(double dis)
        {
            // Example with min 1 and max 10: distance 6 gives ratio 5/10 = 0.5 and g = 127, so the
            // colour is (127, 255, 0). Distance 10 gives ratio 0.9, g = 229, r = 255 and b = 26,
            // so the colour is (255, 26, 0).
            double rDis = dis - m_minimalDistance;
            double ratioDis = rDis / m_MaxDistance;
            var g = (int)(ratioDis * 255);
            var r = g;
            var b = 255 - g;
            if (ratioDis <= 0.5) { b = 255; }
            else { r = 255; }

            // The value held in b is passed as the green channel, and blue is always 0.
            return Color.FromArgb(r, b, 0);
        }
        #endregion
    }
}
