// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry
{
    // Plain sweeps: the shapes are carried along the rail (or between two rails) and blended
    // where there are several; the result is one Brep whose face is the grid of carried points.
    public class SweepOneRail
    {
        private Vector3d m_roadlikeUp = Vector3d.Unset;

        /// <summary>
        /// Both tolerances are stored but never read by this stub; the host uses them when it fits
        /// the swept surface.
        /// </summary>
        public double AngleToleranceRadians { get; set; }
        public double SweepTolerance { get; set; }
        public bool ClosedSweep { get; set; }

        public void SetToRoadlikeTop()
        {
            m_roadlikeUp = Vector3d.ZAxis;
        }

        /// <summary>
        /// The rail is sampled only at its stored points and the shapes are blended linearly
        /// between them, so the result is faceted rather than the host's smooth fitted sweep.
        /// </summary>
        public Brep[] PerformSweep(Curve rail, IEnumerable<Curve> crossSections)
        {
            var shapes = new List<Curve>();
            foreach (var c in crossSections)
                if (c != null && c.m_points.Count > 1)
                    shapes.Add(c);
            if (rail == null || rail.m_points.Count < 2 || shapes.Count == 0)
                return new Brep[0];
            int count = 0;
            foreach (var s in shapes)
                count = Math.Max(count, s.m_points.Count);
            var railParameters = new List<double>();
            foreach (var p in rail.m_points)
            {
                double t;
                rail.ClosestPoint(p, out t);
                railParameters.Add(t);
            }
            var frames = Frames(rail, railParameters);
            // Each shape is taken into the frame at its place on the rail.
            var places = new List<double>();
            var local = new List<List<Point3d>>();
            foreach (var s in shapes)
            {
                double t;
                rail.ClosestPoint(s.PointAtStart, out t);
                var frame = Frames(rail, new List<double> { t })[0];
                var toLocal = Transform.PlaneToPlane(frame, Plane.WorldXY);
                var pts = Resample(s, count);
                for (int i = 0; i < pts.Count; i++)
                    pts[i] = toLocal * pts[i];
                places.Add(t);
                local.Add(pts);
            }
            var rows = new List<List<Point3d>>();
            for (int k = 0; k < railParameters.Count; k++)
            {
                var shape = Blend(places, local, railParameters[k]);
                var toWorld = Transform.PlaneToPlane(Plane.WorldXY, frames[k]);
                var row = new List<Point3d>();
                foreach (var p in shape)
                    row.Add(toWorld * p);
                rows.Add(row);
            }
            if (ClosedSweep && rows.Count > 1)
                rows[rows.Count - 1] = rows[0];
            // As the host's, the surface's u runs along the rail: a grid row follows one point of
            // the shapes along it.
            var alongRail = new List<List<Point3d>>();
            for (int i = 0; i < count; i++)
            {
                var row = new List<Point3d>();
                foreach (var shape in rows)
                    row.Add(shape[i]);
                alongRail.Add(row);
            }
            return new[] { Brep.CreateFromSurface(NurbsSurface.CreateFromRows(alongRail)) };
        }

        private Plane[] Frames(Curve rail, List<double> parameters)
        {
            if (m_roadlikeUp.IsValid)
            {
                var result = new Plane[parameters.Count];
                for (int i = 0; i < result.Length; i++)
                {
                    Vector3d tangent = rail.TangentAt(parameters[i]);
                    Vector3d side = Vector3d.CrossProduct(m_roadlikeUp, tangent);
                    if (side.IsTiny())
                        side = Vector3d.CrossProduct(Vector3d.XAxis, tangent);
                    result[i] = new Plane(rail.PointAt(parameters[i]), side, Vector3d.CrossProduct(tangent, side));
                }
                return result;
            }
            if (parameters.Count == 1)
            {
                rail.PerpendicularFrameAt(parameters[0], out Plane plane);
                return new[] { plane };
            }
            return rail.GetPerpendicularFrames(parameters);
        }

        internal static List<Point3d> Resample(Curve curve, int count)
        {
            if (curve.m_points.Count == count)
                return new List<Point3d>(curve.m_points);
            Point3d[] pts;
            curve.DivideByCount(count - 1, true, out pts);
            var list = new List<Point3d>(pts);
            while (list.Count < count)
                list.Add(curve.PointAtEnd);
            return list;
        }

        // The shape at a rail parameter, blended linearly between the nearest shapes around it.
        private static List<Point3d> Blend(List<double> places, List<List<Point3d>> shapes, double t)
        {
            int below = -1, above = -1;
            for (int i = 0; i < places.Count; i++)
            {
                if (places[i] <= t && (below < 0 || places[i] > places[below]))
                    below = i;
                if (places[i] >= t && (above < 0 || places[i] < places[above]))
                    above = i;
            }
            if (below < 0)
                return shapes[above];
            if (above < 0 || above == below || places[above] == places[below])
                return shapes[below];
            double w = (t - places[below]) / (places[above] - places[below]);
            var result = new List<Point3d>();
            for (int i = 0; i < shapes[below].Count; i++)
                result.Add(shapes[below][i] + (shapes[above][i] - shapes[below][i]) * w);
            return result;
        }
    }

    public class SweepTwoRail
    {
        public bool ClosedSweep { get; set; }
        public bool MaintainHeight { get; set; }

        // Each row is the first shape moved, turned and scaled so that its ends sit on the two
        // rails at the same fraction of their lengths.
        public Brep[] PerformSweep(Curve rail1, Curve rail2, IEnumerable<Curve> crossSections)
        {
            Curve shape = null;
            foreach (var c in crossSections)
            {
                if (c != null && c.m_points.Count > 1)
                {
                    shape = c;
                    break;
                }
            }
            if (rail1 == null || rail2 == null || shape == null)
                return new Brep[0];
            int steps = Math.Max(rail1.m_points.Count, rail2.m_points.Count) - 1;
            steps = Math.Max(steps, 1);
            Point3d s0 = shape.PointAtStart, s1 = shape.PointAtEnd;
            Vector3d chord = s1 - s0;
            if (chord.IsTiny())
                return new Brep[0];
            Plane shapePlane;
            if (!shape.TryGetPlane(out shapePlane))
                shapePlane = new Plane(s0, chord);
            var rows = new List<List<Point3d>>();
            for (int k = 0; k <= steps; k++)
            {
                Point3d r1 = rail1.PointAtNormalizedLength((double)k / steps);
                Point3d r2 = rail2.PointAtNormalizedLength((double)k / steps);
                Vector3d target = r2 - r1;
                var xf = Transform.Translation(r1 - s0);
                var rotate = Transform.Rotation(chord, target, s0);
                double scale = target.Length / chord.Length;
                var xfScale = MaintainHeight
                    ? Transform.Scale(new Plane(s0, chord, shapePlane.ZAxis), scale, 1, 1)
                    : Transform.Scale(s0, scale);
                var m = xf * rotate * xfScale;
                var row = new List<Point3d>();
                foreach (var p in shape.m_points)
                    row.Add(m * p);
                rows.Add(row);
            }
            if (ClosedSweep)
                rows[rows.Count - 1] = rows[0];
            return new[] { Brep.CreateFromSurface(NurbsSurface.CreateFromRows(rows)) };
        }
    }
}
