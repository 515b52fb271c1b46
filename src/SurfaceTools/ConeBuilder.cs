/*
 * Builds a faceted cone as an AlsatiaSurface from cone settings. It makes a Rhino NURBS surface
 * for the sloped side, or a flat disc when Height is not positive, then samples it on a DivX by
 * DivY parameter grid and turns each grid cell into a face. An optional cap face closes the ring
 * at the start of the V range, and its edges can be creased. The result is moved from world XY
 * into the settings plane and kept for GetSurface, which returns null when generation stopped
 * early.
 */
namespace SurfaceTools
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    using Rhino.Geometry;

    using Alsatia.Kernel.Geometry.BaseGeometry;

    /// <summary>
    /// Represents custom geometric cone
    /// </summary>
    internal class ConeBuilder
    {
        /// <summary>
        /// Cone from which the custom cone will be generated
        /// </summary>
        private readonly CylinderSettings2 _settings;

        /// <summary>
        /// Generated surface
        /// </summary>
        private AlsatiaSurface _surface;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConeBuilder"/> class.
        /// </summary>
        /// <param name="cone">Alsatia cone</param>
        public ConeBuilder(CylinderSettings2 cone)
        {
            this._settings = cone;
            // Generation runs inside the constructor, so GetSurface can be called right after
            // construction; on any early exit _surface stays null.
            this.Generate();
        }

        /// <summary>
        /// Create geometry
        /// </summary>
        private void Generate()
        {
            // A division count below one leaves _surface null without showing any message.
            if (this._settings.DivX < 1)
            {
                return;
            }

            if (this._settings.DivY < 1)
            {
                return;
            }

            // Moving the plane origin up to Height and passing -Height puts the apex at
            // (0,0,Height) and the base circle of radius Radius on the world XY plane.
            var plane = Plane.WorldXY;
            plane.OriginZ = this._settings.Height;

            NurbsSurface ncs;
            if (this._settings.Height > 0)
            {
                var cone = new Cone(plane, -this._settings.Height, this._settings.Radius);
                // ToBrep(false) leaves the base open, so face 0 is the sloped side.
                var brp = cone.ToBrep(false);
                ncs = brp.Faces[0].ToNurbsSurface();
            }
            else
            {
                // With zero or negative Height, revolving a radial segment around Z gives a flat
                // disc of radius Radius instead of a cone.
                var profile = new LineCurve(new Point3d(0, 0, 0), new Point3d(this._settings.Radius, 0, 0));
                var axis = new Line(new Point3d(0, 0, 0), new Point3d(0, 0, 1));
                var cone = RevSurface.Create(profile, axis);
                ncs = cone.ToNurbsSurface();
            }

            if (ncs == null)
            {
                // Shows a localized message from StringResources and stores no surface.
                MessageBox.Show(StringResources.GetString(50867));
                return;
            }

            var domainU = ncs.Domain(0);
            var domainV = ncs.Domain(1);

            // steps v, u
            var uStep = Math.Abs(domainU.Min - domainU.Max) / this._settings.DivX;
            // U is split into DivX steps and V into DivY steps; for a 0..1 U domain and DivX = 4,
            // uStep is 0.25, so i + 1 = DivX lands on domainU.Max.
            var vStep = Math.Abs(domainV.Min - domainV.Max) / this._settings.DivY;

            var surface = new AlsatiaSurface();
            for (var i = 0; i < this._settings.DivX; i++)
            {
                for (var j = 0; j < this._settings.DivY; j++)
                {
                    var pointOne = ncs.PointAt(domainU.Min + i * uStep, domainV.Min + j * vStep);
                    var pointTwo = ncs.PointAt(domainU.Min + (i + 1) * uStep, domainV.Min + j * vStep);
                    var pointThree = ncs.PointAt(domainU.Min + (i + 1) * uStep, domainV.Min + (j + 1) * vStep);
                    var pointFour = ncs.PointAt(domainU.Min + i * uStep, domainV.Min + (j + 1) * vStep);

                    // Cells in the last V row become triangles from the first three corners,
                    // dropping pointFour; all other cells are quads ordered one, two, three, four.
                    if (j == this._settings.DivY - 1)
                    {
                        var v0 = surface.Vertices.AddPoint(pointOne, true, 0);
                        var v1 = surface.Vertices.AddPoint(pointTwo, true, 0);
                        var v2 = surface.Vertices.AddPoint(pointThree, true, 0);
                        surface.Faces.AddFace(new List<int> { v0, v1, v2 });
                    }
                    else
                    {
                        var v0 = surface.Vertices.AddPoint(pointOne, true, 0);
                        var v1 = surface.Vertices.AddPoint(pointTwo, true, 0);
                        var v2 = surface.Vertices.AddPoint(pointThree, true, 0);
                        var v3 = surface.Vertices.AddPoint(pointFour, true, 0);
                        surface.Faces.AddFace(new List<int> { v0, v1, v2, v3 });
                    }
                }
            }

            // The cap is one n-gon with a corner for each of the DivX samples along domainV.Min;
            // reversing the list flips its winding relative to the sampling order.
            if (this._settings.Cap)
            {
                var ver = new List<int>();
                for (var i = 0; i < this._settings.DivX; i++)
                {
                    var j = 0;

                    var point = ncs.PointAt(domainU.Min + i * uStep, domainV.Min + j * vStep);
                    ver.Add(surface.Vertices.AddPoint(point, true, 0));
                }

                ver.Reverse();
                var bIndex = surface.Faces.AddFace(ver);

                // Marks every edge of the cap face as a crease, using the face index returned by
                // AddFace.
                if (this._settings.Crease)
                {
                    var creaseIndex = surface.Faces[bIndex].GetEdgeList();
                    surface.Edges.CreaseEdges.AddRange(creaseIndex);
                }
            }

            // Faces and creases are built around the world origin and moved into the settings
            // plane only at the end, so they all share one transform.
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
    }
}
