/*
 * Builds an ellipsoid as an AlsatiaSurface in one of two ways, chosen by IsQuadEllipsoid. The
 * sphere path samples a Rhino sphere's NURBS surface on a DivX by DivY grid, turns cells with
 * coincident corners into triangles, then scales Y and Z relative to X and moves the result into
 * the settings plane. The quad path projects a grid on one cube face onto a unit sphere, then
 * copies and rotates it to all six faces. It merges them into one surface and scales it by half of
 * each radius around the plane. The constructor runs generation once, and GetSurface returns the
 * stored result or null.
 */
namespace SurfaceTools
{
    using System;
    using System.Collections.Generic;

    using Rhino;
    using Rhino.Geometry;
    using Rhino.Geometry.Intersect;

    using Alsatia.Kernel.Geometry.BaseGeometry;

    /// <summary>
    /// Represents ellipsoid 
    /// </summary>
    internal class EllipsoidBuilder
    {
        /// <summary>
        /// Divisions in X axes
        /// </summary>
        private readonly int _divisionsX;

        /// <summary>
        /// Divisions in Y axes
        /// </summary>
        private readonly int _divisionsY;

        /// <summary>
        /// Is box shape
        /// </summary>
        private readonly bool _isQuadEllipsoid;

        /// <summary>
        /// Radius in X axes
        /// </summary>
        private readonly double _radiusX;

        /// <summary>
        /// Radius in Y axes
        /// </summary>
        private readonly double _radiusY;

        /// <summary>
        /// Radius in Z axes
        /// </summary>
        private readonly double _radiusZ;

        /// <summary>
        /// Generated surface
        /// </summary>
        private AlsatiaSurface _surface;

        /// <summary>
        /// Plane in which ellipsoid will be created
        /// </summary>
        private Plane _plane;

        /// <summary>
        /// Initializes a new instance of the <see cref="EllipsoidBuilder"/> class.
        /// </summary>
        /// <param name="ellipsoid">Ellipsoid</param>
        public EllipsoidBuilder(EllipsoidSettings ellipsoid)
        {
            this._plane = ellipsoid.Plane;

            // Radii are stored as absolute values, so negative settings give the same shape as
            // positive ones.
            this._radiusX = Math.Abs(ellipsoid.X);
            this._radiusY = Math.Abs(ellipsoid.Y);
            this._radiusZ = Math.Abs(ellipsoid.Z);

            this._divisionsX = ellipsoid.DivX;
            this._divisionsY = ellipsoid.DivY;
            this._isQuadEllipsoid = ellipsoid.IsQuadEllipsoid;

            // The shape is built during construction; GetSurface only returns the stored result.
            this.Generate();
        }

        /// <summary>
        /// Generate geometry
        /// </summary>
        private void Generate()
        {
            // The quad path reads only DivX; the sphere path uses both DivX and DivY.
            if (this._isQuadEllipsoid)
            {
                // ellipsoid.IsQuadEllipsoid == true
                this.GenerateQuadEllipsoid();
            }
            else
            {
                // generate sphere with radius X of ellipsoid
                this.GenerateSphere();
            }
        }

