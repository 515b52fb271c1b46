/*
 * Runs an interactive subdivision-box tool inside a Rhino panel, with the shared settings object
 * holding the construction plane, the X, Y and Z sizes and the three division counts. Three
 * sources edit those settings: the numeric fields, the plane gizmo and the three distance
 * callbacks. Each edit writes the settings and then calls UpdatePreview, which rebuilds the
 * surface and the preview mesh that the display pipeline handlers draw. The handleValueChanges
 * flag is cleared whenever code writes into the fields, so those writes do not re-enter the field
 * handlers. OnControlLoad sets everything up, and the OK and Cancel paths tear it down through
 * ClearParentControls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace SurfaceTools {
    public partial class SubdivisionControl : HostPanel
    {
        public SubdivisionControl(RhinoDoc doc, BoxSettings settings) {
            InitializeComponent();
            ApplyUiStrings();
            this.doc = doc;
            handleValueChanges = true;
            this.settings = settings;
            // The size fields show as many decimals as the document's distance display precision,
            // replacing the designer's 2; the division fields keep whole numbers.
            sizeXNumeric.DecimalPlaces = this.doc.ModelDistanceDisplayPrecision;
            sizeYNumeric.DecimalPlaces = this.doc.ModelDistanceDisplayPrecision;
            sizeZNumeric.DecimalPlaces = this.doc.ModelDistanceDisplayPrecision;
        }

        private void ApplyUiStrings() {
            // A single string is chained into all three division labels, replacing the designer
            // text on each.
            divXLabel.Text = divYLabel.Text = divZLabel.Text = UiStrings.Div;
            smoothCheckBox.Text = UiStrings.Smooth;
        }

        /// <summary>
        /// Reached from the OK and Cancel buttons and from Return on either of them. Committing
        /// happens inside one undo record, so the added surface can be undone as a single step.
        /// Gizmos are switched off and the display handlers are unhooked before the panel is
        /// cleared; otherwise the preview would keep drawing after the panel is gone.
        /// </summary>
        public override void ClearParentControls(bool commit) {
            if (commit) {
                uint undoRecord = doc.BeginUndoRecord(UiStrings.Editing_surface);
                CommitSurface();
                doc.EndUndoRecord(undoRecord);
            }
            ShowGizmos(false);
            HookDisplay(false);
            if (this.Parent != null) {
                this.Parent.Controls.Clear();
            }
        }

        private void UpdatePreview() {
            // The surface is rebuilt from the current settings on every call, so each edit handler
            // only needs to update settings before calling this.
            surface = new SurfaceMeshBuilder(settings).GetSurface();
            if (smooth) {
                // The smooth path subdivides the surface, passing 2, and returns both the preview
                // mesh and the outline polylines in one call.
                previewMesh = Alsatia.Kernel.Geometry.CatmullClark.SubdivideToMesh(surface, 2, out polylines);
            } else {
                if (surface != null) {
                    surface.CreateMesh(out previewMesh, true);
                    surface.TryGetPolylines(out polylines);
                }
                if (previewMesh != null) {
                    // Unweld with a tolerance of 1 radian (about 57 degrees) splits vertices at
                    // sharper edges, and recomputing only face normals after clearing vertex
                    // normals gives the box flat, faceted shading.
                    previewMesh.Unweld(1d, true);
                    previewMesh.Normals.Clear();
                    previewMesh.FaceNormals.ComputeFaceNormals();
                }
            }
            // Each rebuild ends in a redraw, so callers that only change divisions or smoothing
            // need no redraw of their own.
            doc.Views.Redraw();
        }

        private void CommitSurface() {
            // The surface added is the one built by the latest UpdatePreview call, so whatever the
            // preview last showed is what gets committed.
            if (previewMesh != null) {
                MainPlugIn.Instance.Documents.AddSurface(surface, 2);
                MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Light;
                MainPlugIn.Instance.Documents.IsDirty = true;
            }
        }

        private void ShowGizmos(bool show) {
            if (show) {
                // Each distance callback measures along a plane through the settings origin whose
                // normal is one axis of the settings plane, so X distance runs along the plane's X
                // axis.
                Plane xPlane = new Plane(settings.Plane.Origin, settings.Plane.XAxis);
                Plane yPlane = new Plane(settings.Plane.Origin, settings.Plane.YAxis);
                Plane zPlane = new Plane(settings.Plane.Origin, settings.Plane.ZAxis);

                gizmo = new PlaneGizmo(settings.Plane);
                gizmo.ValueChanged += new EventHandler(OnGizmoPlaneChanged);
                gizmo.IsActive = true;

                // Each callback starts at the current size for its axis and raises a changed event
                // while dragging and a committed event at the end.
                xDistance = new PlaneDistanceCallback(xPlane, PlaneDistanceCallback.MeasureMode.Symmetric);
                xDistance.Distance = settings.X;
                xDistance.ValueChanged += new EventHandler(OnXDistanceChanged);
                xDistance.ValueCommitted += new EventHandler(OnXDistanceCommitted);
                xDistance.IsActive = true;

                yDistance = new PlaneDistanceCallback(yPlane, PlaneDistanceCallback.MeasureMode.Symmetric);
                yDistance.Distance = settings.Y;
                yDistance.ValueChanged += new EventHandler(OnYDistanceChanged);
                yDistance.ValueCommitted += new EventHandler(OnYDistanceCommitted);
                yDistance.IsActive = true;

                zDistance = new PlaneDistanceCallback(zPlane, PlaneDistanceCallback.MeasureMode.Symmetric);
                zDistance.Distance = settings.Z;
                zDistance.ValueChanged += new EventHandler(OnZDistanceChanged);
                zDistance.ValueCommitted += new EventHandler(OnZDistanceCommitted);
                zDistance.IsActive = true;
                return;
            }
            // Hiding only deactivates the objects and keeps the references, so SyncDistanceGizmos
            // can still write to them afterwards.
            if (gizmo != null) {
                gizmo.IsActive = false;
            }
            if (xDistance != null) {
                xDistance.IsActive = false;
            }
            if (yDistance != null) {
                yDistance.IsActive = false;
            }
            if (zDistance != null) {
                zDistance.IsActive = false;
            }
        }

        private void SyncDistanceGizmos() {
            // Pushes sizes typed into the fields back to the distance callbacks; the null checks
            // cover calls made before ShowGizmos has created them.
            if (xDistance != null) {
                xDistance.Distance = settings.X;
            }
            if (yDistance != null) {
                yDistance.Distance = settings.Y;
            }
            if (zDistance != null) {
                zDistance.Distance = settings.Z;
            }
        }

        private void OnGizmoPlaneChanged(object sender, EventArgs e) {
            settings.Plane = gizmo.Plane;
            UpdatePreview();
            // Only the new origin is passed on, so the distance callbacks follow the moved plane.
            xDistance.SetOrigin(settings.Plane.Origin);
            yDistance.SetOrigin(settings.Plane.Origin);
            zDistance.SetOrigin(settings.Plane.Origin);
            doc.Views.Redraw();
        }

        /// <summary>
        /// During a drag only the settings and preview change; the fields are left alone until the
        /// committed event.
        /// </summary>
        private void OnXDistanceChanged(object sender, EventArgs e) {
            settings.X = xDistance.Distance;
            UpdatePreview();
            doc.Views.Redraw();
        }

        private void OnYDistanceChanged(object sender, EventArgs e) {
            settings.Y = yDistance.Distance;
            UpdatePreview();
            doc.Views.Redraw();
        }

        private void OnZDistanceChanged(object sender, EventArgs e) {
            settings.Z = zDistance.Distance;
            UpdatePreview();
            doc.Views.Redraw();
        }

        private void OnXDistanceCommitted(object sender, EventArgs e) {
            // On commit, RefreshControls writes the final value into the fields with
            // handleValueChanges cleared, so the size field's ValueChanged does not feed the value
            // back a second time.
            settings.X = xDistance.Distance;
            UpdatePreview();
            RefreshControls();
            doc.Views.Redraw();
        }

        private void OnYDistanceCommitted(object sender, EventArgs e) {
            settings.Y = yDistance.Distance;
            UpdatePreview();
            RefreshControls();
            doc.Views.Redraw();
        }

        private void OnZDistanceCommitted(object sender, EventArgs e) {
            settings.Z = zDistance.Distance;
            RefreshControls();
            UpdatePreview();
            RefreshControls();
            doc.Views.Redraw();
        }

        private void OnControlLoad(object sender, EventArgs e) {
            // The layer's render material is captured once here and used by the second
            // display-mode branch in OnPostDrawObjects.
            int materialIndex = doc.Layers.CurrentLayer.RenderMaterialIndex;
            Material layerMaterial = doc.Materials[materialIndex];
            displayMaterial = new DisplayMaterial(layerMaterial);
            // The plane always starts from the active viewport's construction plane, replacing any
            // plane already in the settings.
            settings.Plane = doc.Views.ActiveView.ActiveViewport.ConstructionPlane();
            // Settings go into the fields first, and ApplyControlValues then reads the fields
            // back. Example: if settings.X is at or above the field maximum, the field keeps its
            // default of 0, and settings.X becomes 0. The preview is built before the display is
            // hooked, so the first frame already has a mesh.
            LoadValuesFromSettings();
            ApplyControlValues();
            UpdatePreview();
            HookDisplay(true);
            ShowGizmos(true);
            RefreshControls();
            doc.Views.Redraw();
        }

        private void LoadValuesFromSettings() {
            handleValueChanges = false;
            // The strict comparison also skips a value exactly equal to the maximum, since
            // RefreshControls raises the maximum only later.
            if (settings.X < (double)sizeXNumeric.Maximum) {
                sizeXNumeric.Value = (decimal)settings.X;
            }
            if (settings.Y < (double)sizeYNumeric.Maximum) {
                sizeYNumeric.Value = (decimal)settings.Y;
            }
            if (settings.Z < (double)sizeZNumeric.Maximum) {
                sizeZNumeric.Value = (decimal)settings.Z;
            }
            // Division values are not checked against the field range; the NumericUpDown Value
            // setter throws for anything below the Minimum of 1 or above the Maximum, which the
            // designer leaves at the default of 100.
            divXNumeric.Value = (decimal)settings.DivX;
            divYNumeric.Value = (decimal)settings.DivY;
            divZNumeric.Value = (decimal)settings.DivZ;
            handleValueChanges = true;
        }

        private void RefreshControls() {
            handleValueChanges = false;
            // The maximum is raised before Value is set, because the Value setter throws
            // ArgumentOutOfRangeException for a value above Maximum. For example, a settings.X
            // larger than the current maximum first becomes the new maximum, and then the value.
            if (sizeXNumeric.Maximum <= (decimal)settings.X) {
                sizeXNumeric.Maximum = (decimal)settings.X;
            }
            if (sizeYNumeric.Maximum <= (decimal)settings.Y) {
                sizeYNumeric.Maximum = (decimal)settings.Y;
            }
            if (sizeZNumeric.Maximum <= (decimal)settings.Z) {
                sizeZNumeric.Maximum = (decimal)settings.Z;
            }
            sizeXNumeric.Value = Convert.ToDecimal(settings.X);
            sizeYNumeric.Value = Convert.ToDecimal(settings.Y);
            sizeZNumeric.Value = Convert.ToDecimal(settings.Z);
            // The division fields get no such raising, so their counts must already lie between 1
            // and the division fields' Maximum.
            divXNumeric.Value = Convert.ToDecimal(settings.DivX);
            divYNumeric.Value = Convert.ToDecimal(settings.DivY);
            divZNumeric.Value = Convert.ToDecimal(settings.DivZ);
            handleValueChanges = true;
        }

        private void ApplyControlValues() {
            // Convert.ToInt32 rounds a decimal to the nearest integer, but the division fields
            // have no decimal places, so this matches the shown count.
            settings.DivX = Convert.ToInt32(divXNumeric.Value);
            settings.DivY = Convert.ToInt32(divYNumeric.Value);
            settings.DivZ = Convert.ToInt32(divZNumeric.Value);
            // Settings take the shown size here, so a field showing 5.00 sets that axis to
            // 5. The size handlers below store the shown value the same way.
            settings.X = Convert.ToDouble(sizeXNumeric.Value);
            settings.Y = Convert.ToDouble(sizeYNumeric.Value);
            settings.Z = Convert.ToDouble(sizeZNumeric.Value);
        }

        private void OnHelpClick(object sender, EventArgs e) {
            // Runs a localized script whose text comes from the string resources under the given
            // identifier.
            LanguageScriptRunner.RunLocalizedScript(StringResources.GetString(34108));
        }

        private void OnSizeXEnter(object sender, EventArgs e) {
            // Selecting the whole text on entry lets typed input replace the value; the other five
            // Enter handlers do the same for their own fields.
            sizeXNumeric.Select(0, sizeXNumeric.Text.Length);
        }

        private void OnSizeYEnter(object sender, EventArgs e) {
            sizeYNumeric.Select(0, sizeYNumeric.Text.Length);
        }

        private void OnSizeZEnter(object sender, EventArgs e) {
            sizeZNumeric.Select(0, sizeZNumeric.Text.Length);
        }

        private void OnDivXEnter(object sender, EventArgs e) {
            divXNumeric.Select(0, divXNumeric.Text.Length);
        }

        private void OnDivYEnter(object sender, EventArgs e) {
            divYNumeric.Select(0, divYNumeric.Text.Length);
        }

        private void OnDivZEnter(object sender, EventArgs e) {
            divZNumeric.Select(0, divZNumeric.Text.Length);
        }

        private void OnSmoothCheckedChanged(object sender, EventArgs e) {
            // This handler ignores handleValueChanges, and it needs no explicit redraw because
            // UpdatePreview ends in one.
            smooth = smoothCheckBox.Checked;
            UpdatePreview();
        }

        private void OnSizeXChanged(object sender, EventArgs e) {
            if (!handleValueChanges) {
                return;
            }
            double value = (double)sizeXNumeric.Value;
            // The equality test matches Ctrl held alone, so Ctrl+Shift falls to the single-axis
            // branch. Example: typing 5 with Ctrl held sets X, Y and Z to 5, and RefreshControls
            // then writes 5 into the Y and Z fields while the guard is cleared.
            if (Control.ModifierKeys == Keys.Control) {
                settings.X = value;
                settings.Y = value;
                settings.Z = value;
                RefreshControls();
            } else {
                settings.X = value;
            }
            // The new sizes are copied to the distance callbacks so that the gizmos match the
            // fields.
            SyncDistanceGizmos();
            UpdatePreview();
            doc.Views.Redraw();
        }

        private void OnSizeYChanged(object sender, EventArgs e) {
            if (!handleValueChanges) {
                return;
            }
            // Works the same way as the X handler, with Ctrl spreading the Y value to all three
            // axes.
            double value = (double)sizeYNumeric.Value;
            if (Control.ModifierKeys == Keys.Control) {
                settings.X = value;
                settings.Y = value;
                settings.Z = value;
                RefreshControls();
            } else {
                settings.Y = value;
            }
            SyncDistanceGizmos();
            UpdatePreview();
            doc.Views.Redraw();
        }

        private void OnSizeZChanged(object sender, EventArgs e) {
            if (!handleValueChanges) {
                return;
            }
            // Works the same way as the X handler, with Ctrl spreading the Z value to all three
            // axes.
            double value = (double)sizeZNumeric.Value;
            if (Control.ModifierKeys == Keys.Control) {
                settings.X = value;
                settings.Y = value;
                settings.Z = value;
                RefreshControls();
            } else {
                settings.Z = value;
            }
            SyncDistanceGizmos();
            UpdatePreview();
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        private void OnDivXChanged(object sender, EventArgs e) {
            if (!handleValueChanges) {
                return;
            }
            // The cast truncates toward zero, which is harmless here because the field holds whole
            // numbers. Ctrl held alone gives all three axes the same count.
            int value = (int)divXNumeric.Value;
            if (Control.ModifierKeys == Keys.Control) {
                settings.DivX = value;
                settings.DivY = value;
                settings.DivZ = value;
                RefreshControls();
            } else {
                settings.DivX = value;
            }
            // Divisions do not affect the distance callbacks, so no sync step is needed here.
            UpdatePreview();
        }

        private void OnDivYChanged(object sender, EventArgs e) {
            if (!handleValueChanges) {
                return;
            }
            int value = (int)divYNumeric.Value;
            if (Control.ModifierKeys == Keys.Control) {
                settings.DivX = value;
                settings.DivY = value;
                settings.DivZ = value;
                RefreshControls();
            } else {
                settings.DivY = value;
            }
            UpdatePreview();
        }

        private void OnDivZChanged(object sender, EventArgs e) {
            if (!handleValueChanges) {
                return;
            }
            int value = (int)divZNumeric.Value;
            if (Control.ModifierKeys == Keys.Control) {
                settings.DivX = value;
                settings.DivY = value;
                settings.DivZ = value;
                RefreshControls();
            } else {
                settings.DivZ = value;
            }
            UpdatePreview();
        }

        private void OnOkClick(object sender, EventArgs e) {
            ClearParentControls(true);
        }

        private void OnCancelClick(object sender, EventArgs e) {
            ClearParentControls(false);
        }

        private void OnOkPreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
            // Return on the focused OK button commits just like a click; Return on the focused
            // Cancel button discards.
            if (e.KeyCode == Keys.Return) {
                ClearParentControls(true);
            }
        }

        private void OnOkEnter(object sender, EventArgs e) {
            // Checked follows keyboard focus to highlight the focused button; the cancel and help
            // handlers do the same.
            okButton.Checked = true;
        }

        private void OnOkLeave(object sender, EventArgs e) {
            okButton.Checked = false;
        }

        private void OnCancelEnter(object sender, EventArgs e) {
            cancelButton.Checked = true;
        }

        private void OnCancelLeave(object sender, EventArgs e) {
            cancelButton.Checked = false;
        }

        private void OnCancelPreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
            if (e.KeyCode == Keys.Return) {
                ClearParentControls(false);
            }
        }

        private void OnHelpEnter(object sender, EventArgs e) {
            helpButton.Checked = true;
        }

        private void OnHelpLeave(object sender, EventArgs e) {
            helpButton.Checked = false;
        }

        private void HookDisplay(bool enable) {
            if (enable) {
                // These are static pipeline events, so every subscription here must be matched by
                // the removal in ClearParentControls, or the handlers would keep drawing and keep
                // this control referenced.
                DisplayPipeline.CalculateBoundingBox += new EventHandler<CalculateBoundingBoxEventArgs>(OnCalculateBoundingBox);
                DisplayPipeline.PostDrawObjects += new EventHandler<DrawEventArgs>(OnPostDrawObjects);
                DisplayPipeline.CalculateBoundingBoxZoomExtents += new EventHandler<CalculateBoundingBoxEventArgs>(OnCalculateBoundingBoxZoomExtents);
            } else {
                // Removing with a new delegate works because delegates for the same method on the
                // same instance compare equal.
                DisplayPipeline.CalculateBoundingBox -= new EventHandler<CalculateBoundingBoxEventArgs>(OnCalculateBoundingBox);
                DisplayPipeline.PostDrawObjects -= new EventHandler<DrawEventArgs>(OnPostDrawObjects);
                DisplayPipeline.CalculateBoundingBoxZoomExtents -= new EventHandler<CalculateBoundingBoxEventArgs>(OnCalculateBoundingBoxZoomExtents);
            }
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        private void OnPostDrawObjects(object sender, DrawEventArgs e) {
            // The layer color and the current document material are read on every frame, so
            // changes made while the panel is open show up at once.
            Color layerColor = doc.Layers.CurrentLayer.Color;
            DisplayMaterial currentMaterial = new DisplayMaterial(doc.Materials[doc.Materials.CurrentMaterialIndex]);
            string modeName = e.Viewport.DisplayMode.EnglishName;

            // The viewport's display mode name is compared with two resource strings. The first
            // match draws only the outline polylines. The second draws the mesh with the layer
            // material captured at load, plus the polylines. Any other mode draws the mesh with
            // the current document material.
            if (modeName != null && modeName == StringResources.GetString(22134)) {
                DrawPolylines(e.Display, layerColor);
                return;
            }

            if (modeName != null && modeName == StringResources.GetString(22117)) {
                if (previewMesh != null) {
                    e.Display.DrawMeshShaded(previewMesh, displayMaterial);
                }
                DrawPolylines(e.Display, layerColor);
                return;
            }

            if (previewMesh != null) {
                e.Display.DrawMeshShaded(previewMesh, currentMaterial);
            }
            DrawPolylines(e.Display, layerColor);
        }

        private void DrawPolylines(DisplayPipeline display, Color color) {
            if (polylines == null) {
                return;
            }
            foreach (Polyline polyline in polylines) {
                // Each outline is drawn in the given color with a thickness of 1 pixel.
                display.DrawPolyline(polyline, color, 1);
            }
        }

        private void OnCalculateBoundingBoxZoomExtents(object sender, CalculateBoundingBoxEventArgs e) {
            if (previewMesh != null) {
                // The preview mesh is not a document object, so it is added here to make zoom
                // extents include it.
                e.IncludeBoundingBox(previewMesh.GetBoundingBox(true));
            }
        }

        private void OnCalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e) {
            if (previewMesh != null) {
                // Adding the mesh bounds to the view's bounding box keeps the preview from being
                // clipped by the view's near and far planes.
                e.IncludeBoundingBox(previewMesh.GetBoundingBox(true));
            }
        }
    }
}
