/*
 * Lets the user resize a planar curve's extents by dragging two on-screen handles in a Rhino
 * viewport. The constructors or SetCurveAndPlane store the curve and its plane. UpdateHandles then
 * measures the curve's width and height in that plane, puts the X handle at half the width from
 * the plane origin and puts the Y handle at the full height. While IsActive is true, the
 * display-pipeline handlers draw the handles and enlarge the view bounds, and the mouse overrides
 * track hover, drag a handle along its axis and rewrite XLength and YLength. Releasing the mouse
 * after a drag raises DragCompleted so a listener can read the new lengths.
 */
using System;
using Rhino;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Rhino.UI;

namespace SurfaceTools
{
    internal class CurveAlignTool : MouseCallback
    {
        /// <summary>
        /// Curve being measured; while it is null, UpdateHandles returns false and leaves every
        /// measured field as it was.
        /// </summary>
        private Curve curve;
        private bool isActive;
        private Plane plane;
        private BoundingBox bounds;
        /// <summary>
        /// Extents along the plane's X and Y axes; after a drag xLength is twice the X handle's
        /// distance from the origin, while yLength equals the Y handle's distance.
        /// </summary>
        private double xLength;
        private double yLength;
        /// <summary>
        /// Handle positions in world coordinates, set by UpdateHandles and then moved only by
        /// dragging.
        /// </summary>
        private Point3d xHandle;
        private Point3d yHandle;
        private bool xHovered;
        private bool yHovered;
        /// <summary>
        /// Set by a left click on a hovered handle and cleared by the next mouse up; while it is
        /// set the hover flags are frozen, so the dragged handle stays selected.
        /// </summary>
        private bool dragging;
        /// <summary>
        /// Built at mouse down from the plane origin along each axis; a dragged handle is projected
        /// onto its line, so it can only slide along that axis.
        /// </summary>
        private LineCurve xDragLine;
        private LineCurve yDragLine;

        public CurveAlignTool(Curve sourceCurve)
        {
            curve = sourceCurve;
            // With a null curve TryGetPlane is skipped and the plane keeps its default value.
            curve?.TryGetPlane(out plane);
            UpdateHandles();
        }

        public CurveAlignTool(Curve sourceCurve, Plane sourcePlane)
        {
            curve = sourceCurve;
            plane = sourcePlane;
            UpdateHandles();
        }

        public event EventHandler DragCompleted;

        /// <summary>
        /// Setting either length does not move the handles; only UpdateHandles or a drag places
        /// them.
        /// </summary>
        public double XLength
        {
            get { return xLength; }
            set { xLength = value; }
        }

        public double YLength
        {
            get { return yLength; }
            set { yLength = value; }
        }

        private bool UpdateHandles()
        {
            if (curve == null) return false;

            // The copy is mapped from the plane to WorldXY, so its world-aligned box is the
            // curve's box in plane coordinates; the stored curve is not transformed.
            var localCurve = curve.DuplicateCurve();
            localCurve.Transform(Transform.PlaneToPlane(plane, Plane.WorldXY));
            bounds = localCurve.GetBoundingBox(true);

            // Width and height are the box edges from Min along local X and Y, e.g. a box from
            // (0,0,0) to (10,4,0) gives xLength 10 and yLength 4.
            xLength = bounds.Min.DistanceTo(new Point3d(bounds.Max.X, bounds.Min.Y, bounds.Min.Z));
            yLength = bounds.Min.DistanceTo(new Point3d(bounds.Min.X, bounds.Max.Y, bounds.Min.Z));

            // Mapped back to world space so OnCalculateBoundingBox can include the curve's extent
            // in the view.
            bounds.Transform(Transform.PlaneToPlane(Plane.WorldXY, plane));

            var xAxis = plane.XAxis;
            xAxis.Unitize();
            var yAxis = plane.YAxis;
            yAxis.Unitize();

            // Handles are measured from the plane origin, not from the box corner: with xLength 10
            // and yLength 4 the X handle sits 5 units along X and the Y handle 4 units along Y.
            xHandle = new Point3d(plane.Origin);
            yHandle = new Point3d(plane.Origin);

            xHandle.Transform(Transform.Translation(xAxis * (xLength / 2.0)));
            yHandle.Transform(Transform.Translation(yAxis * yLength));
            return true;
        }

        public bool IsActive
        {
            get { return isActive; }
            set
            {
                isActive = value;
                // Enabled switches the mouse callback on and off together with the drawing hooks.
                Enabled = value;
                if(isActive)
                {
                    Rhino.Display.DisplayPipeline.CalculateBoundingBox += OnCalculateBoundingBox;
                    Rhino.Display.DisplayPipeline.DrawOverlay += OnDrawOverlay;
                }
                else
                {
                    Rhino.Display.DisplayPipeline.CalculateBoundingBox -= OnCalculateBoundingBox;
                    Rhino.Display.DisplayPipeline.DrawOverlay -= OnDrawOverlay;
                }
            }
        }

        public bool SetCurveAndPlane(Curve sourceCurve, Plane sourcePlane)
        {
            curve = sourceCurve;
            plane = sourcePlane;
            UpdateHandles();
            return true;
        }

