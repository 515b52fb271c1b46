/*
 * Holds the radius, height, subdivision counts, cap and crease switches and placement plane for a
 * cylinder, as independent values with no validation or derived state.
 */
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input.Custom; 

namespace SurfaceTools
{
    public class CylinderSettings
    {
        private double m_radius;
        private double m_height;
        private int m_divRadius;
        private int m_divHeight;
        private bool m_capTop;
        private bool m_capBottom;
        private bool m_creaseBottom;
        private bool m_creaseTop;
        private Plane m_plane;

        /// <summary>
        /// Defaults to an open cylinder of radius 5 and height 10 on the world XY plane, split into
        /// 8 parts around and along it, with both ends uncapped and uncreased.
        /// </summary>
        public CylinderSettings()
        {
            Plane = Plane.WorldXY;
            Radius = 5.0;
            Height = 10.0;
            DivRadius = 8;
            DivHeight = 8;
            CapTop = false;
            CapBottom = false;            
            CreaseBottom = false;
            CreaseTop = false;

        }

        public double Radius { get { return m_radius; } set { m_radius = value; } }
        public double Height { get { return m_height; } set { m_height = value; } }
        public int DivRadius { get { return m_divRadius; } set { m_divRadius = value; } }
        public int DivHeight { get { return m_divHeight; } set { m_divHeight = value; } }
        /// <summary>
        /// The top and bottom switches are separate, so each end can be capped or creased on its
        /// own.
        /// </summary>
        public bool CapTop { get { return m_capTop; } set { m_capTop = value; } }
        public bool CapBottom { get { return m_capBottom; } set { m_capBottom = value; } }
        public bool CreaseTop { get { return m_creaseTop; } set { m_creaseTop = value; } }
        public bool CreaseBottom { get { return m_creaseBottom; } set { m_creaseBottom = value; } }
        public Plane Plane { get { return m_plane; } set { m_plane = value; } }
    }
}
