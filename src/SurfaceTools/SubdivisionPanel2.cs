/*
 * Lets the user set up a surface in the active construction plane from two extents, X and Y, and
 * two division counts, with an optional smoothed version, and previews it in the viewports until
 * OK or Cancel. The four numeric controls and the shared BoxSettings2 object are kept in step
 * through ReadControls and WriteControls, and each edit rebuilds the surface and preview mesh
 * through UpdateMesh. A plane gizmo and two distance handles write back into the same settings and
 * controls. PanelLoad must run first: it hooks the display pipeline and creates the gizmos, which
 * ClearParentControls later turns off, after adding the surface to the document if committing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Alsatia.Kernel.Geometry;
using Rhino;
using Rhino.Geometry;
using Rhino.Display;
using System.Drawing;
using Alsatia.Kernel.Geometry.BaseGeometry;

namespace SurfaceTools
{
    public partial class SubdivisionPanel2 : HostPanel
    {
        // Private Members
        //
        private readonly RhinoDoc doc;
        /// <summary>
        /// Settings object supplied by the caller and mutated in place by every handler; its Plane
        /// is replaced on load and whenever the plane gizmo moves.
        /// </summary>
        private readonly BoxSettings2 settings;
        /// <summary>
        /// Rebuilt from scratch by each UpdateMesh call; this surface, not the preview mesh, is
        /// what gets added to the document on commit.
        /// </summary>
        private AlsatiaSurface surface;
        /// <summary>
        /// Distance handles for X and Y; they stay null until ShowGizmos(true), so the
        /// value-changed handlers test them before syncing.
        /// </summary>
        private PlaneDistanceCallback distanceX;
        private PlaneDistanceCallback distanceY;
        private PlaneGizmo planeGizmo;
        /// <summary>
        /// Preview mesh drawn by the display handlers and included in bounding boxes; a commit only
        /// happens while it is non-null.
        /// </summary>
        private Mesh mesh;
        /// <summary>
        /// Mirrors checkBoxSmooth and selects the CatmullClark branch in UpdateMesh and the
        /// polyline branch when drawing.
        /// </summary>
        private bool smooth = false;
        /// <summary>
        /// Outline polylines drawn instead of mesh wires when smooth is set.
        /// </summary>
        private List<Polyline> polylines;
        /// <summary>
        /// Built once in PanelLoad from the current layer's render material, and used by only one
        /// of the display-mode branches.
        /// </summary>
        private DisplayMaterial displayMaterial;

        // Constructor
        //
        public SubdivisionPanel2(RhinoDoc document, BoxSettings2 boxSettings)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Add any initialization after the InitializeComponent() call
            //
            ApplyUiStrings();

            doc = document;
            settings = boxSettings;
           
            // Round the numeric
            // 
            numericY.DecimalPlaces = doc.ModelDistanceDisplayPrecision;
            // Done after InitializeComponent so the document's distance precision replaces the
            // fixed 2 decimal places the designer sets.
            numericX.DecimalPlaces = doc.ModelDistanceDisplayPrecision;
        }

        /// <summary>
        /// Both division labels receive the same localized text.
        /// </summary>
        private void ApplyUiStrings()
        {
            // Set user interface controls
            //
            labelDivX.Text = labelDivY.Text = UiStrings.Div;
            checkBoxSmooth.Text = UiStrings.Smooth;  
        }

        // Method Overrides
        //
        public override void ClearParentControls(bool commit)
        {
            // Commit change to document if required
            //
            if (commit)
            {                
                // Commit is skipped when no preview mesh was built, so OK then behaves like
                // Cancel.
                if (mesh != null)
                {
                    // Bracketing the add between BeginUndoRecord and EndUndoRecord with the
                    // returned serial lets one undo remove the new surface.
                    var hist = doc.BeginUndoRecord(UiStrings.Editing_surface);
                    MainPlugIn.Instance.Documents.AddSurface(this.surface, 2);
                    doc.EndUndoRecord(hist);
                    MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Light;
                    MainPlugIn.Instance.Documents.HasChanged = true;
                    doc.Views.Redraw();
                }
            }
            // Gizmos and display hooks are turned off before the panel is removed, so the pipeline
            // stops drawing and sizing the preview.
            ShowGizmos(false);
            HookDisplay(false);
            if (this.Parent != null)
            {
                // Clears every control in the parent, this panel included, not only this one.
                this.Parent.Controls.Clear();
            }
            doc.Views.Redraw();
        }

        // Events
        // 
        private void PanelLoad(object sender, EventArgs e)
        {
            // Set display material
            //
            int i = doc.Layers.CurrentLayer.RenderMaterialIndex;
            Rhino.DocObjects.Material _mat = doc.Materials[i];
            displayMaterial = new DisplayMaterial(_mat);

            // The active viewport's construction plane overwrites whatever plane the settings
            // held.
            settings.Plane = doc.Views.ActiveView.ActiveViewport.ConstructionPlane();

            // Order matters: ReadControls loads the designer defaults into settings before
            // UpdateMesh builds the first mesh, and ShowGizmos reads settings.Plane, X and Y.
            // WriteControls writes back equal values, so it raises no ValueChanged events.
            ReadControls();
            UpdateMesh();
            HookDisplay(true);
            ShowGizmos(true);
            WriteControls();

            // Redraw the view Port
            // 
            doc.Views.Redraw();

            // Set focus in the Text Box
            //
            this.Focus();
            numericX.Focus();
            // Selecting the whole text lets the first keystroke replace the value instead of
            // inserting into it.
            numericX.Select(0, numericX.Text.Length); 
        }

        /// <summary>
        /// Each numeric Enter handler selects all text so tabbing into a field and typing replaces
        /// its value.
        /// </summary>
        private void NumericYEnter(object sender, EventArgs e)
        {
            // Select the text
            // 
            numericY.Select(0, numericY.Text.Length);
        }

        private void NumericXEnter(object sender, EventArgs e)
        {
            // Select the text
            // 
            numericX.Select(0, numericX.Text.Length); 
        }

        private void NumericDivXEnter(object sender, EventArgs e)
        {
            // Select the text
            //
            numericDivX.Select(0, numericDivX.Text.Length);
        }

        private void NumericDivYEnter(object sender, EventArgs e)
        {
            // Select the text
            //
            numericDivY.Select(0, numericDivY.Text.Length);
        }

        /// <summary>
        /// Rebuilds the preview immediately so toggling the checkbox switches between the plain and
        /// subdivided mesh.
        /// </summary>
        private void CheckBoxSmoothCheckedChanged(object sender, EventArgs e)
        {
            // Just Update the Surface
            // 
            smooth = checkBoxSmooth.Checked;
            UpdateMesh();                   
        }

        /// <summary>
        /// With Ctrl alone held, X and Y become equal: typing 7 sets both settings to 7 and
        /// WriteControls pushes 7 into numericY, whose own handler runs once more but finds the
        /// values already equal.
        /// </summary>
        private void NumericXValueChanged(object sender, EventArgs e)
        {
            // Evaluate value
            //
            double value = (double)this.numericX.Value;
            // Exact equality, so Ctrl combined with Shift or Alt takes the single-axis branch.
            if (ModifierKeys == Keys.Control)
            {
                settings.X = value;
                settings.Y = value;
                WriteControls();
            }
            else
            {
                settings.X = value;
            }
            // Update the surface
            //
            ReadControls();
            UpdateMesh();

            // Update length
            // 
            if (distanceX != null)
            {
                // The handle is only written when its distance differs from the control, which
                // keeps a drag-driven update from writing back the same value.
                if (Math.Abs(distanceX.Distance - (double)numericX.Value) > double.Epsilon)
                {
                    distanceX.Distance = (double)numericX.Value;
                }
            }
            if (distanceY != null)
            {
                if (Math.Abs(distanceY.Distance - (double)numericY.Value) > double.Epsilon)
                {
                    distanceY.Distance = (double)numericY.Value;
                }
            }

            // Redraw the view Port
            // 
            doc.Views.Redraw();
        }

        /// <summary>
        /// Same flow as NumericXValueChanged with the roles of X and Y swapped.
        /// </summary>
        private void NumericYValueChanged(object sender, EventArgs e)
        {
            // Evaluate value
            //
            double value = (double)this.numericY.Value;
            if (ModifierKeys == Keys.Control)
            {
                settings.X = value;
                settings.Y = value;
                WriteControls();
            }
            else
            {
                settings.Y = value;
            }
            ReadControls();
            UpdateMesh();

            // Update length
            // 
            if (distanceX != null)
            {
                if (Math.Abs(distanceX.Distance - (double)numericX.Value) > double.Epsilon)
                {
                    distanceX.Distance = (double)numericX.Value;
                }
            }
            if (distanceY != null)
            {
                if (Math.Abs(distanceY.Distance - (double)numericY.Value) > double.Epsilon)
                {
                    distanceY.Distance = (double)numericY.Value;
                }
            }

            // Redraw the view Port
            // 
            doc.Views.Redraw();
        }

        /// <summary>
        /// Division counts have no decimal places and, with no Maximum set, keep the NumericUpDown
        /// default range ending at 100, starting from the designer Minimum of 1; Ctrl alone copies
        /// the count to both axes.
        /// </summary>
        private void NumericDivXValueChanged(object sender, EventArgs e)
        {
            // Evaluate value
            //
            int i = (int)this.numericDivX.Value;
            if (ModifierKeys == Keys.Control)
            {
                settings.DivX = i;
                settings.DivY = i;
                WriteControls();
            }
            else
            {
                settings.DivX = i;
            }
            ReadControls();
            UpdateMesh();

            // Update length
            // 
            if (distanceX != null)
            {
                // A division change leaves X and Y untouched, so these distance checks normally
                // find nothing to update.
                if (Math.Abs(distanceX.Distance - (double)numericX.Value) > double.Epsilon)
                {
                    distanceX.Distance = (double)numericX.Value;
                }
            }
            if (distanceY != null)
            {
                if (Math.Abs(distanceY.Distance - (double)numericY.Value) > double.Epsilon)
                {
                    distanceY.Distance = (double)numericY.Value;
                }
            }

            // Redraw the view Port
            // 
            doc.Views.Redraw();
        }

        private void NumericDivYValueChanged(object sender, EventArgs e)
        {
            // Evaluate value
            //
            int i = (int)this.numericDivY.Value;

            if (ModifierKeys == Keys.Control)
            {
                settings.DivX = i;
                settings.DivY = i;
                WriteControls();
            }
            else
            {
                settings.DivY = i;
            }
            
            ReadControls();
            UpdateMesh();
            // Update length
            // 
            if (distanceX != null)
            {
                if (Math.Abs(distanceX.Distance - (double)numericX.Value) > double.Epsilon)
                {
                    distanceX.Distance = (double)numericX.Value;
                }
            }
            if (distanceY != null)
            {
                if (Math.Abs(distanceY.Distance - (double)numericY.Value) > double.Epsilon)
                {
                    distanceY.Distance = (double)numericY.Value;
                }
            }

            // Redraw the view Port
            // 
            doc.Views.Redraw();
        }

        /// <summary>
        /// OK commits the surface; Cancel passes false and only tears the preview down.
        /// </summary>
        private void ButtonOkClick(object sender, EventArgs e)
        {
            // Good exit
            //
            ClearParentControls(true);
        }

        private void ButtonCancelClick(object sender, EventArgs e)
        {
            // Bad Exit
            //
            ClearParentControls(false);
        }

        /// <summary>
        /// Enter and Leave toggle Checked on the OK, Cancel and Help buttons to highlight the one
        /// that has focus.
        /// </summary>
        private void ButtonOkEnter(object sender, EventArgs e)
        {
            // OK Highlight
            // 
            buttonOk.Checked = true;
        }

        private void ButtonOkLeave(object sender, EventArgs e)
        {
            // Default color
            //
            buttonOk.Checked = false;
        }

        private void ButtonOkPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Return on a focused OK button commits as a click would.
            if (e.KeyCode == Keys.Return)
            {
                ClearParentControls(true);
            }
        }

        private void ButtonCancelEnter(object sender, EventArgs e)
        {
            // OK Highlight
            // 
            buttonCancel.Checked = true;        
        }

        private void ButtonCancelLeave(object sender, EventArgs e)
        {
            // Default color
            //
            buttonCancel.Checked = false;
        }

        private void ButtonCancelPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Return on a focused Cancel button discards the preview.
            if (e.KeyCode == Keys.Return)
            {
                ClearParentControls(false);
            }
        }

        private void ButtonHelpEnter(object sender, EventArgs e)
        {
            // OK Highlight
            // 
            buttonHelp.Checked = true; 
        }

        private void ButtonHelpLeave(object sender, EventArgs e)
        {
            // Default color
            //
            buttonHelp.Checked = false;
        }

        private void ButtonHelpClick(object sender, EventArgs e)
        {
            // Show help
            //   
            LanguageScriptRunner.RunLocalizedScript(StringResources.GetString(34263));
        }

        // Helpers
        // 
        private void HookDisplay(bool enable)
        {
            // The pipeline events are static and outlive this panel, so the same three handlers
            // must be removed on teardown; the new delegates built here compare equal to the ones
            // added because they share target and method.
            if (enable)
            {
                // The bounding box handlers keep the preview mesh inside clipping and zoom-extents
                // calculations even though it is not a document object.
                Rhino.Display.DisplayPipeline.CalculateBoundingBox += new EventHandler<CalculateBoundingBoxEventArgs>(DisplayCalculateBoundingBox);
                Rhino.Display.DisplayPipeline.PostDrawObjects += new EventHandler<DrawEventArgs>(DisplayPostDrawObjects);
                Rhino.Display.DisplayPipeline.CalculateBoundingBoxZoomExtents += new EventHandler<CalculateBoundingBoxEventArgs>(DisplayCalculateBoundingBoxZoomExtents);
            }
            else
            {
                Rhino.Display.DisplayPipeline.CalculateBoundingBox -= new EventHandler<CalculateBoundingBoxEventArgs>(DisplayCalculateBoundingBox);
                Rhino.Display.DisplayPipeline.PostDrawObjects -= new EventHandler<DrawEventArgs>(DisplayPostDrawObjects);
                Rhino.Display.DisplayPipeline.CalculateBoundingBoxZoomExtents -= new EventHandler<CalculateBoundingBoxEventArgs>(DisplayCalculateBoundingBoxZoomExtents);
            }
            this.doc.Views.Redraw();
        }        

        /// <summary>
        /// Copies all four controls into settings; Convert.ToInt32 rounds the decimal, but division
        /// controls only hold whole numbers.
        /// </summary>
        private void ReadControls()
        {
            settings.DivX = Convert.ToInt32(numericDivX.Value);
            settings.DivY = Convert.ToInt32(this.numericDivY.Value);
            settings.X = Convert.ToDouble(numericX.Value);
            settings.Y = Convert.ToDouble(numericY.Value);
        }

        /// <summary>
        /// Setting Value raises ValueChanged when the value differs, and each settings value must
        /// lie within that control's Minimum and Maximum.
        /// </summary>
        private void WriteControls()
        {
            numericX.Value = Convert.ToDecimal(settings.X);
            numericY.Value = Convert.ToDecimal(settings.Y);
            numericDivX.Value = Convert.ToDecimal(settings.DivX);
            numericDivY.Value = Convert.ToDecimal(settings.DivY);
        }

        /// <summary>
        /// Builds a new surface from the current settings on every call rather than editing the
        /// previous one.
        /// </summary>
        private void UpdateMesh()
        {
            // Mesh Faces
            // 
            surface = new PlaneGridBuilder(settings).GetSurface();
            if (smooth)
            {
                // The smooth branch takes both the mesh and the outline polylines from
                // CatmullClark, called with the argument 2.
                mesh = CatmullClark.SubdivideToMesh(surface, 2, out polylines);
            }
            else
            {
                if (surface != null)
                {
                    surface.CreateMesh(out mesh, true);
                }
                if (surface != null)
                {
                    surface.TryGetPolylines(out polylines);
                }

                // Unweld uses a 1.0 radian angle tolerance, then vertex normals are cleared and
                // face normals recomputed from the unwelded faces.
                mesh.Unweld(1.0, true);
                mesh.Normals.Clear();
                mesh.FaceNormals.ComputeFaceNormals();
            }

            // Redraw the view Port
            // 
            doc.Views.Redraw(); 
        }

        /// <summary>
        /// Creates new gizmo objects on each enable; the disable branch only deactivates them and
        /// leaves their event handlers attached.
        /// </summary>
        private void ShowGizmos(bool enable)
        {
            if (enable)
            {
                // Each handle's plane is built from the settings origin with an axis as its
                // normal, so distance X is measured along the plane's X axis and distance Y along
                // its Y axis.
                Plane _planeX = new Plane(settings.Plane.Origin, settings.Plane.XAxis);
                Plane _planeY = new Plane(settings.Plane.Origin, settings.Plane.YAxis);

                planeGizmo = new PlaneGizmo(settings.Plane);
                planeGizmo.ValueChanged += new EventHandler(PlaneGizmoChanged);
                planeGizmo.IsActive = true;

                PlaneDistanceCallback _x = new PlaneDistanceCallback(_planeX, PlaneDistanceCallback.MeasureMode.Radius);
                _x.Distance = settings.X;
                distanceX = _x;
                distanceX.ValueChanged += new EventHandler(DistanceXChanged);
                distanceX.ValueCommitted += new EventHandler(DistanceXCommitted);
                distanceX.IsActive = true;

                PlaneDistanceCallback _y = new PlaneDistanceCallback(_planeY, PlaneDistanceCallback.MeasureMode.Radius);
                _y.Distance = settings.Y;
                distanceY = _y;
                distanceY.ValueChanged += new EventHandler(DistanceYChanged);
                distanceY.ValueCommitted += new EventHandler(DistanceYCommitted);
                distanceY.IsActive = true;
            }
            else
            {
                // Null checks let teardown run even if the gizmos were never created.
                if (planeGizmo != null)
                {
                    planeGizmo.IsActive = false;
                }
                if (distanceX != null)
                {
                    distanceX.IsActive = false;
                }
                if (distanceY != null)
                {
                    distanceY.IsActive = false;
                }
            }
        }

        private void DistanceYCommitted(object sender, EventArgs e)
        {
            // Clamps the handle distance into the control's range: a drag to -3 sets Minimum, one
            // beyond Maximum sets Maximum. Setting Value raises NumericYValueChanged, which is how
            // a drag reaches the settings and the mesh.
            numericY.Value = Math.Max(numericY.Minimum, Math.Min(numericY.Maximum, (decimal)distanceY.Distance));
        }

        private void DistanceXCommitted(object sender, EventArgs e)
        {
            numericX.Value = Math.Max(numericX.Minimum, Math.Min(numericX.Maximum, (decimal)distanceX.Distance));
        }

        /// <summary>
        /// Moving the plane gizmo replaces the settings plane and moves both handles to its new
        /// origin; the extents stay the same and the mesh is rebuilt in the new plane.
        /// </summary>
        private void PlaneGizmoChanged(object sender, EventArgs e)
        {
            settings.Plane = planeGizmo.Plane;
            distanceX.SetOrigin(settings.Plane.Origin);
            distanceY.SetOrigin(settings.Plane.Origin);
            UpdateMesh();
            
            doc.Views.Redraw();
        }

        /// <summary>
        /// Fires during a drag, so the control and mesh follow the handle live, not only when the
        /// drag is committed.
        /// </summary>
        private void DistanceYChanged(object sender, EventArgs e)
        {
            numericY.Value = Math.Max(numericY.Minimum, Math.Min(numericY.Maximum, (decimal)distanceY.Distance));
        }

        private void DistanceXChanged(object sender, EventArgs e)
        {
            numericX.Value = Math.Max(numericX.Minimum, Math.Min(numericX.Maximum, (decimal)distanceX.Distance));
        }

        /// <summary>
        /// Picks drawing by the viewport display mode's English name against two resource strings:
        /// the first branch draws only edges, the second shades with displayMaterial from load, and
        /// every other mode shades with the document's current material, looked up anew on each
        /// draw. Edges use the current layer color: mesh wires when plain, the subdivision
        /// polylines when smooth.
        /// </summary>
        private void DisplayPostDrawObjects(object sender, DrawEventArgs e)
        {
            // Obtain the active material from the document
            //
            System.Drawing.Color c = this.doc.Layers.CurrentLayer.Color;
            DisplayMaterial _m = new DisplayMaterial(this.doc.Materials[this.doc.Materials.CurrentMaterialIndex]);
            string mode = e.Viewport.DisplayMode.EnglishName;
            if (mode == StringResources.GetString(22134))
            {
                if (mesh != null)
                {
                    if (!smooth)
                    {
                        e.Display.DrawMeshWires(mesh, c);
                    }
                    else
                    {
                        foreach (Polyline _pline in polylines)
                        {
                            e.Display.DrawPolyline(_pline, c, 1);
                        }
                    }
                }
            }
            else if (mode == StringResources.GetString(22117))
            {
                if (mesh != null)
                {
                    e.Display.DrawMeshShaded(mesh, displayMaterial);
                    if (!smooth)
                    {
                        e.Display.DrawMeshWires(mesh, c);
                    }
                    else
                    {
                        foreach (Polyline _pline in polylines)
                        {
                            e.Display.DrawPolyline(_pline, c, 1);
                        }
                    }
                }
            }
            else
            {
                if (mesh != null)
                {
                    e.Display.DrawMeshShaded(mesh, _m);
                    if (!smooth)
                    {
                        e.Display.DrawMeshWires(mesh, c);
                    }
                    else
                    {
                        foreach (Polyline _pline in polylines)
                        {
                            e.Display.DrawPolyline(_pline, c, 1);
                        }
                    }
                }
            }
        }

        private void DisplayCalculateBoundingBoxZoomExtents(object sender, CalculateBoundingBoxEventArgs e)
        {
            if (this.mesh != null)
            {
                // Passing true asks for an accurate mesh bounding box; CalculateBoundingBox below
                // does the same.
                e.IncludeBoundingBox(this.mesh.GetBoundingBox(true));
            }
        }

        private void DisplayCalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
        {
            if (this.mesh != null)
            {
                e.IncludeBoundingBox(this.mesh.GetBoundingBox(true));
            }
        }
    }
}
