/*
 * Builds a sphere surface from a shared SphereSettings object and the construction plane, shows a
 * live preview in the Rhino viewports, and adds the surface to the active settings when the user
 * confirms. Each input handler (radius spinner, division spinners, quad and smooth check boxes,
 * gumball plane, radius handle) updates the settings, the smoothing flag or the plane and then
 * calls OnCreateSurface, which rebuilds the surface, its preview mesh and its crease polylines.
 * OnDrawSphere and the two bounding-box handlers read those fields from static DisplayPipeline
 * events, which EnableGizmo hooks on load and unhooks in ClearParentControls. While
 * UpdateControlSettings pushes settings into the spinners, m_updatingControls makes the spinner
 * handlers return early. OK adds the surface inside an undo record, and both OK and Cancel
 * deactivate the gizmos and remove the panel from its parent.
 */
namespace SurfaceTools
{
    using Alsatia.Kernel.Geometry;
    using Alsatia.Kernel.Geometry.BaseGeometry;

	#region Using Directives

    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;
    using Rhino;
    using Rhino.DocObjects;
    using Rhino.Display;
    using Rhino.Geometry;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    
    #endregion

    /// <summary>
    /// Controls user input for creating surface spheres
    /// </summary>
    public class SphereEditorPanel : HostPanel
    {
        #region Members

        private readonly RhinoDoc m_doc;
        /// <summary>
        /// Settings object passed in by the caller and changed in place by every handler;
        /// SphereMeshBuilder reads radius, divisions and quad mode from it.
        /// </summary>
        private readonly SphereSettings m_atts;

        private AlsatiaSurface m_sphere_surf;
        /// <summary>
        /// Set only inside UpdateControlSettings so that spinner ValueChanged events raised there
        /// do not write back into m_atts or rebuild the sphere.
        /// </summary>
        private bool m_updatingControls;
        
        // gizmos
        private PlaneGizmo m_gumball;
        private PlaneDistanceCallback m_inflate_gizmo;
        
        // item to draw sphere
        private Mesh m_sphere_mesh;
        /// <summary>
        /// Starts as the active viewport's construction plane on load and is replaced by the
        /// gumball's plane whenever the gumball moves.
        /// </summary>
        private Plane m_construction_plane;

        // smoothing properties
        private bool m_smooth = false;
        /// <summary>
        /// Polylines drawn over the preview mesh; these come from the subdivision when smoothing is
        /// on, otherwise from the surface itself.
        /// </summary>
        private List<Polyline> m_crease_lines;

        /// <summary>
        /// Captured once on load from the current layer's render material and used only in the
        /// Shaded display mode.
        /// </summary>
        private DisplayMaterial m_drawmat = null;

        // designer components
        private IContainer components;
        private StyleManager m_style_manager;
        private LabelX m_lbl_div;
        private LabelX m_lbl_div_x;
        private LabelX m_lbl_sphere_radius;
        private NumericUpDown m_uisphere_radius;
        private NumericUpDown m_div_x;
        private NumericUpDown m_div_y;
        private ButtonX m_help_btn;
        private ButtonX m_uisphere_radius_btn_cancel;
        private ButtonX m_uisphere_radius_btn_ok;
        private CheckBoxX m_quad_sphere;
        private CheckBoxX m_check_smooth;

        #endregion // members

        /// <summary>
        /// create a sphere
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="atts"> surface sphere attributes</param>
        public SphereEditorPanel(RhinoDoc doc, SphereSettings atts)
        {
            InitializeComponent();
            // Runs after InitializeComponent because it writes into the label and check box
            // controls that the designer code creates.
            Localize();

            m_doc = doc;
            m_updatingControls = false;
            m_atts = atts;

            // set the decimal precision for the sphere radius
            m_uisphere_radius.DecimalPlaces = m_doc.ModelDistanceDisplayPrecision;
        }

        #region Utilities

        private void Localize()
        {
            // Translate User Interface Strings:
            m_lbl_sphere_radius.Text = UiStrings.Radius;
            // Both division labels get the same localized text.
            m_lbl_div_x.Text=m_lbl_div.Text =UiStrings.Div;
            m_quad_sphere.Text= UiStrings.Quad_Sphere;
			m_check_smooth.Text = UiStrings.Smooth;
            
        }

        #endregion

        #region GUI Events

