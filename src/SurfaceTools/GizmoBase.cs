/*
 * Provides a shared base for mouse-driven gizmos that work in a plane. It keeps the current plane,
 * the plane last given to SetPlane, display materials, pick radius, axis length, default axis and
 * state colors and the current handle mode. Subclasses supply bounds, transform, visibility,
 * activation and drag events. OnCalculateBoundingBox passes GetGizmoBounds to the display pipeline
 * so the gizmo stays inside the view's drawn extents.
 */
using System;
using Rhino.UI;
using Rhino.Geometry;
using Rhino.Display;
using Rhino;
using System.Drawing;
using System.Windows.Forms;

namespace SurfaceTools
{
    public abstract class GizmoBase : MouseCallback, IDisposable
    {
        /// <summary>
        /// Idle, or the handle along the plane's X or Y axis.
        /// </summary>
        public enum GizmoMode
        {
            Idle,
            XHandle,
            YHandle,
        }

        protected const int HandleCount = 3;
        protected bool isActive;

        protected Plane plane;
        protected Plane initialPlane;

        protected DisplayMaterial primaryMaterial;
        protected DisplayMaterial secondaryMaterial;

        protected double pickRadius;
        protected double axisLength;

        /// <summary>
        /// Default colors; subclasses can change these protected fields.
        /// </summary>
        protected Color xAxisColor = Color.Red;
        protected Color yAxisColor = Color.FromArgb(32, 250, 32);
        protected Color zAxisColor = Color.Blue;
        protected Color originColor = Color.Black;
        protected Color handleFillColor = Color.NavajoWhite;
        protected Color selectedColor = Color.Yellow;
        protected Color highlightColor = Color.Yellow;
        protected Color dragColor = Color.Orange;

        private GizmoMode mode;
        protected GizmoMode GumballMode
        {
            get { return mode; }
            set { mode = value; }
        }

        /// <summary>
        /// Sets both planes; MoveOrigin later changes only plane, so initialPlane keeps the value
        /// from the last SetPlane call.
        /// </summary>
        public void SetPlane(Plane newPlane)
        {
            plane = newPlane;
            initialPlane = newPlane;
        }

        protected void OnCalculateBoundingBox(object sender, Rhino.Display.CalculateBoundingBoxEventArgs e)
        {
            e.IncludeBoundingBox(GetGizmoBounds());
        }

        public abstract event EventHandler DragCompleted;
        public abstract event EventHandler DragStarted;
        public abstract event EventHandler DragChanged;

        /// <summary>
        /// Moves only the origin and keeps the axes; an unset point is ignored and leaves the plane
        /// unchanged.
        /// </summary>
        internal void MoveOrigin(Point3d origin)
        {
            if (origin != Point3d.Unset)
                plane.Origin = origin;
        }

        public abstract void HandleDragStarted(object sender, EventArgs args);
        public abstract void HandleDragChanged(object sender, EventArgs args);
        public abstract void HandleDragCompleted(object sender, EventArgs args);

        public Plane GetPlane() { return plane; }
        public abstract Transform GetTransform();
        public abstract void Dispose();

        public abstract bool IsVisible { get; }

        public abstract bool IsActive { get; set; }

        public abstract BoundingBox GetGizmoBounds();
    }
}
