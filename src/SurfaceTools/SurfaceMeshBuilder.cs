/*
 * Builds a quad-faced box surface from box settings. The constructor runs Build straight away.
 * Build clamps the division counts, centres a box of the given size on the world origin and lets
 * CreateSurface tile each of the six sides into a grid of quads. It then moves the result from the
 * world XY plane onto the settings plane. GetSurface only hands back what Build stored, so one
 * builder always returns the same result. For a different box you need a new builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsatia.Kernel.Geometry;
using Alsatia.Kernel.Geometry.BaseGeometry;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using BoundingBox = Rhino.Geometry.BoundingBox;
using Transform = Rhino.Geometry.Transform;

namespace SurfaceTools
{
    class SurfaceMeshBuilder
    {
        /// <summary>
        /// The settings object is shared with the caller, and Build writes the clamped division
        /// counts back into it.
        /// </summary>
        private readonly BoxSettings settings;
        /// <summary>
        /// Assigned once, at the end of Build.
        /// </summary>
        private AlsatiaSurface surface;

        public SurfaceMeshBuilder(BoxSettings boxSettings)
        {
            settings = boxSettings;
            Build();
        }
        public AlsatiaSurface GetSurface(){

            return surface;
        }

        /// <summary>
        /// Each side is a grid of quads with the same step sizes, so the face count is 2·(DivX·DivZ
        /// + DivY·DivZ + DivX·DivY). For example, divisions 2, 3 and 4 give 2·(8 + 12 + 6) = 52
        /// quads. The corner order on each side is chosen so that, by the right-hand rule, every
        /// face normal points out of the box.
        /// </summary>
        AlsatiaSurface CreateSurface(BoundingBox box)
        {
            AlsatiaSurface result = new AlsatiaSurface();

            // Example: a box 10 wide with DivX = 4 gives stepX = 2.5, so the quad with ix = 1
            // spans x from Min.X + 2.5 to Min.X + 5.0.
            double stepX = Math.Abs(box.Max.X - box.Min.X) / settings.DivX;
            double stepY = Math.Abs(box.Max.Y - box.Min.Y) / settings.DivY;
            double stepZ = Math.Abs(box.Max.Z - box.Min.Z) / settings.DivZ;

            //face A
            for (int ix = 0; ix < settings.DivX; ix++)
            {
                for (int iz = 0; iz < settings.DivZ; iz++)
                {
                    // This side lies at Min.Y and steps along x and z from box.Min. The corners go
                    // +X and then +Z, which gives a normal of -Y, out of the box.
                    Point3d p0 = new Point3d(box.Min);
                    Point3d p1 = new Point3d(box.Min);
                    Point3d p2 = new Point3d(box.Min);
                    Point3d p3 = new Point3d(box.Min);
                    var move0 = Transform.Translation(ix*stepX, 0,
                        iz*stepZ);
                    var move1 = Transform.Translation((ix + 1) * stepX, 0,
                        iz * stepZ);
                    var move2 = Transform.Translation((ix + 1) * stepX, 0,
                        (iz + 1) * stepZ);
                    var move3 = Transform.Translation(ix * stepX, 0,
                        (iz + 1) * stepZ);
                    p0.Transform(move0);
                    p1.Transform(move1);
                    p2.Transform(move2);
                    p3.Transform(move3);
                    // Every quad adds its own four corners. The face is built from the indices
                    // that AddPoint returns, not from the loop counters.
                    var v0 = result.Vertices.AddPoint(p0, true, 0.0);
                    var v1 = result.Vertices.AddPoint(p1, true, 0.0);
                    var v2 = result.Vertices.AddPoint(p2, true, 0.0);
                    var v3 = result.Vertices.AddPoint(p3, true, 0.0);
                    var face = new List<int>();
                    face.Add(v0);
                    face.Add(v1);
                    face.Add(v2);
                    face.Add(v3);
                    result.Faces.AddFace(face);

                }
            }
            //face A1
            for (int iy = 0; iy < settings.DivY; iy++)
            {
                for (int iz = 0; iz < settings.DivZ; iz++)
                {
                    // This side lies at Max.X and steps along y and z. The corners go +Y and then
                    // +Z, which gives a normal of +X.
                    Point3d p0 = new Point3d(box.Max.X, box.Min.Y, box.Min.Z);
                    Point3d p1 = new Point3d(p0);
                    Point3d p2 = new Point3d(p0);
                    Point3d p3 = new Point3d(p0);
                    var move0 = Transform.Translation(0, iy * stepY,
                        iz * stepZ);
                    var move1 = Transform.Translation(0, (iy + 1) * stepY,
                        iz * stepZ);
                    var move2 = Transform.Translation(0, (iy + 1) * stepY,
                        (iz + 1) * stepZ);
                    var move3 = Transform.Translation(0, iy * stepY,
                        (iz + 1) * stepZ);
                    p0.Transform(move0);
                    p1.Transform(move1);
                    p2.Transform(move2);
                    p3.Transform(move3);
                    var v0 = result.Vertices.AddPoint(p0, true, 0.0);
                    var v1 = result.Vertices.AddPoint(p1, true, 0.0);
                    var v2 = result.Vertices.AddPoint(p2, true, 0.0);
                    var v3 = result.Vertices.AddPoint(p3, true, 0.0);
                    var face = new List<int>();
                    face.Add(v0);
                    face.Add(v1);
                    face.Add(v2);
                    face.Add(v3);
                    result.Faces.AddFace(face);
                }
            }
            //面B
            for (int ix = 0; ix < settings.DivX; ix++)
            {
                for (int iz = 0; iz < settings.DivZ; iz++)
                {
                    // This side lies at Max.Y. The corners are assigned from move3 back to move0,
                    // so the edges go +X and then -Z. That flips the normal to +Y, out of the box.
                    Point3d p0 = new Point3d(box.Min.X, box.Max.Y, box.Min.Z);
                    Point3d p1 = new Point3d(p0);
                    Point3d p2 = new Point3d(p0);
                    Point3d p3 = new Point3d(p0);
                    var move0 = Transform.Translation( ix * stepX, 0,
                        iz * stepZ);
                    var move1 = Transform.Translation((ix + 1) * stepX, 0,
                        iz * stepZ);
                    var move2 = Transform.Translation((ix + 1) * stepX, 0,
                        (iz + 1) * stepZ);
                    var move3 = Transform.Translation(ix * stepX, 0,
                        (iz + 1) * stepZ);
                    p0.Transform(move3);
                    p1.Transform(move2);
                    p2.Transform(move1);
                    p3.Transform(move0);
                    var v0 = result.Vertices.AddPoint(p0, true, 0.0);
                    var v1 = result.Vertices.AddPoint(p1, true, 0.0);
                    var v2 = result.Vertices.AddPoint(p2, true, 0.0);
                    var v3 = result.Vertices.AddPoint(p3, true, 0.0);
                    var face = new List<int> ();
                    face.Add(v0);
                    face.Add(v1);
                    face.Add(v2);
                    face.Add(v3);
                    result.Faces.AddFace(face);
                }
            }

            //面C
            for (int iy = 0; iy < settings.DivY; iy++)
            {
                for (int iz = 0; iz < settings.DivZ; iz++)
                {
                    // This side lies at Min.X and uses the same corner layout as the Max.X side.
                    // The face list below is reversed, which turns the normal to -X.
                    Point3d p0 = new Point3d(box.Min.X, box.Min.Y, box.Min.Z);
                    Point3d p1 = new Point3d(p0);
                    Point3d p2 = new Point3d(p0);
                    Point3d p3 = new Point3d(p0);
                    var move0 = Transform.Translation(0, iy * stepY,
                        iz * stepZ);
                    var move1 = Transform.Translation(0, (iy + 1) * stepY,
                        iz * stepZ);
                    var move2 = Transform.Translation(0, (iy + 1) * stepY,
                        (iz + 1) * stepZ);
                    var move3 = Transform.Translation(0, iy * stepY,
                        (iz + 1) * stepZ);
                    p0.Transform(move0);
                    p1.Transform(move1);
                    p2.Transform(move2);
                    p3.Transform(move3);
                    var v0 = result.Vertices.AddPoint(p0, true, 0.0);
                    var v1 = result.Vertices.AddPoint(p1, true, 0.0);
                    var v2 = result.Vertices.AddPoint(p2, true, 0.0);
                    var v3 = result.Vertices.AddPoint(p3, true, 0.0);
                    var face = new List<int> ();
                    face.Add(v3);
                    face.Add(v2);
                    face.Add(v1);
                    face.Add(v0);
                    result.Faces.AddFace(face);
                }
            }
            //面D
            for (int ix = 0; ix < settings.DivX; ix++)
            {
                for (int iy = 0; iy < settings.DivY; iy++)
                {
                    // This side lies at Min.Z and steps along x and y. The corners go +X and then
                    // +Y, which gives +Z, and the face list is reversed so the normal points -Z.
                    Point3d p0 = new Point3d(box.Min.X, box.Min.Y, box.Min.Z);
                    Point3d p1 = new Point3d(p0);
                    Point3d p2 = new Point3d(p0);
                    Point3d p3 = new Point3d(p0);
                    var move0 = Transform.Translation(ix * stepX, iy * stepY, 0
                        );
                    var move1 = Transform.Translation((ix + 1) * stepX, iy * stepY, 0);
                    var move2 = Transform.Translation((ix + 1) * stepX, (iy + 1) * stepY, 0);
                    var move3 = Transform.Translation(ix * stepX, (iy + 1) * stepY, 0);
                    p0.Transform(move0);
                    p1.Transform(move1);
                    p2.Transform(move2);
                    p3.Transform(move3);
                    var v0 = result.Vertices.AddPoint(p0, true, 0.0);
                    var v1 = result.Vertices.AddPoint(p1, true, 0.0);
                    var v2 = result.Vertices.AddPoint(p2, true, 0.0);
                    var v3 = result.Vertices.AddPoint(p3, true, 0.0);
                    var face = new List<int> ();
                    face.Add(v3);
                    face.Add(v2);
                    face.Add(v1);
                    face.Add(v0);
                    result.Faces.AddFace(face);
                }
            }
            //面E
            for (int ix = 0; ix < settings.DivX; ix++)
            {
                for (int iy = 0; iy < settings.DivY; iy++)
                {
                    // This side lies at Max.Z. It has the same layout as the Min.Z side but keeps
                    // the forward order, so the normal is +Z.
                    Point3d p0 = new Point3d(box.Min.X, box.Min.Y, box.Max.Z);
                    Point3d p1 = new Point3d(p0);
                    Point3d p2 = new Point3d(p0);
                    Point3d p3 = new Point3d(p0);
                    var move0 = Transform.Translation(ix * stepX, iy * stepY, 0
                        );
                    var move1 = Transform.Translation((ix + 1) * stepX, iy * stepY, 0);
                    var move2 = Transform.Translation((ix + 1) * stepX, (iy + 1) * stepY, 0);
                    var move3 = Transform.Translation(ix * stepX, (iy + 1) * stepY, 0);
                    p0.Transform(move0);
                    p1.Transform(move1);
                    p2.Transform(move2);
                    p3.Transform(move3);
                    var v0 = result.Vertices.AddPoint(p0, true, 0.0);
                    var v1 = result.Vertices.AddPoint(p1, true, 0.0);
                    var v2 = result.Vertices.AddPoint(p2, true, 0.0);
                    var v3 = result.Vertices.AddPoint(p3, true, 0.0);
                    var face = new List<int> ();
                    face.Add(v0);
                    face.Add(v1);
                    face.Add(v2);
                    face.Add(v3);
                    result.Faces.AddFace(face);
                }
            }
            return result;
        }

        /// <summary>
        /// The order matters. The clamp must come before CreateSurface, which divides by the counts
        /// and loops over them. The box is built at the origin and only moved onto the plane
        /// afterwards.
        /// </summary>
        private void Build()
        {
            // A zero or negative count would give a side no quads and a zero count would make the
            // step infinite, so each axis is held to at least one division.
            if (settings.DivX < 1)
                settings.DivX = 1;
            if (settings.DivY < 1)
                settings.DivY = 1;
            if (settings.DivZ < 1)
                settings.DivZ = 1;
            // Half the size each way centres the box on the origin. For example, X = 10 gives x
            // from -5 to 5, and a size of 0 gives steps of 0 and collapsed quads.
            Point3d corner = new Point3d(settings.X / 2, 
                settings.Y / 2,
                settings.Z / 2);
            Point3d oppositeCorner = new Point3d(-settings.X / 2, 
                -settings.Y / 2,
                -settings.Z / 2);
            BoundingBox box = new BoundingBox(corner, oppositeCorner);
            // A negative size would put the larger coordinate in Min. MakeValid reorders the
            // corners so that Min ≤ Max on every axis.
            box.MakeValid();
            AlsatiaSurface built = CreateSurface(box);
            // PlaneToPlane maps the world origin and axes onto the settings plane, so the box
            // centre lands on the plane origin with its sides along the plane axes.
            built.TransformVertices(Transform.PlaneToPlane(Plane.WorldXY, settings.Plane));
            surface = built;

        }
    }
}
