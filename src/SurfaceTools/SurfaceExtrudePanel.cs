/*
 * Runs an interactive extrude of the selected faces of a surface object inside a host panel. On
 * load it duplicates the original into a working copy, builds extrusion data from the face
 * selection, keeps an untapered snapshot, places a gumball at the faces' centroid, and hooks the
 * display pipeline so the working copy is drawn in place of the original. The distance box, gizmo
 * drags, division count, curve option, crease boxes and taper slider all edit the working copy;
 * moves along normals are applied to both the working copy and the snapshot so they stay in step.
 * ClearParentControls ends the edit by committing or discarding, then unhooks events and disposes
 * the panel.
 */
namespace SurfaceTools
{
#region USING_DIRECTIVES

using Alsatia.Kernel.Geometry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;

#endregion

  public class SurfaceExtrudePanel : HostPanel
  {
    private readonly WallSettings                   m_settings;
    private readonly RhinoDoc                       m_doc;
    private GizmoController                         m_gizmoController;
    /// <summary>
    /// Extrusion data for the current edit: segment count, selected faces, optional curve and the
    /// top, bottom and wall edge sets used for creases. RebuildExtrusionData replaces the whole
    /// object.
    /// </summary>
    private ExtrudedSurfaceData                     m_Plane;
    /// <summary>
    /// The gumball; null between DestroyGizmo and the next CreateExtrudeGizmo.
    /// </summary>
    private GizmoBase                               m_sketchingPlane;
    /// <summary>
    /// Centroid of the selected faces at load; every distance is measured from here.
    /// </summary>
    private Point3d                                 m_startPoint;
    /// <summary>
    /// Point at which the last gizmo-driven move was applied; a drag moves the geometry by the
    /// difference from this point.
    /// </summary>
    private Point3d                                 m_referencePoint;
    /// <summary>
    /// Extruded geometry without taper; the taper slider rebuilds the working copy from it, so it
    /// must hold every move and rebuild.
    /// </summary>
    private AlsatiaSurfaceObject                     m_untaperedCopy;
    /// <summary>
    /// Working copy drawn instead of the original and put into the document on commit.
    /// </summary>
    private AlsatiaSurfaceObject                     m_extrusionObj;
    private readonly AlsatiaSurfaceObject            m_originalObj;
    /// <summary>
    /// Current extruded position of the centroid; equal to m_startPoint while nothing has been
    /// moved.
    /// </summary>
    private Point3d                                 m_PreviousReferencePoint;
    private List<int>                               m_selectedFaces;
    /// <summary>
    /// Set while a gizmo drag writes the distance box, so the box's handler only records the value
    /// instead of moving the geometry a second time.
    /// </summary>
    private bool                                    m_Recalc                                                                            = false;
    /// <summary>
    /// Face direction, computed on first use in the distance handler and reused afterwards.
    /// </summary>
    private Vector3d                                m_normal;
    private IContainer                              components;
    private CheckBoxX                               m_checkBoxTopFixed;
    private LabelX                                  m_lblDistance;
    private NumericUpDown                           m_numDistance;
    private ButtonX                                 m_btnSideFace;
    private ButtonX                                 m_btnTopFace;
    private ButtonX                                 m_btnBottomFace;
    private NumericUpDown                           m_numDivisions;
    private LabelX                                  m_lblDivisions;
    private CheckBoxX                               m_checkBoxBottomFixed;
    private CheckBoxX                               m_checkBoxWallFixed;
    private CheckBoxX                               m_checkBoxUseCurve;
    private DevComponents.DotNetBar.Controls.Slider m_sldTapered;
    private DevComponents.DotNetBar.StyleManager m_styleManager;

    /// <summary>
    /// m_settings may be null, in which case the distance handler returns at once and typing a
    /// distance has no effect.
    /// </summary>
    public SurfaceExtrudePanel(RhinoDoc document, WallSettings settings, AlsatiaSurfaceObject surfaceToRemove)
    {
      InitializeComponent();
      LocalizeControls();

      m_doc = document;

      m_settings = settings;

      m_originalObj = surfaceToRemove;

      m_numDistance.DecimalPlaces = m_doc.ModelDistanceDisplayPrecision;
    }

    void LocalizeControls()
    {
      m_checkBoxBottomFixed.Text    = UiStrings.Crease_Bottom;
      m_checkBoxTopFixed.Text       = UiStrings.Crease_Top;
      m_checkBoxWallFixed.Text      = UiStrings.Crease_Wall;
      m_sldTapered.Text             = UiStrings.Tapered;
      m_lblDistance.Text            = UiStrings.Distance;
      m_lblDivisions.Text           = UiStrings.Divisions;
      m_checkBoxUseCurve.Text       = UiStrings.Use_a_curve;
    }

