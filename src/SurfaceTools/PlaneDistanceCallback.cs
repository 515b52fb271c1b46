/*
 * Shows a distance handle in Rhino viewports: a dotted line from an origin to an end point along a
 * direction vector, capped by an arrow the user can hover over, drag or double-click. The
 * direction vector's magnitude is the stored length, and changes go through the Distance property,
 * which rescales that vector and recomputes the end point. Setting IsActive hooks drawing and
 * bounding-box handlers into the display pipeline and turns on the mouse callbacks. While
 * dragging, mouse moves project the cursor ray onto a line through the origin and raise
 * ValueChanged; mouse up or closing the typed-value form raises ValueCommitted.
 */
namespace SurfaceTools {
    using Rhino;
    using Rhino.Display;
    using Rhino.Geometry;
    using Rhino.UI;
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    
    internal class PlaneDistanceCallback : MouseCallback {
        private bool isActive;
        /// <summary>
        /// Kept equal to direction.Length by UpdateEndPoint, so direction and length always
        /// describe the same vector.
        /// </summary>
        private double length;
        private Point3d endPoint;
        private bool isHovered;
        /// <summary>
        /// Arrow length in world units, set by the last overlay draw; it stays 0 until the first
        /// draw, so the hover test in OnMouseMove cannot succeed before then.
        /// </summary>
        private double arrowSize;
        private Vector3d direction;
        private Point3d origin;
        private readonly Color baseColor;
        private readonly Color highlightColor;
        private Plane plane;
        private readonly MeasureMode mode;
        private ValueInputForm inputForm;
        private bool isDragging;
        private LineCurve dragLine;
        /// <summary>
        /// Distance along the drag line from the end point to where the arrow was grabbed, so the
        /// end point trails the cursor by that gap instead of jumping to it.
        /// </summary>
        private double dragOffset;
        private readonly DisplayBitmap tooltipBitmap;

        public PlaneDistanceCallback(Plane plane, MeasureMode mode) {
            this.plane = plane;
            this.mode = mode;
            // Must run before UpdateEndPoint, which needs direction and origin; with a unit plane
            // normal the starting length is 1.
            this.UpdateFromPlane();
            this.baseColor = Color.DarkRed;
            this.highlightColor = Color.Red;
            this.tooltipBitmap = new DisplayBitmap(IconResources.TOOLTIP_GUMBALL);
            this.UpdateEndPoint();
        }

        public event EventHandler ValueCommitted;

        public event EventHandler ValueChanged;

        private void UpdateFromPlane() {
            this.direction = this.plane.Normal;
            this.origin = this.plane.Origin;
            // Shows a distance handle in Rhino viewports: a dotted line from an origin to an end
            // point along a direction vector, capped by an arrow the user can hover over, drag or
            // double-click.
            this.length = this.direction.Length;
        }

        public void SetPlane(Plane newPlane) {
            this.plane = newPlane;
            this.UpdateFromPlane();
            this.UpdateEndPoint();
        }

        /// <summary>
        /// Moves the handle without changing its direction or length.
        /// </summary>
        public void SetOrigin(Point3d newOrigin) {
            this.origin = newOrigin;
            this.UpdateEndPoint();
        }

        /// <summary>
        /// Places the end point at origin + direction, so the whole vector, not a unit step, sets
        /// how far out the arrow sits.
        /// </summary>
        private void UpdateEndPoint() {
            this.length = this.direction.Length;
            this.endPoint = this.origin;
            this.endPoint.Transform(Transform.Translation(this.direction));
        }