        /// <summary>
        /// handle UI load
        /// </summary>
        private void OnControlLoad(object sender, EventArgs e)
        {
            // The preview material comes from the current layer's render material, read once here,
            // not from the document's current material.
            int index = m_doc.Layers.CurrentLayer.RenderMaterialIndex;
            Material material = m_doc.Materials[index];
            m_drawmat = new DisplayMaterial(material);

            m_construction_plane = m_doc.Views.ActiveView.ActiveViewport.ConstructionPlane();

            // Settings are pushed into the spinners under the guard, then MemorizeOptions copies
            // the spinner values back, so m_atts ends up holding what the controls hold.
            UpdateControlSettings();

            MemorizeOptions();

            // The surface is built before the display handlers and gizmos are hooked, so the first
            // redraw already has a mesh and the gizmos start from m_construction_plane and
            // m_atts.Radius.
            OnCreateSurface();

            EnableGizmo(true);

            EnableGumball(true);

            UpdateGizmoRadius();

            // now pick up the data from the attributes
            m_uisphere_radius.Value = Convert.ToDecimal(m_atts.Radius);

            // update Quad Gui
            m_quad_sphere.Checked = m_atts.IsQuadSphere;

            // Update view because interface element's might have changed the geometry
            m_doc.Views.Redraw();
        }

        private void OnRadiusChanged(object sender, EventArgs e)
        {
            if (m_updatingControls == true)
                return;
            
            // Only the spinner edits feed back into the radius handle here, so handle and spinner
            // stay in sync.
            m_atts.Radius =(double) m_uisphere_radius.Value;

            UpdateGizmoRadius();

            OnCreateSurface();

            m_doc.Views.Redraw();
        }

        private void OnDivXChanged(object sender, EventArgs e)
        {
            if (m_updatingControls == true)
                return;

            int div = (int)m_div_x.Value;

            // Equality means Ctrl alone; with Ctrl+Shift the else branch runs. Example: Ctrl held
            // and X set to 10 gives DivX = DivY = 10, and the Y spinner is rewritten to 10.
            if (ModifierKeys == Keys.Control)
            {
                m_atts.DivX = div;
                m_atts.DivY = div;
                // Runs under the guard, so rewriting the Y spinner does not re-enter
                // OnDivYChanged.
                UpdateControlSettings();
            }
            else
            {
                m_atts.DivX = div;
            }

            // No separate redraw is needed because OnCreateSurface ends with one.
            OnCreateSurface();
        }

        private void OnDivYChanged(object sender, EventArgs e)
        {
            if (m_updatingControls == true)
                return;

            int div = (int)m_div_y.Value;

            if (ModifierKeys == Keys.Control)
            {
                m_atts.DivX = div;
                m_atts.DivY = div;
                UpdateControlSettings();
            }
            else
            {
                m_atts.DivY = div;
            }
            
            OnCreateSurface();
        }

        private void OnOKEnter(object sender, PreviewKeyDownEventArgs e)
        {
			// Fires while the button has focus, so Enter acts like a click on OK.
			if ( e.KeyCode == Keys.Enter )
			{
				ClearParentControls(true);
			}
        }

        private void OnOKEntered(object sender, EventArgs e)
        {
            // Checked is used only as a focus highlight; OnOKLeave clears it.
            m_uisphere_radius_btn_ok.Checked = true;
        }

        private void OnOKLeave(object sender, EventArgs e)
        {
            m_uisphere_radius_btn_ok.Checked = false;
        }

        private void OnOKButtonClick(object sender, EventArgs e)
        {
            ClearParentControls(true);
        }

        private void OnCancelEnter(object sender, PreviewKeyDownEventArgs e)
        {
			if ( e.KeyCode == Keys.Enter )
			{
				ClearParentControls(false);
			}
        }

        private void OnCancelEntered(object sender, EventArgs e)
        {
            m_uisphere_radius_btn_cancel.Checked = true;
        }

        private void OnCancelLeave(object sender, EventArgs e)
        {
            m_uisphere_radius_btn_cancel.Checked = false;
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            ClearParentControls(false);
        }

        private void OnHelpEntered(object sender, EventArgs e)
        {
            m_help_btn.Checked = true;
        }

        private void OnHelpLeave(object sender, EventArgs e)
        {
            m_help_btn.Checked = false;
        }

        private void OnHelpClick(object sender, EventArgs e)
        {
            // The help script text is looked up in the string resources and run through the
            // language script runner.
            LanguageScriptRunner.RunLocalizedScript(StringResources.GetString(33955));
        }