    void ExtrudeEditor_Load(object sender, EventArgs e)
    {
      m_numDistance.Minimum         = decimal.MinValue;
      m_numDistance.Maximum         = decimal.MaxValue;

      // Captured once; RebuildExtrusionData copies this list on every rebuild, so later selection
      // changes on the working copy do not alter it.
      m_selectedFaces               = m_originalObj.GetSelectedItemIndices();

      m_Plane                       = new ExtrudedSurfaceData(m_originalObj.Id)
                                      {
                                      Segments        = 1,
                                      SelectedFaces   = new List<int>(m_selectedFaces)
                                      };

      // Creates m_extrusionObj, which the following lines need before the face selection is
      // applied.
      ResetWorkingCopy();

      MainPlugIn.Instance.Documents.IgnoreMouseMoveEvent = false;

      // Taken before any move, so it marks the zero-distance position.
      m_startPoint                  = m_extrusionObj.GetSelectionCentroid(m_selectedFaces, SelectionMode2.Face2);

      m_gizmoController                = GizmoController.GetInstance();
      // The global gizmos stay off for the whole edit; both branches of ClearParentControls turn
      // them back on.
      m_gizmoController.SetEnabled(false);

      // Undo/redo stays off during the edit and is turned back on in ClearParentControls.
      MainPlugIn.Instance.Documents.UndoRedoActive = false;

      m_referencePoint              = m_startPoint;
      m_PreviousReferencePoint      = m_startPoint;

      m_numDistance.Value           = (decimal)0;

      try
      {
        // Builds the extruded faces into the working copy and fills m_Plane; on failure the edit
        // is discarded and the panel closes.
        m_extrusionObj.ApplyFaceSelection(ref m_Plane);
      }
      catch (System.Exception ex)
      {
        RecentCommandsTracker.ShowPanel(StringResources.GetString(31935) + ex.Message);
        ClearParentControls(false);
        return;
      }

      // The snapshot is taken after the faces are built but before any distance is applied.
      m_untaperedCopy            = m_extrusionObj.Duplicate(false);

      CreateExtrudeGizmo();
      m_extrusionObj.SetSelection(m_Plane.SelectedFaces);

      // These three hooks must be removed in ClearParentControls, or the original stays hidden
      // after the panel is gone.
      DisplayPipeline.PreDrawObject += OnPreDrawObject;
      DisplayPipeline.CalculateBoundingBox += OnCalculateBoundingBox;
      DisplayPipeline.CalculateBoundingBoxZoomExtents += OnCalculateBoundingBoxZoomExtents;

      RhinoApp.SetFocusToMainWindow();
      RhinoApp.ReleaseMouseCapture();
      m_doc.Views.Redraw();
    }

    /// <summary>
    /// Hides the original in every view and draws the working copy's mesh in its place.
    /// </summary>
    void OnPreDrawObject(object sender, DrawObjectEventArgs e)
    {
      if (e.RhinoObject.Id == m_originalObj.Id)
      {
        e.DrawObject = false;
        m_extrusionObj.DrawMesh(e.Display);
      }
    }

    void OnCalculateBoundingBoxZoomExtents(object sender, CalculateBoundingBoxEventArgs e)
    {
      // Zoom extents must see the working copy, whose extruded faces can lie outside the
      // original's box.
      e.IncludeBoundingBox(m_extrusionObj.BoundingBox);
    }

    void OnCalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
    {
      // Keeps the view's clipping range around the working copy as it grows.
      e.IncludeBoundingBox(m_extrusionObj.BoundingBox);
    }

    void m_numDistance_ValueChanged(object sender, EventArgs e)
    {
      if (m_settings == null) return;

      double distance = (double)m_numDistance.Value;

      // Compares against the last stored distance: 2 followed by -1 flips, 2 followed by 3 does
      // not, and 0 on either side never flips.
      bool signFlipped       = (m_settings.Distance > 0 && distance   < 0) || (m_settings.Distance < 0 && distance > 0);

      // Curve mode: the typed distance becomes the curve's length and the whole extrusion is
      // rebuilt from the curve.
      if (m_Plane.ExtrudeCurve != null)
      {
        var curve = m_Plane.ExtrudeCurve;

        m_settings.Distance = distance;

        if (Math.Abs(m_settings.Distance - curve.GetLength()) > double.Epsilon)
        {
          // Moving the start to the origin, scaling and moving back scales about the start point:
          // a curve of length 10 with distance 5 scales by 0.5 and keeps its start.
          var vectorToZero   = Point3d.Origin - curve.PointAt(0);

          curve.Translate(vectorToZero);

          curve.Scale(m_settings.Distance / curve.GetLength());

          curve.Translate(-vectorToZero);
          
          m_Plane.ExtrudeCurve =curve;
          UpdateFromExtrudeCurve();
        }
      }
      else
      {
        // Straight mode, entered from typing: the face centroid is placed at start + direction ×
        // |distance| and the geometry moves by the change.
        if (!m_Recalc)
        {
          m_settings.Distance                 = (double)m_numDistance.Value;
          m_numDistance.ValueChanged       -= m_numDistance_ValueChanged;
          m_numDistance.ValueChanged       += m_numDistance_ValueChanged;

          Vector3d normal;
          // At the start point there is no offset to take a direction from, so the face normal is
          // used, reversed for a negative distance; otherwise the current offset gives the
          // direction.
          if (m_PreviousReferencePoint == m_startPoint)
          {
            if (m_normal.IsZero)
              m_normal = m_extrusionObj.GetSelectionVector(m_Plane.SelectedFaces);

            normal = m_normal;

            if (m_settings.Distance < 0)
              normal.Reverse();
          }
          else
          {
            normal = m_PreviousReferencePoint - m_startPoint;
          }

          normal.Unitize();

          // Example: start (0,0,0), centroid at (0,0,2), value changes from 2 to -1; the offset
          // gives +Z, the flip makes it -Z, newPoint is (0,0,-1) and the move is (0,0,-3).
          if (signFlipped)
          {
            normal.Reverse();
          }

          Point3d newPoint = new Point3d(m_startPoint);
          newPoint.Transform(Transform.Translation
          (normal * (Math.Abs(m_settings.Distance))));

          var vec = newPoint - m_PreviousReferencePoint;
          var v   = vec.Length;

          // Changes of 0.05 or less move nothing and leave m_PreviousReferencePoint in place, so
          // small steps add up until one move exceeds the limit.
          if (Math.Abs(v) > 0.05) // This controls the rate of refresh
          {
            m_extrusionObj.MoveAlongNormals(ref m_Plane, vec);
            m_untaperedCopy.MoveAlongNormals(ref m_Plane, vec);

            m_PreviousReferencePoint                         = newPoint;

            m_referencePoint                       = m_PreviousReferencePoint;

            // Keeps the gumball on the moved centroid.
            m_sketchingPlane.MoveOrigin(m_PreviousReferencePoint);
          }
        }
        else // If changed variable
        {
          // The gizmo handler has already moved the geometry; only the value is stored.
          m_settings.Distance                 = (double)m_numDistance.Value;
          m_Recalc                         = false;
        }
      }

      m_doc.Views.Redraw();
    }

