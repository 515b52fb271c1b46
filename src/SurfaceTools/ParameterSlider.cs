using System;
using System.Drawing;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.UI;

namespace SurfaceTools
{
    /// <summary>
    /// Mouse callback that shows a point on a curve at Parameter. Dragging the point moves it along
    /// the curve: the curve point nearest the view ray gives the new parameter. ValueChanging fires
    /// on each drag move, and ValueChanged on mouse-up only after a drag.
    /// </summary>
    internal class ParameterSlider : MouseCallback
    {
        private readonly Curve curve;
        private double parameter;
        private bool isActive;
        private bool hovered;
        private bool dragging;
        private double pickRadius;

        public ParameterSlider(Curve sliderCurve, double startParameter)
        {
            curve = sliderCurve;
            parameter = startParameter;
            DrawColor = Color.Black;
        }

        public event EventHandler ValueChanging;
        public event EventHandler ValueChanged;

        public double Parameter
        {
            get { return parameter; }
            set { parameter = value; }
        }

        public Color DrawColor { get; set; }

        /// <summary>
        /// While empty, the curve itself is not drawn.
        /// </summary>
        public Color ColorCurve { get; set; }

        /// <summary>
        /// Each set to true adds the display handlers again, so every true needs a matching false.
        /// </summary>
        public bool IsActive
        {
            get { return isActive; }
            set
            {
                isActive = value;
                Enabled = value;
                if (isActive)
                {
                    DisplayPipeline.CalculateBoundingBox += OnCalculateBoundingBox;
                    DisplayPipeline.DrawOverlay += OnDrawOverlay;
                }
                else
                {
                    DisplayPipeline.CalculateBoundingBox -= OnCalculateBoundingBox;
                    DisplayPipeline.DrawOverlay -= OnDrawOverlay;
                }
            }
        }

        public void Release()
        {
            IsActive = false;
        }

        protected override void OnMouseDown(MouseCallbackEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && hovered)
            {
                e.Cancel = true;
                dragging = true;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseCallbackEventArgs e)
        {
            var viewportPoint = e.ViewportPoint;
            Line frustumLine;
            e.View.ActiveViewport.GetFrustumLine(viewportPoint.X, viewportPoint.Y, out frustumLine);
            if (dragging)
            {
                Point3d curvePoint;
                Point3d linePoint;
                if (curve.ClosestPoints(new LineCurve(frustumLine), out curvePoint, out linePoint))
                {
                    curve.ClosestPoint(curvePoint, out parameter);
                    if (ValueChanging != null)
                        ValueChanging(this, null);
                    e.View.Redraw();
                }
            }
            else
            {
                // The pick radius is 0 until the first overlay draw, so nothing hovers before then.
                var point = curve.PointAt(parameter);
                bool over = frustumLine.ClosestPoint(point, false).DistanceTo(point) < pickRadius;
                if (over != hovered)
                {
                    hovered = over;
                    e.View.Redraw();
                }
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseCallbackEventArgs e)
        {
            if (dragging)
            {
                dragging = false;
                if (ValueChanged != null)
                    ValueChanged(this, null);
            }
            base.OnMouseUp(e);
        }

        private void OnCalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
        {
            e.IncludeBoundingBox(new BoundingBox(curve.PointAt(parameter), curve.PointAt(parameter)));
        }

        private void OnDrawOverlay(object sender, DrawEventArgs e)
        {
            var point = curve.PointAt(parameter);
            double scale;
            // A pick radius of 10 pixels in world units: at 2 pixels per unit it is 5 units.
            if (e.Viewport.GetWorldToScreenScale(point, out scale) && scale > RhinoMath.SqrtEpsilon)
                pickRadius = 10 / scale;
            if (!ColorCurve.IsEmpty)
                e.Display.DrawCurve(curve, ColorCurve);
            e.Display.DrawPoint(point, hovered || dragging ? Color.Yellow : DrawColor);
        }
    }
}
