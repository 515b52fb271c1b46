/*
 * Lets the user pick control points one at a time in a Rhino point prompt, previewing the control
 * polygon and a control-point curve, and drag placed points while the prompt is open. Run owns the
 * prompt loop. While the loop runs, Run enables the mouse callback and hooks OnDrawOverlay, and it
 * undoes both when the loop ends. The mouse handlers and the overlay share the points list,
 * hoverIndex and dragging. pickRadius is written by the overlay and read by OnMouseMove, so
 * hovering works only after the preview has drawn at least once.
 */
using System.Collections.Generic;
using System.Drawing;
using Alsatia.Kernel.Geometry.BaseGeometry;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;

namespace SurfaceTools
{
    internal class                          ControlPointCurveTool     : MouseCallback
    {
        /// <summary>
        /// Picked control points in pick order. For a closed curve the polygon and curve are built
        /// from a copy with the first point appended, so the tool itself never stores the closing
        /// duplicate here.
        /// </summary>
        private List<Point3d>               points;

        /// <summary>
        /// Last valid curve built from points; a failed or invalid rebuild leaves the previous
        /// curve in place.
        /// </summary>
        private Curve                       curve;

        /// <summary>
        /// Copied from the closed option toggle on each option event, then read by the pick, drag
        /// and overlay paths.
        /// </summary>
        private bool                        closed;
        private bool                        dragging;

        private readonly GetPoint           getPoint;

        private AlsatiaSurface               surface;

        /// <summary>
        /// Index into points of the control point under the cursor, or -1 once a mouse move finds
        /// none; while dragging it stays on the point being moved.
        /// </summary>
        private int                         hoverIndex;
        /// <summary>
        /// World-space pick tolerance, recomputed on each overlay draw from 60 pixels at points[0];
        /// it starts at 0, so no point can be hovered until the overlay has run.
        /// </summary>
        private double                      pickRadius;

        public ControlPointCurveTool()
        {
            points = new List<Point3d>();

            getPoint = new GetPoint();
                        // Accepting nothing lets Enter end the loop through GetResult.Nothing.
                        getPoint.SetCommandPrompt(StringResources.GetString(21469));
                        getPoint.AcceptNothing(true);
        }

        public Curve ResultCurve
        {
            get { return            curve;  }
            set { curve = value; }
        }

        public List<Point3d> Points
        {
            get { return            points;  }
            set { points = value; }
        }

        /// <summary>
        /// Cancel and Enter end the loop the same way, so the result depends only on the point
        /// count, e.g. 3 picked points give true and 2 give false.
        /// </summary>
        public bool Run()
        {
            Enabled = true;

            DisplayPipeline.DrawOverlay += OnDrawOverlay;

            var running = true;

            // The toggle starts from the current closed value, so a repeated Run keeps the last
            // choice.
            var closedToggle = new OptionToggle(closed, 
                                                StringResources.GetString(5027), 
                                                StringResources.GetString(5020));

            while (running)
            {
                        // Options are cleared and re-added on every pass, so the undo index is
                        // re-read each time before it is compared with the chosen option.
                        getPoint.ClearCommandOptions();
                        getPoint.AddOptionToggle(StringResources.GetString(16771), ref closedToggle);
                    var undoOptionIndex  = getPoint.AddOption(StringResources.GetString(18284));
                    var result           = getPoint.Get();

                switch (result)
                {
                    case GetResult.Cancel:      running = false;
                        break;
                    case GetResult.Nothing:     running = false;
                        break;
                    case GetResult.Option:
                        {
                            var optionIndex = getPoint.OptionIndex();

                            // Undo drops the most recently picked point and does nothing when the
                            // list is empty.
                            if ((undoOptionIndex == optionIndex) &&
                                 points.Count > 0)
                                points.RemoveAt(points.Count - 1);

                            if (points != null)
                            {
                                var curvePoints = new List<Point3d>(points);
                                        // Flipping the toggle itself raises an Option result, so
                                        // closed is refreshed here before the rebuild below.
                                        closed = closedToggle.CurrentValue;

                                if (points.Count >= 1)
                                {
                                    // Closing appends the first point again, e.g. picks A B C
                                    // become A B C A.
                                    if (closed)
                                        curvePoints.Add(points[0]);

                                    var newCurve = Curve.CreateControlPointCurve(curvePoints);

                                    if (newCurve != null
                                        && newCurve.IsValid)
                                                curve = newCurve.DuplicateCurve();

                                    // The same point loop also feeds a surface, written to the
                                    // surface field.
                                    AlsatiaSurface.CreateFromPointLoop(curvePoints, 
                                                                      out surface);

                                    RhinoDoc.ActiveDoc.Views.Redraw();
                                }
                            }
                        }
                        break;
                    case GetResult.Point:
                        {
                            // A click that ends a drag only finishes moving the point that
                            // OnMouseMove has already placed; the click position is not added as a
                            // new point.
                            if (dragging)
                            {
                                dragging = false;
                                UpdateCurve();
                            }
                            else
                            {
                                    var pickedPoint = getPoint.Point();
                                        points.Add(pickedPoint);

                                    var curvePoints  = new List<Point3d>(points);

                                if (closed)
                                    curvePoints.Add(points[0]);

                                var newCurve = Curve.CreateControlPointCurve(curvePoints);

                                if (newCurve != null &&
                                    newCurve.IsValid)
                                    curve = newCurve.DuplicateCurve();

                                RhinoDoc.ActiveDoc.Views.Redraw();
                            }
                        }
                        break;
                }
            }

            Enabled = false;

            DisplayPipeline.DrawOverlay -= OnDrawOverlay;
            
            return points.Count > 2;
        }

