/*
 * Holds the top and bottom radii, height, two division counts, cap and crease switches and
 * placement plane for a truncated cone, as independent values with no validation or derived state.
 */
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input.Custom; 

namespace SurfaceTools
{
    public class TruncatedConeSettings
    {
        private Plane m_plane;
        private bool m_capTop;
        private bool m_creaseTop;
        private bool m_capBottom;
        private bool m_creaseBottom;
        private double m_radiusTop;
        private double m_radiusBottom;
        private double m_height;
        private int m_divX;
        private int m_divY;

        /// <summary>
        /// Defaults to a cone 8 tall narrowing from radius 6 at the bottom to 4 at the top, with 8
        /// divisions in each direction and both ends uncapped and uncreased; the plane is not
        /// assigned here.
        /// </summary>
        public TruncatedConeSettings()
        {
            RadiusBottom = 6.0;
            RadiusTop = 4.0;
            Height = 8.0;
            DivX = 8;
            DivY = 8;
            CapTop = false;
            CreaseTop = false;
            CapBottom = false;
            CreaseBottom = false;
        }

        public Plane Plane { get { return m_plane; } set { m_plane = value; } }
        public bool CapTop { get { return m_capTop; } set { m_capTop = value; } }
        public bool CreaseTop { get { return m_creaseTop; } set { m_creaseTop = value; } }
        public bool CapBottom { get { return m_capBottom; } set { m_capBottom = value; } }
        public bool CreaseBottom { get { return m_creaseBottom; } set { m_creaseBottom = value; } }
        /// <summary>
        /// Nothing ties the two radii together, so a top radius larger than or equal to the bottom
        /// one is stored as given.
        /// </summary>
        public double RadiusTop { get { return m_radiusTop; } set { m_radiusTop = value; } }
        public double RadiusBottom { get { return m_radiusBottom; } set { m_radiusBottom = value; } }
        public double Height { get { return m_height; } set { m_height = value; } }
        public int DivX { get { return m_divX; } set { m_divX = value; } }
        public int DivY { get { return m_divY; } set { m_divY = value; } }
    }
}