        private void OnGumballChanged(object sender, EventArgs e)
        {
            // Moving the gumball replaces the whole construction plane, so the sphere follows both
            // its position and its orientation.
            m_construction_plane = m_gumball.Plane;

            OnCreateSurface();
            m_inflate_gizmo.SetOrigin(m_construction_plane.Origin);
            
            m_doc.Views.Redraw();
        }

        private void OnRadiusHandleChanged(object sender, EventArgs e)
        {
            // Fires during the drag and updates only the settings and preview; the radius spinner
            // is brought in line later by OnRadiusHandleCommitted.
            m_atts.Radius = m_inflate_gizmo.Distance;
            OnCreateSurface();

            m_doc.Views.Redraw();
        }
        private void OnRadiusHandleCommitted(object sender, EventArgs e)
        {
            m_atts.Radius = m_inflate_gizmo.Distance;
            // Writes the dragged radius into the spinner under the guard, widening its range if
            // the drag went past it; OnRadiusChanged therefore does not run a second time.
            this.UpdateControlSettings();
            OnCreateSurface();

            m_doc.Views.Redraw();
        }

        #endregion // gui events

        /// <summary>
        /// end the sphere operation
        /// </summary>
        /// <param name="bSuccess"></param>
        public override void ClearParentControls(bool bSuccess)
        {
			if( bSuccess )
			{
				// The surface addition is bracketed by one undo record, so a single undo reverts
				// it.
				uint record_index = m_doc.BeginUndoRecord( UiStrings.Editing_surface );

                UpdateSphere(); // update the result object with live mesh

				m_doc.EndUndoRecord( record_index );
			}

        	// Stop gumball if any
            EnableGumball(false);
            // Unhooks the static display events; until this runs, the pipeline keeps drawing this
            // panel's preview mesh.
            EnableGizmo(false);

			// Get rid of control panel
            if (this.Parent != null)
                this.Parent.Controls.Clear();
        }

        #region Utilities

        /// <summary>
        /// Pushes m_atts into the three spinners with the guard set, so their ValueChanged handlers
        /// return early.
        /// </summary>
        private void UpdateControlSettings()
        {
            m_updatingControls = true;;
            // NumericUpDown.Value throws when set outside its range, and the radius handle can drag
            // the radius past it, so the range is widened to the radius first.
            if (m_uisphere_radius.Maximum <= (decimal)m_atts.Radius)
                m_uisphere_radius.Maximum = (decimal)m_atts.Radius;
            // Same widening for the lower bound. Example: with a Maximum of 100 and a radius
            // dragged to 150, Maximum becomes 150 before Value is set to 150.
            if (m_uisphere_radius.Minimum > (decimal)m_atts.Radius)
                m_uisphere_radius.Minimum = (decimal)m_atts.Radius;
            m_uisphere_radius.Value = Convert.ToDecimal(m_atts.Radius);
            m_div_x.Value = Convert.ToDecimal(m_atts.DivX);
            m_div_y.Value = Convert.ToDecimal(m_atts.DivY);
            m_updatingControls = false;
        }

        /// <summary>
        /// Copy settings from controls into the sphere attributes
        /// </summary>
        private void MemorizeOptions()
        {
            m_atts.DivX = Convert.ToInt32(m_div_x.Value);
            m_atts.DivY = Convert.ToInt32(m_div_y.Value);
            m_atts.Radius = Convert.ToDouble(m_uisphere_radius.Value);
        }

        /// <summary>
        /// update the sphere
        /// </summary>
        private void OnCreateSurface()
        {
            // A new builder and surface are made on every call; nothing from the previous build is
            // reused.
            m_sphere_surf = new SphereMeshBuilder(m_construction_plane,m_atts).GetSurface();
            
            if (m_smooth)
            {
                // Catmull-Clark subdivision at level 2 gives both the preview mesh and the crease
                // lines.
                m_sphere_mesh = CatmullClark.SubdivideToMesh(m_sphere_surf, 2, out m_crease_lines);
            }
            else
            {
                // If the builder returns null, the mesh and crease lines from the previous build
                // stay and are still drawn.
                if (m_sphere_surf != null)
                    m_sphere_surf.CreateMesh(out m_sphere_mesh,true);

                if (m_sphere_surf != null)
                    m_sphere_surf.TryGetPolylines(out m_crease_lines);
            }
            m_doc.Views.Redraw();
        }

