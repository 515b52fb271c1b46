/*
 * Runs an interactive ellipsoid editor panel for Rhino. Numeric boxes and on-screen gizmos both
 * write into the shared EllipsoidSettings, and SetEllipsoidGeometry then rebuilds the surface,
 * mesh and polylines that the display-pipeline handlers draw as a preview. UserGumballSync copies
 * the settings back into the boxes with m_update cleared, so the box handlers ignore those writes
 * instead of echoing them. OnLoad takes the construction plane, builds the first preview and turns
 * on the gizmos and draw hooks. ClearParentControls ends the session: when saving it adds the
 * surface inside an undo record, then unhooks everything and empties the parent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Rhino;
using Rhino.DocObjects;
using Rhino.Display;
using Rhino.Geometry;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Alsatia.Kernel.Geometry;
using Alsatia.Kernel.Geometry.BaseGeometry;

namespace SurfaceTools
{
  /// <summary>
  /// The panel lives only between OnLoad and ClearParentControls; the gizmos and static pipeline
  /// hooks it creates must be switched off by ClearParentControls.
  /// </summary>
  public class EllipsoidEditorPanel : HostPanel
  {
    #region their members

    readonly RhinoDoc m_doc;

    /// <summary>
    /// Shared state for the session: every box and gizmo handler writes here, and EllipsoidBuilder
    /// reads it on each rebuild.
    /// </summary>
    readonly EllipsoidSettings m_ellipsoid;

    /// <summary>
    /// The latest built surface; it is replaced on every SetEllipsoidGeometry call and is what gets
    /// added to the document on save.
    /// </summary>
    AlsatiaSurface m_surface;

    /// <summary>
    /// Guard for the box ValueChanged handlers; it is false only while UserGumballSync writes into
    /// the boxes, so programmatic updates do not re-enter them.
    /// </summary>
    bool m_update;

    PlaneGizmo m_gs_plane;

    /// <summary>
    /// These are null until OnGumball(true) runs in OnLoad, which is why UserGumballUpdate checks
    /// each one.
    /// </summary>
    PlaneDistanceCallback m_gs_x;
    PlaneDistanceCallback m_gs_y;
    PlaneDistanceCallback m_gs_z;

    Mesh m_mesh;

    /// <summary>
    /// Mirrors the Smooth checkbox; when true, the preview is a Catmull-Clark subdivision instead
    /// of the surface's own mesh.
    /// </summary>
    bool m_update_mesh;

    List<Polyline> m_polyline_list;

    /// <summary>
    /// Captured once in OnLoad from the current layer's render material and used only for the
    /// "Shaded" display mode.
    /// </summary>
    DisplayMaterial m_material;

    #endregion

    #region ctor
    public EllipsoidEditorPanel(RhinoDoc doc, EllipsoidSettings ellipsoid)
      : base()
    {
      InitializeComponent();
      OnLabelInit();

      m_doc                  = doc;
      m_update               = true;
      m_ellipsoid            = ellipsoid;

      // Overrides the designer's two decimal places so the radius boxes show the document's
      // distance precision.
      m_numericUpDownR.DecimalPlaces = m_doc.ModelDistanceDisplayPrecision;
      m_decimal_xT.DecimalPlaces = m_doc.ModelDistanceDisplayPrecision;
      m_decimal_yT.DecimalPlaces = m_doc.ModelDistanceDisplayPrecision;
    }
    #endregion

    #region methods

    void OnLabelInit()
    {
      m_labelX4.Text = m_labelX5.Text = UiStrings.Div;
      m_checkBoxX1.Text = UiStrings.Smooth;
      m_checkBoxX3.Text = UiStrings.Quad_Ellipsoid;
      m_labelX6.Text = UiStrings.Radius_X;
      m_labelX2.Text = UiStrings.Radius_Z;
      m_labelX3.Text = UiStrings.Radius_Y;
    }

    /// <summary>
    /// When the plane gizmo moves, the settings take its plane. Only the origins of the three
    /// distance gizmos follow; their axis directions stay as OnGumball built them.
    /// </summary>
    void plane_GumballPlaneFloatLockEventChanged(object sender, System.EventArgs e)
    {
      m_ellipsoid.Plane = m_gs_plane.Plane;

      SetEllipsoidGeometry();

      m_gs_x.SetOrigin(m_ellipsoid.Plane.Origin);
      m_gs_y.SetOrigin(m_ellipsoid.Plane.Origin);
      m_gs_z.SetOrigin(m_ellipsoid.Plane.Origin);

      m_doc.Views.Redraw();
    }

    /// <summary>
    /// Handles live drags: the radius is updated and the preview rebuilt, but the boxes are not
    /// resynced until the value is committed.
    /// </summary>
    void OnGumballX(object sender, System.EventArgs e)
    {
      m_ellipsoid.X = m_gs_x.Distance;
      SetEllipsoidGeometry();
      m_doc.Views.Redraw();
    }

    void OnGumballY(object sender, System.EventArgs e)
    {
      m_ellipsoid.Y = m_gs_y.Distance;
      SetEllipsoidGeometry();
      m_doc.Views.Redraw();
    }

    void OnGumballZ(object sender, System.EventArgs e)
    {
      m_ellipsoid.Z = m_gs_z.Distance;
      SetEllipsoidGeometry();
      m_doc.Views.Redraw();
    }

    /// <summary>
    /// On commit, the boxes are resynced before the rebuild so that they show the final dragged
    /// radius.
    /// </summary>
    void OnGumballXNeedsRedraw(object sender, System.EventArgs e)
    {
      m_ellipsoid.X = m_gs_x.Distance;
      this.UserGumballSync();
      SetEllipsoidGeometry();
      m_doc.Views.Redraw();
    }

    void OnGumballYNeedsRedraw(object sender, System.EventArgs e)
    {
      m_ellipsoid.Y = m_gs_y.Distance;
      this.UserGumballSync();
      SetEllipsoidGeometry();
      m_doc.Views.Redraw();
    }

    void OnGumballZNeedsRedraw(object sender, System.EventArgs e)
    {
      m_ellipsoid.Z = m_gs_z.Distance;
      this.UserGumballSync();
      SetEllipsoidGeometry();
      m_doc.Views.Redraw();
    }

    /// <summary>
    /// The order matters here: the plane must be set before SetEllipsoidGeometry and OnGumball,
    /// because both read m_ellipsoid.Plane, and the gizmos take their starting distances from the
    /// radii.
    /// </summary>
    void OnLoad(object sender, System.EventArgs e)
    {
      int index          = m_doc.Layers.CurrentLayer.RenderMaterialIndex;
      Material material = m_doc.Materials[index];

      m_material = new DisplayMaterial(material);
      m_ellipsoid.Plane = m_doc.Views.ActiveView.ActiveViewport.ConstructionPlane();
      UserGumballSync();
      SetEllipsoidGeometry();

      OnEllipsoidGeometry(true);
      OnGumball(true);

      UserGumballSync();
      m_doc.Views.Redraw();
    }

    /// <summary>
    /// Setting the Y box when Quad is checked fires numericUpDownY_ValueChanged, with m_update
    /// true, so DivY is also written and the geometry rebuilt there.
    /// </summary>
    void numericUpDownX_ValueChanged(object sender, System.EventArgs e)
    {
      if (!m_update)
        return;

      int div = (int)m_numericUpDownX.Value;

      if (m_checkBoxX3.Checked)
        m_numericUpDownY.Value = div;

      // This is an exact equality check, so Ctrl plus Shift does not count. For example, setting
      // the box to 10 with Ctrl held sets DivX and DivY to 10, and the sync pushes 10 into the Y
      // box.
      if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
      {
        m_ellipsoid.DivX = div;
        m_ellipsoid.DivY = div;
        UserGumballSync();
      }
      else
        m_ellipsoid.DivX = div;

      SetEllipsoidGeometry();

    }

    void numericUpDownY_ValueChanged(object sender, System.EventArgs e)
    {
      if (!m_update)
        return;

      int div = (int)m_numericUpDownY.Value;

      if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
      {
        m_ellipsoid.DivX = div;
        m_ellipsoid.DivY = div;
        UserGumballSync();
      }
      else
        m_ellipsoid.DivY = div;

      SetEllipsoidGeometry();
    }

    /// <summary>
    /// InitializeComponent wires this to the OK button's PreviewKeyDown, so pressing Return there
    /// commits just as a click does.
    /// </summary>
    void m_numericUpDownX_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
    {
      switch (e.KeyCode)
      {
        case System.Windows.Forms.Keys.Return:
          {
            ClearParentControls(true);
            break;
          }
      }
    }

    /// <summary>
    /// The Enter and Leave handlers toggle Checked to highlight whichever button has focus.
    /// </summary>
    private void m_buttonOK_Enter(object sender, System.EventArgs e)
    {
      m_buttonOK.Checked = true;
    }

    private void m_buttonOK_Leave(object sender, System.EventArgs e)
    {
      m_buttonOK.Checked = false;

    }

    private void m_buttonOK_Click(object sender, System.EventArgs e)
    {
      ClearParentControls(true);
    }

    private void m_buttonCancel_Click(object sender, System.EventArgs e)
    {
      ClearParentControls(false);
    }

    private void m_buttonCancel_Enter(object sender, System.EventArgs e)
    {
      m_buttonCancel.Checked = true;
    }

    private void m_buttonCancel_Leave(object sender, System.EventArgs e)
    {
      m_buttonCancel.Checked = false;
    }

    private void m_buttonCancel_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
    {
      switch (e.KeyCode)
      {
        case System.Windows.Forms.Keys.Return:
          {
            ClearParentControls(false);
            break;
          }
      }
    }

    private void m_buttonX2_Enter(object sender, System.EventArgs e)
    {
      m_buttonX2.Checked = true;
    }

    private void m_buttonX2_Leave(object sender, System.EventArgs e)
    {
      m_buttonX2.Checked = false;
    }

    /// <summary>
    /// With Ctrl held, all three radii take r and UserGumballSync pushes r into the other two
    /// boxes. For example, typing 4 gives X = Y = Z = 4. UserGumballUpdate then moves the gizmos
    /// and is a no-op before OnLoad.
    /// </summary>
    private void m_numericUpDownR_ValueChanged(object sender, System.EventArgs e)
    {
      if (!m_update)
        return;

      double r = (double)m_numericUpDownR.Value;

      if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
      {
        m_ellipsoid.X = r;
        m_ellipsoid.Y = r;
        m_ellipsoid.Z = r;
        UserGumballSync();
      }
      else
        m_ellipsoid.X = r;

      UserGumballUpdate();

      SetEllipsoidGeometry();
      m_doc.Views.Redraw();
    }

    /// <summary>
    /// The m_decimal_xT box drives the Y radius; apart from that, this follows the same Ctrl rule
    /// as the X radius box.
    /// </summary>
    private void m_numericUpDownR_R_ValueChanged(object sender, System.EventArgs e)
    {
      if (!m_update)
        return;

      double r = (double)m_decimal_xT.Value;

      if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
      {
        m_ellipsoid.X = r;
        m_ellipsoid.Y = r;
        m_ellipsoid.Z = r;
        UserGumballSync();
      }
      else
        m_ellipsoid.Y = r;

      UserGumballUpdate();

      SetEllipsoidGeometry();
      m_doc.Views.Redraw();
    }

    /// <summary>
    /// The m_decimal_yT box drives the Z radius.
    /// </summary>
    private void m_numericUpDownZ_ValueChanged(object sender, System.EventArgs e)
    {
      if (!m_update)
        return;

      double r = (double)m_decimal_yT.Value;

      if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
      {
        m_ellipsoid.X = r;
        m_ellipsoid.Y = r;
        m_ellipsoid.Z = r;
        UserGumballSync();
      }
      else
        m_ellipsoid.Z = r;

      UserGumballUpdate();

      SetEllipsoidGeometry();
      m_doc.Views.Redraw();
    }

    /// <summary>
    /// The Y division box stays disabled while Quad is checked, because numericUpDownX_ValueChanged
    /// then mirrors X into it. Unchecking Quad copies nothing back.
    /// </summary>
    private void m_checkBoxX3_CheckedChanged(object sender, System.EventArgs e)
    {
      m_ellipsoid.IsQuadEllipsoid = m_checkBoxX3.Checked;
      this.m_numericUpDownY.Enabled = !m_checkBoxX3.Checked;

      SetEllipsoidGeometry();
    }


    #endregion

    #region utility
    /// <summary>
    /// This releases only the designer container; the pipeline hooks and gizmos are turned off by
    /// ClearParentControls, not here.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
          components.Dispose();
      }

      base.Dispose(disposing);
    }
    #endregion

    #region global methods
    /// <summary>
    /// Expects OnLoad to have run first, because OnGumball(false) dereferences the four gizmos.
    /// </summary>
    public override void ClearParentControls(bool save)
    {
      if (save)
      {
        // Wrapping the add in an undo record lets the whole insertion be undone as one step.
        uint record_index = m_doc.BeginUndoRecord(UiStrings.Editing_surface);

        UpdateEllipsoidMesh();

        bool success = m_doc.EndUndoRecord(record_index);
      }

      OnGumball(false);
      OnEllipsoidGeometry(false);

      if (this.Parent != null)
      {
        // Clearing the parent's controls removes this panel, along with any sibling controls, from
        // its host.
        this.Parent.Controls.Clear();
      }
    }
    #endregion

    /// <summary>
    /// NumericUpDown throws when Value falls outside Minimum to Maximum, so each radius box's range
    /// is widened before its Value is set. For example, with Maximum at 100 and X at 250, Maximum
    /// becomes 250 first. The division boxes are not widened, so DivX and DivY must lie between 3
    /// and the default Maximum of 100.
    /// </summary>
    private void UserGumballSync()
    {
      m_update = false;

      if (this.m_numericUpDownR.Maximum <= (Decimal)m_ellipsoid.X)
      {
        this.m_numericUpDownR.Maximum = (Decimal)m_ellipsoid.X;
      }

      // Minimum is lowered likewise, since a value below Minimum throws as well.
      if (this.m_numericUpDownR.Minimum > (Decimal)m_ellipsoid.X)
      {
        this.m_numericUpDownR.Minimum = (Decimal)m_ellipsoid.X;
      }

      if (this.m_decimal_xT.Maximum <= (Decimal)m_ellipsoid.Y)
      {
        this.m_decimal_xT.Maximum = (Decimal)m_ellipsoid.Y;
      }

      if (this.m_decimal_xT.Minimum > (Decimal)m_ellipsoid.Y)
      {
        this.m_decimal_xT.Minimum = (Decimal)m_ellipsoid.Y;
      }

      if (this.m_decimal_yT.Maximum <= (Decimal)m_ellipsoid.Z)
      {
        this.m_decimal_yT.Maximum = (Decimal)m_ellipsoid.Z;
      }

      if (this.m_decimal_yT.Minimum > (Decimal)m_ellipsoid.Z)
      {
        this.m_decimal_yT.Minimum = (Decimal)m_ellipsoid.Z;
      }

      m_numericUpDownR.Value = Convert.ToDecimal(m_ellipsoid.X);
      m_decimal_xT.Value     = Convert.ToDecimal(m_ellipsoid.Y);
      m_decimal_yT.Value     = Convert.ToDecimal(m_ellipsoid.Z);

      m_numericUpDownX.Value  = Convert.ToDecimal(m_ellipsoid.DivX);
      m_numericUpDownY.Value  = Convert.ToDecimal(m_ellipsoid.DivY);

      // Changing Checked fires m_checkBoxX3_CheckedChanged, which does not test m_update, so a
      // change here also rebuilds the geometry.
      m_checkBoxX3.Checked    = m_ellipsoid.IsQuadEllipsoid;

      m_update = true;
    }

    /// <summary>
    /// With Smooth on, CatmullClark at level 2 produces both the mesh and the polylines. With it
    /// off, they come from the surface itself, and a null surface leaves the previous mesh and
    /// polylines in place.
    /// </summary>
    private void SetEllipsoidGeometry()
    {
      m_surface = new EllipsoidBuilder(m_ellipsoid).GetSurface();

      if (m_update_mesh)
      {
        m_mesh = CatmullClark.SubdivideToMesh(m_surface, 2, out m_polyline_list);
      }
      else
      {
        if (m_surface != null)
          m_surface.CreateMesh(out m_mesh, true);

        if (m_surface != null)
          m_surface.TryGetPolylines(out m_polyline_list);
      }

      m_doc.Views.Redraw();
    }

    /// <summary>
    /// Each distance gizmo sits on a plane whose normal is one axis of the ellipsoid plane and
    /// starts at that axis's radius. ValueChanged goes to the live handler, and ValueCommitted goes
    /// to the one that also resyncs the boxes.
    /// </summary>
    private void OnGumball(bool enable)
    {
      if (enable)
      {
        Plane worldPlane = m_ellipsoid.Plane;
        Plane xPlane = new Plane(worldPlane.Origin, m_ellipsoid.Plane.XAxis);
        Plane yPlane = new Plane(worldPlane.Origin, m_ellipsoid.Plane.YAxis);
        Plane zPlane = new Plane(worldPlane.Origin, m_ellipsoid.Plane.ZAxis);

        m_gs_plane = new PlaneGizmo(m_ellipsoid.Plane);
        m_gs_plane.ValueChanged += new EventHandler(plane_GumballPlaneFloatLockEventChanged);
        m_gs_plane.IsActive = true;

        m_gs_x = new PlaneDistanceCallback(xPlane, PlaneDistanceCallback.MeasureMode.Symmetric);
        m_gs_x.Distance = m_ellipsoid.X;
        m_gs_x.ValueChanged   += new EventHandler(OnGumballX);
        m_gs_x.ValueCommitted += new EventHandler(OnGumballXNeedsRedraw);
        m_gs_x.IsActive       = true;

        m_gs_y = new PlaneDistanceCallback(yPlane, PlaneDistanceCallback.MeasureMode.Symmetric);
        m_gs_y.Distance            = m_ellipsoid.Y;
        m_gs_y.ValueChanged  += new EventHandler(OnGumballY);
        m_gs_y.ValueCommitted += new EventHandler(OnGumballYNeedsRedraw);
        m_gs_y.IsActive = true;

        m_gs_z = new PlaneDistanceCallback(zPlane, PlaneDistanceCallback.MeasureMode.Symmetric);
        m_gs_z.Distance = m_ellipsoid.Z;
        m_gs_z.ValueChanged += new EventHandler(OnGumballZ);
        m_gs_z.ValueCommitted += new EventHandler(OnGumballZNeedsRedraw);
        m_gs_z.IsActive = true;
      }
      else
      {
        // Disabling only deactivates the gizmos; their event subscriptions stay attached.
        m_gs_plane.IsActive = false;
        m_gs_x.IsActive     = false;
        m_gs_y.IsActive     = false;
        m_gs_z.IsActive     = false;
      }
    }

    private void UserGumballUpdate()
    {
      if (m_gs_x != null)
      {
        m_gs_x.Distance = m_ellipsoid.X;
      }

      if (m_gs_y != null)
      {
        m_gs_y.Distance = m_ellipsoid.Y;
      }

      if (m_gs_z != null)
      {
        m_gs_z.Distance = m_ellipsoid.Z;
      }
    }

    /// <summary>
    /// When Smooth is on, the flag is cleared for one rebuild so that m_mesh comes from the
    /// surface's own meshing, and then it is restored. Either way, the surface passed to AddSurface
    /// is the freshly rebuilt m_surface.
    /// </summary>
    private void UpdateEllipsoidMesh()
    {
      if (m_update_mesh)
      {
        m_update_mesh = false;

        SetEllipsoidGeometry();

        m_update_mesh = true;
      }

      if (m_mesh != null)
      {
        if (m_update_mesh)
          MainPlugIn.Instance.Documents.AddSurface(m_surface, 2);
        else
          MainPlugIn.Instance.Documents.AddSurface(m_surface, 2);
          
        MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Light;
        MainPlugIn.Instance.Documents.IsDeleteNode = true;

        RhinoDoc.ActiveDoc.Views.Redraw();
      }
    }

    /// <summary>
    /// The pipeline events are static, so these subscriptions outlive the panel unless they are
    /// removed. Removal with a new delegate works because delegates compare equal by target and
    /// method.
    /// </summary>
    private void OnEllipsoidGeometry(bool enable)
    {
      if (enable)
      {
        DisplayPipeline.CalculateBoundingBox += new EventHandler<CalculateBoundingBoxEventArgs>(DisplayPipeline_CalculateBoundingBox);
        DisplayPipeline.PostDrawObjects += new EventHandler<DrawEventArgs>(DisplayPipeline_PostDrawObjects);
        DisplayPipeline.CalculateBoundingBoxZoomExtents += new EventHandler<CalculateBoundingBoxEventArgs>(DisplayPipeline_CalculateBoundingBoxZoomExtents);
      }
      else
      {
        DisplayPipeline.CalculateBoundingBox -= new EventHandler<CalculateBoundingBoxEventArgs>(DisplayPipeline_CalculateBoundingBox);
        DisplayPipeline.PostDrawObjects -= new EventHandler<DrawEventArgs>(DisplayPipeline_PostDrawObjects);
        DisplayPipeline.CalculateBoundingBoxZoomExtents -= new EventHandler<CalculateBoundingBoxEventArgs>(DisplayPipeline_CalculateBoundingBoxZoomExtents);
      }

      m_doc.Views.Redraw();
    }

    /// <summary>
    /// The colour and the fallback material are read on every frame, so they follow layer or
    /// material changes made while editing. "Wireframe" draws only the polylines, "Shaded" uses the
    /// material captured at load, and every other mode uses the document's current material.
    /// </summary>
    private void DisplayPipeline_PostDrawObjects(object sender, DrawEventArgs e)
    {
      Color c = m_doc.Layers.CurrentLayer.Color;

      DisplayMaterial display = new DisplayMaterial(m_doc.Materials[m_doc.Materials.CurrentMaterialIndex]);

      switch (e.Viewport.DisplayMode.EnglishName)
      {
        case "Wireframe":
          {
            if (m_polyline_list != null)
            {
              foreach (Polyline polyline in m_polyline_list)
                e.Display.DrawPolyline(polyline, c, 1);
            }

            break;
          }
        case "Shaded":
          {
            if (m_mesh != null)
              e.Display.DrawMeshShaded(m_mesh, m_material);
            
            if (m_polyline_list != null)
            foreach (Polyline polyline in m_polyline_list)
              e.Display.DrawPolyline(polyline, c, 1);

            break;
          }
        default:
          {
            if (m_mesh != null)
              e.Display.DrawMeshShaded(m_mesh, display);

            if (m_polyline_list != null)
              foreach (Polyline polyline in m_polyline_list)
                e.Display.DrawPolyline(polyline, c, 1);

            break;
          }
      }
    }

    /// <summary>
    /// Including the mesh box keeps the preview inside zoom-extents even though it is not a
    /// document object.
    /// </summary>
    private void DisplayPipeline_CalculateBoundingBoxZoomExtents(object sender, CalculateBoundingBoxEventArgs e)
    {
      if (m_mesh != null)
        e.IncludeBoundingBox(m_mesh.GetBoundingBox(true));
    }

    /// <summary>
    /// Without this, the viewport's clipping box can exclude the preview mesh.
    /// </summary>
    private void DisplayPipeline_CalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
    {
      if (m_mesh != null)
        e.IncludeBoundingBox(m_mesh.GetBoundingBox(true));
    }

    /// <summary>
    /// This switches between the subdivided and plain preview paths and rebuilds at once.
    /// </summary>
    private void m_checkBoxX1_CheckedChanged(object sender, System.EventArgs e)
    {
      m_update_mesh = m_checkBoxX1.Checked;
      SetEllipsoidGeometry();
    }

    /// <summary>
    /// Selecting all the text on focus means typing replaces the value instead of appending to it.
    /// </summary>
    private void m_numericUpDownR_Enter(object sender, System.EventArgs e)
    {
      m_numericUpDownR.Select(0, m_numericUpDownR.Text.Length);
    }

    private void m_decimal_yT_Enter(object sender, System.EventArgs e)
    {
      m_decimal_yT.Select(0, m_decimal_yT.Text.Length);
    }

    private void m_decimal_xT_Enter(object sender, System.EventArgs e)
    {
      m_decimal_xT.Select(0, m_decimal_xT.Text.Length);
    }

    private void m_numericUpDownX_Enter(object sender, System.EventArgs e)
    {
      m_numericUpDownX.Select(0, m_numericUpDownX.Text.Length);
    }

    private void m_numericUpDownY_Enter(object sender, System.EventArgs e)
    {
      m_numericUpDownY.Select(0, m_numericUpDownY.Text.Length);
    }

    /// <summary>
    /// The help button runs a localized script taken from the string resource table; the returned
    /// flag is not used.
    /// </summary>
    private void m_buttonX2_Click(object sender, System.EventArgs e)
    {
      bool yes = LanguageScriptRunner.RunLocalizedScript(StringResources.GetString(33282));
    }

    #region GUI

    private System.ComponentModel.IContainer components;

    #region labels
    private DevComponents.DotNetBar.LabelX m_labelX6;
    private DevComponents.DotNetBar.LabelX m_labelX3;
    private DevComponents.DotNetBar.LabelX m_labelX2;
    private DevComponents.DotNetBar.LabelX m_labelX4;
    private DevComponents.DotNetBar.LabelX m_labelX5;
    #endregion

    #region numeric
    #region r
    private NumericUpDown m_numericUpDownR;
    #endregion

    #region x
    private NumericUpDown m_decimal_xT;
    #endregion

    #region y
    private NumericUpDown m_decimal_yT;
    #endregion

    #region X
    private NumericUpDown m_numericUpDownX;
    #endregion

    #region Y
    private NumericUpDown m_numericUpDownY;
    #endregion

    #endregion

    #region checks
    private DevComponents.DotNetBar.Controls.CheckBoxX m_checkBoxX3;
    #endregion

    #region button
    private DevComponents.DotNetBar.ButtonX m_buttonX2;
    #endregion

    private DevComponents.DotNetBar.ButtonX m_buttonCancel;
    private DevComponents.DotNetBar.ButtonX m_buttonOK;
    private DevComponents.DotNetBar.Controls.CheckBoxX m_checkBoxX1;

    #endregion

    /// <summary>
    /// Each Value and Checked property is assigned before its change handler is attached, so
    /// nothing fires while m_doc and m_ellipsoid are still unset. The Y division box starts
    /// disabled to match Quad, which starts checked.
    /// </summary>
    private void InitializeComponent()
    {
      m_labelX4 = new DevComponents.DotNetBar.LabelX();
      m_labelX5 = new DevComponents.DotNetBar.LabelX();
      m_labelX2 = new DevComponents.DotNetBar.LabelX();
      m_labelX3 = new DevComponents.DotNetBar.LabelX();
      m_decimal_xT = new System.Windows.Forms.NumericUpDown();
      m_numericUpDownY = new System.Windows.Forms.NumericUpDown();
      m_numericUpDownX = new System.Windows.Forms.NumericUpDown();
      this.m_decimal_yT = new System.Windows.Forms.NumericUpDown();
      this.m_numericUpDownR = new System.Windows.Forms.NumericUpDown();
      this.m_checkBoxX3 = new DevComponents.DotNetBar.Controls.CheckBoxX();
      this.m_buttonOK = new DevComponents.DotNetBar.ButtonX();
      this.m_buttonCancel = new DevComponents.DotNetBar.ButtonX();
      this.m_buttonX2 = new DevComponents.DotNetBar.ButtonX();
      this.m_checkBoxX1 = new DevComponents.DotNetBar.Controls.CheckBoxX();
      this.m_labelX6 = new DevComponents.DotNetBar.LabelX();
      ((System.ComponentModel.ISupportInitialize)(this.m_decimal_xT)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_numericUpDownY)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_numericUpDownX)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_decimal_yT)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_numericUpDownR)).BeginInit();
      this.SuspendLayout();
      // 
      // m_labelX4
      // 
      this.m_labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_labelX4.Location = new System.Drawing.Point(127, 32);
      this.m_labelX4.Name = "m_labelX4";
      this.m_labelX4.Size = new System.Drawing.Size(21, 21);
      this.m_labelX4.TabIndex = 41;
      this.m_labelX4.Text = "Div";
      // 
      // m_labelX5
      // 
      this.m_labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_labelX5.Location = new System.Drawing.Point(127, 8);
      this.m_labelX5.Name = "m_labelX5";
      this.m_labelX5.Size = new System.Drawing.Size(21, 21);
      this.m_labelX5.TabIndex = 40;
      this.m_labelX5.Text = "Div";
      // 
      // m_labelX2
      // 
      this.m_labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_labelX2.Location = new System.Drawing.Point(7, 53);
      this.m_labelX2.Name = "m_labelX2";
      this.m_labelX2.Size = new System.Drawing.Size(56, 21);
      this.m_labelX2.TabIndex = 39;
      this.m_labelX2.Text = "Radius Y";
      // 
      // m_labelX3
      // 
      this.m_labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_labelX3.Location = new System.Drawing.Point(7, 31);
      this.m_labelX3.Name = "m_labelX3";
      this.m_labelX3.Size = new System.Drawing.Size(56, 21);
      this.m_labelX3.TabIndex = 38;
      this.m_labelX3.Text = "Radius Z";
      // 
      // m_decimal_xT
      // 
      this.m_decimal_xT.DecimalPlaces = 2;
      this.m_decimal_xT.Location = new System.Drawing.Point(65, 32);
      this.m_decimal_xT.Maximum = new decimal(new int[] {
            -1304428545,
            434162106,
            542,
            0});
      this.m_decimal_xT.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
      this.m_decimal_xT.Name = "m_decimal_xT";
      this.m_decimal_xT.Size = new System.Drawing.Size(55, 20);
      this.m_decimal_xT.TabIndex = 2;
      this.m_decimal_xT.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.m_decimal_xT.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
      this.m_decimal_xT.ValueChanged += new System.EventHandler(this.m_numericUpDownR_R_ValueChanged);
      this.m_decimal_xT.Enter += new System.EventHandler(this.m_decimal_xT_Enter);
      // 
      // m_numericUpDownY
      // 
      this.m_numericUpDownY.Enabled = false;
      this.m_numericUpDownY.Location = new System.Drawing.Point(151, 31);
      this.m_numericUpDownY.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            0});
      this.m_numericUpDownY.Name = "m_numericUpDownY";
      this.m_numericUpDownY.Size = new System.Drawing.Size(42, 20);
      this.m_numericUpDownY.TabIndex = 5;
      this.m_numericUpDownY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.m_numericUpDownY.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
      this.m_numericUpDownY.ValueChanged += new System.EventHandler(this.numericUpDownY_ValueChanged);
      this.m_numericUpDownY.Enter += new System.EventHandler(this.m_numericUpDownY_Enter);
      // 
      // m_numericUpDownX
      // 
      this.m_numericUpDownX.Location = new System.Drawing.Point(151, 9);
      this.m_numericUpDownX.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            0});
      this.m_numericUpDownX.Name = "m_numericUpDownX";
      this.m_numericUpDownX.Size = new System.Drawing.Size(42, 20);
      this.m_numericUpDownX.TabIndex = 4;
      this.m_numericUpDownX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.m_numericUpDownX.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
      this.m_numericUpDownX.ValueChanged += new System.EventHandler(this.numericUpDownX_ValueChanged);
      this.m_numericUpDownX.Enter += new System.EventHandler(this.m_numericUpDownX_Enter);
      // 
      // m_decimal_yT
      // 
      this.m_decimal_yT.DecimalPlaces = 2;
      this.m_decimal_yT.Location = new System.Drawing.Point(65, 55);
      this.m_decimal_yT.Maximum = new decimal(new int[] {
            -1304428545,
            434162106,
            542,
            0});
      this.m_decimal_yT.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
      this.m_decimal_yT.Name = "m_decimal_yT";
      this.m_decimal_yT.Size = new System.Drawing.Size(55, 20);
      this.m_decimal_yT.TabIndex = 3;
      this.m_decimal_yT.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.m_decimal_yT.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
      this.m_decimal_yT.ValueChanged += new System.EventHandler(this.m_numericUpDownZ_ValueChanged);
      this.m_decimal_yT.Enter += new System.EventHandler(this.m_decimal_yT_Enter);
      // 
      // m_numericUpDownR
      // 
      this.m_numericUpDownR.DecimalPlaces = 2;
      this.m_numericUpDownR.Location = new System.Drawing.Point(65, 9);
      this.m_numericUpDownR.Maximum = new decimal(new int[] {
            -1304428545,
            434162106,
            542,
            0});
      this.m_numericUpDownR.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
      this.m_numericUpDownR.Name = "m_numericUpDownR";
      this.m_numericUpDownR.Size = new System.Drawing.Size(55, 20);
      this.m_numericUpDownR.TabIndex = 1;
      this.m_numericUpDownR.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.m_numericUpDownR.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.m_numericUpDownR.ValueChanged += new System.EventHandler(this.m_numericUpDownR_ValueChanged);
      this.m_numericUpDownR.Enter += new System.EventHandler(this.m_numericUpDownR_Enter);
      // 
      // m_checkBoxX3
      // 
      this.m_checkBoxX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_checkBoxX3.Checked = true;
      this.m_checkBoxX3.CheckState = System.Windows.Forms.CheckState.Checked;
      this.m_checkBoxX3.CheckValue = "m_";
      this.m_checkBoxX3.FocusCuesEnabled = false;
      this.m_checkBoxX3.Location = new System.Drawing.Point(3, 78);
      this.m_checkBoxX3.Name = "m_checkBoxX3";
      this.m_checkBoxX3.Size = new System.Drawing.Size(194, 23);
      this.m_checkBoxX3.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_checkBoxX3.TabIndex = 6;
      this.m_checkBoxX3.Text = "Quad Sphere";
      this.m_checkBoxX3.CheckedChanged += new System.EventHandler(this.m_checkBoxX3_CheckedChanged);
      // 
      // m_buttonOK
      // 
      this.m_buttonOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.m_buttonOK.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
      this.m_buttonOK.Image = IconResources.ICO_BUTTON_OK;
      this.m_buttonOK.Location = new System.Drawing.Point(3, 128);
      this.m_buttonOK.Name = "m_buttonOK";
      this.m_buttonOK.Size = new System.Drawing.Size(26, 29);
      this.m_buttonOK.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_buttonOK.TabIndex = 8;
      this.m_buttonOK.Click += new System.EventHandler(this.m_buttonOK_Click);
      this.m_buttonOK.Enter += new System.EventHandler(this.m_buttonOK_Enter);
      this.m_buttonOK.Leave += new System.EventHandler(this.m_buttonOK_Leave);
      this.m_buttonOK.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.m_numericUpDownX_PreviewKeyDown);
      // 
      // m_buttonCancel
      // 
      this.m_buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.m_buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
      this.m_buttonCancel.FocusCuesEnabled = false;
      this.m_buttonCancel.Image = IconResources.ICO_BUTTON_CANCEL;
      this.m_buttonCancel.Location = new System.Drawing.Point(37, 128);
      this.m_buttonCancel.Name = "m_buttonCancel";
      this.m_buttonCancel.Size = new System.Drawing.Size(26, 29);
      this.m_buttonCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_buttonCancel.TabIndex = 9;
      this.m_buttonCancel.Click += new System.EventHandler(this.m_buttonCancel_Click);
      this.m_buttonCancel.Enter += new System.EventHandler(this.m_buttonCancel_Enter);
      this.m_buttonCancel.Leave += new System.EventHandler(this.m_buttonCancel_Leave);
      this.m_buttonCancel.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.m_buttonCancel_PreviewKeyDown);
      // 
      // m_buttonX2
      // 
      this.m_buttonX2.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.m_buttonX2.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
      this.m_buttonX2.FocusCuesEnabled = false;
      this.m_buttonX2.Image = IconResources.ICO_BUTTON_HELP;
      this.m_buttonX2.Location = new System.Drawing.Point(71, 128);
      this.m_buttonX2.Name = "m_buttonX2";
      this.m_buttonX2.Size = new System.Drawing.Size(26, 29);
      this.m_buttonX2.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_buttonX2.TabIndex = 10;
      this.m_buttonX2.Click += new System.EventHandler(this.m_buttonX2_Click);
      this.m_buttonX2.Enter += new System.EventHandler(this.m_buttonX2_Enter);
      this.m_buttonX2.Leave += new System.EventHandler(this.m_buttonX2_Leave);
      // 
      // m_checkBoxX1
      // 
      this.m_checkBoxX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_checkBoxX1.Location = new System.Drawing.Point(3, 102);
      this.m_checkBoxX1.Name = "m_checkBoxX1";
      this.m_checkBoxX1.Size = new System.Drawing.Size(190, 23);
      this.m_checkBoxX1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_checkBoxX1.TabIndex = 7;
      this.m_checkBoxX1.Text = "Smooth";
      this.m_checkBoxX1.CheckedChanged += new System.EventHandler(this.m_checkBoxX1_CheckedChanged);
      // 
      // m_labelX6
      // 
      this.m_labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_labelX6.Location = new System.Drawing.Point(7, 8);
      this.m_labelX6.Name = "m_labelX6";
      this.m_labelX6.Size = new System.Drawing.Size(56, 21);
      this.m_labelX6.TabIndex = 37;
      this.m_labelX6.Text = "Radius X";
      // 
      // TetraUserControlB
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.m_checkBoxX1);
      this.Controls.Add(this.m_checkBoxX3);
      this.Controls.Add(this.m_buttonX2);
      this.Controls.Add(this.m_buttonCancel);
      this.Controls.Add(this.m_buttonOK);
      this.Controls.Add(this.m_labelX4);
      this.Controls.Add(this.m_labelX5);
      this.Controls.Add(this.m_labelX2);
      this.Controls.Add(this.m_labelX3);
      this.Controls.Add(this.m_labelX6);
      this.Controls.Add(this.m_decimal_xT);
      this.Controls.Add(this.m_numericUpDownY);
      this.Controls.Add(this.m_numericUpDownX);
      this.Controls.Add(this.m_decimal_yT);
      this.Controls.Add(this.m_numericUpDownR);
      this.Name = "TetraUserControlB";
      this.Size = new System.Drawing.Size(200, 163);
      this.Load += new System.EventHandler(this.OnLoad);
      ((System.ComponentModel.ISupportInitialize)(this.m_decimal_xT)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_numericUpDownY)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_numericUpDownX)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_decimal_yT)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_numericUpDownR)).EndInit();
      this.ResumeLayout(false);

    }



  }
}
