/*
 * Holds the settings for a rectangular box as plain read/write properties. The defaults are the
 * world XY plane, X and Y of 5, and four divisions each way.
 */
namespace SurfaceTools
{
    public class BoxSettings2
    {
        public BoxSettings2()
        {
            Plane = Rhino.Geometry.Plane.WorldXY;
            X = 5;
            Y = 5;
            DivX = 4;
            DivY = 4;
        }

        private double x;
        /// <summary>
        /// The setters store any value as given, including zero or negative sizes and division
        /// counts. Nothing here checks ranges.
        /// </summary>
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

        private Rhino.Geometry.Plane plane;
        public Rhino.Geometry.Plane Plane
        {
            get { return plane; }
            set { plane = value; }
        }
    }
}
