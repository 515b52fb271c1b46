/*
 * Holds the settings for a sphere as plain properties. The defaults are the world XY plane, radius
 * 5, eight X divisions, four Y divisions and the quad flag on.
 */
namespace SurfaceTools
{
    public class SphereSettings
    {
        public SphereSettings()
        {
            Plane = Rhino.Geometry.Plane.WorldXY;
            Radius = 5;
            DivX = 8;
            DivY = 4;
            IsQuadSphere = true;
        }

        private Rhino.Geometry.Plane plane;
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

        private bool isQuadSphere;
        /// <summary>
        /// IsQuadSphere is a plain flag: setting it changes no other property, so both division
        /// counts keep their values either way.
        /// </summary>
        public bool IsQuadSphere
        {
            get { return isQuadSphere; }
            set { isQuadSphere = value; }
        }
    }
}
