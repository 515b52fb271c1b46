/*
 * Stores the settings of a curve grid: a base curve, row and column counts and a list of curves.
 * The class only holds these values and builds no geometry.
 */
using System.Collections.Generic;
using Rhino.Geometry;


namespace SurfaceTools
{
    public class CurveGrid
    {
        #region members

        private int rows;
        private int columns;
        private Curve baseCurve;
        private List<Curve> curves;

        #endregion

        #region constructor

        /// <summary>
        /// Starts with 5 rows, 5 columns and an empty curve list; the given curve is kept by
        /// reference, not duplicated, so changes made to it elsewhere show through here.
        /// </summary>
        public CurveGrid(Curve curve)
        {
            this.rows = 5;
            this.columns = 5;
            this.baseCurve = curve;
            this.curves = new List<Curve>();
        }

        #endregion

        #region properties

        public List<Curve> Curves
        {
            set { this.curves = value; }
            get { return this.curves; }
        }

        public Curve BaseCurve
        {
            set { this.baseCurve = value; }
            get { return this.baseCurve; }
        }

        public int Rows
        {
            set { this.rows = value; }
            get { return this.rows; }
        }

        public int Columns
        {
            set { this.columns = value; }
            get { return this.columns; }
        }

        #endregion
    }

}