        /// <summary>
        /// update the result surface with a mesh when dialog is exited
        /// </summary>
        private void UpdateSphere()
        {
            // With smoothing on, the sphere is rebuilt once without smoothing and the flag is
            // restored, so the surface handed on comes from an unsmoothed build.
            if (m_smooth)
            {
                m_smooth = false;
                OnCreateSurface();
                m_smooth = true;
            }

            if (m_sphere_mesh != null)
            {
                if (m_smooth)
                    MainPlugIn.Core.ActiveSettings.AddSurface(m_sphere_surf, 2);
                else
                    MainPlugIn.Core.ActiveSettings.AddSurface(m_sphere_surf, 2);

                // After the surface is added, these two active-settings flags are set before the
                // final redraw.
                MainPlugIn.Core.ActiveSettings.SelectionMode2 = SelectionMode2.Light;
                MainPlugIn.Core.ActiveSettings.ModifyGeometry = true;
                m_doc.Views.Redraw();
            }
        }

        /// <summary>
        /// create or destroy gumball
        /// </summary>
        /// <param name="create"></param>
        private void EnableGumball(bool create)
        {
            if (create)
            {
                // RhinoCommon's Plane(origin, normal) constructor makes this a plane through the
                // construction origin whose normal is the construction X axis; the radius handle
                // measures from it.
                Plane p = new Plane(m_construction_plane.Origin,m_construction_plane.XAxis);

                m_gumball = new PlaneGizmo(m_construction_plane);
                m_gumball.ValueChanged += new EventHandler(OnGumballChanged);
                m_gumball.IsActive = true;

                // The handle starts at the current radius; dragging it raises
                // OnRadiusHandleChanged and, on release, OnRadiusHandleCommitted.
                m_inflate_gizmo = new PlaneDistanceCallback(p, PlaneDistanceCallback.MeasureMode.Radius)
                {
                    Distance = m_atts.Radius // radius
                };
                m_inflate_gizmo.ValueChanged += new EventHandler(OnRadiusHandleChanged);
                m_inflate_gizmo.ValueCommitted += new EventHandler(OnRadiusHandleCommitted);
                m_inflate_gizmo.IsActive = true;
            }
            else
            {
                // Only deactivates the gizmos; their event handlers stay attached and the objects
                // stay referenced.
                m_gumball.IsActive = false;
                m_inflate_gizmo.IsActive = false;
            }
        }

        private void UpdateGizmoRadius()
        {
            // Null until EnableGumball(true) has run on load.
            if (m_inflate_gizmo != null)
                m_inflate_gizmo.Distance = m_atts.Radius;
        }

        private void EnableGizmo(bool b)
        {
            if (b)
            {   
                // Adding the preview mesh to both bounding boxes makes the viewport's clipping
                // range and zoom extents cover it.
                DisplayPipeline.CalculateBoundingBox += new EventHandler<CalculateBoundingBoxEventArgs>(OnCalculateBoundingBox);
                DisplayPipeline.PostDrawObjects += new EventHandler<DrawEventArgs>(OnDrawSphere);
                DisplayPipeline.CalculateBoundingBoxZoomExtents += new EventHandler<CalculateBoundingBoxEventArgs>(OnCalculateBoundingBoxZoomExtents);
            }
            else
            {
                // Removing a new delegate for the same method and target detaches the one added
                // earlier, because delegate equality compares target and method.
                DisplayPipeline.CalculateBoundingBox -= new EventHandler<CalculateBoundingBoxEventArgs>(OnCalculateBoundingBox);
                DisplayPipeline.PostDrawObjects -= new EventHandler<DrawEventArgs>(OnDrawSphere);
                DisplayPipeline.CalculateBoundingBoxZoomExtents -= new EventHandler<CalculateBoundingBoxEventArgs>(OnCalculateBoundingBoxZoomExtents);
           }
            m_doc.Views.Redraw();
        }


