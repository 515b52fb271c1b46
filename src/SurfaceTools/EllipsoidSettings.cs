/*
 * Holds the settings for an ellipsoid as plain properties: sizes along X, Y and Z, two division
 * counts, a plane and a quad flag.
 */
namespace SurfaceTools
{
    public class EllipsoidSettings
    {
        public EllipsoidSettings()
        {
            // The defaults give an elongated shape: X of 10 against Y and Z of 5. They also set
            // four divisions each way, turn the quad flag on and use the world XY plane.
            X = 10;
            Y = 5;
            Z = 5;
            DivX = 4;
            DivY = 4;
            IsQuadEllipsoid = true;
            Plane = Rhino.Geometry.Plane.WorldXY;
        }

        private bool isQuadEllipsoid;
        public bool IsQuadEllipsoid
        {
            get { return isQuadEllipsoid; }
            set { isQuadEllipsoid = value; }
        }

        private Rhino.Geometry.Plane plane;
        public Rhino.Geometry.Plane Plane
        {
            get { return plane; }
            set { plane = value; }
        }

        private double x;
        public double X
        {
            get { return x; }
            set { x = value; }
        }

        private double y;
        public double Y
        {
            get { return y; }
            set { y = value; }
        }
        private double z;
        /// <summary>
        /// Like X and Y, Z stores any double without checks.
        /// </summary>
        public double Z
        {
            get { return z; }
            set { z = value; }
        }
        private int divX;
        public int DivX
        {
            get { return divX; }
            set { divX = value; }
        }
        private int divY;
        public int DivY
        {
            get { return divY; }
            set { divY = value; }
        }
    }
}