    void m_btnBottomFace_Click(object sender, EventArgs e)
    {
      // Commits the working copy into the document and closes the panel.
      ClearParentControls(true);
    }

    void m_btnTopFace_Click(object sender, EventArgs e)
    {
      // Discards the working copy and closes the panel.
      ClearParentControls(false);
    }

    void m_checkBoxBottomFixed_CheckedChanged(object sender, EventArgs e)
    {
      if (m_checkBoxBottomFixed.Checked)
      {
        // Added only to the working copy here; the snapshot receives these edges at the next
        // ApplyFixedCreases, which runs after each rebuild and taper change.
        m_extrusionObj.AddCreaseEdges(m_Plane.BottomEdges);
      }
      else
      {
        m_extrusionObj.RemoveCreaseEdges(m_Plane.BottomEdges);
        m_untaperedCopy.RemoveCreaseEdges(m_Plane.BottomEdges);
      }
      
      m_doc.Views.Redraw();
    }

    void m_checkBoxTopFixed_CheckedChanged(object sender, EventArgs e)
    {
      if (m_checkBoxTopFixed.Checked)
      {
        m_extrusionObj.AddCreaseEdges(m_Plane.TopEdges);
      }
      else
      {
        m_extrusionObj.RemoveCreaseEdges(m_Plane.TopEdges);
        m_untaperedCopy.RemoveCreaseEdges(m_Plane.TopEdges);
      }
      
      m_doc.Views.Redraw();
    }

    void m_checkBoxWallFixed_CheckedChanged(object sender, EventArgs e)
    {
      if (m_checkBoxWallFixed.Checked)
      {
        m_extrusionObj.AddCreaseEdges(m_Plane.WallEdges);
      }
      else
      {
        m_extrusionObj.RemoveCreaseEdges(m_Plane.WallEdges);
        m_untaperedCopy.RemoveCreaseEdges(m_Plane.WallEdges);
      }
      
      m_doc.Views.Redraw();
    }

    /// <summary>
    /// Rebuilds the extrusion with the new segment count and restores the current offset, creases
    /// and taper on the new geometry.
    /// </summary>
    void m_numberVertexDivisions_ValueChanged(object sender, EventArgs e)
    {
      try
      {
        if (m_Plane.ExtrudeCurve == null)
        {
          RebuildExtrusionData(null);

          try
          {
            m_extrusionObj.ApplyFaceSelection(ref m_Plane);
          }
          catch (System.Exception ex)
          {
            RecentCommandsTracker.ShowPanel(StringResources.GetString(31935) + ex.Message);
            ClearParentControls(false);
            return;
          }

          m_untaperedCopy = m_extrusionObj.Duplicate(false);

          // The offset already applied: with start (0,0,0) and centroid (0,0,3) the new geometry
          // is moved by (0,0,3).
          var v = m_PreviousReferencePoint - m_startPoint;
          
          m_extrusionObj.MoveAlongNormals(ref m_Plane, v);
          m_untaperedCopy.MoveAlongNormals(ref m_Plane, v);
          
          // RebuildExtrusionData destroyed the gizmo, so a new one is made at the start point and
          // then moved to the current position.
          CreateExtrudeGizmo();
          m_extrusionObj.SetSelection(m_Plane.SelectedFaces);
          m_referencePoint = m_PreviousReferencePoint;
          m_sketchingPlane.MoveOrigin(m_PreviousReferencePoint);
        }
        else
        {
          RebuildExtrusionData(m_Plane.ExtrudeCurve);
          m_extrusionObj.ApplyExtrudeCurve(ref m_Plane);
          m_untaperedCopy = m_extrusionObj.Duplicate(false);
        }

        if (m_checkBoxTopFixed.Checked)
        {
          m_extrusionObj.AddCreaseEdges(m_Plane.TopEdges);
          m_untaperedCopy.AddCreaseEdges(m_Plane.TopEdges);
        }

        if (m_checkBoxBottomFixed.Checked)
        {
          m_extrusionObj.AddCreaseEdges(m_Plane.BottomEdges);
          m_untaperedCopy.AddCreaseEdges(m_Plane.BottomEdges);
        }

        if (m_checkBoxWallFixed.Checked)
        {
          m_extrusionObj.AddCreaseEdges(m_Plane.WallEdges);
          m_untaperedCopy.AddCreaseEdges(m_Plane.WallEdges);
        }

        // A value of 100 is a scale factor of 1, so only other values need the taper rebuilt from
        // the new snapshot; the handler ignores its arguments, so null is passed.
        if (m_sldTapered.Value != 100)
        {
          m_sldTapered_ValueChanged(this, null);
        }
        
        m_doc.Views.Redraw();
      }
      catch(System.Exception ex)
      {
        RecentCommandsTracker.ShowPanel(StringResources.GetString(31984) + ex.Message);
      }
    }

