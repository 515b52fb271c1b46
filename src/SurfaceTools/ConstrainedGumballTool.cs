/*
 * Provides a rotate-only gumball in Rhino: three rings around a plane's origin that the user
 * hovers over, grabs with the left mouse button and drags to rotate about that ring's normal.
 * OnDrawOverlay rebuilds the ring curves, planes and axis tips at a fixed screen size on every
 * overlay draw. OnMouseMove, OnMouseDown and GetTransform all read the geometry left in those
 * fields. A press on a hovered ring sets one rotation flag and an anchor point. Later moves
 * project the cursor ray onto that ring, measure the angle, and call HandleDragStarted every
 * fourth move or, with ortho on, on each snapped step; GetTransform turns that angle into an
 * incremental rotation, and mouse up flushes, clears the flags and calls HandleDragChanged.
 */
namespace SurfaceTools
{
    using System;
    using System.Globalization;
    using System.Windows.Forms;
    using Rhino;
    using Rhino.ApplicationSettings;
    using Rhino.Display;
    using Rhino.DocObjects;
    using Rhino.DocObjects.Custom;
    using Rhino.Geometry;
    using Rhino.Input;
    using Rhino.Input.Custom;
    using Rhino.UI;
    using System.Drawing;
    using System.Collections.Generic;

    /// <summary>
    /// Assigns GizmoBase's plane, initialPlane, pickRadius and axisLength fields and reads its
    /// colour and isActive fields; plane is the frame that every ring, axis tip and rotation is
    /// built from.
    /// </summary>
    internal class ConstrainedGumballTool : GizmoBase
    {
        /// <summary>
        /// Ring point under the cursor at mouse down. Unlike dragStartPoint it is never advanced,
        /// so ortho snapping always measures the total angle from the press.
        /// </summary>
        private Point3d snapStartPoint;
        private double snapAngle;
        /// <summary>
        /// Snapped angle already reported during this drag. Each mouse down resets it to zero, so
        /// the first snap step is measured from zero.
        /// </summary>
        private double lastSnappedAngle;
        /// <summary>
        /// Set by the hover test in OnMouseMove and read by OnMouseDown to choose which ring to
        /// grab.
        /// </summary>
        private bool isXRingHovered;
        private bool isYRingHovered;
        private bool isZRingHovered;
        /// <summary>
        /// OnMouseDown sets exactly one of these when a hovered ring is pressed and clears the
        /// other two; OnMouseUp clears all three.
        /// </summary>
        private bool isRotatingX;
        private bool isRotatingY;
        private bool isRotatingZ;
        /// <summary>
        /// NURBS forms of the ring arcs. They are rebuilt on each overlay draw and stay null until
        /// the first draw; the hover and drag code matches them against the cursor ray.
        /// </summary>
        private Curve zRingCurve;
        private Curve xRingCurve;
        private Curve yRingCurve;
        private Arc xRingArc;
        private Arc yRingArc;
        private Arc zRingArc;
        private Point3d xAxisEnd;
        private Point3d yAxisEnd;
        private Point3d zAxisEnd;
        /// <summary>
        /// xRingPlane is the gumball plane itself, so its normal is plane.ZAxis. yRingPlane spans X
        /// and Z, giving a normal along minus Y, and zRingPlane spans Y and Z, giving a normal
        /// along X. The ring normals are the rotation axes.
        /// </summary>
        private Plane xRingPlane;
        private Plane yRingPlane;
        private Plane zRingPlane;
        /// <summary>
        /// dragStartPoint is where the current angle is measured from, and GetTransform advances
        /// it. dragCurrentPoint is the latest ring point under the cursor. dragAnchorPoint stays at
        /// the press point and is used only for drawing.
        /// </summary>
        private Point3d dragStartPoint;
        private Point3d dragCurrentPoint;
        private Point3d dragAnchorPoint;
        /// <summary>
        /// Counts moves since the last HandleDragStarted call. OnMouseMove fires on the fourth
        /// move, and OnMouseUp flushes when the count is non-zero.
        /// </summary>
        private int moveCounter;
        /// <summary>
        /// Angle in radians that GetTransform hands to Transform.Rotation: the angle since
        /// dragStartPoint, or the latest snapped step in ortho mode.
        /// </summary>
        private double rotationAngle;