        /// <summary>
        /// In Symmetric mode the stored length is half the reported value: a length of 5 reads as
        /// 10.
        /// </summary>
        public double Distance {
            get {
                double distance = this.length;
                if ((this.Mode == MeasureMode.Symmetric)) {
                    distance = (distance * 2);
                }
                return distance;
            }
            set {
                if ((value != this.length)) {
                    double distance = value;
                    // Symmetric input is halved before storing: setting 10 stores a length of 5
                    // and puts the end point 5 from the origin.
                    if ((this.Mode == MeasureMode.Symmetric)) {
                        distance = (distance / 2);
                    }
                    Vector3d unitDirection = 
                            this.direction;
                    // Only the direction's sense is kept; its magnitude becomes the new length.
                    // A zero direction takes its sense from the plane's normal.
                    if ((unitDirection.Unitize() == false)) {
                        unitDirection = this.plane.Normal;
                        unitDirection.Unitize();
                    }
                    this.direction = (unitDirection * distance);
                    this.length = distance;
                    this.UpdateEndPoint();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that designates whether or not the gumball should be enabled for drawing.
        /// </summary>
        public bool IsActive {
            get {
                return this.isActive;
            }
            set {
                this.isActive = value;
                // Enabled controls whether the mouse overrides below run, so hover and drag stop
                // together with the drawing.
                this.Enabled = value;
                if (this.isActive) {
                    // The pipeline events are static, so these handlers fire for every view until
                    // they are removed again.
                    DisplayPipeline.CalculateBoundingBox += new System.EventHandler<Rhino.Display.CalculateBoundingBoxEventArgs>(this.OnCalculateBoundingBox);
                    DisplayPipeline.DrawOverlay += new System.EventHandler<Rhino.Display.DrawEventArgs>(this.OnDrawOverlay);
                }
                else {
                    DisplayPipeline.CalculateBoundingBox -= new System.EventHandler<Rhino.Display.CalculateBoundingBoxEventArgs>(this.OnCalculateBoundingBox);
                    DisplayPipeline.DrawOverlay -= new System.EventHandler<Rhino.Display.DrawEventArgs>(this.OnDrawOverlay);
                }
            }
        }

        private MeasureMode Mode {
            get {
                return this.mode;
            }
        }

        /// <summary>
        /// A double-click on the hovered arrow opens a small form holding the current Distance, 10
        /// pixels below the cursor; cancelling the event keeps Rhino from handling the click too.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseCallbackEventArgs e) {
            if (this.isHovered) {
                double distance = this.Distance;
                this.inputForm = new 
                        ValueInputForm(distance);
                this.inputForm.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnInputFormClosed);
                System.Drawing.Point location = e.View.ClientToScreen(e.ViewportPoint);
                location.Offset(0, 10);
                this.inputForm.Location = location;
                this.inputForm.Show(RhinoApp.MainWindow());
                e.Cancel = true;
            }
            base.OnMouseDoubleClick(e);
        }

        /// <summary>
        /// Whatever value the form holds when it closes is applied through the Distance setter, so
        /// a Symmetric entry of 10 stores a length of 5.
        /// </summary>
        private void OnInputFormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e) {
            this.Distance = this.inputForm.Value;
            if ((this.ValueCommitted != null)) {
                this.ValueCommitted(this, null);
            }
        }

