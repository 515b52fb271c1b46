/*
 * A Windows Forms panel hosted in Rhino that edits the parameters of a surface, previews the
 * result in the viewports, and commits it on OK. Each numeric control is copied into a shared
 * ModelingParameters object, which AlsatiaSurface.CreateContainer turns into a surface plus three
 * curve/plane pairs. Those pairs drive three CurveAlignTool handles; when a drag on a handle ends,
 * its lengths are clamped into the matching controls and the preview is rebuilt. A display conduit
 * hooked on Load draws the preview mesh or polylines, and it is unhooked in ClearParentControls,
 * which also adds the surface to the active settings when the panel is closed with OK. The
 * m_is_load flag keeps programmatic control updates from re-entering the rebuild path.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.DocObjects;
using Alsatia.Kernel.Geometry;
using Alsatia.Kernel.Geometry.BaseGeometry;
using DevComponents.DotNetBar.Controls;

namespace SurfaceTools
{
    /// <summary>
    /// SurfaceSettingsPanel lets the user edit the dimensions and divisions
    /// of a surface and preview it before adding it to the document.
    /// </summary>
    public class SurfaceSettingsPanel : HostPanel
    {
        // This is the doc that makes sense to use as the "active" doc
        private readonly RhinoDoc m_doc;

        // commonly used RhinoCommon types
        private AlsatiaSurface m_base_geometry;
        /// <summary>
        /// Preview mesh drawn by the conduit and used for its bounding boxes; null until the first
        /// successful rebuild, so every draw and bounds handler checks it first.
        /// </summary>
        private Mesh m_renderMesh;
        /// <summary>
        /// Gate for the change handlers: while false, value and selection changes made by code are
        /// ignored. UpdateControlsFromConfig clears it and sets it again around its writes.
        /// </summary>
        private bool m_is_load;

        /// <summary>
        /// Three interactive handles built from the curves and planes returned by CreateContainer.
        /// They are created on the first rebuild and updated in place afterwards, so their
        /// DragCompleted handlers are attached only once.
        /// </summary>
        private CurveAlignTool m_surfaceCtrlPts1;
        private CurveAlignTool m_surfaceCtrlPts2;
        private CurveAlignTool m_surfaceCtrlPts3;

        #region Local variables that will be usef by the currently selected command
        /// <summary>
        /// Shared parameter set: the numeric controls write into it, the drag handlers and the
        /// preset lookup write into it, and CreateContainer reads it.
        /// </summary>
        private readonly ModelingParameters m_config;

        #endregion

        #region Form/Command setup

        /// <remarks>
        /// Public constructor
        /// </remarks>
        /// 
        public SurfaceSettingsPanel(RhinoDoc doc)
        {
            // The preview mesh starts empty; the conduit is not hooked until Load, and it draws
            // nothing until the first rebuild succeeds.
            m_renderMesh = null;
            // The controls must exist before UpdateControlTabs and the DecimalPlaces lines below
            // can touch them.
            InitializeComponent();
            UpdateControlTabs();

            m_doc = doc;
            m_config = new ModelingParameters();
            // Presets are filled here because the Load handler reads them to populate the diameter
            // list.
            InitPresets();

            // This overrides the two decimal places set in InitializeComponent with the document's
            // display precision. It needs m_doc, so it must come after the assignment above.
            scaleFactorNumeric.DecimalPlaces = m_doc.ModelDistanceDisplayPrecision;
            wallThicknessNumeric.DecimalPlaces = m_doc.ModelDistanceDisplayPrecision;
            bottomOffsetNumeric.DecimalPlaces = m_doc.ModelDistanceDisplayPrecision;
            topOffsetNumeric.DecimalPlaces = m_doc.ModelDistanceDisplayPrecision;
            sideOffsetNumeric.DecimalPlaces = m_doc.ModelDistanceDisplayPrecision;
            nud_slope_U0.DecimalPlaces = m_doc.ModelDistanceDisplayPrecision;
            footWidthNumeric.DecimalPlaces = m_doc.ModelDistanceDisplayPrecision;
        }

        /// <summary>
        /// Replaces the designer texts of the preview box, diameter label, tabs and divisions label
        /// with UiStrings values.
        /// </summary>
        private void UpdateControlTabs()
        {
            this.checkBox1.Text = UiStrings.Preview;
            this.lb_pipe_diameter.Text = UiStrings.Diameter;
            this.superTabItem1.Text = UiStrings.Size;
            this.superTabItem2.Text = UiStrings.Divisions;
            this.label5.Text = UiStrings.Divisions;
        }


        /// <summary>
        /// Method called when the panel is closed.
        /// </summary>
        /// 
        public override void ClearParentControls(bool pbReallyClose)
        {
            // OK passes true and Cancel passes false. Only OK hands the current surface to the
            // active settings, wrapped in a single undo record so that one undo reverts it.
            if (pbReallyClose)
            {
                uint id = m_doc.BeginUndoRecord(UiStrings.Editing_surface);
                MainPlugIn.Core.ActiveSettings.AddSurface(m_base_geometry, 2);
                m_doc.EndUndoRecord(id);
            }

            // Unhooks the conduit before the handles are deactivated and the controls are cleared,
            // so the preview stops drawing once the panel closes.
            UpdateDisplayPipeline(false);

            m_surfaceCtrlPts3.IsActive = false;
            m_surfaceCtrlPts2.IsActive = false;
            m_surfaceCtrlPts1.IsActive = false;

            if (this.Parent != null) //to make sure the parent handle has been created
                this.Parent.Controls.Clear(); //it is always good to make sure you are clearing parent control when the user 
            //select different control. in that way this plugin will have better performance
            m_doc.Views.Redraw();
        }

        /// <summary>
        /// Runs after the constructor, so presets is already filled.
        /// </summary>
        void SurfaceSettingsPanel_Load(object sender, EventArgs e)
        {
            // The flag is set before the combo is filled, so the diameter handler is allowed to
            // run for selection changes made while the list loads.
            m_is_load = true;
            this.cb_diameter.Items.Clear();
            string[] diameters = getPipeDiameters();
            this.cb_diameter.Items.AddRange(diameters);
            // The shaded preview in the second display-mode branch uses the current layer's render
            // material, captured once here. The other branch reads the document's current material
            // on every frame instead.
            var matIndex = m_doc.Layers.CurrentLayer.RenderMaterialIndex;
            var mat = m_doc.Materials[matIndex];
            m_dispMat = new DisplayMaterial(mat);

            // Pushes the default parameters into the controls with recalculation suppressed, then
            // hooks the conduit, then builds the first preview.
            UpdateControlsFromConfig();
            UpdateDisplayPipeline(true);
            CalculateRenderMeshAndPolylines();
        }

        /// <summary>
        /// Rebuilds everything from the controls: it copies the numeric values into m_config,
        /// regenerates the surface and the three curve/plane pairs, syncs the handles, rebuilds the
        /// preview mesh, and redraws.
        /// </summary>
        private void CalculateRenderMeshAndPolylines()
        {
            UpdateBaseGeometryFromCtrlPoints();
            Plane[] basePlanes;
            Curve[] baseCurves;
            try
            {
                // If generation throws, the method returns early. The previous mesh and handles
                // stay as they were, so the preview shows the last valid shape.
                AlsatiaSurface.CreateContainer(m_config, out m_base_geometry, out basePlanes, out baseCurves);
            }
            catch (Exception)
            {

                return;
            }

            // Index 0 of each array feeds the first handle, index 1 the second and index 2 the
            // third. Each handler below maps its handle's X and Y lengths to two specific
            // parameters, so this index order has to match those handlers.
            if (m_surfaceCtrlPts1 == null)
            {
                m_surfaceCtrlPts1 = new CurveAlignTool(baseCurves[0], basePlanes[0]);
                m_surfaceCtrlPts1.IsActive = true;
                m_surfaceCtrlPts1.DragCompleted += m_surfaceCtrlPts1_ValuesChanged;
            }
            else
            {
                m_surfaceCtrlPts1.SetCurveAndPlane(baseCurves[0], basePlanes[0]);
            }
            if (m_surfaceCtrlPts2 == null)
            {
                m_surfaceCtrlPts2 = new CurveAlignTool(baseCurves[1], basePlanes[1]);
                m_surfaceCtrlPts2.IsActive = true;
                m_surfaceCtrlPts2.DragCompleted += m_surfaceCtrlPts2_ValuesChanged;
            }
            else
            {
                m_surfaceCtrlPts2.SetCurveAndPlane(baseCurves[1], basePlanes[1]);
            }
            if (m_surfaceCtrlPts3 == null)
            {
                m_surfaceCtrlPts3 = new CurveAlignTool(baseCurves[2], basePlanes[2]);
                m_surfaceCtrlPts3.IsActive = true;
                m_surfaceCtrlPts3.DragCompleted += m_surfaceCtrlPts3_ValuesChanged;
            }
            else
            {
                m_surfaceCtrlPts3.SetCurveAndPlane(baseCurves[2], basePlanes[2]);
            }

            // In smooth mode, two rounds of Catmull-Clark subdivision produce both the shaded mesh
            // and the polylines. In the other mode, the surface's own mesh is used, and its face
            // normals are computed for shading. m_polylines keeps its old value in that mode, but
            // the conduit ignores it there.
            if (m_smoothPreview)
                m_renderMesh = CatmullClark.SubdivideToMesh(m_base_geometry, 2, out m_polylines);
            else
            {
                if (m_base_geometry != null)
                    m_base_geometry.CreateMesh(out m_renderMesh, false);
                if (m_renderMesh != null)
                    m_renderMesh.FaceNormals.ComputeFaceNormals();
            }
            m_doc.Views.Redraw();
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // The flag is toggled instead of read from Checked. It starts false and flips on every
            // change, so it tracks the box only while both begin unchecked.
            m_smoothPreview = !m_smoothPreview;
            CalculateRenderMeshAndPolylines();
        }

        /// <summary>
        /// The OK button commits the surface and closes.
        /// </summary>
        private void btn_repair_Click(object sender, EventArgs e)
        {
            ClearParentControls(true);
        }

        /// <summary>
        /// The cancel button closes without adding anything.
        /// </summary>
        private void pb_cancel_Click(object sender, EventArgs e)
        {
            ClearParentControls(false);
        }

        /// <summary>
        /// Copies all twelve numeric controls into m_config. nud_slope_U0 feeds RimWidth. Decimal
        /// values are narrowed to double or int.
        /// </summary>
        private void UpdateBaseGeometryFromCtrlPoints()
        {
            m_config.ScaleFactor = (double)scaleFactorNumeric.Value;
            m_config.SegmentCount = (int)segmentCountNumeric.Value;
            m_config.WallThickness = (double)wallThicknessNumeric.Value;
            m_config.BottomOffset = (double)bottomOffsetNumeric.Value;
            m_config.TopOffset = (double)topOffsetNumeric.Value;
            m_config.SideOffset = (double)sideOffsetNumeric.Value;
            m_config.RimWidth = (double)nud_slope_U0.Value;
            m_config.FootWidth = (double)footWidthNumeric.Value;
            m_config.ProfileDivisions = (int)profileDivisionsNumeric.Value;
            m_config.CapDivisions = (int)capDivisionsNumeric.Value;
            m_config.PathDivisions = (int)pathDivisionsNumeric.Value;
            m_config.WallDivisions = (int)wallDivisionsNumeric.Value;
        }

        /// <summary>
        /// Writes m_config back into the controls. Setting Value raises ValueChanged, so the flag
        /// is cleared to stop nud_ValueChanged from rebuilding once per control. It is set to true
        /// at the end even if it was false on entry. Assigning a Value outside a control's
        /// Minimum..Maximum throws.
        /// </summary>
        private void UpdateControlsFromConfig()
        {
            m_is_load = false;
            scaleFactorNumeric.Value = (decimal)m_config.ScaleFactor;
            this.segmentCountNumeric.Value = m_config.SegmentCount;
            this.wallThicknessNumeric.Value = (decimal)m_config.WallThickness;
            this.bottomOffsetNumeric.Value = (decimal)m_config.BottomOffset;
            this.topOffsetNumeric.Value = (decimal)m_config.TopOffset;
            this.sideOffsetNumeric.Value = (decimal)m_config.SideOffset;
            this.nud_slope_U0.Value = (decimal)m_config.RimWidth;
            this.footWidthNumeric.Value = (decimal)m_config.FootWidth;
            this.profileDivisionsNumeric.Value = m_config.ProfileDivisions;
            this.capDivisionsNumeric.Value = m_config.CapDivisions;
            this.pathDivisionsNumeric.Value = m_config.PathDivisions;
            this.wallDivisionsNumeric.Value = m_config.WallDivisions;
            m_is_load = true;
        }

        /// <summary>
        /// Shared ValueChanged handler for every numeric control. Each user edit triggers one full
        /// rebuild.
        /// </summary>
        private void nud_ValueChanged(object sender, EventArgs e)
        {
            if (m_is_load)
                CalculateRenderMeshAndPolylines();
        }

        private void cb_diameter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores selection changes made by code. The flag is cleared while cb_size is
            // refilled so that a selection change raised by clearing its items does not look up a
            // preset.
            if (!m_is_load)
                return;
            m_is_load = false;
            cb_size.Items.Clear();
            // Lists the sizes stored for the chosen diameter, in table order. An unknown diameter
            // gives an empty list.
            string[] sizes = getPipeSizes(cb_diameter.Text);
            cb_size.Items.AddRange(sizes);
            m_is_load = true;
        }

        private void cb_size_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_is_load)
                return;
            m_is_load = false;
            // A lookup that finds nothing returns -1, so the current scale factor is kept. The
            // controls are still rewritten from the config and the preview is rebuilt.
            double diameter = GetPresetScaleFactor(cb_diameter.Text, cb_size.Text);
            if (diameter > 0)
            {
                m_config.ScaleFactor = diameter;
            }
            // This sets the flag back to true itself; the assignment after it only restates that.
            UpdateControlsFromConfig();
            m_is_load = true;
            CalculateRenderMeshAndPolylines();
        }

        /// <summary>
        /// Runs when a drag on the third handle ends. Its X length becomes RimWidth and its Y
        /// length becomes FootWidth, each clamped to its control's range. Without the clamp, the
        /// write-back in UpdateControlsFromConfig would throw.
        /// </summary>
        void m_surfaceCtrlPts3_ValuesChanged(object sender, EventArgs e)
        {
            m_config.RimWidth = ClampToControl(nud_slope_U0, m_surfaceCtrlPts3.XLength);
            m_config.FootWidth = ClampToControl(footWidthNumeric, m_surfaceCtrlPts3.YLength);
            UpdateControlsFromConfig();
            CalculateRenderMeshAndPolylines();
        }

        /// <summary>
        /// The second handle's X and Y lengths drive TopOffset and SideOffset.
        /// </summary>
        void m_surfaceCtrlPts2_ValuesChanged(object sender, EventArgs e)
        {
            m_config.TopOffset = ClampToControl(topOffsetNumeric, m_surfaceCtrlPts2.XLength);
            m_config.SideOffset = ClampToControl(sideOffsetNumeric, m_surfaceCtrlPts2.YLength);
            UpdateControlsFromConfig();
            CalculateRenderMeshAndPolylines();
        }

        /// <summary>
        /// The first handle's X and Y lengths drive WallThickness and BottomOffset.
        /// </summary>
        void m_surfaceCtrlPts1_ValuesChanged(object sender, EventArgs e)
        {
            m_config.WallThickness = ClampToControl(wallThicknessNumeric, m_surfaceCtrlPts1.XLength);
            m_config.BottomOffset = ClampToControl(bottomOffsetNumeric, m_surfaceCtrlPts1.YLength);
            UpdateControlsFromConfig();
            CalculateRenderMeshAndPolylines();
        }

        /// <summary>
        /// Limits a value to the control's Minimum..Maximum range. With Minimum 0 and Maximum 100,
        /// 120 gives 100, -5 gives 0, and 42.5 stays 42.5.
        /// </summary>
        private static double ClampToControl(NumericUpDown nud, double value)
        {
            return Math.Min(Math.Max(value, (double)nud.Minimum), (double)nud.Maximum);
        }

        /// <summary>
        /// Hooks the three preview handlers onto the static DisplayPipeline events when true, and
        /// unhooks them when false. Removal works with fresh delegate instances because delegates
        /// compare equal by target and method. Calling with true twice would attach the handlers
        /// twice and draw the preview twice.
        /// </summary>
        private void UpdateDisplayPipeline(bool isConduit)
        {
            if (isConduit)
            {
                DisplayPipeline.CalculateBoundingBox += new EventHandler<CalculateBoundingBoxEventArgs>(DisplayPipeline_CalculateBoundingBox_SetBB);
                DisplayPipeline.PreDrawObjects += new EventHandler<DrawEventArgs>(DisplayPipeline_PreDrawObjects);
                DisplayPipeline.CalculateBoundingBoxZoomExtents += new EventHandler<CalculateBoundingBoxEventArgs>(DisplayPipeline_CalculateBoundingBoxZoomExtents_SetBB);
            }
            else
            {
                DisplayPipeline.CalculateBoundingBox -= new EventHandler<CalculateBoundingBoxEventArgs>(DisplayPipeline_CalculateBoundingBox_SetBB);
                DisplayPipeline.PreDrawObjects -= new EventHandler<DrawEventArgs>(DisplayPipeline_PreDrawObjects);
                DisplayPipeline.CalculateBoundingBoxZoomExtents -= new EventHandler<CalculateBoundingBoxEventArgs>(DisplayPipeline_CalculateBoundingBoxZoomExtents_SetBB);
            }

            m_doc.Views.Redraw();
        }

        void DisplayPipeline_PreDrawObjects(object sender, DrawEventArgs e)
        {
            // The wire and polyline colour follows the current layer, and is read again on each
            // frame.
            Color color = m_doc.Layers.CurrentLayer.Color;
            var mat = new DisplayMaterial(m_doc.Materials[m_doc.Materials.CurrentMaterialIndex]);
            // The viewport's display mode name is compared against two resource strings. The first
            // mode gets lines only, the second gets a shaded mesh in the Load-time material plus
            // lines, and every other mode gets a shaded mesh in the current material plus lines.
            string mode = e.Viewport.DisplayMode.EnglishName;
            if (m_smoothPreview)
            {
                // Smooth preview: the lines are the subdivision polylines.
                if (mode == StringResources.GetString(22134))
                {
                    if (m_polylines != null)
                    {
                        foreach (Polyline pl in m_polylines)
                        {
                            e.Display.DrawPolyline(pl, color, 1);
                        }
                    }
                }
                else if (mode == StringResources.GetString(22117))
                {
                    if (m_renderMesh != null)
                    {
                        e.Display.DrawMeshShaded(m_renderMesh, m_dispMat);
                    }
                    if (m_polylines != null)
                    {
                        foreach (Polyline pl in m_polylines)
                        {
                            e.Display.DrawPolyline(pl, color, 1);
                        }
                    }
                }
                else
                {
                    if (m_renderMesh != null)
                    {
                        e.Display.DrawMeshShaded(m_renderMesh, mat);
                    }
                    if (m_polylines != null)
                    {
                        foreach (Polyline pl in m_polylines)
                        {
                            e.Display.DrawPolyline(pl, color, 1);
                        }
                    }
                }
            }
            else
            {
                // Standard preview: the lines are the mesh wires of the same mesh.
                if (mode == StringResources.GetString(22134))
                {
                    if (m_renderMesh != null)
                        e.Display.DrawMeshWires(m_renderMesh, color);
                }
                else if (mode == StringResources.GetString(22117))
                {
                    if (m_renderMesh != null)
                    {
                        e.Display.DrawMeshShaded(m_renderMesh, m_dispMat);
                    }
                    if (m_renderMesh != null)
                        e.Display.DrawMeshWires(m_renderMesh, color);
                }
                else
                {
                    if (m_renderMesh != null)
                    {
                        e.Display.DrawMeshShaded(m_renderMesh, mat);
                    }
                    if (m_renderMesh != null)
                        e.Display.DrawMeshWires(m_renderMesh, color);
                }
            }
        }

        /// <summary>
        /// Adds the preview mesh to the extents used by zoom-extents, so zooming frames the preview
        /// even though it is not a document object.
        /// </summary>
        void DisplayPipeline_CalculateBoundingBoxZoomExtents_SetBB(object sender, CalculateBoundingBoxEventArgs e)
        {
            if (m_renderMesh != null)
                e.IncludeBoundingBox(m_renderMesh.GetBoundingBox(true));
        }

        /// <summary>
        /// Adds the preview mesh to the scene bounds the viewport computes, so the preview lies
        /// inside the region the view uses for drawing.
        /// </summary>
        private void DisplayPipeline_CalculateBoundingBox_SetBB(object sender, CalculateBoundingBoxEventArgs e)
        {
            if (m_renderMesh != null)
                e.IncludeBoundingBox(m_renderMesh.GetBoundingBox(true));
        }
        /// <summary>
        /// Set only by the checkbox handler. It selects subdivision or plain meshing during
        /// rebuilds, and polylines or wires while drawing.
        /// </summary>
        bool m_smoothPreview;
        /// <summary>
        /// Preset table of diameter text, size text and scale factor, in insertion order, which is
        /// the order the combos show.
        /// </summary>
        List<PresetEntry> presets;
        /// <summary>
        /// Outlines produced by the subdivision; drawn only while the smooth preview is on.
        /// </summary>
        List<Polyline> m_polylines;
        /// <summary>
        /// Material captured in the Load handler from the current layer's render material.
        /// </summary>
        DisplayMaterial m_dispMat;

        /// <summary>
        /// Builds the preset table from resource keys. Entries are grouped by diameter key, and
        /// each group's scale factors rise along the list. Some size keys appear under more than
        /// one diameter.
        /// </summary>
        private void InitPresets()
        {
            presets = new List<PresetEntry>();

            AddPreset(28789, 28804, 11.9);
            AddPreset(28789, 28807, 12.3);
            AddPreset(28789, 28810, 12.5);
            AddPreset(28789, 28819, 12.7);
            AddPreset(28789, 28822, 12.9);
            AddPreset(28789, 28831, 13.1);
            AddPreset(28789, 28834, 13.3);
            AddPreset(28789, 28843, 13.5);
            AddPreset(28789, 28846, 13.69);
            AddPreset(28789, 28855, 13.9);
            AddPreset(28789, 28858, 14.1);
            AddPreset(28789, 28867, 14.3);
            AddPreset(28789, 28870, 14.5);
            AddPreset(28789, 28879, 14.7);
            AddPreset(28789, 28882, 14.9);
            AddPreset(28789, 28891, 15.1);
            AddPreset(28789, 28894, 15.3);
            AddPreset(28789, 28903, 15.5);
            AddPreset(28789, 28906, 15.7);
            AddPreset(28789, 28915, 15.9);
            AddPreset(28789, 28918, 16.1);
            AddPreset(28789, 28927, 16.31);
            AddPreset(28789, 28930, 16.51);
            AddPreset(28789, 28939, 16.7);
            AddPreset(28789, 28942, 16.9);
            AddPreset(28789, 28951, 17.1);
            AddPreset(28789, 28954, 17.3);
            AddPreset(28789, 11982, 17.5);
            AddPreset(28789, 28963, 17.7);
            AddPreset(28789, 28972, 17.9);
            AddPreset(28789, 28975, 18.1);
            AddPreset(28789, 28984, 18.3);
            AddPreset(28789, 28987, 18.5);
            AddPreset(28789, 28996, 18.7);
            AddPreset(28789, 28999, 18.9);
            AddPreset(28789, 29008, 19.1);
            AddPreset(28789, 29011, 19.3);
            AddPreset(28789, 29020, 19.5);
            AddPreset(28789, 29023, 19.7);
            AddPreset(28789, 29032, 19.9);
            AddPreset(28789, 29035, 20.1);
            AddPreset(28789, 29044, 20.3);
            AddPreset(28789, 29047, 20.5);
            AddPreset(28789, 29056, 20.69);
            AddPreset(28789, 29059, 20.9);
            AddPreset(28789, 28620, 21.1);
            AddPreset(28789, 29068, 21.3);
            AddPreset(28789, 28623, 21.49);
            AddPreset(28789, 29077, 21.71);
            AddPreset(28789, 28626, 21.89);
            AddPreset(28789, 29086, 22.1);
            AddPreset(28789, 29095, 22.28);
            AddPreset(28789, 29102, 22.5);
            AddPreset(28789, 29115, 22.7);
            AddPreset(28789, 29122, 22.92);

            AddPreset(8073, 5298, 12.0);
            AddPreset(8073, 12000, 13.0);
            AddPreset(8073, 14846, 13.33);
            AddPreset(8073, 14849, 13.66);
            AddPreset(8073, 14852, 14.0);
            AddPreset(8073, 14855, 14.33);
            AddPreset(8073, 14858, 14.66);
            AddPreset(8073, 14861, 15.0);
            AddPreset(8073, 14864, 15.33);
            AddPreset(8073, 14867, 15.66);
            AddPreset(8073, 29135, 16.0);
            AddPreset(8073, 29140, 16.33);
            AddPreset(8073, 29145, 16.66);
            AddPreset(8073, 29150, 17.0);
            AddPreset(8073, 29155, 17.33);
            AddPreset(8073, 29160, 17.66);
            AddPreset(8073, 29165, 18.0);
            AddPreset(8073, 29170, 18.33);
            AddPreset(8073, 29175, 18.66);
            AddPreset(8073, 29180, 19.0);
            AddPreset(8073, 29185, 19.33);
            AddPreset(8073, 29190, 19.66);
            AddPreset(8073, 29195, 20.0);
            AddPreset(8073, 29200, 20.33);
            AddPreset(8073, 29205, 20.66);
            AddPreset(8073, 29210, 21.0);
            AddPreset(8073, 29215, 21.33);
            AddPreset(8073, 29220, 21.66);
            AddPreset(8073, 29225, 22.0);
            AddPreset(8073, 29230, 22.33);
            AddPreset(8073, 29235, 22.66);
            AddPreset(8073, 29240, 23.0);

            AddPreset(29245, 12000, 12.37);
            AddPreset(29245, 29252, 12.58);
            AddPreset(29245, 29263, 12.78);
            AddPreset(29245, 29274, 13.0);
            AddPreset(29245, 14846, 13.21);
            AddPreset(29245, 29285, 13.41);
            AddPreset(29245, 29296, 13.61);
            AddPreset(29245, 29307, 13.82);
            AddPreset(29245, 14849, 14.05);
            AddPreset(29245, 29318, 14.24);
            AddPreset(29245, 29329, 14.45);
            AddPreset(29245, 29340, 14.65);
            AddPreset(29245, 14852, 14.86);
            AddPreset(29245, 29351, 15.07);
            AddPreset(29245, 29362, 15.27);
            AddPreset(29245, 29373, 15.48);
            AddPreset(29245, 14855, 15.7);
            AddPreset(29245, 29384, 15.9);
            AddPreset(29245, 29395, 16.1);
            AddPreset(29245, 29406, 16.31);
            AddPreset(29245, 14858, 16.51);
            AddPreset(29245, 29417, 16.73);
            AddPreset(29245, 29428, 16.92);
            AddPreset(29245, 29439, 17.14);
            AddPreset(29245, 14861, 17.35);
            AddPreset(29245, 29450, 17.56);
            AddPreset(29245, 29461, 17.75);
            AddPreset(29245, 29472, 17.97);
            AddPreset(29245, 14864, 18.19);
            AddPreset(29245, 29483, 18.39);
            AddPreset(29245, 29494, 18.59);
            AddPreset(29245, 29505, 18.78);
            AddPreset(29245, 14867, 18.99);
            AddPreset(29245, 29516, 19.22);
            AddPreset(29245, 29527, 19.41);
            AddPreset(29245, 29538, 19.63);
            AddPreset(29245, 29135, 19.84);
            AddPreset(29245, 29549, 20.05);
            AddPreset(29245, 29562, 20.24);
            AddPreset(29245, 29575, 20.46);
            AddPreset(29245, 29140, 20.68);
            AddPreset(29245, 29588, 20.88);
            AddPreset(29245, 29601, 21.08);
            AddPreset(29245, 29614, 21.3);
            AddPreset(29245, 29145, 21.49);
            AddPreset(29245, 29627, 21.71);
            AddPreset(29245, 29640, 21.89);
            AddPreset(29245, 29653, 22.12);
            AddPreset(29245, 29150, 22.33);
            AddPreset(29245, 29666, 22.54);
            AddPreset(29245, 29679, 22.75);
            AddPreset(29245, 29692, 22.92);

            AddPreset(29705, 12000, 13.05);
            AddPreset(29705, 14846, 13.37);
            AddPreset(29705, 14849, 13.69);
            AddPreset(29705, 14852, 14.01);
            AddPreset(29705, 14855, 14.32);
            AddPreset(29705, 14858, 14.64);
            AddPreset(29705, 14861, 14.96);
            AddPreset(29705, 14864, 15.28);
            AddPreset(29705, 14867, 15.6);
            AddPreset(29705, 29135, 15.92);
            AddPreset(29705, 29140, 16.23);
            AddPreset(29705, 29145, 16.55);
            AddPreset(29705, 29150, 16.87);
            AddPreset(29705, 29155, 17.19);
            AddPreset(29705, 29160, 17.56);
            AddPreset(29705, 29165, 17.83);
            AddPreset(29705, 29170, 18.14);
            AddPreset(29705, 29175, 18.46);
            AddPreset(29705, 29180, 18.78);
            AddPreset(29705, 29185, 19.1);
            AddPreset(29705, 29190, 19.42);
            AddPreset(29705, 29195, 19.74);
            AddPreset(29705, 29200, 20.05);
            AddPreset(29705, 29205, 20.37);
            AddPreset(29705, 29210, 20.69);
            AddPreset(29705, 29215, 21.01);
            AddPreset(29705, 29220, 21.33);
            AddPreset(29705, 29225, 21.65);
            AddPreset(29705, 29230, 21.96);
            AddPreset(29705, 29235, 22.28);
            AddPreset(29705, 29240, 22.6);
            AddPreset(29705, 29718, 22.92);
        }
        /// <summary>
        /// Resolves both keys to strings when the entry is stored. Later lookups therefore compare
        /// the text shown in the combos, not the keys.
        /// </summary>
        private void AddPreset(int diameterKey, int sizeKey, double scaleFactor)
        {
            PresetEntry p = default(PresetEntry);
            p.Diameter = StringResources.GetString(diameterKey);
            p.Size = StringResources.GetString(sizeKey);
            p.ScaleFactor = scaleFactor;
            presets.Add(p);
        }
        /// <summary>
        /// Returns each diameter once, in the order first seen. The list is small, so the linear
        /// Contains check is adequate.
        /// </summary>
        private string[] getPipeDiameters()
        {
            List<String> data = new List<string>();
            foreach (var preset in presets)
            {
                if (!data.Contains(preset.Diameter))
                {
                    data.Add(preset.Diameter);
                }
            }
            return data.ToArray();
        }
        /// <summary>
        /// Returns every size whose diameter text matches exactly, in table order. Duplicate sizes
        /// under one diameter would appear twice.
        /// </summary>
        private string[] getPipeSizes(string diameter)
        {
            List<String> data = new List<string>();
            foreach (var preset in presets)
            {
                if (preset.Diameter == diameter)
                {
                    data.Add(preset.Size);
                }
            }
            return data.ToArray();
        }
        /// <summary>
        /// Returns the factor of the first entry that matches both texts, or -1 when none matches.
        /// With an empty size text, nothing matches and the result is -1.
        /// </summary>
        private double GetPresetScaleFactor(string diameter, string size)
        {
            foreach (var preset in presets)
            {
                if (preset.Diameter == diameter && preset.Size == size)
                {
                    return preset.ScaleFactor;
                }
            }
            return -1;
        }

        /// <summary>
        /// Runs a localized help script named by a resource string.
        /// </summary>
        private void pb_help_Click(object sender, EventArgs e)
        {
            LanguageScriptRunner.RunLocalizedScript(StringResources.GetString(29723));
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Frees the designer component container, which holds the style manager, and then lets
            // the base class dispose the controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Form setup
        /// <summary>
        /// Creates and lays out every control. Each numeric control is wired to nud_ValueChanged,
        /// and the combos, buttons, checkbox and Load event are wired to their handlers. BeginInit
        /// and EndInit bracket the numeric controls, picture boxes and tab control so that their
        /// properties are applied as one batch.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cb_diameter = new ComboBoxEx();
            this.cb_size = new ComboBoxEx();
            this.scaleFactorNumeric = new NumericUpDown();
            this.lb_pipe_diameter = new DevComponents.DotNetBar.LabelX();
            this.wallThicknessNumeric = new NumericUpDown();
            this.bottomOffsetNumeric = new NumericUpDown();
            this.sideOffsetNumeric = new NumericUpDown();
            this.topOffsetNumeric = new NumericUpDown();
            this.footWidthNumeric = new NumericUpDown();
            this.nud_slope_U0 = new NumericUpDown();
            this.label3 = new DevComponents.DotNetBar.LabelX();
            this.label8 = new DevComponents.DotNetBar.LabelX();
            this.label1 = new DevComponents.DotNetBar.LabelX();
            this.label2 = new DevComponents.DotNetBar.LabelX();
            this.label4 = new DevComponents.DotNetBar.LabelX();
            this.label6 = new DevComponents.DotNetBar.LabelX();
            this.profileDivisionsNumeric = new NumericUpDown();
            this.pictureBox1 = new PictureBox();
            this.pictureBox2 = new PictureBox();
            this.pb_cancel = new DevComponents.DotNetBar.ButtonX();
            this.pb_help = new DevComponents.DotNetBar.ButtonX();
            this.btn_repair = new DevComponents.DotNetBar.ButtonX();
            this.capDivisionsNumeric = new NumericUpDown();
            this.wallDivisionsNumeric = new NumericUpDown();
            this.pathDivisionsNumeric = new NumericUpDown();
            this.label5 = new DevComponents.DotNetBar.LabelX();
            this.segmentCountNumeric = new NumericUpDown();
            this.superTabControl1 = new DevComponents.DotNetBar.SuperTabControl();
            this.superTabControlPanel1 = new DevComponents.DotNetBar.SuperTabControlPanel();
            this.superTabItem2 = new DevComponents.DotNetBar.SuperTabItem();
            this.superTabControlPanel2 = new DevComponents.DotNetBar.SuperTabControlPanel();
            this.superTabItem1 = new DevComponents.DotNetBar.SuperTabItem();
            this.styleManager1 = new DevComponents.DotNetBar.StyleManager(this.components);
            this.checkBox1 = new CheckBox();
            ((ISupportInitialize)(this.scaleFactorNumeric)).BeginInit();
            ((ISupportInitialize)(this.wallThicknessNumeric)).BeginInit();
            ((ISupportInitialize)(this.bottomOffsetNumeric)).BeginInit();
            ((ISupportInitialize)(this.sideOffsetNumeric)).BeginInit();
            ((ISupportInitialize)(this.topOffsetNumeric)).BeginInit();
            ((ISupportInitialize)(this.footWidthNumeric)).BeginInit();
            ((ISupportInitialize)(this.nud_slope_U0)).BeginInit();
            ((ISupportInitialize)(this.profileDivisionsNumeric)).BeginInit();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((ISupportInitialize)(this.capDivisionsNumeric)).BeginInit();
            ((ISupportInitialize)(this.wallDivisionsNumeric)).BeginInit();
            ((ISupportInitialize)(this.pathDivisionsNumeric)).BeginInit();
            ((ISupportInitialize)(this.segmentCountNumeric)).BeginInit();
            ((ISupportInitialize)(this.superTabControl1)).BeginInit();
            this.superTabControl1.SuspendLayout();
            this.superTabControlPanel1.SuspendLayout();
            this.superTabControlPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // cb_diameter
            // 
            this.cb_diameter.DrawMode = DrawMode.OwnerDrawFixed;
            this.cb_diameter.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_diameter.DropDownWidth = 190;
            this.cb_diameter.FlatStyle = FlatStyle.Flat;
            this.cb_diameter.FormattingEnabled = true;
            this.cb_diameter.ItemHeight = 14;
            this.cb_diameter.Location = new System.Drawing.Point(5, 10);
            this.cb_diameter.Name = StringResources.GetString(29732);
            this.cb_diameter.Size = new System.Drawing.Size(115, 20);
            this.cb_diameter.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cb_diameter.TabIndex = 0;
            this.cb_diameter.WatermarkText = StringResources.GetString(29763);
            this.cb_diameter.SelectedIndexChanged += new EventHandler(this.cb_diameter_SelectedIndexChanged);
            // 
            // cb_size
            // 
            this.cb_size.DrawMode = DrawMode.OwnerDrawFixed;
            this.cb_size.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_size.DropDownWidth = 190;
            this.cb_size.FlatStyle = FlatStyle.Flat;
            this.cb_size.FormattingEnabled = true;
            this.cb_size.ItemHeight = 14;
            this.cb_size.Location = new System.Drawing.Point(125, 10);
            this.cb_size.Name = StringResources.GetString(29796);
            this.cb_size.Size = new System.Drawing.Size(64, 20);
            this.cb_size.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cb_size.TabIndex = 1;
            this.cb_size.WatermarkText = UiStrings.Size___;
            this.cb_size.SelectedIndexChanged += new EventHandler(this.cb_size_SelectedIndexChanged);
            // 
            // scaleFactorNumeric
            // 
            this.scaleFactorNumeric.DecimalPlaces = 2;
            this.scaleFactorNumeric.Location = new System.Drawing.Point(104, 9);
            this.scaleFactorNumeric.Name = StringResources.GetString(29823);
            this.scaleFactorNumeric.Size = new System.Drawing.Size(69, 20);
            this.scaleFactorNumeric.TabIndex = 265;
            this.scaleFactorNumeric.TextAlign = HorizontalAlignment.Center;
            this.scaleFactorNumeric.ValueChanged += new EventHandler(this.nud_ValueChanged);
            // 
            // lb_pipe_diameter
            // 
            this.lb_pipe_diameter.BackColor = Color.Transparent;
            this.lb_pipe_diameter.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lb_pipe_diameter.Location = new System.Drawing.Point(12, 12);
            this.lb_pipe_diameter.Name = StringResources.GetString(305);
            this.lb_pipe_diameter.Size = new System.Drawing.Size(75, 20);
            this.lb_pipe_diameter.TabIndex = 266;
            this.lb_pipe_diameter.Text = StringResources.GetString(29854);
            // 
            // wallThicknessNumeric
            // 
            this.wallThicknessNumeric.DecimalPlaces = 2;
            this.wallThicknessNumeric.Location = new System.Drawing.Point(104, 35);
            this.wallThicknessNumeric.Name = StringResources.GetString(29871);
            this.wallThicknessNumeric.Size = new System.Drawing.Size(69, 20);
            this.wallThicknessNumeric.TabIndex = 268;
            this.wallThicknessNumeric.TextAlign = HorizontalAlignment.Center;
            this.wallThicknessNumeric.ValueChanged += new EventHandler(this.nud_ValueChanged);
            // 
            // bottomOffsetNumeric
            // 
            this.bottomOffsetNumeric.DecimalPlaces = 2;
            this.bottomOffsetNumeric.Location = new System.Drawing.Point(104, 57);
            this.bottomOffsetNumeric.Name = StringResources.GetString(29894);
            this.bottomOffsetNumeric.Size = new System.Drawing.Size(69, 20);
            this.bottomOffsetNumeric.TabIndex = 269;
            this.bottomOffsetNumeric.TextAlign = HorizontalAlignment.Center;
            this.bottomOffsetNumeric.ValueChanged += new EventHandler(this.nud_ValueChanged);
            // 
            // sideOffsetNumeric
            // 
            this.sideOffsetNumeric.DecimalPlaces = 2;
            this.sideOffsetNumeric.Location = new System.Drawing.Point(104, 105);
            this.sideOffsetNumeric.Name = StringResources.GetString(29917);
            this.sideOffsetNumeric.Size = new System.Drawing.Size(69, 20);
            this.sideOffsetNumeric.TabIndex = 271;
            this.sideOffsetNumeric.TextAlign = HorizontalAlignment.Center;
            this.sideOffsetNumeric.ValueChanged += new EventHandler(this.nud_ValueChanged);
            // 
            // topOffsetNumeric
            // 
            this.topOffsetNumeric.DecimalPlaces = 2;
            this.topOffsetNumeric.Location = new System.Drawing.Point(104, 83);
            this.topOffsetNumeric.Name = StringResources.GetString(29940);
            this.topOffsetNumeric.Size = new System.Drawing.Size(69, 20);
            this.topOffsetNumeric.TabIndex = 270;
            this.topOffsetNumeric.TextAlign = HorizontalAlignment.Center;
            this.topOffsetNumeric.ValueChanged += new EventHandler(this.nud_ValueChanged);
            // 
            // footWidthNumeric
            // 
            this.footWidthNumeric.DecimalPlaces = 2;
            this.footWidthNumeric.Location = new System.Drawing.Point(104, 153);
            this.footWidthNumeric.Name = StringResources.GetString(29963);
            this.footWidthNumeric.Size = new System.Drawing.Size(69, 20);
            this.footWidthNumeric.TabIndex = 273;
            this.footWidthNumeric.TextAlign = HorizontalAlignment.Center;
            this.footWidthNumeric.ValueChanged += new EventHandler(this.nud_ValueChanged);
            // 
            // nud_slope_U0
            // 
            this.nud_slope_U0.DecimalPlaces = 2;
            this.nud_slope_U0.Location = new System.Drawing.Point(104, 131);
            this.nud_slope_U0.Name = StringResources.GetString(29992);
            this.nud_slope_U0.Size = new System.Drawing.Size(69, 20);
            this.nud_slope_U0.TabIndex = 272;
            this.nud_slope_U0.TextAlign = HorizontalAlignment.Center;
            this.nud_slope_U0.ValueChanged += new EventHandler(this.nud_ValueChanged);
            // 
            // label3
            // 
            this.label3.BackColor = Color.Transparent;
            this.label3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.label3.Location = new System.Drawing.Point(90, 35);
            this.label3.Name = StringResources.GetString(265);
            this.label3.Size = new System.Drawing.Size(12, 20);
            this.label3.TabIndex = 274;
            this.label3.Text = StringResources.GetString(28620);
            // 
            // label8
            // 
            this.label8.BackColor = Color.Transparent;
            this.label8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.label8.Location = new System.Drawing.Point(90, 56);
            this.label8.Name = StringResources.GetString(12727);
            this.label8.Size = new System.Drawing.Size(12, 20);
            this.label8.TabIndex = 275;
            this.label8.Text = StringResources.GetString(28623);
            // 
            // label1
            // 
            this.label1.BackColor = Color.Transparent;
            this.label1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.label1.Location = new System.Drawing.Point(90, 104);
            this.label1.Name = StringResources.GetString(12697);
            this.label1.Size = new System.Drawing.Size(12, 20);
            this.label1.TabIndex = 277;
            this.label1.Text = StringResources.GetString(28623);
            // 
            // label2
            // 
            this.label2.BackColor = Color.Transparent;
            this.label2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.label2.Location = new System.Drawing.Point(90, 83);
            this.label2.Name = StringResources.GetString(12584);
            this.label2.Size = new System.Drawing.Size(12, 20);
            this.label2.TabIndex = 276;
            this.label2.Text = StringResources.GetString(28620);
            // 
            // label4
            // 
            this.label4.BackColor = Color.Transparent;
            this.label4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.label4.Location = new System.Drawing.Point(90, 152);
            this.label4.Name = StringResources.GetString(12778);
            this.label4.Size = new System.Drawing.Size(12, 20);
            this.label4.TabIndex = 279;
            this.label4.Text = StringResources.GetString(28623);
            // 
            // label6
            // 
            this.label6.BackColor = Color.Transparent;
            this.label6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.label6.Location = new System.Drawing.Point(90, 131);
            this.label6.Name = StringResources.GetString(30021);
            this.label6.Size = new System.Drawing.Size(12, 20);
            this.label6.TabIndex = 278;
            this.label6.Text = StringResources.GetString(28620);
            // 
            // profileDivisionsNumeric
            // 
            this.profileDivisionsNumeric.Location = new System.Drawing.Point(66, 44);
            this.profileDivisionsNumeric.Name = StringResources.GetString(30036);
            this.profileDivisionsNumeric.Size = new System.Drawing.Size(49, 20);
            this.profileDivisionsNumeric.TabIndex = 280;
            this.profileDivisionsNumeric.TextAlign = HorizontalAlignment.Center;
            this.profileDivisionsNumeric.ValueChanged += new EventHandler(this.nud_ValueChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = Color.Transparent;
            this.pictureBox1.Image = IconResources.IMA_RING_SECT;
            this.pictureBox1.Location = new System.Drawing.Point(38, 56);
            this.pictureBox1.Name = StringResources.GetString(16725);
            this.pictureBox1.Size = new System.Drawing.Size(100, 110);
            this.pictureBox1.TabIndex = 281;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = Color.Transparent;
            this.pictureBox2.Image = IconResources.IMA_RING;
            this.pictureBox2.Location = new System.Drawing.Point(-14, 33);
            this.pictureBox2.Name = StringResources.GetString(30059);
            this.pictureBox2.Size = new System.Drawing.Size(100, 149);
            this.pictureBox2.TabIndex = 267;
            this.pictureBox2.TabStop = false;
            // 
            // pb_cancel
            // 
            this.pb_cancel.AccessibleRole = AccessibleRole.PushButton;
            this.pb_cancel.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.pb_cancel.Image = IconResources.ICO_BUTTON_CANCEL;
            this.pb_cancel.Location = new System.Drawing.Point(30, 270);
            this.pb_cancel.Name = StringResources.GetString(13080);
            this.pb_cancel.Size = new System.Drawing.Size(30, 30);
            this.pb_cancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.pb_cancel.TabIndex = 263;
            this.pb_cancel.Click += new EventHandler(this.pb_cancel_Click);
            // 
            // pb_help
            // 
            this.pb_help.AccessibleRole = AccessibleRole.PushButton;
            this.pb_help.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.pb_help.Image = IconResources.ICO_BUTTON_HELP;
            this.pb_help.Location = new System.Drawing.Point(60, 270);
            this.pb_help.Name = StringResources.GetString(28702);
            this.pb_help.Size = new System.Drawing.Size(30, 30);
            this.pb_help.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.pb_help.TabIndex = 264;
            this.pb_help.Click += new EventHandler(this.pb_help_Click);
            // 
            // btn_repair
            // 
            this.btn_repair.AccessibleRole = AccessibleRole.PushButton;
            this.btn_repair.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.btn_repair.Image = IconResources.ICO_BUTTON_OK;
            this.btn_repair.Location = new System.Drawing.Point(0, 270);
            this.btn_repair.Name = StringResources.GetString(28723);
            this.btn_repair.Size = new System.Drawing.Size(30, 30);
            this.btn_repair.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btn_repair.TabIndex = 262;
            this.btn_repair.Click += new EventHandler(this.btn_repair_Click);
            // 
            // capDivisionsNumeric
            // 
            this.capDivisionsNumeric.Location = new System.Drawing.Point(132, 83);
            this.capDivisionsNumeric.Name = StringResources.GetString(30082);
            this.capDivisionsNumeric.Size = new System.Drawing.Size(43, 20);
            this.capDivisionsNumeric.TabIndex = 282;
            this.capDivisionsNumeric.TextAlign = HorizontalAlignment.Center;
            this.capDivisionsNumeric.ValueChanged += new EventHandler(this.nud_ValueChanged);
            // 
            // wallDivisionsNumeric
            // 
            this.wallDivisionsNumeric.Location = new System.Drawing.Point(1, 83);
            this.wallDivisionsNumeric.Name = StringResources.GetString(30105);
            this.wallDivisionsNumeric.Size = new System.Drawing.Size(43, 20);
            this.wallDivisionsNumeric.TabIndex = 283;
            this.wallDivisionsNumeric.TextAlign = HorizontalAlignment.Center;
            this.wallDivisionsNumeric.ValueChanged += new EventHandler(this.nud_ValueChanged);
            // 
            // pathDivisionsNumeric
            // 
            this.pathDivisionsNumeric.Location = new System.Drawing.Point(64, 124);
            this.pathDivisionsNumeric.Name = StringResources.GetString(30128);
            this.pathDivisionsNumeric.Size = new System.Drawing.Size(49, 20);
            this.pathDivisionsNumeric.TabIndex = 284;
            this.pathDivisionsNumeric.TextAlign = HorizontalAlignment.Center;
            this.pathDivisionsNumeric.ValueChanged += new EventHandler(this.nud_ValueChanged);
            // 
            // label5
            // 
            this.label5.BackColor = Color.Transparent;
            this.label5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.label5.Location = new System.Drawing.Point(11, 9);
            this.label5.Name = StringResources.GetString(16518);
            this.label5.Size = new System.Drawing.Size(75, 20);
            this.label5.TabIndex = 285;
            this.label5.Text = StringResources.GetString(26561);
            // 
            // segmentCountNumeric
            // 
            this.segmentCountNumeric.Location = new System.Drawing.Point(126, 10);
            this.segmentCountNumeric.Name = StringResources.GetString(30151);
            this.segmentCountNumeric.Size = new System.Drawing.Size(49, 20);
            this.segmentCountNumeric.TabIndex = 286;
            this.segmentCountNumeric.TextAlign = HorizontalAlignment.Center;
            this.segmentCountNumeric.ValueChanged += new EventHandler(this.nud_ValueChanged);
            // 
            // superTabControl1
            // 
            this.superTabControl1.ControlBox.CloseBox.Name = "";
            this.superTabControl1.ControlBox.MenuBox.Name = "";
            this.superTabControl1.ControlBox.Name = "";
            this.superTabControl1.ControlBox.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                this.superTabControl1.ControlBox.MenuBox,
                this.superTabControl1.ControlBox.CloseBox});
            this.superTabControl1.Controls.Add(this.superTabControlPanel2);
            this.superTabControl1.Controls.Add(this.superTabControlPanel1);
            this.superTabControl1.Location = new System.Drawing.Point(5, 38);
            this.superTabControl1.Name = StringResources.GetString(30192);
            this.superTabControl1.ReorderTabsEnabled = true;
            this.superTabControl1.SelectedTabFont = new Font(StringResources.GetString(30225), 8.25F, FontStyle.Bold);
            this.superTabControl1.SelectedTabIndex = 0;
            this.superTabControl1.Size = new System.Drawing.Size(180, 209);
            this.superTabControl1.TabFont = new Font(StringResources.GetString(30225), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.superTabControl1.TabIndex = 287;
            this.superTabControl1.Tabs.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                this.superTabItem1,
                this.superTabItem2});
            this.superTabControl1.Text = StringResources.GetString(30192);
            // 
            // superTabControlPanel1
            // 
            this.superTabControlPanel1.Controls.Add(this.profileDivisionsNumeric);
            this.superTabControlPanel1.Controls.Add(this.segmentCountNumeric);
            this.superTabControlPanel1.Controls.Add(this.capDivisionsNumeric);
            this.superTabControlPanel1.Controls.Add(this.label5);
            this.superTabControlPanel1.Controls.Add(this.pathDivisionsNumeric);
            this.superTabControlPanel1.Controls.Add(this.wallDivisionsNumeric);
            this.superTabControlPanel1.Controls.Add(this.pictureBox1);
            this.superTabControlPanel1.Dock = DockStyle.Fill;
            this.superTabControlPanel1.Location = new System.Drawing.Point(0, 0);
            this.superTabControlPanel1.Name = StringResources.GetString(30266);
            this.superTabControlPanel1.Size = new System.Drawing.Size(180, 209);
            this.superTabControlPanel1.TabIndex = 0;
            this.superTabControlPanel1.TabItem = this.superTabItem2;
            // 
            // superTabItem2
            // 
            this.superTabItem2.AttachedControl = this.superTabControlPanel1;
            this.superTabItem2.GlobalItem = false;
            this.superTabItem2.Name = StringResources.GetString(30309);
            this.superTabItem2.Text = UiStrings.Divisions;
            // 
            // superTabControlPanel2
            // 
            this.superTabControlPanel2.Controls.Add(this.lb_pipe_diameter);
            this.superTabControlPanel2.Controls.Add(this.scaleFactorNumeric);
            this.superTabControlPanel2.Controls.Add(this.sideOffsetNumeric);
            this.superTabControlPanel2.Controls.Add(this.wallThicknessNumeric);
            this.superTabControlPanel2.Controls.Add(this.bottomOffsetNumeric);
            this.superTabControlPanel2.Controls.Add(this.topOffsetNumeric);
            this.superTabControlPanel2.Controls.Add(this.label4);
            this.superTabControlPanel2.Controls.Add(this.nud_slope_U0);
            this.superTabControlPanel2.Controls.Add(this.label6);
            this.superTabControlPanel2.Controls.Add(this.footWidthNumeric);
            this.superTabControlPanel2.Controls.Add(this.label1);
            this.superTabControlPanel2.Controls.Add(this.label3);
            this.superTabControlPanel2.Controls.Add(this.label2);
            this.superTabControlPanel2.Controls.Add(this.label8);
            this.superTabControlPanel2.Controls.Add(this.pictureBox2);
            this.superTabControlPanel2.Dock = DockStyle.Fill;
            this.superTabControlPanel2.Location = new System.Drawing.Point(0, 25);
            this.superTabControlPanel2.Name = StringResources.GetString(30336);
            this.superTabControlPanel2.Size = new System.Drawing.Size(180, 184);
            this.superTabControlPanel2.TabIndex = 1;
            this.superTabControlPanel2.TabItem = this.superTabItem1;
            // 
            // superTabItem1
            // 
            this.superTabItem1.AttachedControl = this.superTabControlPanel2;
            this.superTabItem1.GlobalItem = false;
            this.superTabItem1.Name = StringResources.GetString(30379);
            this.superTabItem1.Text = UiStrings.Size;
            // 
            // styleManager1
            // 
            this.styleManager1.ManagerStyle = DevComponents.DotNetBar.eStyle.Office2010Silver;
            this.styleManager1.MetroColorParameters = new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(Color.White, Color.FromArgb(237, 142, 0));
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(6, 253);
            this.checkBox1.Name = StringResources.GetString(30406);
            this.checkBox1.Size = new System.Drawing.Size(64, 17);
            this.checkBox1.TabIndex = 288;
            this.checkBox1.Text = UiStrings.Preview;
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new EventHandler(this.checkBox1_CheckedChanged);
            // 
            // SurfaceSettingsPanel
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.superTabControl1);
            this.Controls.Add(this.pb_cancel);
            this.Controls.Add(this.pb_help);
            this.Controls.Add(this.btn_repair);
            this.Controls.Add(this.cb_size);
            this.Controls.Add(this.cb_diameter);
            this.Name = StringResources.GetString(30437);
            this.Size = new System.Drawing.Size(200, 302);
            this.Load += new EventHandler(this.SurfaceSettingsPanel_Load);
            ((ISupportInitialize)(this.scaleFactorNumeric)).EndInit();
            ((ISupportInitialize)(this.wallThicknessNumeric)).EndInit();
            ((ISupportInitialize)(this.bottomOffsetNumeric)).EndInit();
            ((ISupportInitialize)(this.sideOffsetNumeric)).EndInit();
            ((ISupportInitialize)(this.topOffsetNumeric)).EndInit();
            ((ISupportInitialize)(this.footWidthNumeric)).EndInit();
            ((ISupportInitialize)(this.nud_slope_U0)).EndInit();
            ((ISupportInitialize)(this.profileDivisionsNumeric)).EndInit();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            ((ISupportInitialize)(this.pictureBox2)).EndInit();
            ((ISupportInitialize)(this.capDivisionsNumeric)).EndInit();
            ((ISupportInitialize)(this.wallDivisionsNumeric)).EndInit();
            ((ISupportInitialize)(this.pathDivisionsNumeric)).EndInit();
            ((ISupportInitialize)(this.segmentCountNumeric)).EndInit();
            ((ISupportInitialize)(this.superTabControl1)).EndInit();
            this.superTabControl1.ResumeLayout(false);
            this.superTabControlPanel1.ResumeLayout(false);
            this.superTabControlPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Designer-created controls and the component container. These fields are assigned only in
        /// InitializeComponent.
        /// </summary>
        private IContainer components;
        private ComboBoxEx cb_diameter;
        private ComboBoxEx cb_size;
        private DevComponents.DotNetBar.ButtonX pb_cancel;
        private DevComponents.DotNetBar.ButtonX pb_help;
        private DevComponents.DotNetBar.ButtonX btn_repair;
        private NumericUpDown scaleFactorNumeric;
        private DevComponents.DotNetBar.LabelX lb_pipe_diameter;
        private PictureBox pictureBox2;
        private NumericUpDown wallThicknessNumeric;
        private NumericUpDown bottomOffsetNumeric;
        private NumericUpDown sideOffsetNumeric;
        private NumericUpDown topOffsetNumeric;
        private NumericUpDown footWidthNumeric;
        private NumericUpDown nud_slope_U0;
        private DevComponents.DotNetBar.LabelX label3;
        private DevComponents.DotNetBar.LabelX label8;
        private DevComponents.DotNetBar.LabelX label1;
        private DevComponents.DotNetBar.LabelX label2;
        private DevComponents.DotNetBar.LabelX label4;
        private DevComponents.DotNetBar.LabelX label6;
        private NumericUpDown profileDivisionsNumeric;
        private PictureBox pictureBox1;
        private NumericUpDown capDivisionsNumeric;
        private NumericUpDown wallDivisionsNumeric;
        private NumericUpDown pathDivisionsNumeric;
        private DevComponents.DotNetBar.LabelX label5;
        private NumericUpDown segmentCountNumeric;
        private DevComponents.DotNetBar.SuperTabControl superTabControl1;
        private DevComponents.DotNetBar.SuperTabControlPanel superTabControlPanel1;
        private DevComponents.DotNetBar.SuperTabItem superTabItem2;
        private DevComponents.DotNetBar.SuperTabControlPanel superTabControlPanel2;
        private DevComponents.DotNetBar.SuperTabItem superTabItem1;
        private DevComponents.DotNetBar.StyleManager styleManager1;
        private CheckBox checkBox1;
        #endregion
    }
}
