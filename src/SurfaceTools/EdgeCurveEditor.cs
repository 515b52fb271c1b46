/*
 * Lets the user fit a selected edge loop of a surface object onto a curve, previewing the change
 * on a duplicate and then committing or discarding it. The constructor duplicates the selected
 * object, turns the edge selection into loop vertex indices, hooks display events so the duplicate
 * is drawn in place of the original, and creates two sliders over the curve domain. Each slider
 * change or flip snaps the duplicate's loop vertices again, between the current start and end
 * parameters. ClearParentControls unhooks everything, then either swaps the duplicate into the
 * document or disposes it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;

namespace SurfaceTools
{
    public class EdgeCurveEditor : HostPanel
    {
        /// <summary>
        /// Positions of the loop vertices, read from the original object in the same order as
        /// EdgeSelection.
        /// </summary>
        private readonly List<Point3d> selectedVertices;
        private readonly EdgeSelectionState selectionState;
        /// <summary>
        /// Curve parameters that bound the span the loop is snapped onto. Every snap passes both of
        /// them, so moving one slider keeps the other slider's last value.
        /// </summary>
        private double startParameter;
        private double endParameter;
        private ParameterSlider startSlider;
        private ParameterSlider endSlider;
        /// <summary>
        /// Working copy that every snap edits. This panel owns it until accept hands it to
        /// ReplaceObjects; cancel disposes it instead.
        /// </summary>
        private Alsatia.Kernel.Geometry.AlsatiaSurfaceObject previewObject;
        private readonly RhinoDoc document;
        private System.ComponentModel.IContainer components;
        private ButtonX helpButton;
        private ButtonX cancelButton;
        private ButtonX okButton;
        private CheckBox flipCheckBox;

        public EdgeCurveEditor(RhinoDoc doc, EdgeSelectionState state)
        {
            InitializeComponent();
            ApplyLocalization();
            document = doc;
            GizmoController.GetInstance().SetEnabled(false);
            // Edits go to the duplicate, so the original object stays unchanged until the user
            // accepts.
            previewObject = state.SelectedObject.Duplicate(true);
            selectionState = state;
            selectedVertices = new List<Point3d>();
            // The selection must be set before GetSelectedLoopVertices is read; EdgeSelection is then
            // replaced by the neighbor indices, and every later snap uses that list.
            selectionState.SelectedObject.SetSelection(selectionState.EdgeSelection);
            selectionState.EdgeSelection = new List<int>(selectionState.SelectedObject.GetSelectedLoopVertices());
            foreach (var edgeSelection in selectionState.EdgeSelection)
            {
                selectedVertices.Add(selectionState.SelectedObject.Vertexs[edgeSelection]);
            }
            // These handlers stay subscribed until ClearParentControls removes them.
            DisplayPipeline.CalculateBoundingBox += OnCalculateBoundingBox;
            DisplayPipeline.CalculateBoundingBoxZoomExtents += OnCalculateBoundingBox;
            DisplayPipeline.PreDrawObject += OnPreDrawObject;
            // Both parameters start at the domain ends, so the whole curve is used at first; for
            // example, a domain of [0,1] gives start 0 and end 1.
            startParameter = selectionState.Curve.Domain.Min;
            endParameter = selectionState.Curve.Domain.Max;
            startSlider = new ParameterSlider(selectionState.Curve, startParameter);
            endSlider = new ParameterSlider(selectionState.Curve, endParameter);
            startSlider.ValueChanged += OnStartSliderChanged;
            endSlider.ValueChanged += OnEndSliderChanged;
            // This first snap makes the preview match the curve before any slider moves.
            previewObject.SnapVerticesToCurve(selectionState.EdgeSelection, selectionState.Curve, startParameter, endParameter);
            document.Views.Redraw();
            startSlider.IsActive = true;
            endSlider.IsActive = true;
        }

        private void ApplyLocalization()
        {
            flipCheckBox.Text = UiStrings.Flip;
        }

        private void OnCalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
        {
            // Adds the preview's box so that view bounds and zoom extents cover vertices moved
            // outside the original's box.
            e.IncludeBoundingBox(previewObject.BoundingBox);
        }

        private void OnPreDrawObject(object sender, DrawObjectEventArgs e)
        {
            // Only the original object is hidden, and the preview mesh is drawn in its place; all
            // other objects draw normally.
            if (e.RhinoObject.Id == selectionState.SelectedObject.Id)
            {
                e.DrawObject = false;
                previewObject.DrawMesh(e.Display);
            }
        }

        private void OnEndSliderChanged(object sender, EventArgs e)
        {
            endParameter = endSlider.Parameter;
            previewObject.SnapVerticesToCurve(selectionState.EdgeSelection, selectionState.Curve, startParameter, endParameter);
        }

        private void OnStartSliderChanged(object sender, EventArgs e)
        {
            startParameter = startSlider.Parameter;
            previewObject.SnapVerticesToCurve(selectionState.EdgeSelection, selectionState.Curve, startParameter, endParameter);
        }

        /// <summary>
        /// Display handlers and slider events are removed first, so no snap or redraw reaches the
        /// preview after it is handed over or disposed.
        /// </summary>
        public override void ClearParentControls(bool accept)
        {
            DisplayPipeline.CalculateBoundingBox -= OnCalculateBoundingBox;
            DisplayPipeline.CalculateBoundingBoxZoomExtents -= OnCalculateBoundingBox;
            DisplayPipeline.PreDrawObject -= OnPreDrawObject;
            endSlider.IsActive = false;
            startSlider.IsActive = false;
            endSlider.ValueChanged -= OnEndSliderChanged;
            startSlider.ValueChanged -= OnStartSliderChanged;
            endSlider = null;
            startSlider = null;
            GizmoController.GetInstance().SetEnabled(true);
            if (accept)
            {
                ObjectSelectionSet documents = MainPlugIn.Instance.Documents;
                var originals = new List<Alsatia.Kernel.Geometry.AlsatiaSurfaceObject>();
                originals.Add(selectionState.SelectedObject);
                documents.ReplaceObjects(originals, previewObject);
                // The grouping script acts on whatever is selected after the replacement.
                RhinoApp.RunScript("_-ToolsGroupObject _Selected _Enter", false);
            }
            else
            {
                previewObject.Dispose();
            }
            if (Parent != null)
            {
                Parent.Controls.Clear();
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            ClearParentControls(true);
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            ClearParentControls(false);
        }

        private void FlipCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Reverse changes the curve held in the shared selection state. The parameters then
            // reset to the ends of the reversed domain, so any span trimmed with the sliders is
            // lost.
            selectionState.Curve.Reverse();
            startParameter = selectionState.Curve.Domain.Min;
            endParameter = selectionState.Curve.Domain.Max;
            startSlider.Parameter = startParameter;
            endSlider.Parameter = endParameter;
            previewObject.SnapVerticesToCurve(selectionState.EdgeSelection, selectionState.Curve, startParameter, endParameter);
        }

        private void HelpButton_Click(object sender, EventArgs e)
        {
            LanguageScriptRunner.RunLocalizedScript("http://forum.alsatia.com/d33089-slab");
        }

        /// <summary>
        /// Disposes the designer component container when disposing is true, then defers to the
        /// base panel.
        /// </summary>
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
        /// Places OK, cancel and help in a row at x 3, 37 and 71, with the flip box above them.
        /// </summary>
        private void InitializeComponent()
        {
            helpButton = new ButtonX();
            cancelButton = new ButtonX();
            okButton = new ButtonX();
            flipCheckBox = new CheckBox();
            SuspendLayout();
            helpButton.AccessibleRole = AccessibleRole.PushButton;
            helpButton.ColorTable = eButtonColor.BlueOrb;
            helpButton.FocusCuesEnabled = false;
            helpButton.Image = IconResources.ICO_BUTTON_HELP;
            helpButton.Location = new System.Drawing.Point(71, 61);
            helpButton.Name = "BtnHelp";
            helpButton.Size = new System.Drawing.Size(26, 29);
            helpButton.Style = eDotNetBarStyle.Office2007;
            helpButton.TabIndex = 12;
            helpButton.Click += HelpButton_Click;
            cancelButton.AccessibleRole = AccessibleRole.PushButton;
            cancelButton.ColorTable = eButtonColor.BlueOrb;
            cancelButton.FocusCuesEnabled = false;
            cancelButton.Image = IconResources.ICO_BUTTON_CANCEL;
            cancelButton.Location = new System.Drawing.Point(37, 61);
            cancelButton.Name = "BtnCancel";
            cancelButton.Size = new System.Drawing.Size(26, 29);
            cancelButton.Style = eDotNetBarStyle.Office2007;
            cancelButton.TabIndex = 11;
            cancelButton.Click += CancelButton_Click;
            okButton.AccessibleRole = AccessibleRole.PushButton;
            okButton.ColorTable = eButtonColor.BlueOrb;
            okButton.FocusCuesEnabled = false;
            okButton.Image = IconResources.ICO_BUTTON_OK;
            okButton.Location = new System.Drawing.Point(3, 61);
            okButton.Name = "BtnOk";
            okButton.Size = new System.Drawing.Size(26, 29);
            okButton.Style = eDotNetBarStyle.Office2007;
            okButton.TabIndex = 10;
            okButton.Click += OkButton_Click;
            flipCheckBox.AutoSize = true;
            flipCheckBox.Location = new System.Drawing.Point(6, 20);
            flipCheckBox.Name = "CheckBox1";
            flipCheckBox.Size = new System.Drawing.Size(42, 17);
            flipCheckBox.TabIndex = 13;
            flipCheckBox.Text = UiStrings.Flip;
            flipCheckBox.UseVisualStyleBackColor = true;
            flipCheckBox.CheckedChanged += FlipCheckBox_CheckedChanged;
            AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(flipCheckBox);
            Controls.Add(helpButton);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Name = "OpenSource.c645144781b9eeb2277ad9bf8f3851769";
            Size = new System.Drawing.Size(220, 92);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
