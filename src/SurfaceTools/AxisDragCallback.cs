/*
 * Shows a pair of opposing arrows at a point on a fixed axis and lets the user drag that point
 * along the axis with the left mouse button. While Active, each overlay draw recomputes the arrow
 * tips at a constant 60-pixel screen length. Each mouse move tests the cursor ray against those
 * tips, and a press on a highlighted arrow starts a drag. During a drag, each move projects the
 * cursor ray onto the axis, stores the signed step as Offset and raises ValueChanged. The tip and
 * length fields are written only by the overlay, so hit tests depend on at least one overlay draw
 * having happened.
 */
using System;
using System.Drawing;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.UI;

namespace SurfaceTools
{
  class AxisDragCallback : MouseCallback
  {
    private bool _enabled;
    /// <summary>
    /// Current position of the draggable point; drags, Offset assignments and SetOrigin all move
    /// it.
    /// </summary>
    private Point3d _elevatorPoint;
    private Vector3d _elevatorVector;
    /// <summary>
    /// World-space length of one arrow, derived in the overlay from 60 pixels; it is also the hover
    /// radius around each tip.
    /// </summary>
    private double _arrowLength;
    private Point3d _elevatorArrowUp;
    private Point3d _elevatorArrowDown;
    /// <summary>
    /// Point the current step is measured from; each drag step advances it to the new position, so
    /// Offset holds the latest step, not the total distance.
    /// </summary>
    private Point3d _mouse;
    private Line _elevatorLine;
    /// <summary>
    /// Set by hovering; it decides whether a press starts a drag and which colour the arrows use.
    /// </summary>
    private bool _highlightArrow;
    private readonly Color _arrowDarkColor;
    private readonly Color _arrowLightColor;
    private bool _moving;
    private Vector3d _elevatorDirection;
    /// <summary>
    /// The getter returns the last signed drag step, while the setter moves the point by value
    /// along the axis and rebases _mouse there, e.g. axis (0,0,1) and value 2 move (0,0,5) to
    /// (0,0,7).
    /// </summary>
    public double Offset
    {
      get
      {
        return _height;
      }
      set
      {
        _height = value;
        _elevatorPoint.Transform(Transform.Translation(_elevatorVector * value));
        _mouse = _elevatorPoint;
      }
    }

    private double _height;
    private Plane _elevatorMovePlane;
    private Point3d _mousePoint;
    EventHandler _elevatorMoved;

