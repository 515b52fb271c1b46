/*
 * Builds a quad-faced torus by sampling a NURBS torus on a divU by divV parameter grid. Both
 * constructors keep the minor radius below the major one and then run Build. Build leaves surface
 * null when counts or radii are rejected, and otherwise stores a deep copy of the built surface
 * for GetSurface.
 */
namespace SurfaceTools
{
    using Rhino;
    using Alsatia.Kernel.Geometry.BaseGeometry;
    using System.Collections.Generic;
    using System;
    using Rhino.Geometry;

    class TorusSurfaceBuilder
    {
        readonly double majorRadius;
        readonly double minorRadius;
        readonly int divU;
        readonly int divV;
        readonly Plane plane;
        AlsatiaSurface surface;
        public TorusSurfaceBuilder( Plane plane , double majorRadius , double minorRadius , int divU , int divV )
        {
            this.divU = divU;
            this.divV = divV;
            // Both radii become absolute values. A minor radius not below the major one becomes
            // the major radius less twice the model tolerance.
            this.majorRadius = Math.Abs( majorRadius );
            this.minorRadius = Math.Abs( minorRadius );
            if( this.minorRadius >= this.majorRadius ) {
                this.minorRadius = this.majorRadius - RhinoDoc.ActiveDoc.ModelAbsoluteTolerance * 2;
            }
            else {
                this.minorRadius = Math.Abs( minorRadius );
            }
            this.plane = plane;
            this.Build();
        }
        public TorusSurfaceBuilder( Plane plane , GridSettings settings )
        {
            // X is used as the major radius exactly as given. A Y not below it becomes X less ten
            // times the model tolerance; otherwise its absolute value is kept.
            this.majorRadius = settings.X;
            this.minorRadius = settings.Y;
            this.divU = settings.DivX;
            this.divV = settings.DivY;
            if( minorRadius >= majorRadius ) {
                minorRadius = majorRadius - RhinoDoc.ActiveDoc.ModelAbsoluteTolerance * 10;
            }
            else {
                minorRadius = Math.Abs( settings.Y );
            }
            this.plane = plane;
            this.Build();
        }
        void Build()
        {
            if( divU < 1 )
                return;
            if( divV < 1 )
                return;
            // Radii under the model tolerance are rejected.
            if( majorRadius < RhinoDoc.ActiveDoc.ModelAbsoluteTolerance ||
                minorRadius < RhinoDoc.ActiveDoc.ModelAbsoluteTolerance )
                return;
            Torus torus = new Torus( this.plane , this.majorRadius , this.minorRadius );
            NurbsSurface nurbs = torus.ToNurbsSurface();
            if( nurbs == null )
                return;
            Interval domainU = nurbs.Domain( 0 );
            Interval domainV = nurbs.Domain( 1 );
            double stepU = Math.Abs( domainU.Min - domainU.Max ) / this.divU;
            double stepV = Math.Abs( domainV.Min - domainV.Max ) / this.divV;
            AlsatiaSurface clay = new AlsatiaSurface();
            int indexU = 0;
            // u grows by repeated addition, and the index check stops after exactly divU columns
            // even if rounding leaves u just below Max. With domain 0 to 4 and divU 4, u runs 0,
            // 1, 2, 3, and the last cell reaches u + stepU = 4.
            for( double u = domainU.Min ; u < domainU.Max ; indexU++ , u += stepU ) {
                if( indexU == this.divU )
                    break;
                int indexV = 0;
                for( double v = domainV.Min ; v < domainV.Max ; indexV++ , v += stepV ) {
                    if( indexV == this.divV )
                        break;
                    // Corners run (u, v), (u+step, v), (u+step, v+step), (u, v+step), and the face
                    // keeps that index order.
                    Point3d p0 = nurbs.PointAt( u , v );
                    Point3d p1 = nurbs.PointAt( u + stepU , v );
                    Point3d p2 = nurbs.PointAt( u + stepU , v + stepV );
                    Point3d p3 = nurbs.PointAt( u , v + stepV );
                    int i0 = clay.Vertices.AddPoint( p0 , true , 0 );
                    int i1 = clay.Vertices.AddPoint( p1 , true , 0 );
                    int i2 = clay.Vertices.AddPoint( p2 , true , 0 );
                    int i3 = clay.Vertices.AddPoint( p3 , true , 0 );
                    List<int> faceVertices = new List<int>() { i0 , i1 , i2 , i3 };
                    clay.Faces.AddFace( faceVertices );
                }
            }
            this.surface = clay.DeepCopy();
            return;
        }
        public AlsatiaSurface GetSurface()
        {
            return this.surface;
        }
    }
}
