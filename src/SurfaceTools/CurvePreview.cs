/*
 * Shows a copy of a profile curve placed perpendicular to a rail and lets the user slide and
 * resize it. The constructor fixes the source plane and initial extent, then wires a
 * ParameterSlider on the rail and a CurveAlignTool on the curve. Slider and drag events feed
 * UpdateCurve, which rebuilds Curve from the untouched source each time, and committed changes
 * raise Updated. Setting IsActive attaches the display hooks and enables both tools; Dispose
 * detaches everything.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;

namespace SurfaceTools
{
  public class CurvePreview : IDisposable
  {
      private readonly Curve _sourceCurve;
      private readonly Plane _sourcePlane;
      private readonly Curve _rail;
      private readonly CurveAlignTool _alignTool;
      private readonly ParameterSlider _slider;

      private bool _isActive;
      private Plane _frame;
      private PlaneExtent _scale;
      private double? _parameter;
      private EventHandler _updated;

      public CurvePreview(Curve profile, Curve rail, int index)
      {
          // Each preview picks its own random known colour, so two previews can end up with the
          // same one.
          var random = new Random();
          // Get an array with all knwon colors
          var colors = (KnownColor[])Enum.GetValues(typeof(KnownColor));
          // Get a color by its index
          var knownColor = colors[random.Next(colors.Length)];
          var color = Color.FromKnownColor(knownColor);

          Color = color;

          _sourceCurve = profile;

          Curve = profile.DuplicateCurve();
          _rail = rail;

          // _parameter is always null here, so the preview starts at the start of the rail's
          // domain.
          if (_parameter == null)
            _parameter = _rail.Domain.T0;

          var constructionPlane = RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.ConstructionPlane();
          _sourcePlane = RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.ConstructionPlane();

          // The source plane starts as the active construction plane and is replaced by the
          // curve's own plane when the curve is planar.
          if (Curve.IsPlanar())
          {
              var success = Curve.TryGetPlane(out _sourcePlane);
          }
          // When that plane's normal points opposite the construction plane Z axis, it reverts to
          // the construction plane with its origin at the midpoint of the bounding box's low X
          // edge; a box from (0,2,1) to (4,5,3) gives origin (2,2,1).
          if (_sourcePlane.Normal.IsParallelTo(constructionPlane.ZAxis, RhinoDoc.ActiveDoc.ModelAngleToleranceRadians) == -1)
          {
              _sourcePlane = RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.ConstructionPlane();
              var x = Curve.GetBoundingBox(true);
              var xAxisCurve = new LineCurve(x.Min, new Point3d(x.Max.X, x.Min.Y, x.Min.Z));
              var xMid = xAxisCurve.PointAt(xAxisCurve.Domain.Mid);
              _sourcePlane.Origin = new Point3d(xMid.X, x.Min.Y, x.Min.Z);
          }

          // At this point Curve is an unmoved copy of the source, so the first update divides
          // equal measurements and scales by 1 in both directions.
          _scale = PlaneExtent.MeasureCurve(RhinoDoc.ActiveDoc, Curve);

          _slider = new ParameterSlider(_rail, _parameter.Value);
          _slider.ValueChanged += OnSliderValueChanged;

          _slider.ValueChanging += OnSliderValueChanging;

          _alignTool = new CurveAlignTool(Curve);
          _alignTool.DragCompleted += OnAlignToolDragCompleted;
      }
      public event EventHandler Updated
      {
          add
          {
              _updated += value;
          }
          remove
          {
              _updated -= value;
          }
      }


    public Curve Curve { get; private set; }
    public Color Color { get; set; }
    public PlaneExtent Scale
    {
      get
      {
        return _scale;
      }
      set
      {
        _scale = value;
            var success = UpdateCurve();
        if (_updated != null)
          _updated(this, null);
      }
    }
    public bool IsActive
    {
      get
      {
        return _isActive;
      }
      set
      {
        _isActive = value;

        if (_isActive)
        {
          DisplayPipeline.CalculateBoundingBox += OnCalculateBoundingBox;
          DisplayPipeline.PostDrawObjects += OnPostDrawObjects;
        }
        else
        {
          DisplayPipeline.CalculateBoundingBox -= OnCalculateBoundingBox;
          DisplayPipeline.PostDrawObjects -= OnPostDrawObjects;
        }

        _slider.IsActive = _isActive;
        _alignTool.IsActive = _isActive;

        if (_isActive)
        {
            var success = UpdateCurve();
        }
      }
    }
    private void OnAlignToolDragCompleted(object sender, EventArgs e)
    {
        // The align tool's lengths become the new target extent before the curve is rebuilt from
        // them.
        _scale = new PlaneExtent(_alignTool.XLength, _alignTool.YLength);
        var success = UpdateCurve();
        if (_updated != null)
        {
            _updated(this, null);
        }

        RhinoDoc.ActiveDoc.Views.Redraw();
    }

    /// <summary>
    /// While the slider is moving only the preview geometry follows; Updated fires once the value
    /// is committed in OnSliderValueChanged.
    /// </summary>
    private void OnSliderValueChanging(object sender, EventArgs e)
    {
        _parameter = _slider.Parameter;
        var success = UpdateCurve();
    }

    private void OnSliderValueChanged(object sender, EventArgs e)
    {
        _parameter = _slider.Parameter;
        var success = UpdateCurve();
        if (_updated != null)
        {
            _updated(this, null);
        }
    }

    private void OnPostDrawObjects(object sender, DrawEventArgs e)
    {
      if (Curve != null)
      {
        if (_isActive)
        {
          e.Display.DrawCurve(Curve, Color);
        }
      }
    }

    private void OnCalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
    {
      if (Curve != null)
      {
        if (_isActive)
        {
          e.IncludeBoundingBox(Curve.GetBoundingBox(true));
        }
      }
    }
    /// <summary>
    /// Rebuilds from _sourceCurve every time, so transforms never pile up. It maps the source plane
    /// onto the rail's perpendicular frame at _parameter, then scales within that frame by target
    /// extent over source extent. For example, a target X of 4 over a source X of 2 gives 2, while
    /// Z stays at 1.
    /// </summary>
    private bool UpdateCurve()
    {
      try
      {
        Curve = _sourceCurve.DuplicateCurve();
        _rail.PerpendicularFrameAt(_parameter.Value, out _frame);
        Curve.Transform(Rhino.Geometry.Transform.PlaneToPlane(_sourcePlane, _frame));

        var sourceExtent = PlaneExtent.MeasureCurve(RhinoDoc.ActiveDoc, _sourceCurve);
        var xScale = _scale.X / sourceExtent.X;
        var yScale = _scale.Y / sourceExtent.Y;
        Curve.Transform(Rhino.Geometry.Transform.Scale(_frame, xScale, yScale, 1.0));
        // The align tool gets the new curve and frame, and is switched on here if the preview is
        // active but the tool is not.
        var success = _alignTool.SetCurveAndPlane(Curve, _frame);
        if (!_alignTool.IsActive)
        {
                if (_isActive)
                {
                    _alignTool.IsActive = true;
                }
            }
        return true;
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.ToString());
        return false;
      }
    }
    /// <summary>
    /// Detaches the display hooks and all tool handlers and releases both tools, whether or not the
    /// preview was active.
    /// </summary>
    public void Dispose()
    {

      DisplayPipeline.CalculateBoundingBox -= OnCalculateBoundingBox;
      DisplayPipeline.PostDrawObjects -= OnPostDrawObjects;
          _alignTool.Deactivate();
          _slider.Release();
          _alignTool.DragCompleted -= OnAlignToolDragCompleted;
          _slider.ValueChanging -= OnSliderValueChanging;
          _slider.ValueChanged -= OnSliderValueChanged;
      }
  }
}