        private void UpdateCurve()
        {
            // Builds from points, adding the closing duplicate when closed, as the Run loop does.
            var curvePoints = new List<Point3d>(points);

            if (closed && points.Count > 0)
                curvePoints.Add(points[0]);

            var newCurve = Curve.CreateControlPointCurve(curvePoints);

            if (newCurve != null &&
                newCurve.IsValid)
                curve = newCurve.DuplicateCurve();
        }

        protected override void OnMouseDown(MouseCallbackEventArgs e)
        {
            if (!dragging)
            {
                // A press starts a drag only when OnMouseMove has found a point under the cursor.
                if (hoverIndex > -1)
                {
                    dragging = true;
                }
            }
        }

        protected override void OnMouseMove(MouseCallbackEventArgs e)
        {
            // Hover is detected again on each move when not dragging; during a drag the index
            // stays fixed on the dragged point.
            if (!dragging) hoverIndex = -1;

            var viewport = e.View.ActiveViewport;

            // Line through the view frustum under the cursor, used both to find hovered points and
            // to place the dragged one.
            viewport.GetFrustumLine(e.ViewportPoint.X, e.ViewportPoint.Y, out Line frustumLine);

            if (dragging)
            {
                if (hoverIndex == -1) return;

                var constructionPlane   = e.View.ActiveViewport.ConstructionPlane();

                // The dragged point goes where the cursor line meets the active construction
                // plane.
                var intersects          = Intersection.LinePlane(frustumLine, constructionPlane, out double lineParameter);

                var movedPoint          = frustumLine.PointAt(lineParameter);
                                    points[hoverIndex] = movedPoint;
                                UpdateCurve();
            }
            else
            {
                // The first point in pick order that lies within pickRadius of the cursor line
                // wins; e.g. with pickRadius 3, a point 2 units off the line is hovered.
                for (int i = 0; i < points.Count; i++)
                {
                    var closestPoint = frustumLine.ClosestPoint(points[i], false);

                    if (closestPoint.DistanceTo(points[i]) < pickRadius)
                    {
                        hoverIndex = i;
                        return;
                    }
                }
            }

            base.OnMouseMove(e);
        }

        private void OnDrawOverlay(
            object                      sender, 
            DrawEventArgs               e)
        {
            if (points.Count < 1) return;

            // Converts 60 pixels to world units at the first point, e.g. 20 pixels per unit gives
            // a pickRadius of 3; a near-zero scale keeps the previous radius.
            if (e.Viewport.GetWorldToScreenScale(points[0], out double pixelsPerUnit) && pixelsPerUnit > RhinoMath.SqrtEpsilon)
                pickRadius = 60 / pixelsPerUnit;

            var curvePoints  = new List<Point3d>(points);
                if (closed)
                    curvePoints.Add(points[0]);

                    // Gray control polygon, which returns to the first point when closed is set.
                    e.Display.DrawPolyline(curvePoints, Color.Gray);

            if (hoverIndex > -1)
            {
                                    e.Display.DrawPoint(points[hoverIndex], PointStyle.ControlPoint, 2, Color.Gray);
                                curvePoints.RemoveAt(hoverIndex);
            }

            // The built curve is drawn over the polygon in white, two pixels wide.
            if (                            curve != null)
                                    e.Display.DrawCurve(curve, Color.White, 2);
        }
    }
}