        private void OnDrawSphere(object sender, DrawEventArgs e)
        {
            System.Drawing.Color color = m_doc.Layers.CurrentLayer.Color;
            DisplayMaterial dm = new DisplayMaterial(
                m_doc.Materials[m_doc.Materials.CurrentMaterialIndex]
            );

            // Display modes are matched by English name. Wireframe shows only the crease lines,
            // Shaded uses the layer material captured on load, and any other mode uses the
            // document's current material.
            if (e.Viewport.DisplayMode.EnglishName == Alsatia.Kernel.Constantes.wire_frame)
            {
                if (m_crease_lines != null)
                    foreach (Polyline crease in m_crease_lines)
                    {
                        e.Display.DrawPolyline(crease, color, 1);
                    }
            }
            else if (e.Viewport.DisplayMode.EnglishName == "Shaded")
            {
                if (m_sphere_mesh != null)
                {   
                    e.Display.DrawMeshShaded(m_sphere_mesh, m_drawmat);
                }

                if (m_crease_lines != null)
                    foreach (Polyline crease in m_crease_lines)
                    {
                        e.Display.DrawPolyline(crease, color, 1);
                    }
            }
            else
            {
                 if (m_sphere_mesh != null)
                 {   
                     e.Display.DrawMeshShaded(m_sphere_mesh, dm);
                 }

                 if (m_crease_lines != null)
                     foreach (Polyline crease in m_crease_lines)
                     {
                         e.Display.DrawPolyline(crease, color, 1);
                     }
            }
        }
        private void OnCalculateBoundingBoxZoomExtents(object sender, CalculateBoundingBoxEventArgs e)
        {
            
            if (m_sphere_mesh != null)
            {
                // GetBoundingBox(true) asks for an accurate box rather than an estimate.
                e.IncludeBoundingBox(m_sphere_mesh.GetBoundingBox(true));
            }
        }

        private void OnCalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
        {
            
 			if (m_sphere_mesh != null)
			{
				e.IncludeBoundingBox(m_sphere_mesh.GetBoundingBox(true));
			}
        }

		/// <summary>
		/// Has no m_updatingControls check, so setting Checked from code also rebuilds. While quad
		/// mode is on, only the Y division spinner stays editable.
		/// </summary>
		private void OnQuadSphereCheckedChanged(Object sender, EventArgs e)
		{
			// This handler belongs to the quad check box; the smooth check box goes to
			// OnSmoothCheckedChanged.
			m_atts.IsQuadSphere = m_quad_sphere.Checked;

            // Disable radius control
            m_div_x.Enabled =!m_atts.IsQuadSphere;
            OnCreateSurface();
		}

		private void OnSmoothCheckedChanged(object sender, EventArgs e)
        {
            // The flag only changes how OnCreateSurface meshes the sphere; m_atts is not touched.
            m_smooth = m_check_smooth.Checked;
            OnCreateSurface();
        }

        private void OnTextAlign(object sender, EventArgs e)
        {
            // On focus, selecting all the text lets typing replace the whole value.
            m_uisphere_radius.Select(0, this.m_uisphere_radius.Text.Length);
        }

        private void OnTextDivRadiusAlign(object sender, EventArgs e)
        {
            m_div_x.Select(0, this.m_div_x.Text.Length);
        }

        private void OnTextDivHandleAlign(object sender, EventArgs e)
        {
            m_div_y.Select(0, this.m_div_y.Text.Length);
        }
        #endregion // utilities

