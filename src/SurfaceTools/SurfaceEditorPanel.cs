/*
 * Builds and previews a surface from the profile curves held in a CurveGrid, then commits it to
 * the document on OK. Each grid curve is wrapped in a CurvePreview whose Updated event refills the
 * table, and each table refill, spinner change, flip toggle or preview toggle reruns
 * UpdateDataRelationCurve. That method rebuilds the surface through SurfaceBuilder and caches a
 * mesh and polylines, which OnPaintDraw draws and OnCCalculateBox bounds through DisplayPipeline
 * hooks that ShowCurves attaches in the constructor and detaches in ClearParentControls. The
 * handlers rely on m_datarelationcurves, m_grid.Curves and the table rows sharing one index order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.UI;

using Alsatia.Kernel;
using Alsatia.Kernel.Geometry.BaseGeometry;
using AlsatiaSurface = Alsatia.Kernel.Geometry.BaseGeometry.AlsatiaSurface;


namespace SurfaceTools
{
    public partial class SurfaceEditorPanel : HostPanel
    {

        // control variables //////////////////////////
        private readonly CurveGrid m_grid;
        // profile curves
        private readonly List<CurvePreview> m_datarelationcurves;
        // surface
        private AlsatiaSurface m_surface;
        // dataGrid text ok
        private bool m_data_loaded = false;
        //mesh
        private Mesh m_mesh=null;
        //subd?
        private bool m_smooth=false;
        //builder
        private SurfaceBuilder m_bp_builder=null;
        //crv
        private List<Polyline> m_polylines = null;




        // Constructors
        public SurfaceEditorPanel(CurveGrid clay_doc_in)
        {
            // ApplyUiStrings sets text on controls that InitializeComponent creates, so it has to run
            // after it.
            InitializeComponent();
            // ApplyUiStrings overwrites the texts set by the designer, so the preview checkbox
            // shows the localized string rather than the designer text.
            ApplyUiStrings();
            m_grid = clay_doc_in;

           
            //init
            m_datarelationcurves = new List<CurvePreview>();
            // Curves already in the grid when the panel opens each get a preview; the surface
            // itself is first built when the Load event calls UpdateGridData.
            if (m_grid.Curves.Count > 0)
            {
                foreach (Curve c in m_grid.Curves)
                {
                    // Each preview is tied to the grid's base curve, and its Updated event refills
                    // the table and rebuilds the surface.
                    CurvePreview curve_tmp = new CurvePreview(c, m_grid.BaseCurve, 4);
                    curve_tmp.Updated += AvisoDeQueHayQueActualizar; // suscribir al evento...
                    curve_tmp.IsActive = true;
                    m_datarelationcurves.Add(curve_tmp);
                }
            }

            // The drawing hooks stay attached from here until ClearParentControls passes false.
            ShowCurves(true);

        }



        // Update interface in control-dependant languages
        private void ApplyUiStrings()
        {
            checkBoxX_flip.Text = UiStrings.Flip;
            checkBoxX_live_preview.Text = UiStrings.Preview_Surface;
            labelX2.Text = UiStrings.Div_Along_Curve;
            labelX_point3.Text = UiStrings.Div_Seg_;
        }




        public override void ClearParentControls(bool is_active_document)
        {
            // True commits the rebuilt surface (OK or Enter); false discards it (Cancel or
            // Escape).
            if (is_active_document)
            {
                // Wrapping the rebuild and AddSurface in one undo record lets a single undo remove
                // the committed surface.
                uint undoRecord = RhinoDoc.ActiveDoc.BeginUndoRecord(UiStrings.Editing_surface);
                OnModifiedSurface();
                RhinoDoc.ActiveDoc.EndUndoRecord(undoRecord);
            }


            //clean the b_rep and markers
            foreach (CurvePreview BPcrv in m_datarelationcurves)
            {
                // Each preview is released before both lists are emptied, so no preview is left
                // active after the panel closes.
                BPcrv.Dispose();
                BPcrv.IsActive = false;
            }

            m_datarelationcurves.Clear();
            m_grid.Curves.Clear();

            // The hooks are detached before m_surface is dropped and the views redrawn, so that
            // redraw no longer paints the cached mesh or polylines.
            ShowCurves(false);

            m_surface = null;
            RhinoDoc.ActiveDoc.Views.Redraw();

           



            base.ClearParentControls(true);
        }




        // events //////////////////////////
        #region Events


        // update user data
        private void UpdateDataRelationCurve()
        {
            // The grid's curve list is rebuilt from the previews in list order, which keeps index
            // i of m_grid.Curves matching preview i and table row i.
            m_grid.Curves.Clear();
            foreach (CurvePreview datarelationcurves in m_datarelationcurves)
            {
                m_grid.Curves.Add(datarelationcurves.Curve);
            }


            // create the surface...
            m_bp_builder = new SurfaceBuilder(m_grid);

            // BuildSurface reads the grid's curves together with the Rows and Columns values set
            // by the two spinners.
            m_bp_builder.BuildSurface();

            m_surface = m_bp_builder.Surface;
            // On failure, m_mesh and m_polylines keep their previous values, so the last preview
            // stays on screen with no redraw.
            if (m_surface == null)
            {
                // On failure, m_mesh and m_polylines keep their previous values, so the last
                // preview stays on screen with no redraw.
                return;
            }

            // flip?
            
            if (checkBoxX_flip.Checked)
            {
                // The surface is rebuilt before the flip on every call, so toggling the checkbox
                // twice returns to the unflipped normals instead of stacking flips.
                m_surface.FlipAllFacesNormal();
            }



            // Mesh?

           if (m_smooth == true)
            {
                // In subdivided mode, one call returns both the mesh and the polylines that are
                // drawn.
                m_mesh = Alsatia.Kernel.Geometry.CatmullClark.SubdivideToMesh(m_surface, 2,out m_polylines);
            }
            else
            {
                // In plain mode, the mesh and the polylines come from the surface itself.
                m_surface.CreateMesh(out m_mesh, false);
                if (m_surface != null)
                {
                    m_surface.TryGetPolylines(out m_polylines);
                }
            }

            // The redraw makes OnPaintDraw pick up the new cached mesh and polylines.
            RhinoDoc.ActiveDoc.Views.Redraw();
        }


        /// <summary>
        /// Makes the 16 by 16 solid swatch shown in the table's Color column.
        /// </summary>
        private System.Drawing.Bitmap ColorImage(Color color_material)
        {
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(16, 16);
            for (int x = 0; x < 16; x++)
            {
                for (int y = 0; y < 16; y++)
                {
                    bitmap.SetPixel(x, y, color_material);
                }
            }
            return bitmap;
        }



        private void UpdateGridData()
        {

            // The flag stays false while rows are added, so OnGridCellValueChanged ignores the
            // change events that Rows.Add raises.
            m_data_loaded = false;

            if (dataGridView_user_data != null)
            {
                dataGridView_user_data.Rows.Clear();
                if (m_datarelationcurves != null)
                {

                    // dataGrid stuff here...
                    int kount = 1;
                    foreach (CurvePreview datarelation in m_datarelationcurves)
                    {
                        // Profile_00x
                        string txt_prfl = string.Format(UiStrings.Profile__0_, kount);

                        // Image...
                        System.Drawing.Bitmap imagen = ColorImage(datarelation.Color);


                        // The values follow the designer's column order: swatch, label, X, Y.
                        int r = dataGridView_user_data.Rows.Add(imagen, txt_prfl, datarelation.Scale.X,
                            datarelation.Scale.Y);

                        kount++;
                    }
                    // A full surface rebuild follows every refill, so adding, deleting or
                    // recoloring a profile also rebuilds the preview.
                    UpdateDataRelationCurve();
                }
            }

            m_data_loaded = true;
        }



        private void OnModifiedSurface()
        {
            // Smooth mode is forced off, so the committed mesh comes from the plain CreateMesh
            // path; the checkbox state is left unchanged.
            m_smooth = false;
            UpdateDataRelationCurve();

            if (m_mesh != null && m_surface != null)
            {
                // Adds the surface only when the rebuild produced one and a mesh exists.
                MainPlugIn.Instance.Documents.AddSurface(m_surface, 2);
                MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Light;
            }
        }



        // attach or detach the preview drawing
        private void ShowCurves(bool show)
        {
            if (show)
            {
                // Subscribing with true and unsubscribing with false must stay paired, or the
                // preview keeps drawing after the panel closes.
                DisplayPipeline.CalculateBoundingBox += OnCCalculateBox;
                DisplayPipeline.PreDrawObject += OnPaintDraw;
                return;
            }
            DisplayPipeline.CalculateBoundingBox -= OnCCalculateBox;
            DisplayPipeline.PreDrawObject -= OnPaintDraw;
        }



        // subscribe events
        private void AvisoDeQueHayQueActualizar(object sender, EventArgs e)
        {
            UpdateGridData();
        }

        // subscribe events
        private void OnPanelData_Called(object sender, EventArgs e)
        {
            UpdateGridData();
        }

        // pick a new profile curve
        private void OnNewNurbsCurve_Called(object sender, EventArgs e)
        {
            RhinoApp.ReleaseMouseCapture();
            // The information panel is laid over the table while the user picks a curve in the
            // viewport.
            panelEx_informant.Size = dataGridView_user_data.Size;
            panelEx_informant.Location = dataGridView_user_data.Location;
            panelEx_informant.Visible = true;

            ObjRef obj_ref;
            RhinoGet.GetOneObject(UiStrings.Select_a_Curve, false, ObjectType.Curve, out obj_ref);
            // If nothing is picked, obj_ref stays null; the table is still refreshed and the
            // information panel hidden.
            if (obj_ref != null)
            {
                Curve new_curve = obj_ref.Curve();
                Visible = true;
                // The curve is appended to both lists at the same time, so their indices stay
                // aligned with the table rows.
                m_grid.Curves.Add(new_curve);
                CurvePreview curve_tmp = new CurvePreview(new_curve, m_grid.BaseCurve, 4);
                curve_tmp.Updated += AvisoDeQueHayQueActualizar;
                curve_tmp.IsActive = true;
                m_datarelationcurves.Add(curve_tmp);
            }

            UpdateGridData();
            panelEx_informant.Visible = false;
        }



        private void OnDataGridBasura_Clicked(object sender, EventArgs e)
        {
            DataGridViewSelectedRowCollection rows = dataGridView_user_data.SelectedRows;
            if (rows.Count < 1) return;
            // Only the first selected row is removed, and its index is used directly in both
            // lists.
            int selectedrowindex = rows[0].Index;
            m_grid.Curves.RemoveAt(selectedrowindex);

            // release marke-> preview property...
            m_datarelationcurves[selectedrowindex].IsActive = false;
            m_datarelationcurves.RemoveAt(selectedrowindex);

            UpdateGridData();

            RhinoDoc.ActiveDoc.Views.Redraw();

        }


        private void DataGridView_event_color_click(object sender, DataGridViewCellEventArgs e)
        {
            // Only clicks on the swatch column of a data row open the dialog; header clicks have
            // RowIndex -1.
            if (e.ColumnIndex == 0 && e.RowIndex >= 0)
            {
                int index_row = e.RowIndex;

                ColorDialog dlg = new ColorDialog();
                dlg.AllowFullOpen = false;
                dlg.ShowHelp = true;
                dlg.Color = m_datarelationcurves[index_row].Color;

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    m_datarelationcurves[index_row].Color = dlg.Color;
                    RhinoDoc.ActiveDoc.Views.Redraw();

                }



                // The table is refilled and the surface rebuilt even when the dialog is cancelled.
                UpdateGridData();
            }
        }




        private void OnGridCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Skips the change events raised while UpdateGridData is filling the table.
            if (m_data_loaded == false)
            {
                return;
            }
            if (e.RowIndex < 0) return;
            int index_row = e.RowIndex;


            // anything else?...
            if (e.ColumnIndex == 2)
            {
                double x_0;
                // If the text does not parse, x_0 stays 0 and that becomes the new X scale.
                double.TryParse(dataGridView_user_data.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), out x_0);
                CurvePreview mk = m_datarelationcurves[index_row];
                // Scale is read, changed in one component and set back as a whole through the
                // property.
                PlaneExtent temp = mk.Scale;
                temp.X = x_0;
                m_datarelationcurves[index_row].Scale = temp;
            }

            if (e.ColumnIndex == 3)
            {
                double y_0;
                double.TryParse(dataGridView_user_data.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), out y_0);
                CurvePreview mk = m_datarelationcurves[index_row];

                PlaneExtent temp = mk.Scale;
                temp.Y = y_0;

                m_datarelationcurves[index_row].Scale = temp;
            }

            // update ok...
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        private void numericUpDown_value_ValueChanged(object sender, EventArgs e)
        {
            // The designer sets numericUpDown1's minimum to 3 and numericUpDown2's minimum to 1.
            m_grid.Rows = (int)numericUpDown1.Value;
            UpdateDataRelationCurve();
        }

        private void numericUpDown_value2_ValueChanged(object sender, EventArgs e)
        {
            m_grid.Columns = (int)numericUpDown2.Value;
            UpdateDataRelationCurve();
        }

        private void OnLivePreviewCheckedChanged(object sender, EventArgs e)
        {
            // m_smooth is flipped on each change event rather than copied from Checked;
            // OnModifiedSurface also resets it to false.
            m_smooth = !m_smooth;
            UpdateDataRelationCurve();
        }







        // final events //////////////////
        private void ControlForm_KeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Enter pressed while the OK button has focus commits, the same as clicking OK.
            if (e.KeyCode == Keys.Return)
            {
                ClearParentControls(true);
            }
        }


        private void btn_ok_Enter(object sender, EventArgs e)
        {
            // The OK, Cancel and help buttons use Checked as a focus highlight that is set on
            // Enter and cleared on Leave.
            buttonX_ok.Checked = true;
        }
        private void btn_ok_Leave(object sender, EventArgs e)
        {
            buttonX_ok.Checked = false;
        }


        private void OnOkClick(object sender, EventArgs e)
        {
            ClearParentControls(true);
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            ClearParentControls(false);
        }


        private void buttonX_cancel_Enter(object sender, EventArgs e)
        {
            buttonX_cancel.Checked = true;
        }
        private void buttonX_cancel_Leave(object sender, EventArgs e)
        {
            buttonX_cancel.Checked = false;
        }


        private void ControlForm_Escape(object sender, PreviewKeyDownEventArgs e)
        {
            // Escape pressed while the Cancel button has focus discards, the same as clicking
            // Cancel.
            if (e.KeyCode == Keys.Escape)
            {
                ClearParentControls(false);
            }
        }




       

        private void OnHelpEnter(object sender, EventArgs e)
        {
            buttonX_help.Checked = true;
        }
        private void OnHelpLeave(object sender, EventArgs e)
        {
            buttonX_help.Checked = false;
        }




        private void OnPaintDraw(object sender, DrawObjectEventArgs e)
        {

            // Polylines are drawn in the current layer's color, and the mesh is shaded with the
            // document's current material.
            Color m01 = RhinoDoc.ActiveDoc.Layers.CurrentLayer.Color;

            DisplayMaterial my_material_display = new DisplayMaterial(RhinoDoc.ActiveDoc.
                Materials[RhinoDoc.ActiveDoc.Materials.CurrentMaterialIndex]);

            // The wireframe display mode draws only the polylines; every other mode draws the
            // shaded mesh with the polylines on top.
            switch (e.Viewport.DisplayMode.EnglishName)
            {
                case Constantes.wire_frame:

                    if (m_polylines != null)
                    {// ilines polylines
                        foreach (Polyline curv in m_polylines)
                        {
                            e.Display.DrawPolyline(curv, m01, 1);
                        }
                    }
                  
                    break;
                default:

                    if (m_mesh != null)
                    {
                        e.Display.DrawMeshShaded(m_mesh, my_material_display);
                    }
                    // ilines polylines
                    if (m_polylines != null)
                    {
                        foreach (Polyline curv in m_polylines)
                        {
                            e.Display.DrawPolyline(curv, m01, 1);
                        }
                    }
                    break;
            }
        }


        // the box
        private void OnCCalculateBox(object sender, CalculateBoundingBoxEventArgs e)
        {
            // The bounds come from the builder's Breps rather than the cached mesh, so the view
            // extents cover the built surface.
            if (m_bp_builder == null) return;
            if (m_bp_builder.Breps == null) return;
            foreach (Brep B_rep in m_bp_builder.Breps)
            {
                e.IncludeBoundingBox(B_rep.GetBoundingBox(false));
            }
        }

        private void checkBoxX_flip_CheckedChanged(object sender, EventArgs e)
        {
            // Rebuilding runs UpdateDataRelationCurve, which applies the flip only while the
            // checkbox is checked.
            UpdateDataRelationCurve();
        }

        private void buttonX_help_Click(object sender, EventArgs e)
        {
            // The help page path is built on Constantes.help_img.
            LanguageScriptRunner.RunLocalizedScript(Constantes.help_img + @"/help/Cage_Fit_help.html");
        }
        #endregion



    }
}
