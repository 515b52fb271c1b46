using Rhino.Geometry;

namespace SurfaceTools
{
    /// <summary>
    /// This class stores the settings of parts created along a curve.
    /// </summary>
    public class CurveSweep
    {
        #region members

        /// <summary>
        /// Count of control points in the NURBS form of the curve; changing it through PointCount
        /// rebuilds SourceCurve.
        /// </summary>
        private int pointCount;
        private Curve sourceCurve;
        private Curve originalCurve;

        private bool flip;
        private bool bothSides;
        private double distance;
        private int divisions;

        private bool cap;
        private bool creaseStart;
        private bool creaseEnd;

        /// <summary>
        /// Kept as given; no member here reads it.
        /// </summary>
        private Plane plane;

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CurveSweep"/> class.
        /// </summary>
        public CurveSweep(Curve curve, Plane plane)
        {
            // With a null curve every field keeps its default: both curves null, Distance 0.0,
            // Divisions 0, PointCount 0 and the default Plane.
            if (curve == null) return;

            // Two separate copies are kept. SourceCurve is replaced by rebuilds, while
            // originalCurve stays the unchanged basis for each rebuild.
            this.sourceCurve = curve.DuplicateCurve();
            this.originalCurve = curve.DuplicateCurve();

            //Set Default
            this.Distance = 10.0;
            // Set on the field rather than the property, so construction never triggers a rebuild.
            this.pointCount = this.sourceCurve.ToNurbsCurve().Points.Count;
            this.Divisions = 8;
            this.Cap = false;
            this.CreaseStart = false;
            this.BothSides = false;
            this.Plane = plane;
            this.Flip = false;
        }

        #endregion

        #region properties

        public bool Flip
        {
            get { return this.flip; }
            set { this.flip = value; }
        }

        /// <summary>
        /// true, if Parts will be created also on the opposite side.
        /// </summary>
        public bool BothSides
        {
            get { return this.bothSides; }
            set { this.bothSides = value; }
        }

        /// <summary>
        /// distance between the copies
        /// </summary>
        public double Distance
        {
            get { return this.distance; }
            set { this.distance = value; }
        }

        /// <summary>
        /// number of control points of the source curve
        /// </summary>
        public int PointCount
        {
            get { return this.pointCount; }
            set
            {
                this.pointCount = value;
                // Every assignment rebuilds, even when the value is unchanged.
                this.RebuildCurve(value);
            }
        }

        /// <summary>
        /// number of Divisions of the curve
        /// </summary>
        public int Divisions
        {
            get { return this.divisions; }
            set { this.divisions = value; }
        }

        /// <summary>
        /// create a cap at the ends of PolySurface
        /// </summary>
        public bool Cap
        {
            get { return this.cap; }
            set { this.cap = value; }
        }

        /// <summary>
        /// crease the start of the generated PolySurface
        /// </summary>
        public bool CreaseStart
        {
            get { return this.creaseStart; }
            set { this.creaseStart = value; }
        }

        /// <summary>
        /// crease the end  of the generated PolySurface
        /// </summary>
        public bool CreaseEnd
        {
            get { return this.creaseEnd; }
            set { this.creaseEnd = value; }
        }

        public Plane Plane
        {
            get { return this.plane; }
            set { this.plane = value; }
        }

        public Curve SourceCurve
        {
            get { return this.sourceCurve; }
            set
            {
                // Both copies are replaced, so any earlier rebuild is dropped. A null value throws
                // here.
                this.sourceCurve = value.DuplicateCurve();
                this.originalCurve = value.DuplicateCurve();
            }
        }

        #endregion

        #region private methods

        private void RebuildCurve(
        int newPointCount)
        {
            int originalPointCount = this.originalCurve.ToNurbsCurve().Points.Count;

            // Compared with the original curve. A request for the original's own control point
            // count restores a copy of the original instead of rebuilding.
            if (originalPointCount == newPointCount)
            {
                this.sourceCurve = this.originalCurve.DuplicateCurve();
                return;
            }

            // Always rebuilt from the original, never from the previous result, so repeated
            // changes don't stack. The original degree is kept and the end tangents are preserved.
            this.sourceCurve =
                this.originalCurve.Rebuild(newPointCount, this.originalCurve.Degree, true);
        }

        #endregion

    }
}
