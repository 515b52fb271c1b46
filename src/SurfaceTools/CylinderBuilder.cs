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
            // Geometry is built once, here. Any early return below leaves _surface null.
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
            var plane = new Plane(Plane.WorldXY);
            // Translate moves this copy of WorldXY in place, so the top circle sits at Height.
            var v = plane.Translate(Plane.WorldXY.ZAxis * this._settings.Height);

            var baseCircle = new Circle(Plane.WorldXY, this._settings.RadiusBottom);
            var topCircle = new Circle(plane, this._settings.RadiusTop);

            var l = new List<Curve>();
            var ncBase = baseCircle.ToNurbsCurve();
            var ncTop = topCircle.ToNurbsCurve();

            if (ncBase == null)
            {
                return;
            }

            if (ncTop == null)
            {
                return;
            }

            // Both curves are reversed so they keep running the same way. Reversing only one would
            // twist the loft.
            ncBase.Reverse();
            var isReverse = ncTop.Reverse();

            l.Add(ncBase);
            l.Add(ncTop);
            var loft = Brep.CreateFromLoft(l, Point3d.Unset, Point3d.Unset, LoftType.Normal, false);

            // Anything other than exactly one loft result produces no surface.
            if (loft.Count() != 1)
            {
                return;
            }

            nurbsSurface = loft[0].Faces[0].ToNurbsSurface();
            var domainU = nurbsSurface.Domain(0);
            var domainV = nurbsSurface.Domain(1);

            // steps v, u
            var uu = Math.Abs(domainU.Min - domainU.Max) / this._settings.DivY;
            var vv = Math.Abs(domainV.Min - domainV.Max) / this._settings.DivX;

            var bhd = new AlsatiaSurface();
            for (var i = 0; i < this._settings.DivY; i++)
            {
                for (var j = 0; j < this._settings.DivX; j++)
                {
                    var pointOne = nurbsSurface.PointAt(domainU.Min + i * uu, domainV.Min + j * vv);
                    var pointTwo = nurbsSurface.PointAt(domainU.Min + (i + 1) * uu, domainV.Min + j * vv);
                    var pointTree = nurbsSurface.PointAt(domainU.Min + (i + 1) * uu, domainV.Min + (j + 1) * vv);
                    var pointFour = nurbsSurface.PointAt(domainU.Min + i * uu, domainV.Min + (j + 1) * vv);

                    var ss = bhd.Vertices.AddPoint(pointOne, true, 0);
                    var sss = bhd.Vertices.AddPoint(pointTwo, true, 0);
                    var ssss = bhd.Vertices.AddPoint(pointTree, true, 0);
                    var sssss = bhd.Vertices.AddPoint(pointFour, true, 0);

                    var index = bhd.Faces.AddFace(new List<int> { ss, sss, ssss, sssss });
                }
            }

            if (this._settings.CapBottom)
            {
                var ver = new List<int>();
                for (var i = 0; i < this._settings.DivX; i++)
                {
                    var j = 0;

                    // The cap ring samples v from Min up to one step short of Max, so the seam
                    // point is not repeated.
                    var point = nurbsSurface.PointAt(domainU.Min + j * uu, domainV.Min + i * vv);
                    ver.Add(bhd.Vertices.AddPoint(point, true, 0));
                }

                var bIndex = bhd.Faces.AddFace(ver);

                if (this._settings.CreaseBottom)
                {
                    var creaseIndex = bhd.Faces[bIndex].GetEdgeList();
                    bhd.Edges.CreaseEdges.AddRange(creaseIndex);
                }
            }

            if (this._settings.CapTop)
            {
                var ver = new List<int>();
                for (var i = 0; i < this._settings.DivX; i++)
                {
                    var j = this._settings.DivY;

                    var point = nurbsSurface.PointAt(domainU.Min + j * uu, domainV.Min + i * vv);
                    ver.Add(bhd.Vertices.AddPoint(point, true, 0));
                }

                // The top ring is reversed so that it winds opposite to the bottom cap.
                ver.Reverse();
                var index = bhd.Faces.AddFace(ver);

                if (this._settings.CreaseTop)
                {
                    var creaseIndex = bhd.Faces[index].GetEdgeList();
                    bhd.Edges.CreaseEdges.AddRange(creaseIndex);
                }
            }

            // The shape is built around world Z and then moved onto the requested plane.
            var trt = Transform.PlaneToPlane(Plane.WorldXY, this._settings.Plane);
            bhd.TransformVertices(trt);
            this._surface = bhd;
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
            if (this._surface.CreateMesh(out mesh, false))
            {
                mesh.Compact();
                // Merges vertices that coincide along shared quad edges and the seam.
                var isCombine = mesh.Vertices.CombineIdentical(false, false);
                var isFaceNormales = mesh.FaceNormals.ComputeFaceNormals();
                if (normal)
                {
                    var isVertexNormals = mesh.Normals.ComputeNormals();
                }

                return mesh;
            }

            // Null is returned when the surface cannot be meshed.
            return null;
        }
    }
}
