/*
 * Runs a two-step pick that returns curve parameters for one chosen point on each of two curves.
 * The first curve is highlighted while the user picks a point on it. Then the second curve is
 * highlighted and a red line follows the cursor from the first pick until the second point is
 * chosen. Both points are turned into parameters by closest-point lookups. All state lives in
 * static fields shared with the draw and mouse handlers, so only one pick can run at a time, and
 * the points are reset to Unset before a normal return.
 */
using System;
using System.Drawing;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;

namespace SurfaceTools
{
    internal static class CurvePointPicker
    {
        private static Curve _firstCurve;
        private static Curve _secondCurve;
        /// <summary>
        /// These flags choose which curve the pre-draw handler highlights, and the two pick steps
        /// swap them.
        /// </summary>
        private static bool _drawFirstCurve = false;
        private static bool _drawSecondCurve = false;

        public static bool PickClosestParameters(Curve firstCurve, Curve secondCurve, out double firstParameter, out double secondParameter)
        {
            _drawFirstCurve = true;
            _drawSecondCurve = false;
            _firstCurve = firstCurve;
            _secondCurve = secondCurve;
            // Both parameters stay at MinValue whenever the method returns false.
            firstParameter = double.MinValue;
            secondParameter = double.MinValue;
            // Because the handler is static, the fresh delegate built when removing it compares
            // equal to this one and unsubscribes it.
            DisplayPipeline.PreDrawObjects += new EventHandler<DrawEventArgs>(OnPreDrawObjects);
            RhinoDoc.ActiveDoc.Views.Redraw();
            GetPoint getFirst = new GetPoint();
            // Passing false keeps the first pick on the curve.
            bool constrained = getFirst.Constrain(_firstCurve, false);
            getFirst.SetCommandPrompt(StringResources.GetString(4264));
            GetResult firstResult = getFirst.Get(true);
            // Cancelled or non-point input ends the pick here.
            if (firstResult == Rhino.Input.GetResult.Point)
            {
                _firstPoint = getFirst.Point();
            }
            else
            {
                DisplayPipeline.PreDrawObjects -= new EventHandler<DrawEventArgs>(OnPreDrawObjects);
                return false;
            }
            _drawFirstCurve = false;
            _drawSecondCurve = true;
            GetPoint getSecond = new GetPoint();
            // Passing true here, unlike the first pick, lets the second point lie off the curve;
            // ClosestPoint below still maps it back onto the curve.
            getSecond.Constrain(_secondCurve, true);
            getSecond.SetCommandPrompt(StringResources.GetString(4321));
            // The delegate is cached so the same instance is reused on later calls.
            if (_mouseMoveHandler == null)
            {
                _mouseMoveHandler = new EventHandler<GetPointMouseEventArgs>(OnMouseMove);
            }
            // Feeds the cursor position to the rubber-band line drawn from the first point.
            getSecond.MouseMove += _mouseMoveHandler;
            GetResult secondResult = getSecond.Get();
            if (secondResult == Rhino.Input.GetResult.Point)
            {
                _secondPoint = getSecond.Point();
            }
            bool firstFound = false;
            bool secondFound = false;
            // Parameters are computed only if the second pick produced a point, and the result is
            // true only if both lookups succeed.
            if (_secondPoint != Point3d.Unset)
            {
                firstFound = _firstCurve.ClosestPoint(_firstPoint, out firstParameter);
                secondFound = _secondCurve.ClosestPoint(_secondPoint, out secondParameter);
            }
            // Resetting keeps the next call from drawing a stale line or reusing an old pick.
            _firstPoint = Point3d.Unset;
            _secondPoint = Point3d.Unset;
            _mousePoint = Point3d.Unset;
            if (_emptyMouseMoveHandler == null)
            {
                _emptyMouseMoveHandler = new EventHandler<GetPointMouseEventArgs>(OnEmptyMouseMove);
            }
            getSecond.MouseMove -= _emptyMouseMoveHandler;
            if (_postDrawHandler == null)
            {
                _postDrawHandler = new EventHandler<DrawEventArgs>(OnEmptyPostDraw);
            }
            getSecond.PostDrawObjects -= _postDrawHandler;
            DisplayPipeline.PreDrawObjects -= new EventHandler<DrawEventArgs>(OnPreDrawObjects);
            return firstFound && secondFound;
        }

        private static Point3d _firstPoint = Point3d.Unset;
        private static Point3d _secondPoint = Point3d.Unset;
        private static Point3d _mousePoint = Point3d.Unset;

        private static void OnPreDrawObjects(object sender, DrawEventArgs e)
        {
            // The rubber-band line appears only once a first point exists and the cursor has moved
            // during the second pick.
            if (_firstPoint != Point3d.Unset)
            {
                if (_mousePoint != Point3d.Unset)
                {
                    e.Display.DrawLine(new Line(_firstPoint, _mousePoint), Color.Red, 3);
                }
            }
            if (_drawFirstCurve)
            {
                e.Display.DrawCurve(_firstCurve, Rhino.ApplicationSettings.AppearanceSettings.SelectedObjectColor, 6);
            }
            if (_drawSecondCurve)
            {
                e.Display.DrawCurve(_secondCurve, Rhino.ApplicationSettings.AppearanceSettings.SelectedObjectColor, 6);
            }
        }
        private static void OnMouseMove(object sender, GetPointMouseEventArgs e)
        {
            _mousePoint = e.Point;
            // Redrawing on each move makes the line follow the cursor.
            RhinoDoc.ActiveDoc.Views.Redraw();
        }
        private static EventHandler<GetPointMouseEventArgs> _mouseMoveHandler;
        private static EventHandler<GetPointMouseEventArgs> _emptyMouseMoveHandler;
        private static void OnEmptyMouseMove(object sender, GetPointMouseEventArgs e)
        {
        }
        private static EventHandler<DrawEventArgs> _postDrawHandler;
        private static void OnEmptyPostDraw(object sender, DrawEventArgs e)
        {
        }
    }
}
