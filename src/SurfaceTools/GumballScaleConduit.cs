/*
 * Draws a scale gizmo in Rhino viewports and turns mouse drags on its handles into a scale
 * Transform about the gizmo plane. There are three axis tips, one uniform point and three flat
 * disc handles for two-axis scaling. OnDrawOverlay recomputes every handle position and mesh at a
 * fixed screen size on each redraw, and OnMouseMove reads those positions to set hover flags or to
 * project the cursor onto the dragged handle's axis or plane. OnMouseDown turns the hovered handle
 * into the dragged handle. GetTransform divides the drag point's distance from the origin by the
 * handle's own distance to get the scale factor. Drag progress is reported through the base-class
 * invoker methods at press, every few moves and release.
 */
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace SurfaceTools
{
    /// <summary>
    /// Holds per-handle hover and drag flags plus cached geometry that the draw, mouse and
    /// transform methods all share. No handle is active until the first draw has placed the
    /// handles.
    /// </summary>
    internal class GumballScaleConduit : GizmoBase
    {
        #region Fields

        // Rollover state of each handle
        private bool uniformHover;
        private bool xHover;
        private bool yHover;
        private bool zHover;
        private bool xyHover;
        private bool yzHover;
        private bool zxHover;

        // Drag state of each handle
        private bool uniformDragging;
        private bool xDragging;
        private bool yDragging;
        private bool zDragging;
        private bool xyDragging;
        private bool yzDragging;
        private bool zxDragging;

        // Handle locations, updated for every draw
        private Point3d xHandlePoint;
        private Point3d yHandlePoint;
        private Point3d zHandlePoint;
        private Point3d uniformHandlePoint;

        // Drag locations
        private Point3d xDragPoint;
        private Point3d yDragPoint;
        private Point3d zDragPoint;
        private Point3d uniformDragPoint;
        private Point3d xyDragPoint;
        private Point3d yzDragPoint;
        private Point3d zxDragPoint;

        /// <summary>
        /// Records which handle the last press grabbed and picks the branch in GetTransform. Only
        /// OnMouseDown changes it, so it keeps its value after release.
        /// </summary>
        private GumballHandle currentHandle;

        /// <summary>
        /// Built during each draw from the gizmo plane's axes. yzPlane's normal is the gizmo X axis
        /// and zxPlane's normal is the gizmo Y axis. OnMouseMove uses them as the drag planes for
        /// the matching disc handles.
        /// </summary>
        private Plane yzPlane;
        private Plane zxPlane;

        /// <summary>
        /// A closed unit cylinder (radius 1, height 1) built once. Each draw copies it and reshapes
        /// the copy into a disc handle, so the template itself is never transformed.
        /// </summary>
        private readonly Mesh handleMesh;
        /// <summary>
        /// Each is null while its handle is hidden because its plane is seen nearly edge-on. A null
        /// mesh skips its hover ray test and makes GetTransform return Transform.Unset for that
        /// handle.
        /// </summary>
        private Mesh xyMesh;
        private Mesh yzMesh;
        private Mesh zxMesh;

        /// <summary>
        /// Centres of the disc handles from the last draw. They are the reference distance for
        /// two-axis scale factors.
        /// </summary>
        private Point3d xyHandleCenter;
        private Point3d yzHandleCenter;
        private Point3d zxHandleCenter;

        /// <summary>
        /// Counts mouse moves during a drag so that the invoker runs only once per several moves.
        /// It is reset after it fires and on mouse up.
        /// </summary>
        private int moveCounter;

        /// <summary>
        /// With the counter compared before it is incremented, the invoker runs on every fourth
        /// move. Moves one to three take the counter from 0 to 3, and the fourth move finds 3,
        /// fires and resets to 0.
        /// </summary>
        private const int DragUpdateInterval = 3;

        #endregion

        // Public Events
        public override event EventHandler DragCompleted;

        public override event EventHandler DragStarted;

        public override event EventHandler DragChanged;
        // Public Event Invokers
        public override void HandleDragStarted(object sender, EventArgs args)
        {
            if (DragCompleted != null)
            {
                DragCompleted(sender, args);
            }
        }

        public override void HandleDragChanged(object sender, EventArgs args)
        {
            if (DragStarted != null)
            {
                DragStarted(sender, args);
            }
        }

        public override void HandleDragCompleted(object sender, EventArgs args)
        {
            if (DragChanged != null)
            {
                DragChanged(sender, args);
            }
        }

        #region Constructor

        /// <summary>
        /// Stores the plane both as the working plane and as initialPlane, and sets up the disc
        /// materials (transparency 0.1 normally, 0.0 when hovered). It then builds the handle
        /// cylinder template.
        /// </summary>
        public GumballScaleConduit(Plane gumballPlane)
        {
            plane = gumballPlane;
            initialPlane = gumballPlane;
            primaryMaterial = new DisplayMaterial(handleFillColor, 0.1);
            secondaryMaterial = new DisplayMaterial(selectedColor, 0.0);

            currentHandle = GumballHandle.None;

            GumballMode = GizmoBase.GizmoMode.YHandle;

            // Capping the cylinder with ToBrep(true, true) gives three faces: the side and two
            // caps. CreateFromBrep returns one mesh per face, so the three are appended into a
            // single mesh that can be drawn and ray-tested as one.
            Cylinder cylinder = new Cylinder(new Circle(Plane.WorldXY, 1.0), 1.0);
            Mesh[] meshes = Mesh.CreateFromBrep(cylinder.ToBrep(true, true));
            handleMesh = meshes[0];
            handleMesh.Append(meshes[1]);
            handleMesh.Append(meshes[2]);
        }
        #endregion

        #region Properties

        #region Public Properties

        /// <summary>
        /// True while the cursor is over any handle or any handle is being dragged. OnMouseDown
        /// uses it to ignore clicks that land away from the gizmo.
        /// </summary>
        public override bool IsVisible
        {
            get
            {
                if (!uniformHover)
                    if (!xHover)
                        if (!yHover)
                            if (!zHover)
                                if (!xyHover)
                                    if (!yzHover)
                                        if (!zxHover)
                                            return IsDragging;
                return true;
            }
        }

        /// <summary>
        /// True if any one of the seven drag flags is set. OnMouseMove uses it to choose between
        /// hover testing and drag tracking.
        /// </summary>
        bool IsDragging
        {
            get
            {
                if (!uniformDragging)
                    if (!xDragging)
                        if (!yDragging)
                            if (!zDragging)
                                if (!xyDragging)
                                    if (!yzDragging)
                                        return zxDragging;
                return true;
            }
        }

        /// <summary>
        /// Detaches only the display handlers. The mouse-callback state set through Enabled is left
        /// unchanged.
        /// </summary>
        public override void Dispose()
        {
            DisplayPipeline.CalculateBoundingBox -= OnCalculateBoundingBox;
            DisplayPipeline.DrawOverlay -= OnDrawOverlay;
        }

        /// <summary>
        /// Setting it true hooks the bounding-box and overlay handlers so the gizmo is drawn, and
        /// setting it false unhooks them. Enabled is set to the same value alongside.
        /// </summary>
        public override bool IsActive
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
        #endregion
        #endregion

        #region Public Methods

        // GetTransform Method
        public override Transform GetTransform()
        {
            // Each branch computes dragDistance / handleDistance from the plane origin. For
            // example, an X tip drawn 2 units out and dragged to 3 units gives a factor of 1.5 on
            // the plane's X axis only. Because the axis drag point is clamped to a segment from
            // the origin, the factor never goes negative.
            try
            {
                // Returns Transform.Unset until a handle has been grabbed.
                if (currentHandle == GumballHandle.None)
                {
                    return Transform.Unset;
                }

                if (currentHandle == GumballHandle.ScaleX)
                {
                    // Unset marks a drag point that OnMouseMove cleared because that handle is not
                    // being dragged.
                    if (xDragPoint == Point3d.Unset)
                    {
                        return Transform.Unset;
                    }

                    // xHandlePoint sits axisLength out along a unit axis, so handleDistance equals
                    // axisLength from the last draw. The drag segment is 10 × axisLength long, so
                    // the factor ranges from 0 to 10.
                    double handleDistance = plane.Origin.DistanceTo(xHandlePoint);
                    double dragDistance = plane.Origin.DistanceTo(xDragPoint);
                    double scaleFactor = dragDistance / handleDistance;
                    return Transform.Scale(plane, scaleFactor, 1.0, 1.0);
                }

                if (currentHandle == GumballHandle.ScaleY)
                {
                    if (yDragPoint == Point3d.Unset)
                    {
                        return Transform.Unset;
                    }

                    double handleDistance = plane.Origin.DistanceTo(yHandlePoint);
                    double dragDistance = plane.Origin.DistanceTo(yDragPoint);
                    double scaleFactor = dragDistance / handleDistance;
                    return Transform.Scale(plane, 1.0, scaleFactor, 1.0);
                }

                if (currentHandle == GumballHandle.ScaleZ)
                {
                    if (zDragPoint == Point3d.Unset)
                    {
                        return Transform.Unset;
                    }

                    double handleDistance = plane.Origin.DistanceTo(zHandlePoint);
                    double dragDistance = plane.Origin.DistanceTo(zDragPoint);
                    double scaleFactor = dragDistance / handleDistance;
                    return Transform.Scale(plane, 1.0, 1.0, scaleFactor);
                }

                // The uniform handle sits about 0.52 × axisLength from the origin, and its drag
                // runs along the world (1,1,1) direction. A drag point 1.04 × axisLength out
                // therefore gives a factor of 2 on all three axes.
                if (currentHandle == GumballHandle.ScaleUniform)
                {
                    if (uniformDragPoint == Point3d.Unset)
                    {
                        return Transform.Unset;
                    }

                    double handleDistance = plane.Origin.DistanceTo(uniformHandlePoint);
                    double dragDistance = plane.Origin.DistanceTo(uniformDragPoint);
                    double scaleFactor = dragDistance / handleDistance;
                    return Transform.Scale(plane, scaleFactor, scaleFactor, scaleFactor);
                }
                // Two-axis drag points lie anywhere on the handle's plane. Their distance from the
                // origin combines both in-plane directions, and the same factor goes to both axes
                // of the pair.
                if (currentHandle == GumballHandle.ScaleXY)
                {
                    if (xyDragPoint == Point3d.Unset || xyMesh == null)
                    {
                        return Transform.Unset;
                    }

                    // The center lies at (X + Y) × axisLength / 2. With unit axes this is about
                    // 0.707 × axisLength from the origin.
                    double handleDistance = plane.Origin.DistanceTo(xyHandleCenter);
                    double dragDistance = plane.Origin.DistanceTo(xyDragPoint);
                    double scaleFactor = dragDistance / handleDistance;
                    return Transform.Scale(plane, scaleFactor, scaleFactor, 1.0);
                }

                if (currentHandle == GumballHandle.ScaleYZ)
                {
                    if (yzDragPoint == Point3d.Unset || yzMesh == null)
                    {
                        return Transform.Unset;
                    }

                    // yzPlane's X and Y axes are the gizmo's Y and Z, so yzHandleCenter lies about
                    // 0.707 × axisLength out between them.
                    double handleDistance = plane.Origin.DistanceTo(yzHandleCenter);
                    double dragDistance = plane.Origin.DistanceTo(yzDragPoint);
                    double scaleFactor = dragDistance / handleDistance;
                    return Transform.Scale(plane, 1.0, scaleFactor, scaleFactor);
                }

                if (currentHandle == GumballHandle.ScaleZX)
                {
                    if (zxDragPoint == Point3d.Unset || zxMesh == null)
                    {
                        return Transform.Unset;
                    }

                    double handleDistance = plane.Origin.DistanceTo(zxHandleCenter);
                    double dragDistance = plane.Origin.DistanceTo(zxDragPoint);
                    double scaleFactor = dragDistance / handleDistance;
                    return Transform.Scale(plane, scaleFactor, 1.0, scaleFactor);
                }
            }
            catch (Exception ex)
            {
                // Any exception is reported in a panel using a resource string plus the exception
                // message, and the method falls through to return Transform.Unset.
                RecentCommandsTracker.ShowPanel(StringResources.GetString(19467) + ex.Message.ToString());
            }
            return Transform.Unset;
        }
        #endregion

        #region Private Methods

        // DrawOverlay Method
        void OnDrawOverlay(object sender, DrawEventArgs e)
        {
            // Keep the gizmo at a constant size on screen
            double gizmoSize = 1.0;
            // GetWorldToScreenScale gives pixels per world unit at the origin. If it fails or is
            // near zero, gizmoSize stays at 1 world unit.
            double screenScale;
            if (e.Viewport.GetWorldToScreenScale(plane.Origin,
                out screenScale) && screenScale > RhinoMath.SqrtEpsilon)
            {
                // Example: at 50 pixels per unit, gizmoSize is 2 units, so axisLength is 2 and
                // pickRadius is 0.5.
                gizmoSize = 100 / screenScale;
            }

            // pickRadius is a quarter of the size, about 25 pixels, and serves as the hover pick
            // radius. axisLength is the full 100-pixel handle length.
            pickRadius = gizmoSize / 4;
            axisLength = gizmoSize;

            // The handle points are rebuilt on every draw and stored in fields. Hover tests, drag
            // projection and GetTransform all use the positions from the most recent redraw.
            xHandlePoint = plane.Origin;
            xHandlePoint.Transform(Transform.Translation(plane.XAxis * axisLength));
            yHandlePoint = plane.Origin;
            yHandlePoint.Transform(Transform.Translation(plane.YAxis * axisLength));
            zHandlePoint = plane.Origin;
            zHandlePoint.Transform(Transform.Translation(plane.ZAxis * axisLength));
            uniformHandlePoint = plane.Origin;
            // The uniform handle sits 0.3 × axisLength along each world axis, which is about 0.52
            // × axisLength from the origin.
            uniformHandlePoint.Transform(Transform.Translation((new Vector3d(1.0, 1.0, 1.0) * 0.3) * axisLength));

            // Axis lines are 3 pixels wide, and the uniform handle gets a dotted black guide from
            // the origin.
            e.Display.DrawLine(plane.Origin, xHandlePoint, xAxisColor, 3);
            e.Display.DrawLine(plane.Origin, yHandlePoint, yAxisColor, 3);
            e.Display.DrawLine(plane.Origin, zHandlePoint, zAxisColor, 3);
            e.Display.DrawDottedLine(plane.Origin, uniformHandlePoint, Color.Black);

            // Draw uniform point
            if (uniformHover || uniformDragging)
            {
                e.Display.DrawPoint(uniformHandlePoint, PointStyle.ControlPoint, 5, highlightColor);
            }
            else
            {
                e.Display.DrawPoint(uniformHandlePoint, PointStyle.ControlPoint, 5, originColor);
            }
            if (xHover || xDragging)
            {
                e.Display.DrawPoint(xHandlePoint, PointStyle.ControlPoint, 5, highlightColor);
            }
            else
            {
                e.Display.DrawPoint(xHandlePoint, PointStyle.ControlPoint, 5, xAxisColor);
            }
            if (yHover || yDragging)
            {
                e.Display.DrawPoint(yHandlePoint, PointStyle.ControlPoint, 5, highlightColor);
            }
            else
            {
                e.Display.DrawPoint(yHandlePoint, PointStyle.ControlPoint, 5, yAxisColor);
            }
            if (zHover || zDragging)
            {
                e.Display.DrawPoint(zHandlePoint, PointStyle.ControlPoint, 5, highlightColor);
            }
            else
            {
                e.Display.DrawPoint(zHandlePoint, PointStyle.ControlPoint, 5, zAxisColor);
            }

            // Calculate the direction vector and determine whether mesh gizmos are 90 degrees to the camera
            Vector3d viewDirection = e.Viewport.CameraTarget - e.Viewport.CameraLocation;
            viewDirection.Unitize();
            double angle = Vector3d.VectorAngle(plane.Normal, viewDirection);
            // Check angle between 70 and 110 degrees.
            if (!(angle > RhinoMath.ToRadians(70) && angle < RhinoMath.ToRadians(110)))
            {
                Point3d center = plane.Origin;
                center.Transform(Transform.Translation((plane.YAxis + plane.XAxis) * axisLength / 2));
                xyMesh = handleMesh.DuplicateMesh();
                // The cylinder is scaled in WorldXY before PlaneToPlane so that its thin side ends
                // up along the target plane's normal. With axisLength = 2 the result has radius
                // 0.25 and thickness 0.05.
                xyMesh.Transform(Transform.Scale(Plane.WorldXY, axisLength / 8, axisLength / 8, axisLength / 40));
                // PlaneToPlane maps the WorldXY origin to plane.Origin, which leaves the disc
                // centred on the gizmo origin. The next translation moves it out to the quadrant
                // centre.
                xyMesh.Transform(Transform.PlaneToPlane(Plane.WorldXY, plane));
                xyMesh.Transform(Transform.Translation(center - plane.Origin));
                xyHandleCenter = center;
                // The disc uses the opaque secondaryMaterial only while hovered. Dragging alone
                // does not change its material.
                e.Display.DrawMeshShaded(xyMesh, xyHover ? secondaryMaterial : primaryMaterial);
            }
            else
            {
                xyMesh = null;
            }

            // Constructing the plane from the Y and Z axes makes its normal the gizmo X axis. That
            // normal drives the visibility test, and its in-plane axes place the disc between Y
            // and Z.
            yzPlane = new Plane(plane.Origin, plane.YAxis, plane.ZAxis);
            angle = Vector3d.VectorAngle(yzPlane.Normal, viewDirection);
            // Check angle between 70 and 110 degrees.
            if (!(angle > RhinoMath.ToRadians(70) && angle < RhinoMath.ToRadians(110)))
            {
                Point3d center = yzPlane.Origin;
                center.Transform(Transform.Translation((yzPlane.YAxis + yzPlane.XAxis) * axisLength / 2));
                yzMesh = handleMesh.DuplicateMesh();
                yzMesh.Transform(Transform.Scale(Plane.WorldXY, axisLength / 8, axisLength / 8, axisLength / 40));
                yzMesh.Transform(Transform.PlaneToPlane(Plane.WorldXY, yzPlane));
                // The offset is measured from plane.Origin, which equals yzPlane.Origin because
                // the plane was built at the same point.
                yzMesh.Transform(Transform.Translation(center - plane.Origin));
                yzHandleCenter = center;
                e.Display.DrawMeshShaded(yzMesh, yzHover ? secondaryMaterial : primaryMaterial);
            }
            else
            {
                yzMesh = null;
            }

            // Using Z then X as the in-plane axes gives this plane the gizmo Y axis as its normal.
            zxPlane = new Plane(plane.Origin, plane.ZAxis, plane.XAxis);
            angle = Vector3d.VectorAngle(zxPlane.Normal, viewDirection);
            // Check angle between 70 and 110 degrees.
            if (!(angle > RhinoMath.ToRadians(70) && angle < RhinoMath.ToRadians(110)))
            {
                Point3d center = zxPlane.Origin;
                center.Transform(Transform.Translation((zxPlane.YAxis + zxPlane.XAxis) * axisLength / 2));
                zxMesh = handleMesh.DuplicateMesh();
                zxMesh.Transform(Transform.Scale(Plane.WorldXY, axisLength / 8, axisLength / 8, axisLength / 40));
                zxMesh.Transform(Transform.PlaneToPlane(Plane.WorldXY, zxPlane));
                zxMesh.Transform(Transform.Translation(center - plane.Origin));
                zxHandleCenter = center;
                e.Display.DrawMeshShaded(zxMesh, zxHover ? secondaryMaterial : primaryMaterial);
            }
            else
            {
                zxMesh = null;
            }

            return;
        }

        // MouseDown Method
        protected override void OnMouseDown(MouseCallbackEventArgs e)
        {
            try
            {
                // Ignoring presses away from every handle and any non-left button leaves normal
                // Rhino clicks untouched.
                if (!IsVisible || e.Button != MouseButtons.Left)
                    return;

                // The invoker runs before the handle is chosen, so listeners are notified at the
                // start of each press on the gizmo.
                HandleDragCompleted(this, null);
                // The else-if chain sets at most one drag flag per press, in the order uniform, X,
                // Y, Z, XY, YZ, ZX. OnMouseMove and OnMouseUp both rely on a single flag being
                // set.
                if (uniformHover)
                {
                    uniformDragging = true;
                    currentHandle = GumballHandle.ScaleUniform;
                }
                else if (xHover)
                {
                    xDragging = true;
                    currentHandle = GumballHandle.ScaleX;
                }
                else if (yHover)
                {
                    yDragging = true;
                    currentHandle = GumballHandle.ScaleY;
                }
                else if (zHover)
                {
                    zDragging = true;
                    currentHandle = GumballHandle.ScaleZ;
                }
                else if (xyHover)
                {
                    xyDragging = true;
                    currentHandle = GumballHandle.ScaleXY;
                }
                else if (yzHover)
                {
                    yzDragging = true;
                    currentHandle = GumballHandle.ScaleYZ;
                }
                else if (zxHover)
                {
                    zxDragging = true;
                    currentHandle = GumballHandle.ScaleZX;
                }

                // Cancelling the event keeps Rhino from handling the press itself, for example as
                // an object pick.
                e.Cancel = true;
                base.OnMouseDown(e);
            }
            catch (Exception ex)
            {
                RecentCommandsTracker.ShowPanel(StringResources.GetString(19530) + ex.Message.ToString());
            }
        }

        // MouseMove Method
        protected override void OnMouseMove(MouseCallbackEventArgs e)
        {
            try
            {
                // Clear events for rollovers
                System.Drawing.Point viewportPoint = e.ViewportPoint;
                Line pickLine;
                // The frustum line runs through the cursor from the near to the far clip plane. It
                // is the pick ray for hover tests and the line projected onto drag axes and
                // planes.
                bool hasPickLine = e.View.ActiveViewport.GetFrustumLine(viewportPoint.X, viewportPoint.Y, out pickLine);

                // All hover flags are cleared on every move and then set again only by this move's
                // tests. During a drag they stay false, and IsVisible stays true through
                // IsDragging.
                xyHover = zxHover = yzHover = xHover = yHover = zHover = uniformHover = false;

                // Test gizmo handles only while not dragging
                if (!IsDragging)
                {
                    // Disc handles are ray-tested first. MeshRay returns a negative value on a
                    // miss, which the -1 comparison treats as no hit.
                    if (xyMesh != null)
                    {
                        double hit = Intersection.MeshRay(xyMesh, new Ray3d(pickLine.From, pickLine.UnitTangent));
                        if (hit != -1)
                            xyHover = true;
                    }
                    else { xyHover = false; }

                    if (yzMesh != null)
                    {
                        double hit = Intersection.MeshRay(yzMesh, new Ray3d(pickLine.From, pickLine.UnitTangent));
                        if (hit != -1)
                            yzHover = true;
                    }
                    else { yzHover = false; }

                    if (zxMesh != null)
                    {
                        double hit = Intersection.MeshRay(zxMesh, new Ray3d(pickLine.From, pickLine.UnitTangent));
                        if (hit != -1)
                            zxHover = true;
                    }
                    else { zxHover = false; }

                    // Point handles are tested only when no disc was hit, so a disc under the
                    // cursor takes precedence over a nearby tip.
                    if (!(xyHover || yzHover || zxHover))
                    {
                        // Find closest focus point
                        double uniformDistance = pickLine.ClosestPoint(uniformHandlePoint, true).DistanceTo(uniformHandlePoint);
                        double xDistance = pickLine.ClosestPoint(xHandlePoint, true).DistanceTo(xHandlePoint);
                        double yDistance = pickLine.ClosestPoint(yHandlePoint, true).DistanceTo(yHandlePoint);
                        double zDistance = pickLine.ClosestPoint(zHandlePoint, true).DistanceTo(zHandlePoint);
                        // The pick distances are world distances from each handle to the pick
                        // line, compared against pickRadius. When distances tie, the lower index
                        // wins.
                        int closestHandle = ClosestHandleIndex(xDistance, yDistance, zDistance, uniformDistance);

                        // Check if the mouse is within focus points radius, if so toggle the rollover bool
                        switch (closestHandle)
                        {
                            // Only the single nearest handle can become hovered, and only if it
                            // lies within pickRadius. For distances 0.9, 0.2, 0.4, 0.3 with
                            // pickRadius 0.5, handle 2 (Y) is chosen.
                            case 1:
                                if (xDistance <= pickRadius)
                                {
                                    xHover = true;
                                    // Seeding the drag point with the handle's own position makes
                                    // GetTransform give a factor of 1 until the first drag move
                                    // replaces it.
                                    xDragPoint = xHandlePoint;
                                }
                                break;

                            case 2:
                                if (yDistance <= pickRadius)
                                {
                                    yHover = true;
                                    yDragPoint = yHandlePoint;
                                }
                                break;

                            case 3:
                                if (zDistance <= pickRadius)
                                {
                                    zHover = true;
                                    zDragPoint = zHandlePoint;
                                }
                                break;

                            case 4:
                                if (uniformDistance <= pickRadius)
                                {
                                    uniformHover = true;
                                }
                                break;

                            // -1 comes back only when no distance compares as smallest, which
                            // happens if any distance is NaN.
                            case -1:
                                break;
                        }
                    }
                }
                else
                {
                    Point3d origin = plane.Origin;
                    // axisEnd is shared by all the axis branches below. This works only because a
                    // single drag flag is set per press.
                    Point3d axisEnd = new Point3d(origin);
                    if (xDragging)
                    {
                        // The drag axis is a finite segment ten axis lengths long starting at the
                        // origin. The closest point is clamped to it, so dragging past the origin
                        // stops at a scale of 0.
                        axisEnd.Transform(Transform.Translation(plane.XAxis * axisLength * 10));
                        LineCurve axisCurve = new LineCurve(origin, axisEnd);
                        Point3d pointOnAxis, pointOnPickLine;
                        bool found = axisCurve.ClosestPoints(new LineCurve(pickLine),
                            out pointOnAxis, out pointOnPickLine);
                        // Only the point on the axis is kept, and the point on the pick line is
                        // discarded.
                        xDragPoint = pointOnAxis;

                        // Raise the drag event every few moves
                        if (moveCounter == DragUpdateInterval)
                        {
                            HandleDragStarted(this, null);
                            moveCounter = 0;
                        }
                        else
                        {
                            moveCounter++;
                        }
                    }
                    else
                    {
                        // Clearing the drag points of handles not being dragged makes their
                        // GetTransform branches return Transform.Unset.
                        xDragPoint = Point3d.Unset;
                    }
                    if (yDragging)
                    {
                        axisEnd.Transform(Transform.Translation(plane.YAxis * axisLength * 10));
                        LineCurve axisCurve = new LineCurve(origin, axisEnd);
                        Point3d pointOnAxis, pointOnPickLine;
                        bool found = axisCurve.ClosestPoints(new LineCurve(pickLine),
                            out pointOnAxis, out pointOnPickLine);
                        yDragPoint = pointOnAxis;
                        if (moveCounter == DragUpdateInterval)
                        {
                            HandleDragStarted(this, null);
                            moveCounter = 0;
                        }
                        else
                        {
                            moveCounter++;
                        }
                    }
                    else
                    {
                        yDragPoint = Point3d.Unset;
                    }
                    if (zDragging)
                    {
                        axisEnd.Transform(Transform.Translation(plane.ZAxis * axisLength * 10));
                        LineCurve axisCurve = new LineCurve(origin, axisEnd);
                        Point3d pointOnAxis, pointOnPickLine;
                        bool found = axisCurve.ClosestPoints(new LineCurve(pickLine),
                            out pointOnAxis, out pointOnPickLine);
                        zDragPoint = pointOnAxis;
                        if (moveCounter == DragUpdateInterval)
                        {
                            HandleDragStarted(this, null);
                            moveCounter = 0;
                        }
                        else
                        {
                            moveCounter++;
                        }
                    }
                    else
                    {
                        zDragPoint = Point3d.Unset;
                    }
                    if (uniformDragging)
                    {
                        // The uniform drag follows world (1,1,1) rather than the gizmo plane's
                        // axes, matching where the uniform handle is drawn.
                        axisEnd.Transform(Transform.Translation((new Vector3d(1, 1, 1)) * axisLength * 10));
                        LineCurve axisCurve = new LineCurve(origin, axisEnd);
                        Point3d pointOnAxis, pointOnPickLine;
                        bool found = axisCurve.ClosestPoints(new LineCurve(pickLine),
                            out pointOnAxis, out pointOnPickLine);
                        uniformDragPoint = pointOnAxis;
                        if (moveCounter == DragUpdateInterval)
                        {
                            HandleDragStarted(this, null);
                            moveCounter = 0;
                        }
                        else
                        {
                            moveCounter++;
                        }
                    }
                    else
                    {
                        uniformDragPoint = Point3d.Unset;
                    }
                    if (xyDragging)
                    {
                        double lineParameter;
                        // The planar drag point is where the pick ray meets the gizmo plane. Its
                        // distance from the origin is the numerator of the two-axis scale factor.
                        bool intersects = Intersection.LinePlane(pickLine, plane, out lineParameter);
                        xyDragPoint = pickLine.PointAt(lineParameter);
                        if (moveCounter == DragUpdateInterval)
                        {
                            HandleDragStarted(this, null);
                            moveCounter = 0;
                        }
                        else
                        {
                            moveCounter++;
                        }
                    }
                    else
                    {
                        xyDragPoint = Point3d.Unset;
                    }
                    if (yzDragging)
                    {
                        double lineParameter;
                        bool intersects = Intersection.LinePlane(pickLine, yzPlane, out lineParameter);
                        yzDragPoint = pickLine.PointAt(lineParameter);
                        if (moveCounter == DragUpdateInterval)
                        {
                            HandleDragStarted(this, null);
                            moveCounter = 0;
                        }
                        else
                        {
                            moveCounter++;
                        }
                    }
                    else
                    {
                        yzDragPoint = Point3d.Unset;
                    }
                    if (zxDragging)
                    {
                        double lineParameter;
                        bool intersects = Intersection.LinePlane(pickLine, zxPlane, out lineParameter);
                        zxDragPoint = pickLine.PointAt(lineParameter);
                        if (moveCounter == DragUpdateInterval)
                        {
                            HandleDragStarted(this, null);
                            moveCounter = 0;
                        }
                        else
                        {
                            moveCounter++;
                        }
                    }
                    else
                    {
                        zxDragPoint = Point3d.Unset;
                    }
                }
                // The base handler runs after the hover and drag state has been updated.
                base.OnMouseMove(e);
            }
            catch (Exception ex)
            {
                RecentCommandsTracker.ShowPanel(StringResources.GetString(19597) + ex.Message.ToString());
            }
        }

        // MouseUp Method
        protected override void OnMouseUp(MouseCallbackEventArgs e)
        {

            try
            {
                // Clearing Cancel lets Rhino handle the release normally.
                e.Cancel = false;
                // Only the one active drag flag is cleared, and the invoker runs once to mark the
                // end of the drag. A release with no active drag does nothing but reset the
                // counter.
                if (uniformDragging)
                {
                    uniformDragging = false;
                    HandleDragChanged(this, null);
                }
                else if (xDragging)
                {
                    xDragging = false;
                    HandleDragChanged(this, null);
                }
                else if (yDragging)
                {
                    yDragging = false;
                    HandleDragChanged(this, null);
                }
                else if (zDragging)
                {
                    zDragging = false;
                    HandleDragChanged(this, null);
                }
                else if (xyDragging)
                {
                    xyDragging = false;
                    HandleDragChanged(this, null);
                }
                else if (yzDragging)
                {
                    yzDragging = false;
                    HandleDragChanged(this, null);
                }
                else if (zxDragging)
                {
                    zxDragging = false;
                    HandleDragChanged(this, null);
                }

                // Resetting here makes the next drag wait the full interval before its first
                // progress notification.
                moveCounter = 0;

                base.OnMouseUp(e);
            }
            catch (Exception ex)
            {
                RecentCommandsTracker.ShowPanel(StringResources.GetString(19664) + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returns 1 for X, 2 for Y, 3 for Z and 4 for uniform, whichever distance is smallest.
        /// Each test uses &lt;=, so ties go to the earlier index; for example 1, 1, 2, 3 returns 1.
        /// </summary>
        int ClosestHandleIndex(double xDistance, double yDistance, double zDistance, double uniformDistance)
        {
            if (xDistance <= yDistance && xDistance <= zDistance && xDistance <= uniformDistance)
            {
                return 1;
            }

            if (yDistance <= xDistance && yDistance <= zDistance && yDistance <= uniformDistance)
            {
                return 2;
            }

            if (zDistance <= xDistance && zDistance <= yDistance && zDistance <= uniformDistance)
            {
                return 3;
            }

            if (uniformDistance <= xDistance && uniformDistance <= yDistance && uniformDistance <= zDistance)
            {
                return 4;
            }

            return -1;
        }

        // CalculateBoundingBox Method
        public override BoundingBox GetGizmoBounds()
        {
            // The box spans the three axis tips and is then grown by axisLength on every side.
            // Each tip is axisLength from the origin, so the grown box contains the origin and the
            // nearby handles.
            BoundingBox bounds = new BoundingBox(new List<Point3d> {
                xHandlePoint,
                yHandlePoint,
                zHandlePoint,
            });
            bounds.Inflate(axisLength);
            return bounds;
        }
        #endregion

        /// <summary>
        /// Identifies the grabbed handle for GetTransform. None is the value until the first press
        /// on a handle.
        /// </summary>
        private enum GumballHandle
        {
            None,
            ScaleX,
            ScaleY,
            ScaleZ,
            ScaleUniform,
            ScaleXY,
            ScaleYZ,
            ScaleZX,
        }
    }
}