        protected override void OnMouseDown(MouseCallbackEventArgs e) {
            // Any click elsewhere closes an open value form, which in turn commits its value
            // through OnInputFormClosed.
            if (this.inputForm != null) {
                if (this.inputForm.Visible) {
                    this.inputForm.Close();
                }
            }
            if ((e.Button != MouseButtons.Left)) {
                return;
            }
            this.dragOffset = 0;
            if (this.isHovered) {
                e.Cancel = true;
                double distance = this.length;
                // Short handles get a length of 25 for building the drag line, so a nearly zero
                // vector still yields a usable line to project onto.
                if ((distance < 10)) {
                    distance = 25;
                }
                this.dragLine = new LineCurve(
                        new Line(this.origin, (this.direction * (distance * 2))));
                System.Drawing.Point viewportPoint = e.ViewportPoint;
                Line line;
                e.View.ActiveViewport.GetFrustumLine(viewportPoint.X, viewportPoint.Y, out line);
                Point3d point3d;
                Point3d point3d0;
                // Finds the point on the drag line closest to the cursor's view ray; its distance
                // from the end point becomes dragOffset.
                this.dragLine.ClosestPoints(new LineCurve(line), out point3d, out point3d0);
                this.dragOffset = this.endPoint.DistanceTo(point3d);
                this.isDragging = true;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseCallbackEventArgs e) {
            System.Drawing.Point viewportPoint = e.ViewportPoint;
            Line line;
            e.View.ActiveViewport.GetFrustumLine(viewportPoint.X, viewportPoint.Y, out line);
            // Point on the cursor's view ray nearest the end point; the hover test measures from
            // it.
            Point3d closestPoint0 = line.ClosestPoint(this.endPoint, false);
            if ((this.isDragging == false)) {
                Point3d point3d = new Point3d(this.endPoint);
                Vector3d unitDirection = this.direction;
                unitDirection.Unitize();
                // Moves to the middle of the arrow, which is drawn from the end point along the
                // unit direction for arrowSize.
                point3d.Transform(Transform.Translation((unitDirection * (this.arrowSize / 2))));
                // Hovering means that nearest ray point lies within half an arrow length of the
                // arrow's middle; a redraw is requested only when the state flips.
                if ((closestPoint0.DistanceTo(point3d) < (this.arrowSize / 2))) {
                    if ((this.isHovered == false)) {
                        this.isHovered = true;
                        e.View.Redraw();
                    }
                }
                else {
                    if (this.isHovered) {
                        this.isHovered = false;
                        e.View.Redraw();
                    }
                }
            }
            else {
                if ((this.dragLine != null)) {
                    Point3d closestPoint;
                    Point3d point3d0;
                    this.dragLine.ClosestPoints(new LineCurve(line), out closestPoint, out point3d0);
                    // Steps back by dragOffset along the line so the grabbed spot stays under the
                    // cursor: grabbing 3 units past the end point and moving the ray to 13 along
                    // the line puts the end point at 10.
                    closestPoint.Transform(Transform.Translation((this.dragLine.Line.UnitTangent * (0 - this.dragOffset))));
                    this.endPoint = closestPoint;
                }
                // In Symmetric mode this stores half the dragged distance d; the doubling below
                // stores d, so ValueChanged handlers read Distance as 2d, and the halving
                // afterwards restores a length of d/2. With d = 10: length 5, then 10 while
                // handlers run, then 5.
                this.Distance = this.endPoint.DistanceTo(this.origin);
                if ((this.mode == MeasureMode.Symmetric)) {
                    this.Distance = (this.Distance * 2);
                }
                if ((this.ValueChanged != null)) {
                    this.ValueChanged(this, null);
                }
                if ((this.mode == MeasureMode.Symmetric)) {
                    this.Distance = (this.Distance / 2);
                }
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseCallbackEventArgs e) {
            if ((this.isDragging && (this.ValueCommitted != null))) {
                // Re-applies the final end point distance through the setter before notifying,
                // which also halves it in Symmetric mode.
                this.Distance = this.endPoint.DistanceTo(this.origin);
                this.ValueCommitted(this, null);
            }
            // Reset even without subscribers, so the next move goes back to hover testing.
            this.isDragging = false;
            base.OnMouseUp(e);
        }

        private void OnCalculateBoundingBox(object sender, Rhino.Display.CalculateBoundingBoxEventArgs e) {
            BoundingBox boundingBox = e.BoundingBox;
            // Adding the end point keeps the viewport from clipping the handle when it reaches
            // past the scene's geometry.
            boundingBox.Union(this.endPoint);
            e.IncludeBoundingBox(boundingBox);
        }

        private void OnDrawOverlay(object sender, Rhino.Display.DrawEventArgs e) {
            Line line = new Line(this.origin, this.endPoint);
            if (this.isDragging) {
                Point2d point2d = e.Viewport.WorldToClient(this.endPoint);
                // The tooltip sprite sits 37.5 pixels right of and 15 pixels above the end point
                // on screen, and the value text is drawn at that same spot.
                Point2d point2d0 = new Point2d((point2d.X + 37.5), (point2d.Y - 15));
                e.Display.DrawSprite(this.tooltipBitmap, point2d0, 75);
                double lineLength = line.Length;
                // Diameter and Symmetric show twice the drawn line length, Radius and Linear show
                // it as is, and Angular shows no text.
                switch (this.mode) {
                    case MeasureMode.Diameter:
                        e.Display.Draw2dText(string.Format(StringResources.GetString(21492), (lineLength * 2)), Color.DarkBlue, point2d0, true, 12);
                        break;
                    case MeasureMode.Radius:
                        e.Display.Draw2dText(string.Format(StringResources.GetString(21511), lineLength), Color.DarkBlue, point2d0, true, 12);
                        break;
                    case MeasureMode.Linear:
                        e.Display.Draw2dText(string.Format(StringResources.GetString(4164), lineLength), Color.DarkBlue, point2d0, true, 12);
                        break;
                    case MeasureMode.Symmetric:
                        e.Display.Draw2dText(string.Format(StringResources.GetString(4164), (lineLength * 2)), Color.DarkBlue, point2d0, true, 12);
                        break;
                }
            }
            e.Display.DrawDottedLine(line, this.baseColor);
            e.Display.DrawPoint(this.origin, Color.Black);
            e.Display.DrawPoint(this.endPoint, Color.Black);
            double size = 1;
            double scale;
            bool hasScale = e.Viewport.GetWorldToScreenScale(this.origin, out scale);
            // The scale gives pixels per world unit at the origin; the threshold skips near-zero
            // scales that would make the division blow up.
            if (((hasScale == true) 
                        && (scale > 1.49011611938477E-08))) {
                // Keeps the arrow about 60 pixels long whatever the zoom: at 2 pixels per unit it
                // is 30 world units, and the hover test uses this size.
                size = (60 / scale);
                this.arrowSize = size;
            }
            Vector3d unitDirection = this.direction;
            unitDirection.Unitize();
            if (this.isHovered) {
                e.Display.DrawArrow(new Line(this.endPoint, (unitDirection * size)), this.highlightColor, 20, 2);
            }
            else {
                if ((this.isHovered == false)) {
                    e.Display.DrawArrow(new Line(this.endPoint, (unitDirection * size)), this.baseColor, 20, 2);
                }
            }
        }

        /// <summary>
        /// Chooses how Distance relates to the stored length and which label the drag tooltip
        /// shows.
        /// </summary>
        public enum MeasureMode {
            
            Linear = 0,
            
            Symmetric = 1,
            
            Diameter = 2,
            
            Radius = 3,
            
            Angular = 4,
        }
    }
}
