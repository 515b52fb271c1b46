/*
 * Builds a tube-like surface around a sweep curve. Rings of points are placed in frames
 * perpendicular to the curve at evenly divided parameters, with the radius changing linearly from
 * start to end. Neighbouring rings are then joined by quads, and optional cap faces close the
 * ends. The constructor trims the sweep curve to the given interval and builds at once. Update
 * runs BuildSections and then BuildSurface; the order matters because BuildSurface consumes and
 * reorders the sections list. The division setters rebuild immediately, and ToMesh and GetSurface
 * rebuild on every call.
 */
using System.Collections.Generic;
using System.Linq;
using Alsatia.Kernel.Geometry.BaseGeometry;
using Rhino;
using Rhino.Geometry;

namespace SurfaceTools
{
    internal class RadialSweepBuilder
    {
        /// <summary>
        /// Null when the settings carry no sweep curve; every build step then returns early and
        /// surface stays unset.
        /// </summary>
        private Curve                                           curve;
        private double                                          radiusStart;
        private double                                          radiusEnd;
        /// <summary>
        /// Points per ring, passed to CreateCircle.
        /// </summary>
        private int                                             radialDivisions;
        /// <summary>
        /// Segment count passed to DivideByCount, and also the divisor of the radius step.
        /// </summary>
        private int                                             alongCurveDivisions;
        private bool                                            capStart;
        private bool                                            capEnd;
        /// <summary>
        /// When set, the edges of the matching cap face are added to the surface's crease edges.
        /// </summary>
        private bool                                            creaseStart;
        private bool                                            creaseEnd;
        /// <summary>
        /// Rings built by BuildSections in curve order. BuildSurface reverses the list, so after a
        /// build index 0 is the ring at the curve end.
        /// </summary>
        private List<Polyline>                                  sections;
        private AlsatiaSurface                                   surface;

        public RadialSweepBuilder(
            PipeSettings                        settings)
        {
            alongCurveDivisions    = settings.DivAlongCurve;
            radialDivisions        = settings.DivRadial;
            radiusStart            = settings.RadiusStart;
            radiusEnd              = settings.RadiusEnd;
            sections               = new List<Polyline>();
            capStart               = settings.CapStart;
            capEnd                 = settings.CapEnd;
            creaseStart            = settings.CreaseStart;
            creaseEnd              = settings.CreaseEnd;

            // With no sweep curve, no build happens and curve stays null.
            if (settings.SweepCurve == null) return;

            // Only the part of the curve inside the settings interval is swept.
            curve                  = settings.SweepCurve.Trim(
            settings.Interval);

            Update();
        }

        public bool CapStart
        {
            get { return    capStart;  }
            set { capStart = value; }
        }

        public bool CapEnd
        {
            get { return    capEnd;  }
            set { capEnd = value; }
        }

        public double RadiusStart
        {
            get { return    radiusStart;  }
            set { radiusStart = value; }
        }

        public double RadiusEnd
        {
            get { return    radiusEnd;  }
            set { radiusEnd = value; }
        }

        public int AlongCurveDivisions
        {
            get { return    alongCurveDivisions;  }

            // The stored value is adjusted: 0 becomes 2 and values above 1 drop by one (10 stores
            // 9), while 1 and negative values are kept; the getter returns the adjusted number.
            set
            {
                if (        value == 0)    value = 2;
                else if (   value  > 1)    value--;

                alongCurveDivisions = value;
                // Rebuilds at once so the sections match the new count.
                Update();
            }
        }

        public int RadialDivisions
        {
            get
            {
                return radialDivisions;
            }
            set
            {
                radialDivisions = value;
                Update();
            }
        }

        private void Update()
        {
            if (        curve   == null) return;

            BuildSections();
            BuildSurface();
        }

        /// <summary>
        /// Makes count points on a circle of the given radius in the world XY plane around the
        /// origin. The first point lies on +X and each next one is turned a further 360/count
        /// degrees, e.g. count 4 gives 0, 90, 180 and 270. The polyline is not closed back to its
        /// start; BuildSurface wraps from the last point to the first itself.
        /// </summary>
        private Polyline CreateCircle(
            double                  radius,
            int                     count)
        {
            var                     points      = new List<Point3d>();

            var                     angleStep   = RhinoMath.ToRadians(360) / count;

            for (int                i           = 0; i < count; i++)
            {
                var                 basePoint   = new Point3d(Vector3d.XAxis * radius);
                var                 point       = new Point3d(basePoint);
                var                 rotation    = Transform.Rotation(angleStep * i, Vector3d.ZAxis, Point3d.Origin);
                                    point.Transform(rotation);
                                    points.Add(point);
            }

            return new Polyline(points);
        }

        private void BuildSections()
        {
            if (        curve   == null) return;

                        sections.Clear();

            // The curve ends are included in the division parameters.
            var         parameters      = curve.DivideByCount(alongCurveDivisions, true).ToList();

            // Equals (radiusEnd - radiusStart) / divisions. With start 2, end 1 and 4 divisions
            // the step is -0.25, giving radii 2, 1.75, 1.5, 1.25 and 1 across the first five
            // parameters.
            var         radiusStep      = -(radiusStart - radiusEnd) / alongCurveDivisions;

            for (int    i               = 0; i < parameters.Count; i++)
            {
                var     radius          = radiusStart + (i * radiusStep);
                var     parameter       = parameters[i];

                        // Frame lying across the curve at this parameter.
                        curve.PerpendicularFrameAt(parameter, out Plane perpendicularPlane);

                // Maps the world XY circle into that frame, so the ring stands across the curve.
                var     planeTransform  = Transform.PlaneToPlane(Plane.WorldXY, perpendicularPlane);

                var     section         = new Polyline(CreateCircle(radius, radialDivisions));

                                    section.Transform(planeTransform);
                                    // Moves the ring's circle centre, which the plane mapping put
                                    // at the frame origin, onto the curve point. This holds for
                                    // odd and even counts alike.
                                    section.Transform(Transform.Translation(curve.PointAt(parameter) - perpendicularPlane.Origin));

                                    sections.Add(section);
            }
        }

