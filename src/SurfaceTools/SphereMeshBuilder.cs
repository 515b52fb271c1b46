/*
 * Builds a polygon mesh of a sphere as an AlsatiaSurface, either as a UV sphere sampled from
 * Rhino's NURBS sphere or as a quad sphere made by projecting a subdivided cube onto the sphere.
 * Both constructors copy their inputs into shared fields and build at once, and GetSurface builds
 * again from those same fields before returning the result. For the quad sphere, BuildQuadSphere
 * calls BuildSphereFace once for one cube side, copies and rotates that side into six, merges them
 * and centers the merged mesh on the plane origin. Only the plane's origin is used, not its axes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsatia.Kernel.Geometry.BaseGeometry;

namespace SurfaceTools
{
    class SphereMeshBuilder
    {
        /// <summary>
        /// Assigned only at the end of a build that passes its guards, so it stays null if every
        /// build so far returned early.
        /// </summary>
        AlsatiaSurface resultSurface;
        bool quadSphere;
        /// <summary>
        /// segmentsU is read only by the UV sphere; the quad sphere uses segmentsV for both
        /// directions of every cube side.
        /// </summary>
        int segmentsU, segmentsV;
        double sphereRadius;
        Rhino.Geometry.Plane plane;

        public SphereMeshBuilder(Rhino.Geometry.Plane localSpace,
            SphereSettings settings)
        {
            segmentsU = settings.DivX;
            segmentsV = settings.DivY;
            // A negative radius becomes its magnitude, e.g. -5 gives a sphere of radius 5.
            sphereRadius = Math.Abs(settings.Radius);
            quadSphere = settings.IsQuadSphere;
            plane = localSpace;

            if (quadSphere)
            {
                BuildQuadSphere();
            }
            else
            {
                BuildUvSphere();
            }

        }


        public SphereMeshBuilder(Rhino.Geometry.Plane localSpace, double radius,
            int numSegmentsU, int numSegmentsV, bool isQuadSphere = false)
        {
            segmentsU = numSegmentsU;
            segmentsV = numSegmentsV;
            sphereRadius = Math.Abs(radius);
            plane = localSpace;
            quadSphere = isQuadSphere;

            if (quadSphere)
            {
                BuildQuadSphere();
            }
            else
            {
                BuildUvSphere();
            }
        }



        void BuildUvSphere()
        {
            // Zero or negative counts return before anything is built, leaving resultSurface as it
            // was.
            if (segmentsU < 1) { return; }

            if (segmentsV < 1) { return; }

            AlsatiaSurface surface = new AlsatiaSurface();
            double tolerance = Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
            // A radius below the model tolerance also leaves the result unchanged; this line and
            // the tolerance above need an active Rhino document.
            if (sphereRadius < Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance) { return; }

            Rhino.Geometry.Sphere sphere =
                new Rhino.Geometry.Sphere(plane.Origin,
                    sphereRadius);

            Rhino.Geometry.NurbsSurface nurbs = sphere.ToNurbsSurface();
            Rhino.Geometry.Interval domainU = nurbs.Domain(0);
            Rhino.Geometry.Interval domainV = nurbs.Domain(1);
            // Width of one cell in parameter space, e.g. a domain of 0 to 4 split into 8 segments
            // gives a step of 0.5.
            double stepU = Math.Abs(domainU.Min - domainU.Max)
                / segmentsU;

            double stepV = Math.Abs(domainV.Min - domainV.Max)
                / segmentsV;

            int countU = 0;

            for (double u = domainU.Min; u < domainU.Max; u += stepU)
            {
                // The loop advances u by repeated addition, so rounding can leave u just below the
                // domain end after the last cell; this counter stops the loop at exactly segmentsU
                // columns.
                if (countU == segmentsU) { break; }

                int countV = 0;

                for (double v = domainV.Min; v < domainV.Max; v += stepV)
                {
                    if (countV == segmentsV) { break; }

                    Rhino.Geometry.Point3d corner0 = nurbs.PointAt(u, v);
                    Rhino.Geometry.Point3d corner1 = nurbs.PointAt(u + stepU, v);
                    Rhino.Geometry.Point3d corner2 = nurbs.PointAt(u + stepU, v + stepV);
                    Rhino.Geometry.Point3d corner3 = nurbs.PointAt(u, v + stepV);

                    List<Rhino.Geometry.Point3d> facePoints = new List<Rhino.Geometry.Point3d>();

                    // Where several cell corners land on the same point of the sphere, as at a
                    // pole, nearby corners are replaced by exact copies so the Contains checks
                    // below treat them as equal. For example, if corner0 and corner1 both lie at a
                    // pole, corner0 becomes a copy of corner1 and the face ends up with three
                    // points, a triangle.
                    if (corner0.DistanceTo(corner1) < tolerance) { corner0 = new Rhino.Geometry.Point3d(corner1); }
                    if (corner0.DistanceTo(corner2) < tolerance) { corner0 = new Rhino.Geometry.Point3d(corner2); }
                    if (corner0.DistanceTo(corner3) < tolerance) { corner0 = new Rhino.Geometry.Point3d(corner3); }

                    if (corner1.DistanceTo(corner2) < tolerance) { corner1 = new Rhino.Geometry.Point3d(corner2); }
                    if (corner1.DistanceTo(corner3) < tolerance) { corner1 = new Rhino.Geometry.Point3d(corner3); }

                    if (corner2.DistanceTo(corner3) < tolerance) { corner2 = new Rhino.Geometry.Point3d(corner3); }

                    // Points keep the order corner0 to corner3, so the face winding follows the
                    // cell boundary even after a corner is dropped.
                    if (!facePoints.Contains(corner0)) { facePoints.Add(corner0); }
                    if (!facePoints.Contains(corner1)) { facePoints.Add(corner1); }
                    if (!facePoints.Contains(corner2)) { facePoints.Add(corner2); }
                    if (!facePoints.Contains(corner3)) { facePoints.Add(corner3); }

                    List<int> vertexIndices = surface.Vertices.AddPointsWithTolerance(
                        facePoints, 0d);

                    surface.Faces.AddFace(vertexIndices);

                    countV++;
                }

                countU++;
            }

            // The result is a deep copy of the working surface.
            resultSurface = surface.DeepCopy();

        }

        void BuildQuadSphere()
        {
            if (segmentsV < 1) { return; }

            // The seed side spans a cube from -radius to +radius; BuildSphereFace lays its grid on
            // the plane y = -radius.
            List<Alsatia.Kernel.AlsatiaSurface> initialFaces = new List<Alsatia.Kernel.AlsatiaSurface>
            {
                BuildSphereFace(
                    new Rhino.Geometry.BoundingBox(
                        new Rhino.Geometry.Point3d(-sphereRadius, -sphereRadius, -sphereRadius),
                        new Rhino.Geometry.Point3d(sphereRadius, sphereRadius, sphereRadius)),
                    sphereRadius)
            };
            // Same list object as initialFaces, not a copy.
            List<Alsatia.Kernel.AlsatiaSurface> cubeFaces = initialFaces;

            // Five copies of the seed give six sides; index 0 stays unrotated.
            cubeFaces.Add(cubeFaces[0].DeepCopy());
            cubeFaces.Add(cubeFaces[0].DeepCopy());
            cubeFaces.Add(cubeFaces[0].DeepCopy());
            cubeFaces.Add(cubeFaces[0].DeepCopy());
            cubeFaces.Add(cubeFaces[0].DeepCopy());

            // Rotations about world Z by 90, 180 and 270 degrees carry the y = -radius side to the
            // other three sides around Z, and the two rotations about X below carry it to the top
            // and bottom. All rotate about the world origin, which is the center of the sphere the
            // sides were projected on, so every side stays on that sphere.
            cubeFaces[1].TransformVertices(
                Rhino.Geometry.Transform.Rotation(
                    Rhino.RhinoMath.ToRadians(90), Rhino.Geometry.Vector3d.ZAxis, Rhino.Geometry.Point3d.Origin)
                );

            cubeFaces[2].TransformVertices(
                Rhino.Geometry.Transform.Rotation(
                    Rhino.RhinoMath.ToRadians(180), Rhino.Geometry.Vector3d.ZAxis, Rhino.Geometry.Point3d.Origin)
                );

            cubeFaces[3].TransformVertices(
                Rhino.Geometry.Transform.Rotation(
                    Rhino.RhinoMath.ToRadians(270), Rhino.Geometry.Vector3d.ZAxis, Rhino.Geometry.Point3d.Origin)
                );

            cubeFaces[4].TransformVertices(
                Rhino.Geometry.Transform.Rotation(
                    Rhino.RhinoMath.ToRadians(90), Rhino.Geometry.Vector3d.XAxis, Rhino.Geometry.Point3d.Origin)
                );

            cubeFaces[5].TransformVertices(
                Rhino.Geometry.Transform.Rotation(
                Rhino.RhinoMath.ToRadians(-90), Rhino.Geometry.Vector3d.XAxis, Rhino.Geometry.Point3d.Origin)
                );

            AlsatiaSurface merged = new AlsatiaSurface();
            // Flattens all six sides into one surface by re-adding the points of each face in
            // order and building a face from the returned indices.
            foreach (Alsatia.Kernel.AlsatiaSurface cubeFace in cubeFaces)
            {
                for (int faceIndex = 0; faceIndex < cubeFace.Faces.Count; faceIndex++)
                {
                    List<Rhino.Geometry.Point3d> facePoints = new List<Rhino.Geometry.Point3d>();
                    for (int pointIndex = 0; pointIndex < cubeFace.Faces[faceIndex].Count; pointIndex++)
                    {
                        facePoints.Add(cubeFace.Faces[faceIndex].Points[pointIndex]);
                    }

                    List<int> vertexIndices = merged.Vertices.AddPointsWithTolerance(facePoints, 0d);
                    merged.Faces.AddFace(vertexIndices);
                }
            }

            // The six sides surround the world origin, so moving the bounding box center to
            // plane.Origin places the sphere there.
            merged.TransformVertices(Rhino.Geometry.Transform.Translation(
                plane.Origin - merged.ComputeBounds().Center
                ));

            resultSurface = merged.DeepCopy();
        }

        /// <summary>
        /// Builds one cube side as a segmentsV by segmentsV grid of quads on the box face y =
        /// box.Min.Y, with each grid corner pushed radially onto a sphere of the given radius
        /// centered on the world origin.
        /// </summary>
        Alsatia.Kernel.AlsatiaSurface BuildSphereFace(Rhino.Geometry.BoundingBox box,
            double radius)
        {
            Alsatia.Kernel.AlsatiaSurface face = new Alsatia.Kernel.AlsatiaSurface();
            // With radius 2 and segmentsV 4 the box is 4 wide, so each cell is 1 unit in X and 1
            // unit in Z.
            double stepX =
                Math.Abs(box.Max.X - box.Min.X)
                / segmentsV;
            double stepZ =
                Math.Abs(box.Max.Z - box.Min.Z)
                / segmentsV;
            Rhino.Geometry.Sphere sphere =
                new Rhino.Geometry.Sphere(Rhino.Geometry.Plane.WorldXY, radius);

            for (int column = 0; column < segmentsV; column++)
            {
                for (int row = 0; row < segmentsV; row++)
                {
                    // Every corner starts at box.Min and is offset only in X and Z below, so all
                    // corners stay in the plane y = box.Min.Y.
                    Rhino.Geometry.Point3d corner0 = new Rhino.Geometry.Point3d(box.Min);
                    Rhino.Geometry.Point3d corner1 = new Rhino.Geometry.Point3d(box.Min);
                    Rhino.Geometry.Point3d corner2 = new Rhino.Geometry.Point3d(box.Min);
                    Rhino.Geometry.Point3d corner3 = new Rhino.Geometry.Point3d(box.Min);

                    // Corners run (column,row), (column+1,row), (column+1,row+1), (column,row+1),
                    // going around the cell in order.
                    Rhino.Geometry.Transform move0 =
                        Rhino.Geometry.Transform.Translation(
                            column * stepX, 0,
                            row * stepZ
                            );
                    Rhino.Geometry.Transform move1 =
                        Rhino.Geometry.Transform.Translation(
                            (column + 1) * stepX, 0,
                            row * stepZ
                            );
                    Rhino.Geometry.Transform move2 =
                        Rhino.Geometry.Transform.Translation(
                            (column + 1) * stepX, 0,
                            (row + 1) * stepZ
                            );
                    Rhino.Geometry.Transform move3 =
                        Rhino.Geometry.Transform.Translation(
                            column * stepX, 0,
                            (row + 1) * stepZ
                            );
                    

                    corner0.Transform(move0);
                    corner1.Transform(move1);
                    corner2.Transform(move2);
                    corner3.Transform(move3);

                    // Each corner is joined to the world origin, and the line's crossing with the
                    // sphere is the corner's radial projection. With radius 2, corner (-2,-2,-2)
                    // at distance about 3.46 projects to about (-1.155,-1.155,-1.155), while the
                    // side's center (0,-2,0) already lies on the sphere and stays put.
                    Rhino.Geometry.Line ray0 = new Rhino.Geometry.Line(corner0, Rhino.Geometry.Point3d.Origin);
                    Rhino.Geometry.Line ray1 = new Rhino.Geometry.Line(corner1, Rhino.Geometry.Point3d.Origin);
                    Rhino.Geometry.Line ray2 = new Rhino.Geometry.Line(corner2,Rhino.Geometry.Point3d.Origin);
                    Rhino.Geometry.Line ray3 = new Rhino.Geometry.Line(corner3,Rhino.Geometry.Point3d.Origin);

                    Rhino.Geometry.Intersect.LineSphereIntersection hit0 =
                        Rhino.Geometry.Intersect.Intersection.LineSphere(ray0, sphere,
                        out Rhino.Geometry.Point3d hitPoint0, out Rhino.Geometry.Point3d otherPoint0);

                    // Only the first point reported by the intersection becomes the vertex; the
                    // second point is not used.
                    corner0 = hitPoint0;

                    Rhino.Geometry.Intersect.LineSphereIntersection hit1 =
                        Rhino.Geometry.Intersect.Intersection.LineSphere(ray1, sphere,
                        out Rhino.Geometry.Point3d hitPoint1, out Rhino.Geometry.Point3d otherPoint1);

                    corner1 = hitPoint1;

                    Rhino.Geometry.Intersect.LineSphereIntersection hit2 =
                        Rhino.Geometry.Intersect.Intersection.LineSphere(ray2, sphere,
                        out Rhino.Geometry.Point3d hitPoint2, out Rhino.Geometry.Point3d otherPoint2);

                    corner2 = hitPoint2;

                    Rhino.Geometry.Intersect.LineSphereIntersection hit3 =
                        Rhino.Geometry.Intersect.Intersection.LineSphere(ray3, sphere,
                        out Rhino.Geometry.Point3d hitPoint3, out Rhino.Geometry.Point3d otherPoint3);

                    corner3 = hitPoint3;

                    // Each projected corner is added with a tolerance of 0, and the returned
                    // indices form the quad in corner order.
                    int id0 = face.Vertices.AddPoint(corner0, true, 0d);
                    int id1 = face.Vertices.AddPoint(corner1, true, 0d);
                    int id2 = face.Vertices.AddPoint(corner2, true, 0d);
                    int id3 = face.Vertices.AddPoint(corner3, true, 0d);

                    List<int> faceIndices = new List<int>();
                    faceIndices.Add(id0);
                    faceIndices.Add(id1);
                    faceIndices.Add(id2);
                    faceIndices.Add(id3);

                    face.Faces.AddFace(faceIndices);
                }
            }

            // Returns a deep copy of the finished side.
            return face.DeepCopy();
        }

            
        /// <summary>
        /// Rebuilds from the current fields on every call, replacing whatever the constructor
        /// built; returns null if the guards have stopped every build so far.
        /// </summary>
        public AlsatiaSurface GetSurface()
        {
            if (quadSphere)
            {
                BuildQuadSphere();
            }
            else
            {
                BuildUvSphere();
            }
            
            return resultSurface;
        }

    }
}
