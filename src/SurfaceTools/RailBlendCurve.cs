/*
 * Keeps a profile curve fitted between a point on each of two rails. Sliders on the rails move
 * those points. Each change rebuilds Curve from an untouched copy of the profile: it is oriented
 * onto the rails, its chord is stretched to the gap between the points, and its height is
 * optionally scaled. Changed is raised after each rebuild. While the overlay is enabled, the
 * fitted curve is drawn in the viewports.
 */
using System;
using System.Linq;

using Rhino;
using Rhino.Geometry;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Input;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SurfaceTools
{
    public class RailBlendCurve
    {
        public event EventHandler Changed;

        /// <summary>
        /// Untouched copy of the profile; every rebuild starts from it, so transforms never pile up
        /// on Curve.
        /// </summary>
        readonly Curve _originalProfile;

        /// <summary>
        /// -1 means no target height, and UpdateLoftCurve then skips the last scaling step.
        /// </summary>
        double _targetLength = -1;

        double _blendFactor = 0;

        double? _m_t1 = null;
        double? _m_t2 = null;

        Color _color;

        bool _m_reverse;

        bool _m_overlay;

        readonly ParameterSlider dot1, dot2;

        readonly RhinoDoc m_doc;

        public RailBlendCurve(RhinoDoc doc, Curve curve, Curve rail1, Curve rail2)
        {
            m_doc = doc;
            Curve = curve.DuplicateCurve();
            _originalProfile = curve.DuplicateCurve();
            
            Rail1 = rail1;
            Rail2 = rail2;


            // The fields start as null, so both parameters begin at their rail's domain start.
            if (!_m_t1.HasValue) _m_t1 = Rail1.Domain.T0;
            if (!_m_t2.HasValue) _m_t2 = Rail2.Domain.T0;

           

            Random rnd = new Random();
            var values = Enum.GetValues(typeof(KnownColor));
            var randomColor = (KnownColor)values.GetValue(rnd.Next(values.Length));
            _color = Color.FromKnownColor(randomColor);

            dot1 = new ParameterSlider(Rail1, _m_t1.Value);
            dot2 = new ParameterSlider(Rail2, _m_t2.Value);

            dot1.ValueChanged += dot1_OnChange;
            dot1.ValueChanging += dot1_OnChanging;
            dot1.DrawColor = _color;
            dot1.ColorCurve = _color;

            dot2.ValueChanged += dot2_OnChange;
            dot2.ValueChanging += dot2_OnChanging;
            dot2.DrawColor = _color;
            dot2.ColorCurve = _color;
        }


        #region == Properties == 

        public bool FlipDirection
        {
            get { return _m_reverse; }
            set { _m_reverse = value; UpdateLoftCurve(); if (Changed != null) Changed(this, null); }
        }

        public double TargetLength
        {
            get { return _targetLength; }
            set { _targetLength = value; UpdateLoftCurve(); if (Changed != null) Changed(this, null); }
        }

        Curve Rail1
        {
            get;
            set;
        }

        Curve Rail2
        {
            get;
            set;
        }

        public Color CurveColor
        {
            get { return _color; }
            set { _color = value; dot2.DrawColor = _color; dot1.DrawColor = _color; }
        }

        public double BlendFactor
        {
            set
            {

                // The factor is clamped to 0..1 and is a fraction of each rail's arc length, not
                // of its domain. For a rail 10 long, 0.3 gives the parameter 3 units from its
                // start; 1.5 is clamped to 1, the rail end.
                if (value < 0)
                    value = 0;
                else if (value > 1)
                    value = 1;

                _blendFactor = value;

                double arc, arc2;
                arc = Rail1.GetLength() * value;
                arc2 = Rail2.GetLength() * value;
                double t;
                Rail1.LengthParameter(arc, out t);
                double t2;
                Rail2.LengthParameter(arc2, out t2);

                if (dot1 != null) dot1.Parameter = t;
                if (dot2 != null) dot2.Parameter = t2;

                _m_t1 = t;
                _m_t2 = t2;
                UpdateLoftCurve();

                // Send events
                if (Changed != null)
					Changed(this, null);
            }
        }

        public Curve Curve
        {
            get;
            private set;
        }

        public bool OverlayEnabled
        {
            set
            {
                _m_overlay = value;

                // Turning the overlay on hooks the display events that draw the curve and keep its
                // box in view; turning it off unhooks them.
                if (_m_overlay)
                {
                    DisplayPipeline.CalculateBoundingBox += DisplayPipeline_CalculateBoundingBox;
                    DisplayPipeline.DrawOverlay += DisplayPipeline_DrawOverlay;
                }
                else
                {
                    DisplayPipeline.CalculateBoundingBox -= DisplayPipeline_CalculateBoundingBox;
                    DisplayPipeline.DrawOverlay -= DisplayPipeline_DrawOverlay;
                }

                dot1.IsActive = _m_overlay;
                dot2.IsActive = _m_overlay;

                UpdateLoftCurve();

                // The height is read after the rebuild, so later rebuilds scale back to this
                // height until TargetLength is set.
                _targetLength = CurrentHeight();

                // Send events
                if (Changed != null)
                    Changed(this, null);
            }
        }

        #endregion

        #region == Event Handlers == 

        void dot1_OnChange(object sender, EventArgs e)
        {
            _m_t1 = dot1.Parameter;

            UpdateLoftCurve();

            // Send events
            if (Changed != null)
                Changed(this, null);
        }

        void dot2_OnChange(object sender, EventArgs e)
        {
            _m_t2 = dot2.Parameter;

            UpdateLoftCurve();

            // Send events
            if (Changed != null)
                Changed(this, null);
        }


        void dot2_OnChanging(object sender, EventArgs e)
        {
            _m_t2 = dot2.Parameter;
            // With Shift held, both points keep the same normalized parameter. With a Rail2 domain
            // of 0..4 and t2 = 1, the value is 0.25, which maps to 12.5 on a Rail1 domain of
            // 10..20.
            if (Control.ModifierKeys == Keys.Shift)
            {
                double tt2,tt;
                tt = Rail2.Domain.NormalizedParameterAt(_m_t2.Value);
                tt2 = Rail1.Domain.ParameterAt(tt);
                _m_t1 = tt2;

                dot1.Parameter = _m_t1.Value;
            }

            UpdateLoftCurve();

            // Send events
            if (Changed != null)
                Changed(this, null);
        }

        void dot1_OnChanging(object sender, EventArgs e)
        {
            _m_t1 = dot1.Parameter;
            // Mirror of dot2_OnChanging, mapping Rail1's normalized parameter onto Rail2.
            if (Control.ModifierKeys == Keys.Shift)
            {
                double tt2,tt;
                tt = Rail1.Domain.NormalizedParameterAt(_m_t1.Value);
                tt2 = Rail2.Domain.ParameterAt(tt);
                _m_t2 = tt2;

                dot2.Parameter = _m_t2.Value;
            }

            UpdateLoftCurve();

            // Send events
            if (Changed != null)
                Changed(this, null);
        }

        #endregion

        #region == Methods == 

        double CurrentHeight()
        {
            // Height is the extent along world Z of the tight box: a box from z = 2 to z = 5 gives
            // 3.
            BoundingBox box = Curve.GetBoundingBox(true);

            return box.Min.DistanceTo(new Point3d(box.Min.X, box.Min.Y, box.Max.Z));
        }


        void UpdateLoftCurve()
        {
            // The profile's own plane is used when the profile is planar, unless its normal points
            // opposite the construction plane's Z axis; then the construction plane is used.
            Plane _originalPlane = m_doc.Views.ActiveView.ActiveViewport.ConstructionPlane();
            Plane _pl = m_doc.Views.ActiveView.ActiveViewport.ConstructionPlane();

            if (_originalProfile.IsPlanar())
                _originalProfile.TryGetPlane(out _pl);

            if (_pl.Normal.IsParallelTo(_originalPlane.ZAxis, m_doc.ModelAngleToleranceRadians) == -1)
                _pl = m_doc.Views.ActiveView.ActiveViewport.ConstructionPlane();

            if (_m_t1.HasValue && _m_t2.HasValue)
            {
                Point3d p11 = Rail1.PointAt(_m_t1.Value);
                double s1 = p11.DistanceTo(Rail2.PointAt(_m_t2.Value));
                Vector3d v0 = new Vector3d(_originalProfile.PointAtStart - _originalProfile.PointAtEnd);

                Plane a1 = new Plane(_originalProfile.PointAtStart, v0, Vector3d.CrossProduct(_pl.Normal, v0));
                // v1 points from the Rail2 point to the Rail1 point, and v0 is start minus end. So
                // after the plane-to-plane map, the profile starts on Rail1 and its end heads
                // toward Rail2.
                Vector3d v1 = new Vector3d(Rail1.PointAt(_m_t1.Value) - Rail2.PointAt(_m_t2.Value));
                v1.Unitize();

                Plane p;
                if (!Rail1.TryGetPlane(out p))
                    p = _originalPlane;

                // a2's second axis comes from Rail1's plane normal, or from the construction plane
                // if Rail1 is not planar. That axis is reversed by default and set back when
                // FlipDirection is on, which puts the profile on the other side of its chord.
                Plane a2 = new Plane(Rail1.PointAt(_m_t1.Value), v1, p.Normal);
                Vector3d dir = new Vector3d(a2.YAxis);
                dir.Reverse();
                a2.YAxis = dir;

                if (_m_reverse)
                {
                    dir.Reverse();
                    a2.YAxis = dir;

                }

                Curve = _originalProfile.DuplicateCurve();

                Curve.Transform(Transform.PlaneToPlane(a1, a2));

                double scale = 1.0;
                Plane centerplane = new Plane(Curve.PointAtStart, new Vector3d(Curve.PointAtStart - Curve.PointAtEnd));




                // Scaling along the chord direction makes the chord equal the gap between the rail
                // points. A chord of 4 and a gap of 6 give 1.5, and the other directions are
                // unchanged.
                Curve.Transform(Transform.Scale(centerplane, 1, 1, s1 / (Curve.PointAtStart.DistanceTo(Curve.PointAtEnd))));

                // This tests for the -1 sentinel. A target of 3 with a current height of 2
                // stretches the curve by 1.5 along a2's Y axis.
                if (Math.Abs(_targetLength - -1) > double.Epsilon)
                {

                    double curlen = CurrentHeight();

                    scale = _targetLength / curlen;
                }


                Curve.Transform(Transform.Scale(a2, 1, scale, 1));



            }
        }

        #endregion



        void DisplayPipeline_DrawOverlay(object sender, DrawEventArgs e)
        {
            if (Curve != null)
                e.Display.DrawCurve(Curve, _color);
        }

        /// <summary>
        /// Including the curve's box keeps the viewport's clipping from cutting off the overlay.
        /// </summary>
        void DisplayPipeline_CalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
        {
            if (Curve != null)
                e.IncludeBoundingBox(Curve.GetBoundingBox(true));
        }
    }
}
