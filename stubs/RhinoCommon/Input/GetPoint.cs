// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
// GetPoint reads "x,y,z" (or "x,y", on the construction plane) as a pick there: it snaps
// to a snap point near it on screen and moves onto the constraining mesh or curve. Before
// returning the point it raises the events a pick raises: a view frame (PostDrawObjects),
// MouseMove, DynamicDraw, MouseDown, and for a pick on mouse up a MouseMove with the left
// button held.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Rhino.Display;
using Rhino.Geometry;

namespace Rhino.Input.Custom
{
    public class GetPointMouseEventArgs : EventArgs
    {
        internal GetPointMouseEventArgs(RhinoViewport viewport, Point3d point, bool leftButtonDown)
        {
            Viewport = viewport;
            Point = point;
            Point2d client = viewport.WorldToClient(point);
            WindowPoint = new System.Drawing.Point((int)Math.Round(client.X), (int)Math.Round(client.Y));
            LeftButtonDown = leftButtonDown;
            ShiftKeyDown = (Control.ModifierKeys & Keys.Shift) != 0;
            ControlKeyDown = (Control.ModifierKeys & Keys.Control) != 0;
        }

        public RhinoViewport Viewport { get; private set; }
        public Point3d Point { get; private set; }
        public System.Drawing.Point WindowPoint { get; private set; }
        public bool LeftButtonDown { get; private set; }
        public bool ShiftKeyDown { get; private set; }
        public bool ControlKeyDown { get; private set; }
    }

    public class GetPointDrawEventArgs : DrawEventArgs
    {
        internal GetPointDrawEventArgs(DisplayPipeline display, Point3d currentPoint)
            : base(display)
        {
            CurrentPoint = currentPoint;
        }

        public Point3d CurrentPoint { get; private set; }
    }

    public class GetPoint : GetBaseClass
    {
        // Pick radius in pixels.
        private const double SnapRadius = 10;

        private readonly List<Point3d> snapPoints = new List<Point3d>();
        private Mesh constraintMesh;
        private Curve constraintCurve;
        private bool allowOffObject;
        private Point3d point = Point3d.Unset;

        public event EventHandler<GetPointMouseEventArgs> MouseMove;
        public event EventHandler<GetPointMouseEventArgs> MouseDown;
        public event EventHandler<GetPointDrawEventArgs> DynamicDraw;
        public event EventHandler<DrawEventArgs> PostDrawObjects;

        public bool FullFrameRedrawDuringGet { get; set; }
        public Color DynamicDrawColor { get; set; }

        /// <summary>
        /// PermitConstraintOptions, PermitOrthoSnap and SetBasePoint have empty bodies in this
        /// stub, so a base point never changes the point read; in RhinoCommon the base point set
        /// here drives ortho and the distance shown in the status bar.
        /// </summary>
        public void PermitConstraintOptions(bool permit) { }
        public void PermitOrthoSnap(bool permit) { }

        public void SetBasePoint(Point3d basePoint, bool showDistanceInStatusBar) { }

        public bool Constrain(Mesh mesh, bool allowPickingPointOffObject)
        {
            ClearConstraints();
            if (mesh == null)
                return false;
            constraintMesh = mesh;
            allowOffObject = allowPickingPointOffObject;
            return true;
        }

        public bool Constrain(Curve curve, bool allowPickingPointOffObject)
        {
            ClearConstraints();
            if (curve == null)
                return false;
            constraintCurve = curve;
            allowOffObject = allowPickingPointOffObject;
            return true;
        }

        public void ClearConstraints()
        {
            constraintMesh = null;
            constraintCurve = null;
        }

        public void ClearSnapPoints()
        {
            snapPoints.Clear();
        }

        public void AddSnapPoint(Point3d point)
        {
            snapPoints.Add(point);
        }

        public Point3d Point()
        {
            return point;
        }

        /// <summary>
        /// Where the point lies in the active view's client area.
        /// </summary>
        public System.Drawing.Point Point2d()
        {
            Geometry.Point2d client = RhinoView.Active.ActiveViewport.WorldToClient(point);
            return new System.Drawing.Point((int)Math.Round(client.X), (int)Math.Round(client.Y));
        }

        public GetResult Get()
        {
            return Get(false);
        }

        public GetResult Get(bool onMouseUp)
        {
            RhinoView view = RhinoView.Active;
            GetResult got = Read(word => ParsePoint(word, view.ActiveViewport), () => GetResult.Nothing);
            if (got != GetResult.Point)
                return got;

            var display = new DisplayPipeline(view.ActiveViewport);
            OnPostDrawObjects(new DrawEventArgs(display));
            OnMouseMove(new GetPointMouseEventArgs(view.ActiveViewport, point, false));
            OnDynamicDraw(new GetPointDrawEventArgs(display, point));
            OnMouseDown(new GetPointMouseEventArgs(view.ActiveViewport, point, true));
            if (onMouseUp)
                OnMouseMove(new GetPointMouseEventArgs(view.ActiveViewport, point, true));
            return got;
        }

        private GetResult? ParsePoint(string word, RhinoViewport viewport)
        {
            if (!TryParsePoint(word, viewport, out Point3d picked))
                return null;
            // A snap point within the pick radius on screen takes the pick.
            Geometry.Point2d screen = viewport.WorldToClient(picked);
            foreach (Point3d snap in snapPoints)
            {
                if (viewport.WorldToClient(snap).DistanceTo(screen) <= SnapRadius)
                {
                    picked = snap;
                    break;
                }
            }
            // With allowOffObject true, this stub never moves a pick onto the mesh or curve, and
            // with false it moves an off-object pick to the closest point; RhinoCommon instead
            // lands picks over the object on it and, when off-object picks are not allowed, shows
            // a no-pick cursor off the object.
            if (!allowOffObject)
            {
                if (constraintMesh != null)
                    picked = constraintMesh.ClosestPoint(picked);
                else if (constraintCurve != null && constraintCurve.ClosestPoint(picked, out double t))
                    picked = constraintCurve.PointAt(t);
            }
            point = picked;
            return GetResult.Point;
        }

        protected virtual void OnMouseMove(GetPointMouseEventArgs e)
        {
            MouseMove?.Invoke(this, e);
        }

        protected virtual void OnMouseDown(GetPointMouseEventArgs e)
        {
            MouseDown?.Invoke(this, e);
        }

        protected virtual void OnDynamicDraw(GetPointDrawEventArgs e)
        {
            DynamicDraw?.Invoke(this, e);
        }

        protected virtual void OnPostDrawObjects(DrawEventArgs e)
        {
            PostDrawObjects?.Invoke(this, e);
        }
    }
}
