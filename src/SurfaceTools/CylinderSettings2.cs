/*
 * Holds the settings for a cylinder as plain properties: a plane, a radius, a height, two division
 * counts and two flags. The defaults are the world XY plane, radius 5, height 8, eight divisions
 * each way and both flags off.
 */
namespace SurfaceTools
{
    public class CylinderSettings2
    {

        public CylinderSettings2()
        {
            Plane = Rhino.Geometry.Plane.WorldXY;
            Radius = 5;
            Height = 8;
            DivX = 8;
            DivY = 8;
            Cap = false;
            Crease = false;
        }

        private Rhino.Geometry.Plane plane;
        /// <summary>
        /// Rhino's Plane is a struct, so the getter returns a copy. To move the cylinder, assign a
        /// whole new plane through the setter.
        /// </summary>
        public Rhino.Geometry.Plane Plane
        {
            get { return plane; }
            set { plane = value; }
        }

        private double radius;
        public double Radius
        {
            get { return radius; }
            set { radius = value; }
        }

        private double height;
        public double Height
        {
            get { return height; }
            set { height = value; }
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

        private bool cap;
        public bool Cap
        {
            get { return cap; }
            set { cap = value; }
        }

        private bool crease;
        public bool Crease
        {
            get { return crease; }
            set { crease = value; }
        }
    }
}
