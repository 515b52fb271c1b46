/*
 * Builds a flat grid of quad faces centred on the origin and then moves it onto the plane from the
 * settings. The constructor runs Build at once. GetSurface returns the result, and GetMesh
 * converts it into a mesh with merged vertices and normals.
 */
namespace SurfaceTools
{
    using Alsatia.Kernel.Geometry.BaseGeometry;
    using Rhino.Geometry;
    using Rhino;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    class PlaneGridBuilder
    {
        BoxSettings2 settings;
        public AlsatiaSurface surface;
        public PlaneGridBuilder( BoxSettings2 settings )
        {
            this.settings = settings;
            this.Build();
        }
        void Build()
        {
            // Counts below one are raised to one, so there is at least one cell and the step
            // divisions never divide by zero.
            if( this.settings.DivX < 1 )
                this.settings.DivX = 1;
            if( this.settings.DivY < 1 )
                this.settings.DivY = 1;
            // Corners (X, Y) and (-X, -Y) span twice X by twice Y, and MakeValid orders Min and
            // Max so negative sizes work too.
            Point3d corner = new Point3d( this.settings.X , this.settings.Y , 0 );
            Point3d oppositeCorner = new Point3d( -this.settings.X , -this.settings.Y , 0 );
            BoundingBox box = new BoundingBox( corner , oppositeCorner );
            box.MakeValid();
            AlsatiaSurface clay = new AlsatiaSurface();
            // With X = 5 and DivX = 4, stepX is 10 / 4 = 2.5, and cells start at x = -5, -2.5, 0
            // and 2.5.
            double stepX = Math.Abs( corner.X - oppositeCorner.X ) / this.settings.DivX;
            double stepY = Math.Abs( corner.Y - oppositeCorner.Y ) / this.settings.DivY;
            for( int indexX = 0 ; indexX < this.settings.DivX ; indexX++ ) {
                for( int indexY = 0 ; indexY < this.settings.DivY ; indexY++ ) {
                    // Each corner starts at box.Min and is translated by its cell offsets.
                    Point3d p0 = new Point3d( box.Min );
                    Point3d p1 = new Point3d( box.Min );
                    Point3d p2 = new Point3d( box.Min );
                    Point3d p3 = new Point3d( box.Min );
                    Transform move0 = Transform.Translation( indexX * stepX , indexY * stepY , 0 );
                    Transform move1 = Transform.Translation( ( indexX + 1 ) * stepX , indexY * stepY , 0 );
                    Transform move2 = Transform.Translation( ( indexX + 1 ) * stepX , ( indexY + 1 ) * stepY , 0 );
                    Transform move3 = Transform.Translation( indexX * stepX , ( indexY + 1 ) * stepY , 0 );
                    p0.Transform( move0 );
                    p1.Transform( move1 );
                    p2.Transform( move2 );
                    p3.Transform( move3 );
                    int i0 = clay.Vertices.AddPoint( p0 , true , 0 );
                    int i1 = clay.Vertices.AddPoint( p1 , true , 0 );
                    int i2 = clay.Vertices.AddPoint( p2 , true , 0 );
                    int i3 = clay.Vertices.AddPoint( p3 , true , 0 );
                    clay.Faces.AddFace( new List<int>() { i0 , i1 , i2 , i3 } );
                }
            }
            // The grid is built in world XY and only now mapped onto the settings plane.
            clay.TransformVertices( Transform.PlaneToPlane( Plane.WorldXY , this.settings.Plane ) );
            this.surface = clay;
        }
        public AlsatiaSurface GetSurface()
        {
            return this.surface;
        }
        public Mesh GetMesh()
        {
            Mesh mesh;
            // Returns null if CreateMesh fails. Otherwise the mesh is compacted, identical
            // vertices are combined and face and vertex normals are recomputed.
            if( surface.CreateMesh( out mesh , false ) ) {
                mesh.Compact();
                mesh.Vertices.CombineIdentical( true , true );
                mesh.FaceNormals.ComputeFaceNormals();
                mesh.Normals.ComputeNormals();
                return mesh;
            }
            return null;
        }
    }
}