        /// <summary>
        /// Generate sphere with radius X of ellipsoid
        /// </summary>
        private void GenerateSphere()
        {
            var surface = new AlsatiaSurface();

            // The sphere radius is half of X, so X acts as the full width; for example, X = 10
            // gives radius 5.
            var sphere = new Sphere(Plane.WorldXY.Origin, this._radiusX / 2);
            var cs = sphere.ToNurbsSurface();

            var ms = cs.Domain(0);
            var ns = cs.Domain(1);

            // Each parameter span is split evenly; a span of 4 with DivX = 8 gives mss = 0.5.
            var mss = Math.Abs(ms.Min - ms.Max) / this._divisionsX;
            var nss = Math.Abs(ns.Min - ns.Max) / this._divisionsY;

            var mc = 0;
            // The counter mc bounds the loop together with m < Max, because repeated
            // floating-point additions of mss can leave m just under Max after DivX steps, which
            // would otherwise add an extra row.
            for (double m = ms.Min; m < ms.Max; mc++, m += mss)
            {
                if (mc == this._divisionsX)
                {
                    break;
                }

                var n = 0;
                // The same counter guard applies here: n stops the V loop after exactly DivY
                // cells.
                for (double c = ns.Min; c < ns.Max; n++, c += nss)
                {
                    if (n == this._divisionsY)
                    {
                        break;
                    }

                    var dropFirst = false;
                    var dropSecond = false;
                    var dropThird = false;
                    // Corners are taken counter-clockwise in parameter space: (m,c), (m+mss,c),
                    // (m+mss,c+nss), (m,c+nss).
                    var firstPoint = cs.PointAt(m, c);
                    var secondPoint = cs.PointAt(m + mss, c);
                    var treePoint = cs.PointAt(m + mss, c + nss);
                    var fourPoint = cs.PointAt(m, c + nss);

                    // Vertices
                    var firstIndex = surface.Vertices.AddPoint(firstPoint, true, 0.0);
                    var secondIndex = surface.Vertices.AddPoint(secondPoint, true, 0.0);
                    var treeIndex = surface.Vertices.AddPoint(treePoint, true, 0.0);
                    var fourIndex = surface.Vertices.AddPoint(fourPoint, true, 0.0);
                    
                    // Equal indices mean two corners resolved to the same stored vertex, as where
                    // an edge of the sphere's parameter rectangle collapses to a pole; each
                    // earlier duplicate is dropped so the cell becomes a triangle.
                    if ((firstIndex == secondIndex) || (firstIndex == treeIndex) || (firstIndex == fourIndex))
                    {
                        dropFirst = true;
                    }

                    if ((secondIndex == treeIndex) || (secondIndex == fourIndex))
                    {
                        dropSecond = true;
                    }

                    if (treeIndex == fourIndex)
                    {
                        dropThird = true;
                    }

                    // Faces
                    var faces = new List<int>();
                    if (!dropFirst)
                    {
                        faces.Add(firstIndex);
                    }

                    if (!dropSecond)
                    {
                        faces.Add(secondIndex);
                    }

                    if (!dropThird)
                    {
                        faces.Add(treeIndex);
                    }

                    // fourIndex is always kept, so a repeated corner survives only at its last
                    // position; for example, if the first corner equals the fourth, the face is
                    // second, third, fourth.
                    faces.Add(fourIndex);
                    surface.Faces.AddFace(faces);
                }
            }

            // Scaling relative to X turns the sphere into the ellipsoid: X = 10, Y = 20, Z = 5
            // give factors 1, 2 and 0.5, and semi-axes 5, 10 and 2.5; if any radius is zero, the
            // sphere is left unscaled.
            if ((this._radiusX != 0) && (this._radiusY != 0) && (this._radiusZ != 0))
            {
                var sx = this._radiusY / this._radiusX;
                var sz = this._radiusZ / this._radiusX; 
                var scaleEllipsoid = Transform.Scale(Plane.WorldXY, 1, sx, sz);
                surface.TransformVertices(scaleEllipsoid);
            }

            // Rotate to plane
            surface.TransformVertices(Transform.PlaneToPlane(Plane.WorldXY, this._plane));

            this._surface = surface.DeepCopy();
        }

        /// <summary>
        /// ellipsoid.IsQuadEllipsoid == true
        /// </summary>
        private void GenerateQuadEllipsoid()
        {
            // Below one division no patches are made, and _surface stays null.
            if (this._divisionsX < 1)
            {
                return;
            }

            var sides = new List<Alsatia.Kernel.AlsatiaSurface>();
            // One patch is built on the y = -1 face of the cube from -1 to 1 and copied five times
            // before any rotation, so all six copies start identical.
            sides.Add(this.CreateBoxSide(new BoundingBox(new Point3d(-1.0, -1.0, -1.0), new Point3d(1.0, 1.0, 1.0))));
            sides.Add(sides[0].DeepCopy());
            sides.Add(sides[0].DeepCopy());
            sides.Add(sides[0].DeepCopy());
            sides.Add(sides[0].DeepCopy());
            sides.Add(sides[0].DeepCopy());

            // Rotations about Z by 90, 180 and 270 degrees carry copies to the other three
            // vertical faces; rotations of +90 and -90 degrees about X carry copies to the z = -1
            // and z = +1 faces.
            sides[1].TransformVertices(Transform.Rotation(RhinoMath.ToRadians(90.0), Vector3d.ZAxis, Point3d.Origin));
            sides[2].TransformVertices(Transform.Rotation(RhinoMath.ToRadians(180.0), Vector3d.ZAxis, Point3d.Origin));
            sides[3].TransformVertices(Transform.Rotation(RhinoMath.ToRadians(270.0), Vector3d.ZAxis, Point3d.Origin));

            sides[4].TransformVertices(Transform.Rotation(RhinoMath.ToRadians(90.0), Vector3d.XAxis, Point3d.Origin));
            sides[5].TransformVertices(Transform.Rotation(RhinoMath.ToRadians(-90.0), Vector3d.XAxis, Point3d.Origin));

            var surface = new AlsatiaSurface();
            // Each patch face's corner points are re-added to the combined surface in face order,
            // so winding is kept and all six patches share one vertex list.
            foreach (var face in sides)
            {
                for (var i = 0; i < face.Faces.Count; i++)
                {
                    var pts = new List<Point3d>();
                    for (var j = 0; j < face.Faces[i].Count; j++)
                    {
                        pts.Add(face.Faces[i].Points[j]);
                    }

                    var vts = surface.Vertices.AddPointsWithTolerance(pts, 0);
                    surface.Faces.AddFace(vts);
                }
            }

            // The combined shape is a unit sphere built around the world origin; this step moves
            // its bounding-box center onto the plane origin before scaling.
            surface.TransformVertices(Transform.Translation(this._plane.Origin - surface.ComputeBounds().Center));
            this._surface = surface.DeepCopy();
            // Scaling about the plane by half of each radius turns the unit sphere into an
            // ellipsoid; for example, X = 4 gives a semi-axis of 2 along the plane's X axis.
            var s = Transform.Scale(this._plane, this._radiusX / 2, this._radiusY / 2, this._radiusZ / 2);
            this._surface.TransformVertices(s);
        }