        /// <summary>
        /// Stores the plane as both the current and the initial frame. The hover flags stay false
        /// and the ring curves stay null until the first overlay draw.
        /// </summary>
        public ConstrainedGumballTool(Plane gumballPlane)
        {
            plane = gumballPlane;
            initialPlane = gumballPlane;
            GumballMode = GizmoMode.XHandle;
        }

        /// <summary>
        /// Switches both drawing and mouse-move handling between drag mode and hover mode.
        /// </summary>
        private bool IsRotating
        {
            get
            {
                if (!isRotatingX)
                {
                    if (!isRotatingY)
                    {
                        return isRotatingZ;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Read by OnMouseDown to decide whether a press grabbed a ring and needs a snap start
        /// point.
        /// </summary>
        private bool IsRingHovered
        {
            get
            {
                if (!isXRingHovered)
                {
                    if (!isYRingHovered)
                    {
                        return isZRingHovered;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Runs on every overlay draw while it is subscribed. It rebuilds all ring geometry for the
        /// current view scale, so mouse events that follow use rings matching what is on screen.
        /// </summary>
        private void OnDrawOverlay(object sender,
            DrawEventArgs e)
        {
            if (!IsActive) // make sure gumball is still enabled
            {
                IsActive = true;
            }

            // scale the gumball to the viewport
            var size = 1.0;
            // GetWorldToScreenScale gives pixels per world unit at the origin, so 100/pXpixels is
            // the world length of 100 pixels. For example, 4 pixels per unit gives a size of 25.
            // If the call fails or the scale is tiny, size stays 1.
            double pXpixels;
            if (e.Viewport.GetWorldToScreenScale(plane.Origin,
                out pXpixels))
            {
                if (pXpixels > RhinoMath.SqrtEpsilon) size = 100.0/pXpixels;
                pickRadius = size;
            }

            // pickRadius is a quarter of size. The hover tolerance of pickRadius/10 is therefore
            // size/40, about 2.5 pixels. For a size of 25 that is 0.625 units.
            pickRadius = size/4.0;
            // The axis tips lie one size from the origin and the rings have radius 0.8 size, so
            // the rings sit inside the tips.
            axisLength = size;
            xAxisEnd = plane.Origin;
            xAxisEnd.Transform(Transform.Translation(plane.XAxis*
                                                                              axisLength));
            yAxisEnd = plane.Origin;
            yAxisEnd.Transform(Transform.Translation(plane.YAxis*
                                                                               axisLength));
            zAxisEnd = plane.Origin;
            zAxisEnd.Transform(Transform.Translation(plane.ZAxis*
                                                                               axisLength));
            xRingPlane = plane;
            yRingPlane = new Plane(plane.Origin,
                plane.XAxis, plane.ZAxis);
            zRingPlane = new Plane(plane.Origin,
                plane.YAxis, plane.ZAxis);
            var zCircle = new Circle(zRingPlane, size*0.8);
            var yCircle = new Circle(yRingPlane, size*0.8);
            var xCircle = new Circle(xRingPlane, size*0.8);
            // Each arc spans 0 to 360 degrees, a full circle, and is turned into a curve so that
            // ClosestPoints can be run against the cursor ray.
            xRingArc = new Arc(xCircle,
                new Interval(RhinoMath.ToRadians(0), RhinoMath.ToRadians(360)));
            yRingArc = new Arc(yCircle,
                new Interval(RhinoMath.ToRadians(0), RhinoMath.ToRadians(360)));
            zRingArc = new Arc(zCircle,
                new Interval(RhinoMath.ToRadians(0), RhinoMath.ToRadians(360)));
            zRingCurve = zRingArc.ToNurbsCurve();
            yRingCurve = yRingArc.ToNurbsCurve();
            xRingCurve = xRingArc.ToNurbsCurve();
            // In hover mode all three rings are drawn in blue, green and red, with the hovered
            // ring in highlightColor.
            if (!IsRotating)
            {
                // draw available axes
                e.Display.DrawArc(xRingArc,
                    isXRingHovered ? highlightColor : Color.Blue, 2);
                e.Display.DrawArc(yRingArc,
                    isYRingHovered ? highlightColor : Color.Green, 2);
                e.Display.DrawArc(zRingArc,
                    isZRingHovered ? highlightColor : Color.Red, 2);
            }
            else // draw each axis used for rotation
            {
                // Only the grabbed ring is drawn. An arrow runs along its rotation axis, which for
                // the X ring is plane.ZAxis, and two radii run to the anchor and current points so
                // the swept angle is visible.
                if (isRotatingX)
                {
                    xRingCurve = new Arc(xCircle,
                        new Interval(RhinoMath.ToRadians(0), RhinoMath.ToRadians(360))).ToNurbsCurve();

                    // draw orthogonal line
                    e.Display.DrawArrow(
                        new Line(plane.Origin, zAxisEnd),
                        zAxisColor, 20, 2);

                    e.Display.DrawCircle(xCircle,
                        zAxisColor, 3);

                    e.Display.DrawLine(
                        new Line(plane.Origin,
                            xCircle.ClosestPoint(dragAnchorPoint)),
                        zAxisColor, 1);

                    e.Display.DrawLine(
                        new Line(plane.Origin,
                            xCircle.ClosestPoint(dragCurrentPoint)),
                        zAxisColor, 1);

                    e.Display.DrawPoint(
                        xCircle.ClosestPoint(dragAnchorPoint),
                        zAxisColor);

                    e.Display.DrawPoint(
                        xCircle.ClosestPoint(dragCurrentPoint),
                        zAxisColor);
                }
                else if (isRotatingY)
                {
                    // The arrow to yAxisEnd lies on the line of yRingPlane's normal, which is the
                    // axis this ring rotates about.
                    yRingCurve = new Arc(yCircle,
                        new Interval(RhinoMath.ToRadians(0), RhinoMath.ToRadians(360))).ToNurbsCurve();

                    // draw orthogonal line
                    e.Display.DrawArrow(
                        new Line(plane.Origin, yAxisEnd),
                        yAxisColor, 20, 2);

                    e.Display.DrawCircle(yCircle,
                        yAxisColor, 3);

                    e.Display.DrawLine(
                        new Line(plane.Origin,
                            yCircle.ClosestPoint(dragAnchorPoint)),
                        yAxisColor, 1);

                    e.Display.DrawLine(
                        new Line(plane.Origin,
                            yCircle.ClosestPoint(dragCurrentPoint)),
                        yAxisColor, 1);

                    e.Display.DrawPoint(
                        yCircle.ClosestPoint(dragAnchorPoint),
                        Color.LawnGreen);

                    e.Display.DrawPoint(
                        yCircle.ClosestPoint(dragCurrentPoint),
                        Color.LawnGreen);
                }
                else if (isRotatingZ)
                {
                    // zRingPlane's normal is plane.XAxis, so the arrow for this ring runs to
                    // xAxisEnd.
                    zRingCurve = new Arc(zCircle,
                        new Interval(RhinoMath.ToRadians(0), RhinoMath.ToRadians(360))).ToNurbsCurve();

                    // draw orthogonal line
                    e.Display.DrawArrow(
                        new Line(plane.Origin, xAxisEnd),
                        xAxisColor, 20, 2);

                    e.Display.DrawCircle(zCircle,
                        xAxisColor, 3);

                    e.Display.DrawLine(
                        new Line(plane.Origin,
                            zCircle.ClosestPoint(dragAnchorPoint)),
                        xAxisColor, 1);

                    e.Display.DrawLine(
                        new Line(plane.Origin,
                            zCircle.ClosestPoint(dragCurrentPoint)),
                        xAxisColor, 1);

                    e.Display.DrawPoint(
                        zCircle.ClosestPoint(dragAnchorPoint), Color.IndianRed);

                    e.Display.DrawPoint(
                        zCircle.ClosestPoint(dragCurrentPoint), Color.IndianRed);
                }
            }
        }

        public override event EventHandler DragCompleted;
        public override event EventHandler DragChanged;
        public override event EventHandler DragStarted;

        public override void HandleDragStarted(object sender,
            EventArgs args)
        {
            var handler = DragCompleted;
            if (handler != null) handler(sender, args);
        }

        public override void HandleDragChanged(object sender,
            EventArgs args)
        {
            var handler = DragStarted;
            if (handler != null) handler(sender, args);
        }

        public override void HandleDragCompleted(object sender,
            EventArgs args)
        {
            var handler = DragChanged;
            if (handler != null) handler(sender, args);
        }

        /// <summary>
        /// Flushes any unreported rotation, ends the drag and restores the hover display.
        /// </summary>
        protected override void OnMouseUp(MouseCallbackEventArgs e)
        {
            try
            {
                // Cleared so the release is not held back from Rhino's own handling.
                e.Cancel = false;

                // A non-zero count means up to three moves changed rotationAngle without a
                // notification, and one more HandleDragStarted call reports them. After an ortho
                // move the count is zero, so no extra call is made.
                switch (moveCounter)
                {
                    case 0:
                        break;
                    default:
                        HandleDragStarted(this, null);
                        break;
                }
                // The rotation flags are cleared after that last notification, whose GetTransform
                // still needs them, and before the commit, so IsRotating is false while it runs.
                isRotatingX = isRotatingY = isRotatingZ =
                    false;
                HandleDragChanged(this, null);
                // The redraw brings back all three rings, because IsRotating is now false.
                RhinoDoc.ActiveDoc.Views.Redraw();
                base.OnMouseUp(e);
            }
            catch (Exception exception)
            {
                // Any failure is shown in the panel with a localized prefix rather than escaping
                // the mouse callback.
                RecentCommandsTracker.ShowPanel(
                    StringResources.GetString(19264) +
                    exception.Message.ToString(CultureInfo.InvariantCulture));
            }
        }

        protected override void OnMouseMove(MouseCallbackEventArgs e)
        {
            var orthoEnabled = ModelAidSettings.Ortho;
            // Holding Shift alone, with no other modifier, inverts the Ortho setting for this move
            // only.
            if (Control.ModifierKeys == Keys.Shift)
            {
                orthoEnabled = !orthoEnabled;
            }
            try
            {
                var viewportPoint = e.ViewportPoint;

                Line frustumLine;
                // The frustum line is the cursor's ray through the view. Rings are matched to it
                // by curve-to-curve closest points.
                var hasFrustumLine = e.View.ActiveViewport.GetFrustumLine(viewportPoint.X,
                    viewportPoint.Y, out frustumLine);
                var frustumCurve = new LineCurve(frustumLine);

                if (IsRotating)
                {
                    Point3d ringPoint, linePoint;
                    var startVector = dragStartPoint - plane.Origin;

                    if (isRotatingX)
                    {
                        // The ring point nearest the ray becomes dragCurrentPoint. The angle from
                        // startVector to it is measured in xRingPlane, so it runs from 0 to 2π
                        // about that plane's normal.
                        var found = xRingCurve.ClosestPoints(
                            frustumCurve, out ringPoint,
                            out linePoint);
                        dragCurrentPoint = ringPoint;
                        var currentVector = dragCurrentPoint - plane.Origin;

                        rotationAngle = Vector3d.VectorAngle(startVector,
                            currentVector,
                            xRingPlane);

                        // Without ortho, HandleDragStarted fires on every fourth move: three moves
                        // take the counter from 0 to 3, and the fourth fires and resets it.
                        if (moveCounter == 3 && !orthoEnabled)
                        {
                            HandleDragStarted(this, null);
                            moveCounter = 0;
                        }
                        else
                        {
                            moveCounter++;
                        }
                    }
                    // Same steps as the X case, with the angle measured in yRingPlane.
                    if (isRotatingY)
                    {
                        yRingCurve.ClosestPoints(
                            frustumCurve, out ringPoint,
                            out linePoint);
                        dragCurrentPoint = ringPoint;
                        var currentVector = dragCurrentPoint - plane.Origin;

                        rotationAngle = Vector3d.VectorAngle(startVector,
                            currentVector,
                            yRingPlane);
                        if (moveCounter == 3 && !orthoEnabled)
                        {
                            HandleDragStarted(this, null);
                            moveCounter = 0;
                        }
                        else
                        {
                            moveCounter++;
                        }
                    }
                    // Same steps as the X case, with the angle measured in zRingPlane.
                    if (isRotatingZ)
                    {
                        var found = zRingCurve.ClosestPoints(
                            frustumCurve, out ringPoint,
                            out linePoint);
                        dragCurrentPoint = ringPoint;
                        var currentVector = dragCurrentPoint - plane.Origin;

                        rotationAngle = Vector3d.VectorAngle(startVector,
                            currentVector,
                            zRingPlane);
                        if (moveCounter == 3 && !orthoEnabled)
                        {
                            HandleDragStarted(this, null);
                            moveCounter = 0;
                        }
                        else
                        {
                            moveCounter++;
                        }
                    }
                    // With ortho on, the counter is cleared after each move and notification is
                    // left to ApplyOrthoSnap, which fires only when the snapped step changes.
                    if (orthoEnabled)
                    {
                        moveCounter = 0;
                        ApplyOrthoSnap();
                    }
                }
                else // still hovering around
                {
                    // closestDistance starts very large, so the first ring within tolerance wins.
                    // Z is tested first, then X, and Y can take over only when strictly nearer the
                    // ray.
                    double closestDistance = int.MaxValue;
                    // The rings are null until the first overlay draw, so no hover test is
                    // possible before then.
                    if (xRingCurve == null || yRingCurve == null ||
                        zRingCurve == null) return;

                    double distance;
                    Point3d pointOnRing, pointOnLine;
                    if (zRingCurve.ClosestPoints(frustumCurve,
                        out pointOnRing, out pointOnLine))
                    {
                        // The gap between the ring and the ray is compared with the tolerance of
                        // pickRadius/10.
                        distance = pointOnRing.DistanceTo(pointOnLine);
                        if (distance < pickRadius/10.0)
                        {
                            isZRingHovered = true;
                            closestDistance = distance;
                        }
                        else
                        {
                            isZRingHovered = false;
                        }
                    }
                    else
                    {
                        isZRingHovered = false;
                    }
                    if (xRingCurve.ClosestPoints(frustumCurve,
                        out pointOnRing, out pointOnLine))
                    {
                        distance = pointOnRing.DistanceTo(pointOnLine);
                        if (distance < pickRadius/10.0)
                        {
                            if (distance < closestDistance)
                            {
                                isZRingHovered = false;
                                closestDistance = distance;
                                isXRingHovered = true;
                            }
                        }
                        else
                        {
                            isXRingHovered = false;
                        }
                    }
                    else
                    {
                        isXRingHovered = false;
                    }
                    if (yRingCurve.ClosestPoints(frustumCurve,
                        out pointOnRing, out pointOnLine))
                    {
                        distance = pointOnRing.DistanceTo(pointOnLine);
                        if (distance < pickRadius/10.0)
                        {
                            if (distance < closestDistance)
                            {
                                // Y is tested last, so it only has to clear the other two flags
                                // and needs no update to closestDistance.
                                isXRingHovered = isZRingHovered = false;
                                isYRingHovered = true;
                            }
                        }
                        else
                        {
                            isYRingHovered = false;
                        }
                    }
                    else
                    {
                        isYRingHovered = false;
                    }
                }
                base.OnMouseMove(e);
            }
            catch (Exception exception)
            {
                RecentCommandsTracker.ShowPanel(
                    StringResources.GetString(19329) +
                    exception.Message.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Measures the total angle from snapStartPoint, rounds it to the nearest multiple of
        /// ModelAidSettings.OrthoAngle, and reports only the change since the last reported step.
        /// </summary>
        private void ApplyOrthoSnap()
        {
            // apply ortho angle snapping to the rotation
            var currentVector = dragCurrentPoint -
                                                    plane.Origin;
            var startVector = snapStartPoint -
                                                    plane.Origin;
            // pick the plane of the ring being rotated
            var rotationPlane = xRingPlane;
            if (isRotatingX) // X axis
            {
                rotationPlane = xRingPlane;
            }
            else if (isRotatingY) // Y axis
            {
                rotationPlane = yRingPlane;
            }
            else // Z axis
            {
                rotationPlane = zRingPlane;
            }
            snapAngle = Vector3d.VectorAngle(startVector,
                currentVector, rotationPlane);
            // round the angle to ortho angle snaps
            var snapCount = (int) (snapAngle/ModelAidSettings.OrthoAngle);
            if ((snapAngle%ModelAidSettings.OrthoAngle) >
                ModelAidSettings.OrthoAngle/2.0)
            {
                snapCount++;
            }
            var snappedAngle = ModelAidSettings.OrthoAngle*snapCount;
            var angleDelta = snappedAngle - lastSnappedAngle;
            // When the snap step is unchanged there is no notification, so small moves within one
            // step do nothing.
            if (angleDelta != 0.0)
            {
                rotationAngle = angleDelta;
                lastSnappedAngle = snappedAngle;
                HandleDragStarted(this, null);
            }
        }

        /// <summary>
        /// Grabs the hovered ring, if there is one, and sets the drag points that OnMouseMove and
        /// OnDrawOverlay use.
        /// </summary>
        protected override void OnMouseDown(MouseCallbackEventArgs e)
        {
            try
            {
                // IsVisible is true only while a ring is hovered or a rotation runs, so presses
                // elsewhere are ignored.
                if (!IsVisible) return;
                if (e.Button != MouseButtons.Left) return;

                lastSnappedAngle = 0.0;
                // This runs before the ring test, so it happens on every left press that passes
                // the guards, whether or not a ring is grabbed.
                HandleDragCompleted(this, null);
                Point3d linePoint;
                var viewportPoint = e.ViewportPoint;
                Line frustumLine;
                var hasFrustumLine = e.View.ActiveViewport.GetFrustumLine(viewportPoint.X,
                    viewportPoint.Y, out frustumLine);
                var frustumCurve = new LineCurve(frustumLine);

                // The hovered ring becomes the only rotating one. The ring point nearest the
                // cursor ray is used as the anchor, start and current point, so the first move
                // measures from the press.
                if (isXRingHovered)
                {
                    isRotatingX = true;
                    isRotatingY = isRotatingZ = false;
                    var found = xRingCurve.ClosestPoints(
                        frustumCurve, out dragAnchorPoint,
                        out linePoint);
                    var projectedPoint = new Point3d(dragAnchorPoint);
                    projectedPoint.Transform(
                        Transform.PlanarProjection(xRingPlane));
                    dragStartPoint = dragCurrentPoint = dragAnchorPoint;
                    // Setting Cancel keeps Rhino from handling the press as its own click.
                    e.Cancel = true;
                }
                else if (isYRingHovered)
                {
                    isRotatingY = true;
                    isRotatingX = isRotatingZ = false;
                    yRingCurve.ClosestPoints(frustumCurve, out dragAnchorPoint, out linePoint);
                    dragStartPoint = dragCurrentPoint = dragAnchorPoint;
                    e.Cancel = true;
                }
                else if (isZRingHovered)
                {
                    isRotatingZ = true;
                    isRotatingY = isRotatingX = false;
                    zRingCurve.ClosestPoints(frustumCurve, out dragAnchorPoint, out linePoint);
                    dragStartPoint = dragCurrentPoint = dragAnchorPoint;
                    e.Cancel = true;
                }
                // Reset so the fourth-move rhythm in OnMouseMove starts again with each press.
                moveCounter = 0;
                if (IsRingHovered)
                {
                    // snapStartPoint is captured on every ring press, since Shift can turn ortho
                    // on for a move even when the Ortho setting is off at mouse down.
                    snapStartPoint = dragStartPoint;
                    if (ModelAidSettings.Ortho)
                    {
                        lastSnappedAngle = 0.0;
                    }
                }
                base.OnMouseDown(e);
            }
            catch (Exception exc)
            {
                RecentCommandsTracker.ShowPanel(
                    StringResources.GetString(19398) +
                    exc.Message.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Returns a rotation by rotationAngle about the grabbed ring's plane normal through the
        /// origin. It also moves dragStartPoint up to dragCurrentPoint, so the next angle
        /// OnMouseMove computes starts here and each call yields only the increment; with no
        /// rotation flag set it returns Transform.Unset.
        /// </summary>
        public override Transform GetTransform()
        {
            if (isRotatingX)
            {
                dragStartPoint = dragCurrentPoint;
                return Transform.Rotation(rotationAngle, xRingPlane.Normal,
                    plane.Origin);
            }
            if (isRotatingY)
            {
                dragStartPoint = dragCurrentPoint;
                return Transform.Rotation(rotationAngle, yRingPlane.Normal,
                    plane.Origin);
            }
            if (isRotatingZ)
            {
                dragStartPoint = dragCurrentPoint;
                return Transform.Rotation(rotationAngle, zRingPlane.Normal,
                    plane.Origin);
            }
            return Transform.Unset;
        }

        /// <summary>
        /// True only while a ring is hovered or a rotation is in progress.
        /// </summary>
        public override bool IsVisible
        {
            get
            {
                if (!isXRingHovered)
                {
                    if (!isYRingHovered)
                    {
                        if (!isZRingHovered)
                        {
                            return IsRotating;
                        }
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Setting true subscribes the bounding-box and overlay handlers and setting false removes
        /// them; Enabled always follows the same value.
        /// </summary>
        public override bool IsActive // allow enabling and disabling
        {
            get { return isActive; }
            set
            {
                isActive = value;
                Enabled = value;
                if (isActive)
                {
                    DisplayPipeline.CalculateBoundingBox +=
                        OnCalculateBoundingBox;
                    DisplayPipeline.DrawOverlay +=
                        OnDrawOverlay;
                }
                else
                {
                    DisplayPipeline.CalculateBoundingBox -=
                        OnCalculateBoundingBox;
                    DisplayPipeline.DrawOverlay -=
                        OnDrawOverlay;
                }
            }
        }

        /// <summary>
        /// Dispose unsubscribes the display handlers but leaves isActive and Enabled as they are.
        /// </summary>
        public override void Dispose()
        {
            DisplayPipeline.CalculateBoundingBox -=
                OnCalculateBoundingBox;
            DisplayPipeline.DrawOverlay -=
                OnDrawOverlay;
        }

        /// <summary>
        /// Returns the box through the three axis tips, grown by axisLength on every side. Before
        /// the first overlay draw the tips are still at their default of (0,0,0).
        /// </summary>
        public override BoundingBox GetGizmoBounds()
        {
            BoundingBox bounds;
            var points = new[]
            {
                xAxisEnd,
                yAxisEnd,
                zAxisEnd
            };
            bounds = new BoundingBox(new List<Point3d>(points));
            bounds.Inflate(axisLength);
            return bounds;
        }
    }
}