        protected override void OnMouseMove(MouseCallbackEventArgs e)
        {
            var viewportPoint = e.ViewportPoint;
            Line frustumLine;
            // The frustum line is the pick ray under the cursor; hovering is decided by the
            // distance from each handle to its closest point on this ray.
            e.View.ActiveViewport.GetFrustumLine(viewportPoint.X, viewportPoint.Y, out frustumLine);
            var xClosest = frustumLine.ClosestPoint(xHandle, false);
            var yClosest = frustumLine.ClosestPoint(yHandle, false);

            // The hover radius scales with the extent, e.g. xLength 10 means the ray must pass
            // within 2 units of the X handle; with a zero length the handle can never be hovered.
            if (xClosest.DistanceTo(xHandle) < (xLength / 5.0))
            {
                if (!xHovered && !dragging)
                {
                    xHovered = true;
                    e.View.Redraw();
                }
            }
            else if (xHovered && !dragging)
            {
                xHovered = false;
                e.View.Redraw();
            }

            if (yClosest.DistanceTo(yHandle) < (yLength / 5.0))
            {
                if (!yHovered && !dragging)
                {
                    yHovered = true;
                    e.View.Redraw();
                }
            }
            else if (yHovered && !dragging)
            {
                yHovered = false;
                e.View.Redraw();
            }

            if (dragging)
            {
                Point3d curvePoint;
                Point3d linePoint;
                curve.ClosestPoints(frustumLine.ToNurbsCurve(), out curvePoint, out linePoint);

                // If no closest point on the curve is found, the drag update is skipped for this
                // move.
                if (curvePoint == Point3d.Unset) return;

                // When both handles were hovered at mouse down, only the X handle is moved here.
                if (xHovered)
                {
                    // The handle becomes the point on the drag line nearest the ray; because the
                    // line starts at the origin, the handle cannot pass to the negative side of
                    // the axis.
                    xDragLine.ClosestPoints(frustumLine.ToNurbsCurve(), out xHandle, out linePoint);
                }
                else if (yHovered)
                {
                    yDragLine.ClosestPoints(frustumLine.ToNurbsCurve(), out yHandle, out linePoint);
                }

                // The lengths are recomputed from the handle positions, e.g. an X handle dragged
                // to 6 units from the origin gives xLength 12, consistent with the half-width
                // placement.
                xLength = plane.Origin.DistanceTo(xHandle) * 2.0;
                yLength = plane.Origin.DistanceTo(yHandle);

                e.View.Redraw();
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseDown(MouseCallbackEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left) return;

            if (xHovered)
            {
                // Cancelling keeps the click that starts a drag from further processing by the
                // viewport.
                e.Cancel = true;
                // Line(Point3d, Vector3d) spans from the origin by XAxis scaled by fifty times
                // xLength, leaving the handle far more room than its current size.
                xDragLine = new LineCurve(new Line(plane.Origin, plane.XAxis * xLength * 50.0));
                dragging = true;
            }

            if (yHovered)
            {
                e.Cancel = true;
                yDragLine = new LineCurve(new Line(plane.Origin, plane.YAxis * yLength * 50.0));
                dragging = true; ;
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseCallbackEventArgs e)
        {
            // DragCompleted fires only when a drag was in progress; the flags below are reset on
            // any button release.
            if (DragCompleted != null)
            {
                if (dragging)
                    DragCompleted(this, null);
            }

            xHovered = false;
            yHovered = false;
            dragging = false;

            base.OnMouseUp(e);
        }

        private void OnCalculateBoundingBox(object sender, Rhino.Display.CalculateBoundingBoxEventArgs e)
        {
            // The box joins the curve's world bounds with both handles, and the viewport includes
            // it only while a curve is set.
            BoundingBox box = new BoundingBox(bounds.Min, bounds.Max);
            box.Union(xHandle);
            box.Union(yHandle);

            box.Union(new Point3d(plane.XAxis.X + 2.0, plane.XAxis.Y + 2.0, plane.XAxis.Z + 2.0));
            box.Union(new Point3d(plane.XAxis.Y + 2.0, plane.YAxis.Y + 2.0, plane.YAxis.Z + 2.0));
            {
                if (curve != null) e.IncludeBoundingBox(box);
            }
        }

        private void OnDrawOverlay(object sender, Rhino.Display.DrawEventArgs e)
        {
            // Dotted lines run from the origin to each handle; each arrow starts at its handle and
            // points along its axis, bright when hovered and dark otherwise.
            e.Display.DrawDottedLine(new Line(plane.Origin, xHandle), System.Drawing.Color.Azure);
            e.Display.DrawDottedLine(new Line(plane.Origin, yHandle), System.Drawing.Color.Azure);
            e.Display.DrawPoint(plane.Origin, System.Drawing.Color.Black);

            if (yHovered)
            {
                e.Display.DrawArrow(new Line(yHandle, plane.YAxis), System.Drawing.Color.Green);
            }

            if (xHovered)
            {
                e.Display.DrawArrow(new Line(xHandle, plane.XAxis), System.Drawing.Color.Red);
            }

            if (!yHovered)
            {
                e.Display.DrawArrow(new Line(yHandle, plane.YAxis), System.Drawing.Color.DarkGreen);
            }

            if (!xHovered)
            {
                e.Display.DrawArrow(new Line(xHandle, plane.XAxis), System.Drawing.Color.DarkRed);
            }
        }

        /// <summary>
        /// Turns off the mouse callback and unhooks drawing without changing isActive.
        /// </summary>
        public void Deactivate()
        {
            Enabled = false;
            Rhino.Display.DisplayPipeline.CalculateBoundingBox -= OnCalculateBoundingBox;
            Rhino.Display.DisplayPipeline.DrawOverlay -= OnDrawOverlay;
        }
    }
}
