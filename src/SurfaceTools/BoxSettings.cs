/*
 * Holds the size, subdivision counts and placement plane for a box as plain values that callers
 * read and write through properties, with no checks or derived state.
 */
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input.Custom; 

namespace SurfaceTools
{
    public class BoxSettings
    {
        private double m_x;
        private double m_y;
        private double m_z;
        private int m_divX;
        private int m_divY;
        private int m_divZ;
        private Plane m_plane;

        /// <summary>
        /// Starts from a 5 by 5 by 5 box on the world XY plane, divided four times along each axis.
        /// </summary>
        public BoxSettings()
        {
            Plane = Plane.WorldXY;
            X = 5.0;
            Y = 5.0;
            Z = 5.0;
            DivX = 4;
            DivY = 4;
            DivZ = 4;
        }

        /// <summary>
        /// Setters store any value as given, including zero or negative sizes.
        /// </summary>
        public double X { get { return m_x; } set { m_x = value; } }
        public double Y { get { return m_y; } set { m_y = value; } }
        public double Z { get { return m_z; } set { m_z = value; } }
        public int DivX { get { return m_divX; } set { m_divX = value; } }
        public int DivY { get { return m_divY; } set { m_divY = value; } }
        public int DivZ { get { return m_divZ; } set { m_divZ = value; } }
        public Plane Plane
        {
            get { return m_plane; }
            set { m_plane = value;  }
        }
    }
}