    /// <summary>
    /// Lock-free subscription: the loop retries the compare-exchange until no other thread replaced
    /// the delegate between the read and the swap.
    /// </summary>
    public event EventHandler ValueChanged
    {
      add
      {
        EventHandler handler = _elevatorMoved;
        EventHandler newHandler;
        do
        {
          newHandler = handler;
          EventHandler handler2 = (EventHandler)System.Delegate.Combine(newHandler, value);
          handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref _elevatorMoved, handler2, newHandler);
        } while (handler != newHandler);
      }
      remove
      {
        EventHandler handler = _elevatorMoved;
        EventHandler newHandler;
        do
        {
          newHandler = handler;
          EventHandler handler2 = (EventHandler)System.Delegate.Remove(newHandler, value);
          handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref _elevatorMoved, handler2, newHandler);
        } while (handler != newHandler);
      }
    }

    /// <summary>
    /// Main constructor
    /// </summary>
    /// <param name="towerPoint">The origin of the arrows.</param>
    /// <param name="towerVector">The direction of the arrows.</param>
    public AxisDragCallback(Point3d towerPoint, Vector3d towerVector)
    {
      _elevatorPoint = towerPoint;
      _elevatorVector = towerVector;
      // Unitizing keeps Offset translations and arrow lengths in model units whatever length is
      // passed in.
      _elevatorVector.Unitize();
      _mousePoint = Point3d.Unset;
      _arrowDarkColor = Color.DarkRed;
      _arrowLightColor = Color.Red;
      // An unset plane means no drag has begun, and OnMouseMove skips the drag path until a press
      // sets it.
      _elevatorMovePlane = Plane.Unset;
    }

    public bool Active
    {
      get
      {
        return _enabled;
      }
      set
      {
        // Each assignment of true adds the display handlers again and each false removes one set,
        // so assignments should alternate.
        _enabled = value;
        Enabled = value;
        if (_enabled)
        {
          DisplayPipeline.CalculateBoundingBox += DisplayPipelineOnCalculateBoundingBox;
          DisplayPipeline.DrawOverlay += DisplayPipelineOnDrawOverlay;
        }
        else
        {
          DisplayPipeline.CalculateBoundingBox -= DisplayPipelineOnCalculateBoundingBox;
          DisplayPipeline.DrawOverlay -= DisplayPipelineOnDrawOverlay;
        }
      }
    }

    /// <summary>
    /// Moves the arrows without raising ValueChanged and makes the new origin the reference for the
    /// next drag step.
    /// </summary>
    public void SetOrigin(Point3d arrowOrigin)
    {
      _mouse = arrowOrigin;
      _elevatorPoint = arrowOrigin;
    }

    #region overrides
    protected override void OnMouseDown(MouseCallbackEventArgs e)
    {
      // A drag starts only when the previous mouse move left the cursor over an arrow.
      if (_highlightArrow && e.Button == System.Windows.Forms.MouseButtons.Left)
      {
        // Axis segment between the two tips; the drag projects onto it as an unbounded line, so
        // the point can travel past the arrows.
        _elevatorLine = new Line(_elevatorArrowDown, _elevatorArrowUp);
        _mousePoint = new Point3d(_elevatorPoint);
        _mouse = new Point3d(_elevatorPoint);

        RhinoViewport vp = e.View.ActiveViewport;
        vp.GetFrustumLine(e.ViewportPoint.X, e.ViewportPoint.Y, out Line worldLine);
        // Plane through the point, facing along the cursor ray, so later cursor rays can be
        // intersected at the point's depth.
        _elevatorMovePlane = new Plane(_mousePoint, worldLine.Direction);
        // Cancelling keeps Rhino from handling the press as an ordinary click.
        e.Cancel = true;
        _moving = true;
      }

      base.OnMouseDown(e);
    }

    protected override void OnMouseUp(MouseCallbackEventArgs e)
    {
      // Clearing _mousePoint hides the drag-start marker and dotted line in the overlay.
      _moving = false;
      _mousePoint = Point3d.Unset;
      base.OnMouseUp(e);
    }

    protected override void OnMouseMove(MouseCallbackEventArgs e)
    {
      RhinoViewport vp = e.View.ActiveViewport;
      vp.GetFrustumLine(e.ViewportPoint.X, e.ViewportPoint.Y, out Line worldLine);
      // Points on the cursor ray nearest each arrow tip, used for the hover test below.
      Point3d screenPoint = worldLine.ClosestPoint(_elevatorArrowUp, false);
      Point3d screenPt2 = worldLine.ClosestPoint(_elevatorArrowDown, false);
      if (_moving)
      {
        if (_elevatorMovePlane != Plane.Unset)
        {
          // t locates where the ray crosses the drag plane; that crossing is then projected onto
          // the axis.
          Intersection.LinePlane(worldLine, _elevatorMovePlane, out double t);
          Point3d ct = worldLine.PointAt(t);
          _elevatorPoint = _elevatorLine.ClosestPoint(ct, false);
          _elevatorDirection = _elevatorPoint - _mouse;
          _elevatorDirection.Unitize();
          bool sameX = false;
          bool sameY = false;
          bool sameZ = false;
          // Signs the step by comparing the unit step direction with the axis, component by
          // component, within model tolerance: with axis (0,0,1), moving from z=5 to z=7 gives +2,
          // and from 7 to 4 gives -3.
          sameX = (Math.Abs(_elevatorVector.X - _elevatorDirection.X) < RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);
          sameY = (Math.Abs(_elevatorVector.Y - _elevatorDirection.Y) < RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);
          sameZ = (Math.Abs(_elevatorVector.Z - _elevatorDirection.Z) < RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);
          if (sameX && sameY != false && sameZ != false)
          {
            _height = _mouse.DistanceTo(_elevatorPoint);
          }
          else
          {
            _height = -_mouse.DistanceTo(_elevatorPoint);
          }

          // Rebasing here makes the next event measure only its own step.
          _mouse = _elevatorPoint;
          _elevatorMoved?.Invoke(this, null);
        }
      }
      else
      {
        // The cursor hovers when the ray passes within one arrow length of either tip; at 2 pixels
        // per unit that is 60/2 = 30 units.
        if (screenPoint.DistanceTo(_elevatorArrowUp) < _arrowLength || screenPt2.DistanceTo(_elevatorArrowDown) < _arrowLength)
        {
          _highlightArrow = true;
        }
        else
        {
          _highlightArrow = false;
        }
      }

      // Redraws on every move so the highlight and the dragged point stay current.
      RhinoDoc.ActiveDoc.Views.ActiveView.Redraw();
      base.OnMouseMove(e);
    }
    #endregion

    private void DisplayPipelineOnDrawOverlay(object sender, DrawEventArgs e)
    {
      double arrowLength = 1.0;
      double sc;
      Vector3d vec;
      // Recomputes the tips each frame so the arrows stay 60 pixels long at any zoom; if the scale
      // is unavailable or near zero, the old tips stay and the arrows are drawn with length 1.
      if (e.Viewport.GetWorldToScreenScale(_elevatorPoint, out sc))
      {
        if (sc > Rhino.RhinoMath.SqrtEpsilon)
        {
          vec = _elevatorVector;
          vec.Unitize();
          arrowLength = 60.0 / sc;

          _elevatorArrowUp = _elevatorPoint + vec * arrowLength;
          _elevatorArrowDown = _elevatorPoint - vec * arrowLength;
          _arrowLength = arrowLength;
        }
      }
      Vector3d elevatorVector = _elevatorVector;
      elevatorVector.Unitize();
      e.Display.DrawPoint(_elevatorPoint, Color.Black);
      // The start marker and dotted line show only while _mousePoint is set, which is between
      // press and release.
      if (_mousePoint != Point3d.Unset)
      {
        e.Display.DrawPoint(_mousePoint, Color.Black);
        e.Display.DrawDottedLine(new Line(_elevatorPoint, _mousePoint), Color.DarkRed);
      }
      if (_highlightArrow)
      {
        // A line built from a point and a vector spans from the point along that vector, so one
        // arrow is drawn in each direction.
        e.Display.DrawArrow(new Line(_elevatorPoint, elevatorVector * arrowLength), _arrowLightColor, 20, 2);
        e.Display.DrawArrow(new Line(_elevatorPoint, -elevatorVector * arrowLength), _arrowLightColor, 20, 2);
      }
      else
      {
        e.Display.DrawArrow(new Line(_elevatorPoint, elevatorVector * arrowLength), _arrowDarkColor, 20, 2);
        e.Display.DrawArrow(new Line(_elevatorPoint, -elevatorVector * arrowLength), _arrowDarkColor, 20, 2);
      }
    }

    private void DisplayPipelineOnCalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
    {
      // Adds the point to the view's bounding box so the overlay is not clipped by the view's
      // depth range.
      e.BoundingBox.Union(_elevatorPoint);
    }
  }
}