        private void BuildSurface()
        {
            var                 newSurface      = new AlsatiaSurface();

                                // Reversing puts the ring at the curve end first, and the cap
                                // choices below depend on this order.
                                sections.Reverse();

            for (int            i               = 0; i < sections.Count; i++)
            {
                // Each pair of neighbouring rings gets one quad per ring point, so n rings of k
                // points give (n-1)*k quads, e.g. 5 rings of 8 points give 32.
                if (            i                < sections.Count - 1)
                {
                    var         current         = sections[i];
                    var         next            = sections[i + 1];

                    for (int    j               = 0; j < current.Count; j++)
                    {
                        var     currentPoint    = current[j];
                        var     nextPoint       = next[j];
                        // At the last ring point the quad wraps to index 0, which closes the tube
                        // around its circumference.
                        var     currentFollow   = j < current.Count - 1 ? current[j + 1] : current[0];
                        var     nextFollow      = j < current.Count - 1 ? next[j + 1] : next[0];
                        var     corner0         = new Point3f((float)currentPoint.X, (float)currentPoint.Y, (float)currentPoint.Z);
                        var     corner1         = new Point3f((float)nextPoint.X, (float)nextPoint.Y, (float)nextPoint.Z);
                        var     corner2         = new Point3f((float)nextFollow.X, (float)nextFollow.Y, (float)nextFollow.Z);
                        var     corner3         = new Point3f((float)currentFollow.X, (float)currentFollow.Y, (float)currentFollow.Z);

                        var     index0          = newSurface.Vertices.AddPoint(corner0, true);
                        var     index1          = newSurface.Vertices.AddPoint(corner1, true);
                        var     index2          = newSurface.Vertices.AddPoint(corner2, true);
                        var     index3          = newSurface.Vertices.AddPoint(corner3, true);

                                // Corners run current j, next j, next j+1, current j+1, the same
                                // turning order for every quad.
                                newSurface.Faces.AddFace(new List<int>
                                {
                                    index0,
                                    index1,
                                    index2,
                                    index3,
                                });
                    }
                }
            }

            // Both cap branches use firstSection and lastSection, which are read after the
            // reversal.
            if (            capStart   | capEnd)
            {
                var         lastSection     = sections[sections.Count - 1];
                var         firstSection    = sections[0];

                // Because of the reversal, the end cap is built on firstSection, the ring at the
                // curve end.
                if (                    capEnd)
                {
                    var     endCapIndices   = new List<int>();

                    for (int            i   = 0; i < firstSection.Count; i++)
                    {
                        var             point   = firstSection[i];

                                        endCapIndices.Add(newSurface.Vertices.AddPoint(point, true));
                    }

                    var endFace = newSurface.Faces.AddFace(endCapIndices);

                    // Marks the boundary of the end cap as creased.
                    if (creaseEnd)
                    {
                        var endEdges = newSurface.Faces[endFace].GetEdgeList();
                                       newSurface.Edges.CreaseEdges.AddRange(endEdges);
                    }
                }

                if (                    capStart)
                {
                                        // The start ring is reversed in place before its face is
                                        // built, so its loop runs opposite to the end cap's. This
                                        // edits the polyline held in sections, which the next
                                        // Update rebuilds anyway.
                                        lastSection.Reverse();

                    var     startCapIndices = new List<int>();

                    for (int            i = 0; i < lastSection.Count; i++)
                    {
                        var             point   = lastSection[i];

                                        startCapIndices.Add(newSurface.Vertices.AddPoint(point, true));
                    }

                    var startFace = newSurface.Faces.AddFace(startCapIndices);

                    if (creaseStart)
                    {
                        var startEdges = newSurface.Faces[startFace].GetEdgeList();
                                         newSurface.Edges.CreaseEdges.AddRange(startEdges);
                    }
                }
            }

            // The field is replaced only after the whole surface is built.
            surface = newSurface;

            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        /// <summary>
        /// Rebuilds first, so changes made through the plain cap and radius setters are picked up.
        /// Returns null when there is no curve or the surface cannot be converted to a mesh.
        /// </summary>
        public Mesh ToMesh(bool computeVertexNormals = false)
        {
            Update();

            if (surface == null)  return null;

            if (surface.CreateMesh(out Mesh mesh, false))
            {
                mesh.Compact();
                // Joins vertices at the same position, such as corners repeated between
                // neighbouring quads.
                mesh.Vertices.CombineIdentical(false, false);

                mesh.FaceNormals.ComputeFaceNormals();

                // Vertex normals are computed only on request; face normals are always computed.
                if (computeVertexNormals)  mesh.Normals.ComputeNormals();
                return mesh;
            }

            return null;
        }

        /// <summary>
        /// Rebuilds on each call, so the returned surface reflects the current settings.
        /// </summary>
        public AlsatiaSurface GetSurface()
        {
            Update();

            return surface;
        }
    }
}
