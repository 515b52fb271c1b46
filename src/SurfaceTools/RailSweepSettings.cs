/*
 * Holds two rail curves, two division counts, two option switches and a list of preview curves for
 * a rail sweep. Assigning the list through Curves also reverses curves in it so that none starts
 * at a smaller X than it ends, which changes the curve objects the caller passed in.
 */
using System;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using System.Collections.Generic; 

namespace SurfaceTools
{
    public class RailSweepSettings
    {
        public RailSweepSettings(Curve rail1, Curve rail2)
        {

            // If either rail is null the constructor stops here, leaving both rails null, both
            // division counts 0, both switches false and the preview list null.
            if (rail1 == null || rail2 == null)
                return;
            Rail1 = rail1; Rail2 = rail2;
            DivSegmentsProfile = 4;
            DivSegmentAlongCurve = 5;
            m_curvesPreview = new List<Curve>();
            MaintainHeight = false;
            FlipSurface = false;
        }

        private List<Curve> m_curvesPreview;

        private bool m_maintainHeight;
        private bool m_flipSrf;
        private int m_crvDivisions;
        private int m_subCurvesDiv;
        private Curve m_curve1;
        private Curve m_curve2;

        public bool MaintainHeight { get { return m_maintainHeight; } set { m_maintainHeight = value; } }
        public bool FlipSurface { get { return m_flipSrf; } set { m_flipSrf = value; } }
        public int DivSegmentsProfile { get { return m_crvDivisions; } set { m_crvDivisions = value; } }
        public int DivSegmentAlongCurve { get { return m_subCurvesDiv; } set { m_subCurvesDiv = value; } }
        public Curve Rail1 { get { return m_curve1; } set { m_curve1 = value; } }
        public Curve Rail2 { get { return m_curve2; } set { m_curve2 = value; } }
        /// <summary>
        /// The getter hands back the same list that was set, already oriented.
        /// </summary>
        public List<Curve> Curves
        {
            get { return m_curvesPreview; }
            set
            {
                m_curvesPreview = value;
                OrientCurves();
            }
        }

        /// <summary>
        /// Does nothing when the list is null; otherwise reverses in place each curve whose start X
        /// is less than its end X.
        /// </summary>
        private void OrientCurves()
        {
            if (m_curvesPreview == null)
                return;
            foreach (Curve crv in m_curvesPreview)
            {
                Curve crvNext = crv;
                Point3d tanBt = crvNext.PointAtStart;
                // For a curve from (0,0,0) to (10,0,0), 0 < 10, so it is reversed to run from X 10
                // to X 0; a curve whose start and end X are equal is left as it is.
                if (tanBt.X < crvNext.PointAtEnd.X)                
                    crvNext.Reverse();                
            }          
        }
    }
}