        /// <summary>
        /// Generate box
        /// </summary>
        /// <param name="boundBox">Bound box</param>
        /// <returns>Generated box</returns>
        private Alsatia.Kernel.AlsatiaSurface CreateBoxSide(BoundingBox boundBox)
        {
            var surface = new Alsatia.Kernel.AlsatiaSurface();

            // Both steps use DivX, so each patch is a DivX by DivX grid across the 2-unit face;
            // DivX = 2 gives steps of 1 and corner x values of -1, 0 and 1.
            var ms = Math.Abs(boundBox.Max.X - boundBox.Min.X) / this._divisionsX;
            var ns = Math.Abs(boundBox.Max.Z - boundBox.Min.Z) / this._divisionsX;

            // The unit sphere at the origin onto which the grid points are projected.
            var sphere = new Sphere(Plane.WorldXY, 1);

            for (var i = 0; i < this._divisionsX; i++)
            {
                for (var k = 0; k < this._divisionsX; k++)
                {
                    var pointOne = new Point3d(boundBox.Min);
                    var pointTwo = new Point3d(boundBox.Min);
                    var pointThree = new Point3d(boundBox.Min);
                    var pointFour = new Point3d(boundBox.Min);

                    // Offsets move from the box minimum along X and Z only, which keeps every grid
                    // point on the y = Min.Y face.
                    var trToOne = Transform.Translation(i * ms, 0, k * ns);
                    var trToTwo = Transform.Translation((i + 1) * ms, 0, k * ns);
                    var trToThree = Transform.Translation((i + 1) * ms, 0, (k + 1) * ns);
                    var trToFour = Transform.Translation(i * ms, 0, (k + 1) * ns);

                    pointOne.Transform(trToOne);
                    pointTwo.Transform(trToTwo);
                    pointThree.Transform(trToThree);
                    pointFour.Transform(trToFour);

                    // Intersecting the line through each grid point and the origin with the unit
                    // sphere, and keeping the first returned point, places each corner on the
                    // sphere.
                    var lineOne = new Line(pointOne, Point3d.Origin);
                    var lineTwo = new Line(pointTwo, Point3d.Origin);
                    var lineThree = new Line(pointThree, Point3d.Origin);
                    var lineFour = new Line(pointFour, Point3d.Origin);

                    Point3d pointOne1, pointOne2;
                    Intersection.LineSphere(lineOne, sphere, out pointOne1, out pointOne2);
                    pointOne = pointOne1;

                    Point3d pointTwo1, pointTwo2;
                    Intersection.LineSphere(lineTwo, sphere, out pointTwo1, out pointTwo2);
                    pointTwo = pointTwo1;

                    Point3d pointThree1, pointThree2;
                    Intersection.LineSphere(lineThree, sphere, out pointThree1, out pointThree2);
                    pointThree = pointThree1;

                    Point3d pointFour1, pointFour2;
                    Intersection.LineSphere(lineFour, sphere, out pointFour1, out pointFour2);
                    pointFour = pointFour1;

                    // The four projected corners are added and joined into one quad in grid order.
                    var firstIndex = surface.Vertices.AddPoint(pointOne, true, 0);
                    var secondIndex = surface.Vertices.AddPoint(pointTwo, true, 0);
                    var treeIndex = surface.Vertices.AddPoint(pointThree, true, 0);
                    var fourIndex = surface.Vertices.AddPoint(pointFour, true, 0);

                    List<int> faces = new List<int>() { firstIndex, secondIndex, treeIndex, fourIndex };

                    surface.Faces.AddFace(faces);
                }
            }

            return surface.DeepCopy();
        }

        /// <summary>
        /// Gets created surface
        /// </summary>
        /// <returns>The created surface</returns>
        public AlsatiaSurface GetSurface()
        {
            // Returns null when generation stopped early.
            return this._surface;
        }
    }
}