        /// <summary>
        /// Releases the designer's components container; the gizmos and display events are released
        /// in ClearParentControls, not here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Each control's Value is set before its ValueChanged handler is attached, so the designer
        /// defaults do not run the handlers. The division spinners have a minimum of 3 and no
        /// Maximum set, so the NumericUpDown default of 100 applies. The radius DecimalPlaces of 2
        /// is replaced in the constructor by the document's display precision.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_style_manager = new DevComponents.DotNetBar.StyleManager(this.components);
            this.m_check_smooth = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_quad_sphere = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_help_btn = new DevComponents.DotNetBar.ButtonX();
            this.m_uisphere_radius_btn_cancel = new DevComponents.DotNetBar.ButtonX();
            this.m_uisphere_radius_btn_ok = new DevComponents.DotNetBar.ButtonX();
            this.m_lbl_div = new DevComponents.DotNetBar.LabelX();
            this.m_lbl_div_x = new DevComponents.DotNetBar.LabelX();
            this.m_lbl_sphere_radius = new DevComponents.DotNetBar.LabelX();
            this.m_uisphere_radius = new System.Windows.Forms.NumericUpDown();
            this.m_div_x = new System.Windows.Forms.NumericUpDown();
            this.m_div_y = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.m_uisphere_radius)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_div_x)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_div_y)).BeginInit();
            this.SuspendLayout();
            // 
            // m_style_manager
            // 
            this.m_style_manager.ManagerStyle = DevComponents.DotNetBar.eStyle.Office2010Silver;
            this.m_style_manager.MetroColorParameters = new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(System.Drawing.Color.White, System.Drawing.Color.FromArgb(237, 142, 0));
            // 
            // m_check_smooth
            // 
            this.m_check_smooth.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_check_smooth.Location = new System.Drawing.Point(3, 74);
            this.m_check_smooth.Name = StringResources.GetString(27536);
            this.m_check_smooth.Size = new System.Drawing.Size(100, 23);
            this.m_check_smooth.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_check_smooth.TabIndex = 50;
            this.m_check_smooth.TabStop = false;
            this.m_check_smooth.Text = StringResources.GetString(27565);
            this.m_check_smooth.CheckedChanged += new System.EventHandler(this.OnSmoothCheckedChanged);
            // 
            // m_quad_sphere
            // 
            this.m_quad_sphere.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_quad_sphere.FocusCuesEnabled = false;
            this.m_quad_sphere.Location = new System.Drawing.Point(3, 51);
            this.m_quad_sphere.Name = StringResources.GetString(33968);
            this.m_quad_sphere.Size = new System.Drawing.Size(100, 23);
            this.m_quad_sphere.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_quad_sphere.TabIndex = 4;
            this.m_quad_sphere.TabStop = false;
            this.m_quad_sphere.Text = StringResources.GetString(34005);
            this.m_quad_sphere.CheckedChanged += new System.EventHandler(this.OnQuadSphereCheckedChanged);
            // 
            // m_help_btn
            // 
            this.m_help_btn.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_help_btn.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.m_help_btn.FocusCuesEnabled = false;
            this.m_help_btn.Image = IconResources.ICO_BUTTON_HELP;
            this.m_help_btn.Location = new System.Drawing.Point(71, 100);
            this.m_help_btn.Name = StringResources.GetString(26283);
            this.m_help_btn.Size = new System.Drawing.Size(26, 29);
            this.m_help_btn.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_help_btn.TabIndex = 7;
            this.m_help_btn.Click += new System.EventHandler(this.OnHelpClick);
            this.m_help_btn.Enter += new System.EventHandler(this.OnHelpEntered);
            this.m_help_btn.Leave += new System.EventHandler(this.OnHelpLeave);
            // 
            // m_uisphere_radius_btn_cancel
            // 
            this.m_uisphere_radius_btn_cancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_uisphere_radius_btn_cancel.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.m_uisphere_radius_btn_cancel.FocusCuesEnabled = false;
            this.m_uisphere_radius_btn_cancel.Image = IconResources.ICO_BUTTON_CANCEL;
            this.m_uisphere_radius_btn_cancel.Location = new System.Drawing.Point(37, 100);
            this.m_uisphere_radius_btn_cancel.Name = StringResources.GetString(26306);
            this.m_uisphere_radius_btn_cancel.Size = new System.Drawing.Size(26, 29);
            this.m_uisphere_radius_btn_cancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_uisphere_radius_btn_cancel.TabIndex = 6;
            this.m_uisphere_radius_btn_cancel.Click += new System.EventHandler(this.OnCancelClick);
            this.m_uisphere_radius_btn_cancel.Enter += new System.EventHandler(this.OnCancelEntered);
            this.m_uisphere_radius_btn_cancel.Leave += new System.EventHandler(this.OnCancelLeave);
            this.m_uisphere_radius_btn_cancel.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.OnCancelEnter);
            // 
            // m_uisphere_radius_btn_ok
            // 
            this.m_uisphere_radius_btn_ok.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_uisphere_radius_btn_ok.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.m_uisphere_radius_btn_ok.Image = IconResources.ICO_BUTTON_OK;
            this.m_uisphere_radius_btn_ok.Location = new System.Drawing.Point(3, 100);
            this.m_uisphere_radius_btn_ok.Name = StringResources.GetString(26333);
            this.m_uisphere_radius_btn_ok.Size = new System.Drawing.Size(26, 29);
            this.m_uisphere_radius_btn_ok.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_uisphere_radius_btn_ok.TabIndex = 5;
            this.m_uisphere_radius_btn_ok.Click += new System.EventHandler(this.OnOKButtonClick);
            this.m_uisphere_radius_btn_ok.Enter += new System.EventHandler(this.OnOKEntered);
            this.m_uisphere_radius_btn_ok.Leave += new System.EventHandler(this.OnOKLeave);
            this.m_uisphere_radius_btn_ok.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.OnOKEnter);
            // 
            // m_lbl_div
            // 
            this.m_lbl_div.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_lbl_div.Location = new System.Drawing.Point(120, 32);
            this.m_lbl_div.Name = StringResources.GetString(30616);
            this.m_lbl_div.Size = new System.Drawing.Size(22, 20);
            this.m_lbl_div.TabIndex = 47;
            this.m_lbl_div.Text = StringResources.GetString(32737);
            // 
            // m_lbl_div_x
            // 
            this.m_lbl_div_x.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_lbl_div_x.Location = new System.Drawing.Point(119, 9);
            this.m_lbl_div_x.Name = StringResources.GetString(30654);
            this.m_lbl_div_x.Size = new System.Drawing.Size(24, 20);
            this.m_lbl_div_x.TabIndex = 46;
            this.m_lbl_div_x.Text = StringResources.GetString(32737);
            // 
            // m_lbl_sphere_radius
            // 
            this.m_lbl_sphere_radius.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_lbl_sphere_radius.Location = new System.Drawing.Point(3, 9);
            this.m_lbl_sphere_radius.Name = StringResources.GetString(32946);
            this.m_lbl_sphere_radius.Size = new System.Drawing.Size(48, 20);
            this.m_lbl_sphere_radius.TabIndex = 45;
            this.m_lbl_sphere_radius.Text = StringResources.GetString(33146);
            // 
            // m_uisphere_radius
            // 
            this.m_uisphere_radius.DecimalPlaces = 2;
            this.m_uisphere_radius.Location = new System.Drawing.Point(52, 9);
            this.m_uisphere_radius.Maximum = new decimal(new int[] {
            -1304428545,
            434162106,
            542,
            0});
            this.m_uisphere_radius.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.m_uisphere_radius.Name = StringResources.GetString(34028);
            this.m_uisphere_radius.Size = new System.Drawing.Size(60, 20);
            this.m_uisphere_radius.TabIndex = 1;
            this.m_uisphere_radius.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_uisphere_radius.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.m_uisphere_radius.ValueChanged += new System.EventHandler(this.OnRadiusChanged);
            this.m_uisphere_radius.Enter += new System.EventHandler(this.OnTextAlign);
            // 
            // m_div_x
            // 
            this.m_div_x.Location = new System.Drawing.Point(144, 9);
            this.m_div_x.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.m_div_x.Name = StringResources.GetString(26872);
            this.m_div_x.Size = new System.Drawing.Size(45, 20);
            this.m_div_x.TabIndex = 2;
            this.m_div_x.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_div_x.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.m_div_x.ValueChanged += new System.EventHandler(this.OnDivXChanged);
            this.m_div_x.Enter += new System.EventHandler(this.OnTextDivRadiusAlign);
            // 
            // m_div_y
            // 
            this.m_div_y.Location = new System.Drawing.Point(144, 33);
            this.m_div_y.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.m_div_y.Name = StringResources.GetString(26895);
            this.m_div_y.Size = new System.Drawing.Size(45, 20);
            this.m_div_y.TabIndex = 3;
            this.m_div_y.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_div_y.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.m_div_y.ValueChanged += new System.EventHandler(this.OnDivYChanged);
            this.m_div_y.Enter += new System.EventHandler(this.OnTextDivHandleAlign);
            // 
            // SphereEditorPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_check_smooth);
            this.Controls.Add(this.m_quad_sphere);
            this.Controls.Add(this.m_help_btn);
            this.Controls.Add(this.m_uisphere_radius_btn_cancel);
            this.Controls.Add(this.m_uisphere_radius_btn_ok);
            this.Controls.Add(this.m_lbl_div);
            this.Controls.Add(this.m_lbl_div_x);
            this.Controls.Add(this.m_lbl_sphere_radius);
            this.Controls.Add(this.m_uisphere_radius);
            this.Controls.Add(this.m_div_x);
            this.Controls.Add(this.m_div_y);
            this.Name = StringResources.GetString(34055);
            this.Size = new System.Drawing.Size(199, 132);
            this.Load += new System.EventHandler(this.OnControlLoad);
            ((System.ComponentModel.ISupportInitialize)(this.m_uisphere_radius)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_div_x)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_div_y)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
