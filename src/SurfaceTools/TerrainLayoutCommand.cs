/*
 * Settings objects for clay extrusion and curve lofting, plus `SlashSpan`, a start and end pair
 * that the extrusion settings keep as a list. Apart from `CurveLoftSettings`, which works out
 * whether all its source curves are closed, the classes only store values and do no validation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;

using Alsatia.Kernel.Geometry;

namespace SurfaceTools
{
    /// <summary>
    /// A plain value pair; nothing here makes sure `Start` is not greater than `End`.
    /// </summary>
    public struct SlashSpan
    {
        public double Start;
        public double End;
        public SlashSpan(double start, double end)
        {
            Start = start;
            End = end;
        }
    }

    /// <summary>
    /// Holds two curves with their document ids, a plane, and the side, division, height, cap,
    /// crease and flip choices for an extrusion.
    /// </summary>
    public class ClayExtrudeSettings
    {
        private List<int> multipleDivisions;
        private List<SlashSpan> slashInfo;
        private bool symmetry;
        private int sides;
        private int divisions;
        private double height;
        private bool capStart;
        private bool capEnd;
        private bool flip;
        private Plane plane;
        private bool flipCurve1;
        private bool flipCurve2;
        private bool creaseStart;
        private bool creaseEnd;
        private bool variableHeight;
        private Curve curve1;
        private Curve curve2;
        private Guid id1;
        private Guid id2;
        /// <summary>
        /// The defaults are 3 sides, 10 divisions and a height of 10, with every cap, crease and
        /// flip off. `Symmetry` and `VariableHeight` stay false, and `Id1` and `Id2` stay
        /// `Guid.Empty` until a caller sets them.
        /// </summary>
        public ClayExtrudeSettings(Plane plane, Curve curve1, Curve curve2)
        {
            Plane = plane;
            Sides = 3;
            Divisions = 10;
            Height = 10.0;
            CapStart = false;
            CapEnd = false;
            FlipCurve1 = false;
            FlipCurve2 = false;
            CreaseStart = false;
            CreaseEnd = false;
            Flip = false;
            Curve1 = curve1;
            Curve2 = curve2;
            // Both lists start empty rather than null, so callers can add to them right away; the
            // setters can still replace them with null.
            SlashInfo = new List<SlashSpan>();
            MultipleDivisions = new List<int>();
        }
        public List<int> MultipleDivisions
        {
            get { return multipleDivisions; }
            set { multipleDivisions = value; }
        }
        public List<SlashSpan> SlashInfo
        {
            get { return slashInfo; }
            set { slashInfo = value; }
        }
        public bool Symmetry
        {
            get { return symmetry; }
            set { symmetry = value; }
        }
        public int Sides
        {
            get { return sides; }
            set { sides = value; }
        }
        public int Divisions
        {
            get { return divisions; }
            set { divisions = value; }
        }
        public double Height
        {
            get { return height; }
            set { height = value; }
        }
        public bool CapStart
        {
            get { return capStart; }
            set { capStart = value; }
        }
        public bool CapEnd
        {
            get { return capEnd; }
            set { capEnd = value; }
        }
        public bool Flip
        {
            get { return flip; }
            set { flip = value; }
        }
        public Plane Plane
        {
            get { return plane; }
            set { plane = value; }
        }
        public bool FlipCurve1
        {
            get { return flipCurve1; }
            set { flipCurve1 = value; }
        }
        public bool FlipCurve2
        {
            get { return flipCurve2; }
            set { flipCurve2 = value; }
        }
        public bool CreaseStart
        {
            get { return creaseStart; }
            set { creaseStart = value; }
        }
        public bool CreaseEnd
        {
            get { return creaseEnd; }
            set { creaseEnd = value; }
        }
        public bool VariableHeight
        {
            get { return variableHeight; }
            set { variableHeight = value; }
        }
        public Curve Curve1
        {
            get { return curve1; }
            set { curve1 = value; }
        }
        public Curve Curve2
        {
            get { return curve2; }
            set { curve2 = value; }
        }
        public Guid Id1
        {
            get { return id1; }
            set { id1 = value; }
        }
        public Guid Id2
        {
            get { return id2; }
            set { id2 = value; }
        }
    }

    /// <summary>
    /// Holds the curves to loft along with the cap, crease, seam, division and step choices.
    /// </summary>
    public class CurveLoftSettings
    {
        private List<Curve> sourceCurves;
        private bool cap;
        private bool creaseStart;
        private bool creaseEnd;
        private bool allCurvesClosed;
        private bool autoSeam;
        private List<Curve> curves;
        private int divisions;
        private int steps;
        public CurveLoftSettings(List<Curve> curves)
        {
            // With a null list or fewer than two curves, every field keeps its default: `Curves`
            // is null, `Steps` and `Divisions` are 0, and `AutoSeam` and `AllCurvesClosed` are
            // false.
            if (curves == null || curves.Count < 2)
                return;

            // The caller's list is kept as the source, and `Curves` gets its own list holding the
            // same curve objects, so adding to or removing from `Curves` leaves the source list
            // unchanged.
            sourceCurves = curves;
            Curves = new List<Curve>(sourceCurves);
            Cap = false;
            CreaseStart = false;
            CreaseEnd = false;
            AutoSeam = true;
            // One step per input curve; for example, three curves give `Steps` = 3.
            Steps = curves.Count;
            Divisions = 5;
            // This is worked out once, from the source curves, so later changes to `Curves` do not
            // update it.
            AllCurvesClosed = AreAllCurvesClosed();
        }
        public bool Cap
        {
            get { return cap; }
            set { cap = value; }
        }
        public bool CreaseStart
        {
            get { return creaseStart; }
            set { creaseStart = value; }
        }
        public bool CreaseEnd
        {
            get { return creaseEnd; }
            set { creaseEnd = value; }
        }
        public bool AllCurvesClosed
        {
            get { return allCurvesClosed; }
            set { allCurvesClosed = value; }
        }
        public bool AutoSeam
        {
            get { return autoSeam; }
            set { autoSeam = value; }
        }
        public List<Curve> Curves
        {
            get { return curves; }
            set { curves = value; }
        }
        public int Divisions
        {
            get { return divisions; }
            set { divisions = value; }
        }
        public int Steps
        {
            get { return steps; }
            set { steps = value; }
        }
        /// <summary>
        /// Returns true only when the source list holds at least two curves and each one reports
        /// `IsClosed`. The loop stops at the first open curve.
        /// </summary>
        private bool AreAllCurvesClosed()
        {
            if (sourceCurves == null || sourceCurves.Count < 2)
                return false;

            bool result = true;
            foreach (var crv in sourceCurves)
            {
                if (crv.IsClosed == false)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }
    }
}