    /// <summary>
    /// Destroys the gizmo, replaces m_Plane with the segment count read from the divisions box, and
    /// resets the working copy to the original; callers must then apply the face selection or
    /// curve, take a new snapshot and create a gizmo again.
    /// </summary>
    void RebuildExtrusionData(Curve curveToAdd = null)
    {
      try
      {
        DestroyGizmo();
        var o_id = m_Plane.OriginalSurface;
        m_Plane = new ExtrudedSurfaceData(o_id)
        {
          Segments = (int)m_numDivisions.Value,
          SelectedFaces = new List<int>(m_selectedFaces),
          ExtrudeCurve = curveToAdd
        };

        ResetWorkingCopy();
      }
      catch(Exception ex)
      {
        RecentCommandsTracker.ShowPanel(StringResources.GetString(32077) + ex.Message);
      }
    }

    void m_checkBoxUseCurve_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        // Checking prompts the user to pick a curve; the curve branch needs at least three
        // segments.
        if (m_checkBoxUseCurve.Checked)
        {
          RhinoApp.ReleaseMouseCapture();
          ObjRef orf;
          RhinoGet.GetOneObject(StringResources.GetString(32138), true, ObjectType.Curve, out orf);

          if (orf != null)
          {
            m_Plane.ExtrudeCurve = orf.Curve();

            if (m_Plane.Segments < 3)
            {
              m_Plane.Segments = 3;
              // RebuildExtrusionData reads the segment count from the box, so the box must show 3;
              // the handler is detached so it does not rebuild before the curve is applied.
              m_numDivisions.ValueChanged -= m_numberVertexDivisions_ValueChanged;
              m_numDivisions.Value = (decimal) 3;
              m_numDivisions.ValueChanged += m_numberVertexDivisions_ValueChanged;
            }

            if (m_Plane.ExtrudeCurve != null)
            {
              UpdateFromExtrudeCurve();
            }

            m_doc.Views.Redraw();
          }
          else
          {
            // No curve was picked: the box is unchecked silently so the straight-mode rebuild
            // below does not run.
            m_checkBoxUseCurve.CheckedChanged -= m_checkBoxUseCurve_CheckedChanged;
            m_checkBoxUseCurve.Checked = false;
            m_checkBoxUseCurve.CheckedChanged += m_checkBoxUseCurve_CheckedChanged;
            return;
          }
        }
        else
        {
          // Unchecking returns to a straight extrusion and replays the current distance from the
          // start point.
          m_Plane.ExtrudeCurve = null;

          RebuildExtrusionData(null);

          CreateExtrudeGizmo();

          try
          {
            m_extrusionObj.ApplyFaceSelection(ref m_Plane);
          }
          catch (System.Exception ex)
          {
            RecentCommandsTracker.ShowPanel(StringResources.GetString(31935) + ex.Message);
            ClearParentControls(false);
            return;
          }

          m_untaperedCopy = m_extrusionObj.Duplicate(false);
          
          ApplyFixedCreases();

          // Example: with 4 in the box, it is set to 0 silently and then back to 4, which makes
          // the distance handler move the fresh geometry from the start by 4 along the face
          // direction; a value of 0 raises no event and needs no move.
          double number = (double)m_numDistance.Value;
          m_PreviousReferencePoint = m_startPoint;
          m_numDistance.ValueChanged -= m_numDistance_ValueChanged;
          m_numDistance.Value = (decimal) 0;
          m_numDistance.ValueChanged += m_numDistance_ValueChanged;
          m_numDistance.Value = (decimal) number;
          m_doc.Views.Redraw();
        }
      }
      catch (System.Exception ex)
      {
        RecentCommandsTracker.ShowPanel("Error on Use Curve Check Box:" + ex.Message);
        return;
      }
    }

    /// <summary>
    /// Rebuilds the extrusion along m_Plane.ExtrudeCurve, shows the curve's length in the distance
    /// box, takes a new snapshot and reapplies the taper and creases.
    /// </summary>
    void UpdateFromExtrudeCurve()
    {
      try
      {
        RebuildExtrusionData(m_Plane.ExtrudeCurve);
        // Detached because the distance handler in curve mode calls this method again when the
        // value and the curve length differ.
        m_numDistance.ValueChanged -= m_numDistance_ValueChanged;
        m_numDistance.Value = (decimal)m_Plane.ExtrudeCurve.GetLength();
        m_numDistance.ValueChanged += m_numDistance_ValueChanged;

        m_extrusionObj.ApplyExtrudeCurve(ref m_Plane);
        m_untaperedCopy = m_extrusionObj.Duplicate(false);

        // Setting 100 silently and then the saved value raises ValueChanged, which rebuilds the
        // taper from the new snapshot. A saved value of 100 raises no event and needs no taper.
        var tap = m_sldTapered.Value;
        m_sldTapered.ValueChanged -= m_sldTapered_ValueChanged;
        m_sldTapered.Value = 100;
        m_sldTapered.ValueChanged += m_sldTapered_ValueChanged;
        m_sldTapered.Value = tap;

        ApplyFixedCreases();
      }
      catch (System.Exception ex)
      {
        RecentCommandsTracker.ShowPanel(StringResources.GetString(32232) + ex.Message);
        return;
      }
    }

    /// <summary>
    /// Each rebuild or taper produces new copies without crease edges, so the edge sets of every
    /// checked box are added to both the working copy and the snapshot.
    /// </summary>
    void ApplyFixedCreases()
    {
      if (m_checkBoxTopFixed.Checked)
      {
        m_extrusionObj.AddCreaseEdges(m_Plane.TopEdges);
        m_untaperedCopy.AddCreaseEdges(m_Plane.TopEdges);
      }

      if (m_checkBoxBottomFixed.Checked)
      {
        m_extrusionObj.AddCreaseEdges(m_Plane.BottomEdges);
        m_untaperedCopy.AddCreaseEdges(m_Plane.BottomEdges);
      }

      if (m_checkBoxWallFixed.Checked)
      {
        m_extrusionObj.AddCreaseEdges(m_Plane.WallEdges);
        m_untaperedCopy.AddCreaseEdges(m_Plane.WallEdges);
      }
    }

    /// <summary>
    /// Commit puts the working copy in place of the original and runs the merge inside one undo
    /// record; discard disposes the working copy. Both paths turn gizmos and undo back on, unhook
    /// the display events, clear the parent and dispose this panel, which must not be used
    /// afterwards.
    /// </summary>
    public override void ClearParentControls(bool commit)
    {
      DestroyGizmo();

      if (m_untaperedCopy != null)
      {
        m_untaperedCopy.Dispose();
      }
          
      if (m_extrusionObj != null)
      {
        if (commit)
        {
          uint idx = m_doc.BeginUndoRecord(StringResources.GetString(31474));
          MainPlugIn.Instance.Documents.UndoRedoActive = true;
          m_extrusionObj.Select(false);

          m_extrusionObj.ClearCache();
          
          MainPlugIn.Instance.Documents.ReplaceObjects(new List<AlsatiaSurfaceObject>()
                                                                   {
                                                                     m_originalObj
                                                                   }, m_extrusionObj);
          
          // Runs after the replacement so the merge sees the committed object.
          MergeSurfacesCommand.MergeSurfaces(m_doc, Rhino.Commands.RunMode.Scripted);

          m_extrusionObj.SetSelection(m_Plane.SelectedFaces);

          m_doc.EndUndoRecord(idx);
        }
        else
        {
          m_extrusionObj.Dispose();
          MainPlugIn.Instance.Documents.UndoRedoActive = true;
        }
      }

      // Turned back on here whether the edit was committed or discarded.
      GizmoController.GetInstance().SetEnabled(true);

      DisplayPipeline.PreDrawObject -= OnPreDrawObject;
      DisplayPipeline.CalculateBoundingBox -= OnCalculateBoundingBox;
      DisplayPipeline.CalculateBoundingBoxZoomExtents -= OnCalculateBoundingBoxZoomExtents;
          
      if (Parent != null)
      {
        Parent.Controls.Clear();
      }
      
      Dispose(true);
    }

    /// <summary>
    /// Each rebuild starts again from the unmodified original.
    /// </summary>
    void ResetWorkingCopy()
    {
      m_extrusionObj            = m_originalObj.Duplicate(false);
    }

    /// <summary>
    /// Places a gumball on a world XY plane moved to the start point, turns it toward the selected
    /// faces' direction and listens for completed drags; on failure the message is shown and
    /// m_sketchingPlane is left as it was.
    /// </summary>
    void CreateExtrudeGizmo()
    {
      try
      {
        Vector3d normal = m_extrusionObj.GetSelectionVector(m_Plane.SelectedFaces);

        var plane               = new Plane(Plane.WorldXY){Origin = m_startPoint};

        var gumball             = new GumballTool(plane);

        gumball.SetNormal(normal);

        m_sketchingPlane        = gumball;

        m_sketchingPlane.IsActive= true;
        m_sketchingPlane.DragCompleted += m_extrudeSketchPlane_OnPlaneModified;
      }
      catch (System.Exception ex)
      {
        RecentCommandsTracker.ShowPanel(StringResources.GetString(32293) + ex.Message);
      }
    }

    /// <summary>
    /// Handles a finished gumball drag: the box shows the straight-line distance from the start, so
    /// a drop at (0,0,5) from start (0,0,0) shows 5, and the geometry moves by the change from
    /// m_referencePoint.
    /// </summary>
    void m_extrudeSketchPlane_OnPlaneModified(object sender, EventArgs e)
    {
      try
      {
        m_PreviousReferencePoint    = m_sketchingPlane.GetPlane().Origin;
        // Setting the box raises ValueChanged only when the value changes; m_Recalc makes that
        // handler store the value without moving, and the reset below also covers the case where
        // no event fires.
        m_Recalc = true;

        Vector3d distance          = m_PreviousReferencePoint - m_startPoint;
        m_numDistance.Value        = (decimal)distance.Length;
        m_Recalc = false;

        Vector3d direction         = m_PreviousReferencePoint - m_referencePoint;

        // Moves of 0.1 or less leave m_referencePoint unchanged, so they are included in the next
        // larger drag.
        if (direction.Length > 1.0e-1)
        {
          m_referencePoint  = m_PreviousReferencePoint;

          m_extrusionObj.MoveAlongNormals(ref m_Plane, direction);
          m_untaperedCopy.MoveAlongNormals(ref m_Plane, direction);
        }
        
        RhinoDoc.ActiveDoc.Views.Redraw();
      }
      catch (System.Exception ex)
      {
        RecentCommandsTracker.ShowPanel(StringResources.GetString(32346) + ex.Message);
      }
    }

    /// <summary>
    /// Does nothing when no gizmo exists, so it can be called more than once.
    /// </summary>
    void DestroyGizmo()
    {
      if (m_sketchingPlane != null)
      {
        m_sketchingPlane.IsActive    = false;
        m_sketchingPlane.DragCompleted -= m_extrudeSketchPlane_OnPlaneModified;
        m_sketchingPlane.Dispose();
        m_sketchingPlane = null;
      }
    }

    /// <summary>
    /// The slider runs 1 to 200, giving factors 0.01 to 2.0. The working copy is rebuilt from the
    /// untapered snapshot each time, so 50 then 80 gives 0.8, not 0.4.
    /// </summary>
    void m_sldTapered_ValueChanged(object sender, EventArgs e)
    {
      try
      {
        double tap        = (double)m_sldTapered.Value/100;
        m_extrusionObj              = m_untaperedCopy.Duplicate(true);
        m_extrusionObj.ScaleGroups(ref m_Plane, tap);
    
        ApplyFixedCreases();
        
        m_doc.Views.Redraw();
      }
      catch (System.Exception ex)
      {
        RecentCommandsTracker.ShowPanel(StringResources.GetString(32411) + ex.Message);
      }
    }

    void m_btnSideFace_Click(object sender, EventArgs e)
    {
      // Runs the ToggleGizmos script; the panel's own state is left unchanged.
      LanguageScriptRunner.RunLocalizedScript("ToggleGizmos");
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds and lays out the child controls and wires their events; the distance limits are
    /// replaced in the Load handler, its decimal places in the constructor and the texts in
    /// LocalizeControls.
    /// </summary>
    private void InitializeComponent()
    {
      this.components     = new System.ComponentModel.Container();

      System.ComponentModel.ComponentResourceManager resources =
      new System.ComponentModel.ComponentResourceManager(typeof(SurfaceExtrudePanel));

      this.m_checkBoxTopFixed                   = new CheckBoxX();
      this.m_lblDistance                        = new LabelX();
      this.m_numDistance                        = new System.Windows.Forms.NumericUpDown();
      this.m_numDivisions                       = new System.Windows.Forms.NumericUpDown();
      this.m_lblDivisions                       = new LabelX();
      this.m_checkBoxBottomFixed                = new CheckBoxX();
      this.m_checkBoxWallFixed                  = new CheckBoxX();
      this.m_checkBoxUseCurve                   = new CheckBoxX();
      this.m_btnSideFace                        = new ButtonX();
      this.m_btnTopFace                         = new ButtonX();
      this.m_btnBottomFace                      = new ButtonX();
      this.m_sldTapered                         = new DevComponents.DotNetBar.Controls.Slider();
      this.m_styleManager                       = new DevComponents.DotNetBar.StyleManager(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.m_numDistance)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_numDivisions)).BeginInit();
      this.SuspendLayout();
      // 
      // m_checkBoxTopFixed
      // 
      this.m_checkBoxTopFixed.BackgroundStyle.CornerType  = DevComponents.DotNetBar.eCornerType.Square;
      this.m_checkBoxTopFixed.FocusCuesEnabled            = false;
      this.m_checkBoxTopFixed.Location                    = new System.Drawing.Point(3, 77);
      this.m_checkBoxTopFixed.Name                        = "m_checkBoxTopFixed";
      this.m_checkBoxTopFixed.Size                        = new System.Drawing.Size(193, 23);
      this.m_checkBoxTopFixed.Style                       = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_checkBoxTopFixed.TabIndex                    = 3;
      this.m_checkBoxTopFixed.Text                        = "Crease Top:";
      this.m_checkBoxTopFixed.CheckedChanged              += new System.EventHandler(this.m_checkBoxTopFixed_CheckedChanged);
      // 
      // m_lblDistance
      // 
      this.m_lblDistance.BackgroundStyle.CornerType       = DevComponents.DotNetBar.eCornerType.Square;
      this.m_lblDistance.Location                         = new System.Drawing.Point(3, 3);
      this.m_lblDistance.Name                             = "m_lblDistance";
      this.m_lblDistance.Size                             = new System.Drawing.Size(112, 20);
      this.m_lblDistance.TabIndex                         = 56;
      this.m_lblDistance.Text                             = "Length:";
      // 
      // m_numDistance
      // 
      this.m_numDistance.Anchor                           = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_numDistance.DecimalPlaces                    = 2;
      this.m_numDistance.Increment                        = new decimal(new int[] {
                                                            1,
                                                            0,
                                                            0,
                                                            65536});
      this.m_numDistance.Location                         = new System.Drawing.Point(122, 3);
      this.m_numDistance.Minimum                          = new decimal(new int[] {
                                                            100,
                                                            0,
                                                            0,
                                                            -2147483648});
      this.m_numDistance.Name                             = "m_numDistance";
      this.m_numDistance.Size                             = new System.Drawing.Size(71, 20);
      this.m_numDistance.TabIndex                         = 0;
      this.m_numDistance.TextAlign                        = System.Windows.Forms.HorizontalAlignment.Center;
      this.m_numDistance.ValueChanged                     += new System.EventHandler(this.m_numDistance_ValueChanged);
      // 
      // m_numDivisions
      // 
      this.m_numDivisions.Anchor                          = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_numDivisions.Location                        = new System.Drawing.Point(122, 28);
      this.m_numDivisions.Minimum                         = new decimal(new int[] {
                                                            1,
                                                            0,
                                                            0,
                                                            0});
      this.m_numDivisions.Name                            = "m_numDivisions";
      this.m_numDivisions.Size                            = new System.Drawing.Size(71, 20);
      this.m_numDivisions.TabIndex                        = 1;
      this.m_numDivisions.TextAlign                       = System.Windows.Forms.HorizontalAlignment.Center;
      this.m_numDivisions.Value                           = new decimal(new int[] {
                                                            1,
                                                            0,
                                                            0,
                                                            0});
      this.m_numDivisions.ValueChanged                    += new System.EventHandler(this.m_numberVertexDivisions_ValueChanged);
      // 
      // m_lblDivisions
      // 
      this.m_lblDivisions.BackgroundStyle.CornerType      = DevComponents.DotNetBar.eCornerType.Square;
      this.m_lblDivisions.Location                        = new System.Drawing.Point(3, 29);
      this.m_lblDivisions.Name                            = "m_lblDivisions";
      this.m_lblDivisions.Size                            = new System.Drawing.Size(112, 20);
      this.m_lblDivisions.TabIndex                        = 57;
      this.m_lblDivisions.Text                            = "Divisions:";
      // 
      // m_checkBoxBottomFixed
      // 
      this.m_checkBoxBottomFixed.BackgroundStyle.CornerType= DevComponents.DotNetBar.eCornerType.Square;
      this.m_checkBoxBottomFixed.FocusCuesEnabled         = false;
      this.m_checkBoxBottomFixed.Location                 = new System.Drawing.Point(3, 100);
      this.m_checkBoxBottomFixed.Name                     = "m_checkBoxBottomFixed";
      this.m_checkBoxBottomFixed.Size                     = new System.Drawing.Size(193, 23);
      this.m_checkBoxBottomFixed.Style                    = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_checkBoxBottomFixed.TabIndex                 = 4;
      this.m_checkBoxBottomFixed.Text                     = "Crease Bottom:";
      this.m_checkBoxBottomFixed.CheckedChanged           += new System.EventHandler(this.m_checkBoxBottomFixed_CheckedChanged);
      // 
      // m_checkBoxWallFixed
      // 
      this.m_checkBoxWallFixed.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_checkBoxWallFixed.FocusCuesEnabled           = false;
      this.m_checkBoxWallFixed.Location                   = new System.Drawing.Point(3, 54);
      this.m_checkBoxWallFixed.Name                       = "m_checkBoxWallFixed";
      this.m_checkBoxWallFixed.Size                       = new System.Drawing.Size(190, 23);
      this.m_checkBoxWallFixed.Style                      = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_checkBoxWallFixed.TabIndex                   = 2;
      this.m_checkBoxWallFixed.Text                       = "Crease Wall:";
      this.m_checkBoxWallFixed.CheckedChanged             += new System.EventHandler(this.m_checkBoxWallFixed_CheckedChanged);
      // 
      // m_checkBoxUseCurve
      // 
      this.m_checkBoxUseCurve.BackgroundStyle.CornerType  = DevComponents.DotNetBar.eCornerType.Square;
      this.m_checkBoxUseCurve.Location                    = new System.Drawing.Point(3, 123);
      this.m_checkBoxUseCurve.Name                        = "m_checkBoxUseCurve";
      this.m_checkBoxUseCurve.Size                        = new System.Drawing.Size(189, 23);
      this.m_checkBoxUseCurve.Style                       = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_checkBoxUseCurve.TabIndex                    = 5;
      this.m_checkBoxUseCurve.Text                        = "Use a Curve";
      this.m_checkBoxUseCurve.CheckedChanged              += new System.EventHandler(this.m_checkBoxUseCurve_CheckedChanged);
      // 
      // m_btnSideFace
      // 
      this.m_btnSideFace.AccessibleRole                   = System.Windows.Forms.AccessibleRole.PushButton;
      this.m_btnSideFace.ColorTable                       = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
      this.m_btnSideFace.FocusCuesEnabled                 = false;
      this.m_btnSideFace.Image                            = ((System.Drawing.Image) (resources.GetObject("m_btnSideFace.Image")));
      this.m_btnSideFace.Location                         = new System.Drawing.Point(63, 206);
      this.m_btnSideFace.Name                             = "m_btnSideFace";
      this.m_btnSideFace.Size                             = new System.Drawing.Size(30, 30);
      this.m_btnSideFace.Style                            = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_btnSideFace.TabIndex                         = 9;
      this.m_btnSideFace.Click += new System.EventHandler(this.m_btnSideFace_Click);
      // 
      // m_btnTopFace
      // 
      this.m_btnTopFace.AccessibleRole                    = System.Windows.Forms.AccessibleRole.PushButton;
      this.m_btnTopFace.ColorTable                        = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
      this.m_btnTopFace.FocusCuesEnabled                  = false;
      this.m_btnTopFace.Image                             = ((System.Drawing.Image) (resources.GetObject("m_btnTopFace.Image")));
      this.m_btnTopFace.Location                          = new System.Drawing.Point(33, 206);
      this.m_btnTopFace.Name                              = "m_btnTopFace";
      this.m_btnTopFace.Size                              = new System.Drawing.Size(30, 30);
      this.m_btnTopFace.Style                             = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_btnTopFace.TabIndex                          = 8;
      this.m_btnTopFace.Click += new System.EventHandler(this.m_btnTopFace_Click);
      // 
      // m_btnBottomFace
      // 
      this.m_btnBottomFace.AccessibleRole                 = System.Windows.Forms.AccessibleRole.PushButton;
      this.m_btnBottomFace.ColorTable                     = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
      this.m_btnBottomFace.FocusCuesEnabled               = false;
      this.m_btnBottomFace.Image                          = ((System.Drawing.Image) (resources.GetObject("m_btnBottomFace.Image")));
      this.m_btnBottomFace.Location                       = new System.Drawing.Point(3, 206);
      this.m_btnBottomFace.Name                           = "m_btnBottomFace";
      this.m_btnBottomFace.Size                           = new System.Drawing.Size(30, 30);
      this.m_btnBottomFace.Style                          = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_btnBottomFace.TabIndex                       = 7;
      this.m_btnBottomFace.Click += new System.EventHandler(this.m_btnBottomFace_Click);
      // 
      // m_sldTapered
      // 
      this.m_sldTapered.Anchor                            = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                                                                          | System.Windows.Forms.AnchorStyles.Right)));
      this.m_sldTapered.BackgroundStyle.CornerType        = DevComponents.DotNetBar.eCornerType.Square;
      this.m_sldTapered.LabelPosition                     = DevComponents.DotNetBar.eSliderLabelPosition.Right;
      this.m_sldTapered.LabelWidth                        = 200;
      this.m_sldTapered.Location                          = new System.Drawing.Point(0, 151);
      this.m_sldTapered.Maximum                           = 200;
      this.m_sldTapered.Minimum                           = 1;
      this.m_sldTapered.Name                              = "m_sldTapered";
      this.m_sldTapered.Size                              = new System.Drawing.Size(193, 42);
      this.m_sldTapered.Step                              = 5;
      this.m_sldTapered.Style                             = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_sldTapered.TabIndex                          = 6;
      this.m_sldTapered.Text                              = "Tapered:";
      this.m_sldTapered.Value                             = 100;
      this.m_sldTapered.ValueChanged += new System.EventHandler(this.m_sldTapered_ValueChanged);
      // 
      // m_styleManager
      // 
      this.m_styleManager.ManagerStyle= DevComponents.DotNetBar.eStyle.Office2010Silver;
      this.m_styleManager.MetroColorParameters = new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(System.Drawing.Color.White, System.Drawing.Color.FromArgb(((int) (((byte) (237)))), ((int) (((byte) (142)))), ((int) (((byte) (0))))));
      this.AutoScaleDimensions                            = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode                                  = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.m_sldTapered);
      this.Controls.Add(this.m_checkBoxUseCurve);
      this.Controls.Add(this.m_checkBoxWallFixed);
      this.Controls.Add(this.m_checkBoxBottomFixed);
      this.Controls.Add(this.m_btnSideFace);
      this.Controls.Add(this.m_btnTopFace);
      this.Controls.Add(this.m_btnBottomFace);
      this.Controls.Add(this.m_checkBoxTopFixed);
      this.Controls.Add(this.m_lblDivisions);
      this.Controls.Add(this.m_lblDistance);
      this.Controls.Add(this.m_numDistance);
      this.Controls.Add(this.m_numDivisions);
      this.Name                                           = "ExtrudeEditEditor";
      this.Size                                           = new System.Drawing.Size(200, 243);
      this.Load += new System.EventHandler(this.ExtrudeEditor_Load);
      ((System.ComponentModel.ISupportInitialize)(this.m_numDistance)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_numDivisions)).EndInit();
      this.ResumeLayout(false);

    }
  }
}
