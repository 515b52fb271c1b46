// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
// A pick is a rectangle of a view's client area: a point pick a small one around the
// cursor, a window or crossing pick the dragged one. The tests project onto the view.
using System;
using System.Drawing;
using Rhino.Display;
using Rhino.Geometry;

namespace Rhino.Input.Custom
{
    public enum PickStyle
    {
        None = 0,
        PointPick = 1,
        WindowPick = 2,
        CrossingPick = 3
    }

    public class PickContext
    {
        public enum MeshPickStyle
        {
            WireframePicking = 0,
            ShadedModePicking = 1,
            VertexOnlyPicking = 2
        }

        public enum MeshHitFlag
        {
            Invalid = -1,
            Vertex = 0,
            Edge = 1,
            Face = 2
        }

        private readonly RhinoViewport viewport;
        private readonly Rectangle region;

        internal PickContext(RhinoView view, PickStyle style, Rectangle clientRegion)
        {
            viewport = view.ActiveViewport;
            PickStyle = style;
            region = clientRegion;
            viewport.GetFrustumLine(region.X + region.Width / 2.0, region.Y + region.Height / 2.0, out Line line);
            PickLine = line;
        }

        public PickStyle PickStyle { get; private set; }
        public Line PickLine { get; private set; }

        /// <summary>
        /// True when the point projects inside the pick region; depth grows toward the camera,
        /// distance is in pixels from the region's centre.
        /// </summary>
        public bool PickFrustumTest(Point3d point, out double depth, out double distance)
        {
            Point2d client = viewport.WorldToClient(point);
            depth = -point.DistanceTo(viewport.CameraLocation);
            distance = Math.Sqrt(Math.Pow(client.X - (region.X + region.Width / 2.0), 2) + Math.Pow(client.Y - (region.Y + region.Height / 2.0), 2));
            return client.X >= region.Left && client.X <= region.Right && client.Y >= region.Top && client.Y <= region.Bottom;
        }

        /// <summary>
        /// Vertex picking takes the vertex nearest the region's centre; the other styles the face
        /// that the pick line meets nearest the camera.
        /// </summary>
        public bool PickFrustumTest(Mesh mesh, MeshPickStyle pickStyle, out Point3d hitPoint, out double depth, out double distance, out MeshHitFlag hitFlag, out int hitIndex)
        {
            hitPoint = Point3d.Unset;
            depth = double.MinValue;
            distance = double.MaxValue;
            hitFlag = MeshHitFlag.Invalid;
            hitIndex = -1;
            if (mesh == null)
                return false;
            if (pickStyle == MeshPickStyle.VertexOnlyPicking)
            {
                for (int i = 0; i < mesh.Vertices.Count; i++)
                {
                    Point3d v = mesh.Vertices[i];
                    if (PickFrustumTest(v, out double d, out double dist) && dist < distance)
                    {
                        hitPoint = v;
                        depth = d;
                        distance = dist;
                        hitFlag = MeshHitFlag.Vertex;
                        hitIndex = i;
                    }
                }
                return hitIndex >= 0;
            }
            for (int i = 0; i < mesh.Faces.Count; i++)
            {
                var f = mesh.Faces[i];
                Point3d a = mesh.Vertices[f.A], b = mesh.Vertices[f.B], c = mesh.Vertices[f.C], dd = mesh.Vertices[f.D];
                if (HitTriangle(a, b, c, out Point3d p) || (f.IsQuad && HitTriangle(a, c, dd, out p)))
                {
                    double d = -p.DistanceTo(viewport.CameraLocation);
                    if (d > depth)
                    {
                        hitPoint = p;
                        depth = d;
                        distance = 0;
                        hitFlag = MeshHitFlag.Face;
                        hitIndex = i;
                    }
                }
            }
            return hitIndex >= 0;
        }

        // Where the pick line crosses the triangle, if it does.
        private bool HitTriangle(Point3d a, Point3d b, Point3d c, out Point3d hit)
        {
            hit = Point3d.Unset;
            Vector3d dir = PickLine.To - PickLine.From;
            Vector3d e1 = b - a, e2 = c - a;
            Vector3d h = Vector3d.CrossProduct(dir, e2);
            double det = e1 * h;
            if (Math.Abs(det) < 1e-12)
                return false;
            Vector3d s = PickLine.From - a;
            double u = (s * h) / det;
            if (u < 0 || u > 1)
                return false;
            Vector3d q = Vector3d.CrossProduct(s, e1);
            double v = (dir * q) / det;
            if (v < 0 || u + v > 1)
                return false;
            double t = (e2 * q) / det;
            if (t < 0 || t > 1)
                return false;
            hit = PickLine.From + dir * t;
            return true;
        }
    }
}
