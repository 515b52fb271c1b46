/*
 * Shows an integer as a text dot at a fixed point and lets the user change it by double-clicking
 * the dot. While Active, each overlay draw converts a 60-pixel zone to world units at the dot.
 * Mouse moves highlight the dot when the cursor ray passes within half that zone. A double-click
 * on the highlighted dot prompts for a new value from 1 to 100, and ValueChanged fires only when
 * the entered value differs from the old one.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.UI;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace SurfaceTools
{
  class NumberDotCallback : MouseCallback
  {
    private int _number;
    private int _index;
    private Point3d _basePoint;
    private bool _enabled;
    /// <summary>
    /// World-space size of the 60-pixel hover zone; it is zero until the first overlay draw, so no
    /// hover is detected before then.
    /// </summary>
    private double _mouseActiveZone;
    private bool _highlightDot;

    public NumberDotCallback(int number, Point3d basePoint)
    {
      _number = number;
      _basePoint = basePoint;
      _index = -1;

    }

    public int Number
    {
      get
      {
        return _number;
      }
      set
      {
        _number = value;
      }
    }

    public int Index
    {
      get
      {
        return _index;
      }
      set
      {
        _index = value;
      }
    }

    EventHandler _valueChanged;

    /// <summary>
    /// Lock-free add and remove: each loop retries until the compare-exchange finds the same
    /// delegate it read.
    /// </summary>
    public event EventHandler ValueChanged
    {
      add
      {
        EventHandler eventHandler = _valueChanged;
        EventHandler eventHandler2;
        do
        {
          eventHandler2 = eventHandler;
          EventHandler value2 = (EventHandler)System.Delegate.Combine(eventHandler2, value);
          eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref _valueChanged, value2, eventHandler2);
        } while (eventHandler != eventHandler2);
      }
      remove
      {
        EventHandler eventHandler = _valueChanged;
        EventHandler eventHandler2;
        do
        {
          eventHandler2 = eventHandler;
          EventHandler value2 = (EventHandler)System.Delegate.Remove(eventHandler2, value);
          eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref _valueChanged, value2, eventHandler2);
        } while (eventHandler != eventHandler2);
      }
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

    private void DisplayPipelineOnDrawOverlay(object sender, DrawEventArgs e)
    {
      // If the scale can't be read or is near zero, the zone from the previous frame is kept.
      if (e.Viewport.GetWorldToScreenScale(_basePoint, out double pixelsPerUnit))
      {
        if (pixelsPerUnit > Rhino.RhinoMath.SqrtEpsilon)
        {
          _mouseActiveZone = 60 / pixelsPerUnit;
        }
      }

      // A highlighted dot is drawn with a yellow background and black text; otherwise the default
      // dot colours are used.
      if (_highlightDot)
      {
        e.Display.DrawDot(_basePoint, _number.ToString(), Color.Yellow, Color.Black);
      }
      else
      {
        e.Display.DrawDot(_basePoint, _number.ToString());
      }

    }

    private void DisplayPipelineOnCalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
    {
      // No bounding box updates needed for this callback.
      return;
    }

    protected override void OnMouseDoubleClick(MouseCallbackEventArgs e)
    {
      if (_highlightDot)
      {
        // The old value is saved because GetInteger writes straight into _number through the ref
        // argument.
        int number = _number;
        // Cancelling keeps Rhino from acting on the double-click itself.
        e.Cancel = true;
        // The prompt limits input to the range 1 to 100.
        RhinoGet.GetInteger(StringResources.GetString(4402), true, ref _number, 1, 100);

        if (number != _number && _valueChanged != null)
        {
          _valueChanged(this, null);
        }

      }
      base.OnMouseDoubleClick(e);
    }

    protected override void OnMouseMove(MouseCallbackEventArgs e)
    {
      System.Drawing.Point mousePoint = e.ViewportPoint;
      e.View.ActiveViewport.GetFrustumLine(mousePoint.X, mousePoint.Y, out Line screenLine);
      Point3d screenPoint = screenLine.ClosestPoint(_basePoint, false);
      bool forceRedraw = false;
      // The hover radius is half the zone: at 4 pixels per unit the zone is 15 units, so the
      // cursor ray must pass within 7.5 units, which is 30 pixels.
      if (screenPoint.DistanceTo(_basePoint) < _mouseActiveZone / 2)
      {
        if (!_highlightDot)
          forceRedraw = true;
        _highlightDot = true;
      }
      else
      {
        if (_highlightDot)
          forceRedraw = true;
        _highlightDot = false;
      }
      // The view is redrawn only when the highlight flips, not on every move.
      if (forceRedraw)
        e.View.Redraw();
      base.OnMouseMove(e);
    }
  }
}
