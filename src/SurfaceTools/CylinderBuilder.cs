/*
 * Builds a faceted cylinder or truncated cone as an AlsatiaSurface. Two coaxial circles with
 * separate bottom and top radii are lofted into one NURBS surface, which is sampled on a parameter
 * grid into quad faces. Optional caps at either loft end become single n-gon faces with opposite
 * winding, and each cap can have creased edges. Everything is built at the world origin and then
 * moved into the settings plane. ToMesh converts the stored surface into a Rhino mesh with
 * normals.
 */
namespace SurfaceTools
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Rhino.Geometry;

    using Alsatia.Kernel.Geometry.BaseGeometry;

    /// <summary>
    /// Represents custom geometric cylinder
    /// </summary>
    internal class CylinderBuilder 
    {
        /// <summary>
        /// A cylinder from which the custom cylinder will be generated
        /// </summary>
        private readonly TruncatedConeSettings _settings;

        /// <summary>
        /// Generated surface
        /// </summary>
        private AlsatiaSurface _surface;

        /// <summary>
        /// Initializes a new instance of the <see cref="CylinderBuilder"/> class.
        /// </summary>
        /// <param name="cylinder">Cylinder</param>
        public CylinderBuilder(TruncatedConeSettings cylinder)
        {
            this._settings = cylinder;
            // The surface is generated during construction; GetSurface and ToMesh only read the
            // stored result.
            this.Generate();
        }

        /// <summary>
        /// Create geometry
        /// </summary>
        private void Generate()
        {
            if (this._settings.DivX < 1)
            {
                return;
            }

            if (this._settings.DivY < 1)
            {
                return;
            }

            NurbsSurface nurbsSurface;
            // The top plane is world XY lifted by Height, so the circles are coaxial, with
            // RadiusBottom at z = 0 and RadiusTop at z = Height.
            var plane = new Plane(Plane.WorldXY);
            plane.Translate(Plane.WorldXY.ZAxis * this._settings.Height);

            var baseCircle = new Circle(Plane.WorldXY, this._settings.RadiusBottom);
            var topCircle = new Circle(plane, this._settings.RadiusTop);

            var l = new List<Curve>();
            var ncBase = baseCircle.ToNurbsCurve();
            var ncTop = topCircle.ToNurbsCurve();

            // If either circle fails to convert, _surface stays null.
            if (ncBase == null)
            {
                return;
            }

            if (ncTop == null)
            {
                return;
            }

            // Both curves are reversed together, which keeps the two sections running the same way
            // while flipping the direction of the lofted surface and so the winding of the side
            // quads.
            ncBase.Reverse();
            ncTop.Reverse();

            l.Add(ncBase);
            l.Add(ncTop);
            // Makes an open normal loft (last argument false) between exactly these two sections,
            // with no start or end points.
            var loft = Brep.CreateFromLoft(l, Point3d.Unset, Point3d.Unset, LoftType.Normal, false);

            // Any result other than a single Brep counts as failure, and nothing is stored.
            if (loft.Count() != 1)
            {
                return;
            }

            nurbsSurface = loft[0].Faces[0].ToNurbsSurface();
            var domainU = nurbsSurface.Domain(0);
            var domainV = nurbsSurface.Domain(1);

            // steps v, u
            var uStep = Math.Abs(domainU.Min - domainU.Max) / this._settings.DivY;
            // The axes are swapped relative to the cone: U gets DivY steps and V gets DivX steps,
            // so DivX is both the number of samples along V and the corner count of each cap.
            var vStep = Math.Abs(domainV.Min - domainV.Max) / this._settings.DivX;

            var surface = new AlsatiaSurface();
            // Every cell becomes a quad ordered (i,j), (i+1,j), (i+1,j+1), (i,j+1); unlike the
            // cone, no row is turned into triangles.
            for (var i = 0; i < this._settings.DivY; i++)
            {
                for (var j = 0; j < this._settings.DivX; j++)
                {
                    var pointOne = nurbsSurface.PointAt(domainU.Min + i * uStep, domainV.Min + j * vStep);
                    var pointTwo = nurbsSurface.PointAt(domainU.Min + (i + 1) * uStep, domainV.Min + j * vStep);
                    var pointThree = nurbsSurface.PointAt(domainU.Min + (i + 1) * uStep, domainV.Min + (j + 1) * vStep);
                    var pointFour = nurbsSurface.PointAt(domainU.Min + i * uStep, domainV.Min + (j + 1) * vStep);

                    var v0 = surface.Vertices.AddPoint(pointOne, true, 0);
                    var v1 = surface.Vertices.AddPoint(pointTwo, true, 0);
                    var v2 = surface.Vertices.AddPoint(pointThree, true, 0);
                    var v3 = surface.Vertices.AddPoint(pointFour, true, 0);

                    surface.Faces.AddFace(new List<int> { v0, v1, v2, v3 });
                }
            }

            // Bottom cap: DivX points at u = domainU.Min, taken along V in sampling order and
            // added as a single n-gon face.
            if (this._settings.CapBottom)
            {
                var ver = new List<int>();
                for (var i = 0; i < this._settings.DivX; i++)
                {
                    var j = 0;

                    var point = nurbsSurface.PointAt(domainU.Min + j * uStep, domainV.Min + i * vStep);
                    ver.Add(surface.Vertices.AddPoint(point, true, 0));
                }

                var bIndex = surface.Faces.AddFace(ver);

                if (this._settings.CreaseBottom)
                {
                    var creaseIndex = surface.Faces[bIndex].GetEdgeList();
                    surface.Edges.CreaseEdges.AddRange(creaseIndex);
                }
            }

            if (this._settings.CapTop)
            {
                var ver = new List<int>();
                for (var i = 0; i < this._settings.DivX; i++)
                {
                    // j = DivY gives domainU.Min + DivY * uStep, which is domainU.Max, the row at
                    // the other end of the loft.
                    var j = this._settings.DivY;

                    var point = nurbsSurface.PointAt(domainU.Min + j * uStep, domainV.Min + i * vStep);
                    ver.Add(surface.Vertices.AddPoint(point, true, 0));
                }

                // Both caps are sampled in the same V order, so reversing this one gives it the
                // opposite winding to the bottom cap.
                ver.Reverse();
                var index = surface.Faces.AddFace(ver);

                if (this._settings.CreaseTop)
                {
                    var creaseIndex = surface.Faces[index].GetEdgeList();
                    surface.Edges.CreaseEdges.AddRange(creaseIndex);
                }
            }

            // Moves the finished surface from world XY into the settings plane before storing it.
            var trt = Transform.PlaneToPlane(Plane.WorldXY, this._settings.Plane);
            surface.TransformVertices(trt);
            this._surface = surface;
        }

        /// <summary>
        /// Gets created surface
        /// </summary>
        /// <returns>The created surface</returns>
        public AlsatiaSurface GetSurface()
        {
            return this._surface;
        }

        /// <summary>
        /// Gets mesh from created surface
        /// </summary>
        /// <param name="normal">Whether vertex normals are computed</param>
        /// <returns>The mesh, or null if it could not be created</returns>
        public Mesh ToMesh(bool normal = false)
        {
            Mesh mesh;
            // Needs a stored surface; after an early exit in Generate, _surface is null.
            if (this._surface.CreateMesh(out mesh, false))
            {
                // After a successful conversion the mesh is compacted, identical vertices are
                // combined and face normals are computed; vertex normals are added only when
                // normal is true.
                mesh.Compact();
                mesh.Vertices.CombineIdentical(false, false);
                mesh.FaceNormals.ComputeFaceNormals();
                if (normal)
                {
                    mesh.Normals.ComputeNormals();
                }

                return mesh;
            }

            // Null signals that CreateMesh reported failure.
            return null;
        }
    }
}
