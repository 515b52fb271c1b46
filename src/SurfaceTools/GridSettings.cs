/*
 * Holds the settings for a flat grid on a plane as plain properties. The defaults are the world XY
 * plane, X of 5, Y of 3, and eight divisions each way.
 */
namespace SurfaceTools
{
    public class GridSettings
    {
        public GridSettings()
        {
            Plane = Rhino.Geometry.Plane.WorldXY;
            X = 5;
            Y = 3;
            DivX = 8;
            DivY = 8;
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

        private int divX;
        /// <summary>
        /// Division counts are stored as given, so zero or negative values pass through unchanged.
        /// </summary>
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
