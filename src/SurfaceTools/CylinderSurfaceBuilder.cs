/*
 * Builds a quad-faced cylinder side or flat disk from the settings, with optional n-gon caps. The
 * constructor copies the settings into fields and runs Build at once. Build samples a NURBS
 * surface on a divRadius by divHeight parameter grid and adds one four-vertex face per cell. It
 * then adds caps from the rings at both ends of the second parameter, optionally marking their
 * edges as creases. Rejected input or a failed conversion leaves surface null.
 */
namespace SurfaceTools
{
    using Rhino;
    using Alsatia.Kernel.Geometry.BaseGeometry;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Rhino.Geometry;

    class CylinderSurfaceBuilder
    {
        readonly bool capBottom;
        readonly bool capTop;
        readonly bool creaseBottom;
        readonly bool creaseTop;
        readonly double height;
        readonly double radius;
        readonly int divRadius;
        readonly int divHeight;
        AlsatiaSurface surface;
        Plane plane;
        public CylinderSurfaceBuilder( CylinderSettings settings )
        {
            this.plane = settings.Plane;
            this.divRadius = settings.DivRadius;
            this.divHeight = settings.DivHeight;
            this.radius = settings.Radius;
            this.height = settings.Height;
            this.capTop = settings.CapTop;
            this.capBottom = settings.CapBottom;
            this.creaseBottom = settings.CreaseBottom;
            this.creaseTop = settings.CreaseTop;
            this.Build();
        }
        void Build()
        {
            // A division count below one or a non-positive radius makes Build return early, so
            // GetSurface yields null.
            if( divRadius < 1 )
                return;
            if( divHeight < 1 )
                return;
            if( this.radius <= 0 )
                return;
            NurbsSurface nurbs = null;
            // A positive height gives the uncapped side face of a cylinder on the plane, and zero
            // or negative height takes the disk branch.
            if( this.height > 0 ) {
                Circle circle = new Circle( this.plane , this.radius );
                Cylinder cylinder = new Cylinder( circle , this.height );
                Brep brep = cylinder.ToBrep( false , false );
                nurbs = brep.Faces[ 0 ].ToNurbsSurface();
            }
            else {
                // Revolves a radial segment of length radius around a unit axis into a flat disk;
                // only the plane's origin is used, with the segment along world X and the axis
                // along world Z.
                LineCurve profile = new LineCurve( this.plane.Origin , new Point3d( this.plane.Origin.X + this.radius , this.plane.Origin.Y , this.plane.Origin.Z ) );
                Line axis = new Line( this.plane.Origin , new Point3d( this.plane.Origin.X , this.plane.Origin.Y , this.plane.Origin.Z + 1 ) );
                RevSurface revSurface = RevSurface.Create( profile , axis );
                nurbs = revSurface.ToNurbsSurface();
            }
            // If no NURBS surface came out, a message from the string resources is shown and no
            // surface is stored.
            if( nurbs == null ) {
                MessageBox.Show( StringResources.GetString( 50867 ) );
                return;
            }
            Interval domainU = nurbs.Domain( 0 );
            Interval domainV = nurbs.Domain( 1 );
            // A u domain of length 8 with divRadius 4 gives stepU 2, so cells start at Min, Min+2,
            // Min+4 and Min+6, and the last cell ends at Max.
            double stepU = Math.Abs( domainU.Min - domainU.Max ) / this.divRadius;
            double stepV = Math.Abs( domainV.Min - domainV.Max ) / this.divHeight;
            AlsatiaSurface clay = new AlsatiaSurface();
            for( int indexU = 0 ; indexU < divRadius ; indexU++ ) {
                for( int indexV = 0 ; indexV < divHeight ; indexV++ ) {
                    // Corners run (u, v), (u+step, v), (u+step, v+step), (u, v+step), and the face
                    // lists the returned indices in that order.
                    Point3d p0 = nurbs.PointAt( domainU.Min + indexU * stepU , domainV.Min + indexV * stepV );
                    Point3d p1 = nurbs.PointAt( domainU.Min + ( indexU + 1 ) * stepU , domainV.Min + indexV * stepV );
                    Point3d p2 = nurbs.PointAt( domainU.Min + ( indexU + 1 ) * stepU , domainV.Min + ( indexV + 1 ) * stepV );
                    Point3d p3 = nurbs.PointAt( domainU.Min + indexU * stepU , domainV.Min + ( indexV + 1 ) * stepV );
                    int i0 = clay.Vertices.AddPoint( p0 , true , 0 );
                    int i1 = clay.Vertices.AddPoint( p1 , true , 0 );
                    int i2 = clay.Vertices.AddPoint( p2 , true , 0 );
                    int i3 = clay.Vertices.AddPoint( p3 , true , 0 );
                    int faceIndex = clay.Faces.AddFace( new List<int>() { i0 , i1 , i2 , i3 } );
                }
            }
            List<int> bottomVertices = new List<int>();
            if( this.capBottom ) {
                // Samples one point per u step on the v = Min ring, divRadius points in all, which
                // become a single n-gon face.
                for( int indexU = 0 ; indexU < divRadius ; indexU++ ) {
                    int indexV = 0;
                    Point3d point = nurbs.PointAt( domainU.Min + indexU * stepU , domainV.Min + indexV * stepV );
                    bottomVertices.Add( clay.Vertices.AddPoint( point , true , 0 ) );
                }
                // Reversing the ring makes the cap's vertex order run opposite to the sampling
                // order.
                bottomVertices.Reverse();
                int bottomFace = clay.Faces.AddFace( bottomVertices );
                // Every edge of the cap face is added to the surface's crease edge list.
                if( this.creaseBottom ) {
                    List<int> bottomEdges = clay.Faces[ bottomFace ].GetEdgeList();
                    clay.Edges.CreaseEdges.AddRange( bottomEdges );
                }
            }
            if( this.capTop ) {
                List<int> topVertices = new List<int>();
                for( int indexU = 0 ; indexU < divRadius ; indexU++ ) {
                    // With indexV equal to divHeight, samples fall at Min + divHeight * stepV, the
                    // end of the v domain, which is the last ring of the side grid.
                    int indexV = this.divHeight;
                    Point3d point = nurbs.PointAt( domainU.Min + indexU * stepU , domainV.Min + indexV * stepV );
                    topVertices.Add( clay.Vertices.AddPoint( point , true , 0 ) );
                }
                bottomVertices.Reverse();
                int topFace = clay.Faces.AddFace( topVertices );
                if( this.creaseTop ) {
                    List<int> topEdges = clay.Faces[ topFace ].GetEdgeList();
                    clay.Edges.CreaseEdges.AddRange( topEdges );
                }
            }
            this.surface = clay;
        }
        /// <summary>
        /// Returns null when Build returned early.
        /// </summary>
        public AlsatiaSurface GetSurface()
        {
            return this.surface;
        }
    }
}
