/*
 * Groups the numeric settings for a model: a scale factor, wall thickness, offsets, rim and foot
 * widths, and segment and division counts. Each value sits in a private field behind a plain
 * property, so a change takes effect only where callers next read it.
 */
namespace SurfaceTools
{
    public class ModelingParameters
    {
        private double m_scaleFactor;
        private double m_wallThickness;
        private double m_bottomOffset;
        private double m_topOffset;
        private double m_sideOffset;
        private double m_rimWidth;
        private double m_footWidth;
        private int m_segmentCount;
        private int m_profileDivisions;
        private int m_pathDivisions;
        private int m_wallDivisions;
        private int m_capDivisions;

        /// <summary>
        /// Assigns the fields directly: scale factor 25, 20 segments, wall thickness 5, bottom and
        /// side offsets 3, top offset 5, rim width 5, foot width 3, 5 profile divisions and 3 each
        /// for path, wall and cap divisions.
        /// </summary>
        public ModelingParameters()
        {
            m_scaleFactor = 25.0;
            m_segmentCount = 20;
            m_wallThickness = 5.0;
            m_bottomOffset = 3.0;
            m_topOffset = 5.0;
            m_sideOffset = 3.0;
            m_rimWidth = 5.0;
            m_footWidth = 3.0;
            m_profileDivisions = 5;
            m_pathDivisions = 3;
            m_wallDivisions = 3;
            m_capDivisions = 3;
        }

        /// <summary>
        /// Setters accept any int, including zero or negative; none of these properties checks its
        /// value.
        /// </summary>
        public int SegmentCount { get { return m_segmentCount; } set { m_segmentCount = value; } }
        public int ProfileDivisions { get { return m_profileDivisions; } set { m_profileDivisions = value; } }
        public int PathDivisions { get { return m_pathDivisions; } set { m_pathDivisions = value; } }
        public int WallDivisions { get { return m_wallDivisions; } set { m_wallDivisions = value; } }
        public int CapDivisions { get { return m_capDivisions; } set { m_capDivisions = value; } }
        /// <summary>
        /// The length setters likewise store any double unchecked.
        /// </summary>
        public double ScaleFactor { get { return m_scaleFactor; } set { m_scaleFactor = value; } }
        public double WallThickness { get { return m_wallThickness; } set { m_wallThickness = value; } }
        public double BottomOffset { get { return m_bottomOffset; } set { m_bottomOffset = value; } }
        public double TopOffset { get { return m_topOffset; } set { m_topOffset = value; } }
        public double SideOffset { get { return m_sideOffset; } set { m_sideOffset = value; } }
        public double RimWidth { get { return m_rimWidth; } set { m_rimWidth = value; } }
        public double FootWidth { get { return m_footWidth; } set { m_footWidth = value; } }
    }
}
