using System;
using Rhino.Geometry;

namespace SurfaceTools
{
    /// <summary>
    /// The plane handle of the creation panels: a GumballTool that moves its plane's origin and
    /// passes its drag events on under the names the panels use. ValueChanged and
    /// GumballPlaneDragging fire with each drag step, GumballPlaneChanged on release.
    /// </summary>
    internal class PlaneGizmo : GumballTool
    {
        public event EventHandler ValueChanged;
        public event EventHandler GumballPlaneDragging;
        public event EventHandler GumballPlaneChanged;

        public PlaneGizmo(Plane plane) : base(plane)
        {
            // Without a view axis GumballTool's hover test measures against an unset vector and
            // never picks an axis, so the plane's normal stands in for it.
            SetNormal(plane.ZAxis);
            // GumballTool raises DragCompleted for each drag step and DragStarted on release.
            DragCompleted += OnDragStep;
            DragStarted += OnDragReleased;
        }

        public Plane Plane
        {
            get { return plane; }
        }

        /// <summary>
        /// Setting moves the handle without raising any event.
        /// </summary>
        public Plane GumballPlane
        {
            get { return plane; }
            set { SetPlane(value); }
        }

        public bool Visible
        {
            get { return IsActive; }
            set { IsActive = value; }
        }

        private void OnDragStep(object sender, EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
            if (GumballPlaneDragging != null)
                GumballPlaneDragging(this, e);
        }

        private void OnDragReleased(object sender, EventArgs e)
        {
            if (GumballPlaneChanged != null)
                GumballPlaneChanged(this, e);
        }
    }
}
