/*
 * Holds the settings for a pipe around a curve: a copy of the curve, a parameter interval, start
 * and end radii, two division counts, and cap and crease flags for each end. The constructor reads
 * the given curve to seed the along-curve division count and the interval, so the curve must exist
 * before the object is built.
 */
using System.Linq;

namespace SurfaceTools
{
    public class PipeSettings
    {
        public PipeSettings(Rhino.Geometry.Curve curve)
        {
            // DuplicateCurve makes an independent copy, so later edits to the caller's curve leave
            // SweepCurve unchanged.
            sweepCurve = curve.DuplicateCurve();
            // The default count is the number of NURBS control points. For example, a curve whose
            // NURBS form has six control points gives six divisions.
            DivAlongCurve = curve.ToNurbsCurve().Points.Count();
            DivRadial = 8;
            RadiusStart = 6;
            RadiusEnd = 2;
            CapEnd = false;
            CreaseEnd = false;
            CapStart = false;
            CreaseStart = false;
            if (sweepCurve == null)
                return;
            // Interval starts as the whole domain of the copy, for example 0 to 10 for a curve
            // with that domain. It can be narrowed afterwards through the setter.
            Interval = sweepCurve.Domain;
        }

        private Rhino.Geometry.Interval interval;
        public Rhino.Geometry.Interval Interval
        {
            get { return interval; }
            set { interval = value; }
        }

        private bool capEnd;
        public bool CapEnd
        {
            get { return capEnd; }
            set { capEnd = value; }
        }

        private bool creaseEnd;
        public bool CreaseEnd
        {
            get { return creaseEnd; }
            set { creaseEnd = value; }
        }
        private bool capStart;
        public bool CapStart
        {
            get { return capStart; }
            set { capStart = value; }
        }

        private bool creaseStart;
        public bool CreaseStart
        {
            get { return creaseStart; }
            set { creaseStart = value; }
        }

        private double radiusEnd;
        public double RadiusEnd
        {
            get { return radiusEnd; }
            set { radiusEnd = value; }
        }

        private double radiusStart;
        public double RadiusStart
        {
            get { return radiusStart; }
            set { radiusStart = value; }
        }

        private int divRadial;
        public int DivRadial
        {
            get { return divRadial; }
            set { divRadial = value; }
        }

        private int divAlongCurve;
        public int DivAlongCurve
        {
            get { return divAlongCurve; }
            set { divAlongCurve = value; }
        }

        private Rhino.Geometry.Curve sweepCurve;
        public Rhino.Geometry.Curve SweepCurve
        {
            get { return sweepCurve; }
            set { sweepCurve = value; }
        }
    }
}
