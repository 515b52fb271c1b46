using System;
using System.Windows.Forms;
using System.Drawing;
using Rhino;
using Alsatia.Kernel.Geometry;
using Alsatia.Kernel.Geometry.BaseGeometry;
using Rhino.DocObjects;
using Rhino.Display;
using Rhino.Geometry;
using DevComponents.DotNetBar;
using System.Collections.Generic;

namespace SurfaceTools
{
    public partial class PrimitiveEditor : HostPanel
    {
        private readonly RhinoDoc doc;
        private readonly CylinderSettings _settings;
        private AlsatiaSurface _AlsatiaSurface;
        private bool allowUpdates;
        private PlaneGizmo _planeGizmo;
        private PlaneDistanceCallback _RadiusArrow;
        private PlaneDistanceCallback _HeightArrow;
        private Mesh previewMesh;
        private bool smooth;
        private List<Polyline> polylines;
        private DisplayMaterial _MeshMaterial;

        public PrimitiveEditor(RhinoDoc doc, CylinderSettings primitive)
        {
            InitializeComponent();
            // This must come after InitializeComponent, which creates the controls being labelled.
            initializeText();

            this.doc = doc;

            // InitializeComponent runs while this flag is still false, so the designer's Value
            // assignments do not reach the handlers. From here on, field edits drive the surface.
            allowUpdates = true;

            _settings = primitive;


            // Both fields follow the document's display precision and override the designer's two
            // decimal places.
            numRadius.DecimalPlaces = doc.ModelDistanceDisplayPrecision;
            numHeight.DecimalPlaces = doc.ModelDistanceDisplayPrecision;
        }

        private void initializeText()
        {
            checkCapBottom.Text = UiStrings.Cap_Bottom;
            checkCapTop.Text = UiStrings.Cap_Top;
            checkCreaseT_B.Text = checkCreaseB_T.Text = UiStrings.Crease;
            checkSmooth.Text = UiStrings.Smooth;
            lblnumRadius.Text = UiStrings.Radius;
            lblnumHeight.Text = UiStrings.Height;
            lblnumDivRadius.Text = lblnumDivHeight.Text = UiStrings.Div;
        }

        //Update all elements by plane modification
        private void updatePlane(object sender, EventArgs e)
        {

            // The handles are re-anchored at the new origin so they stay attached to the moved
            // surface.
            _settings.Plane = _planeGizmo.Plane;
            updateSurface();

            _RadiusArrow.SetOrigin(_settings.Plane.Origin);
            _HeightArrow.SetOrigin(_settings.Plane.Origin);

            doc.Views.Redraw();
        }

        //Update all elements by Radius modification
        private void moveRadiusArrow(object sender, EventArgs e)
        {
            // While the handle is being dragged, only the surface follows. The fields are synced
            // once the drag is committed.
            _settings.Radius = _RadiusArrow.Distance;
            updateSurface();

            doc.Views.Redraw();
        }

        //Update all elements by Height modification
        private void moveHeightArrow(object sender, EventArgs e)
        {
            _settings.Height = _HeightArrow.Distance;
            updateSurface();

            doc.Views.Redraw();
        }

        //Update all elements by Radius modification with Arrow
        private void updateRadiusArrow(object sender, EventArgs e)
        {
            // On commit, the fields are synced to the dropped distance before the surface is
            // rebuilt.
            _settings.Radius = _RadiusArrow.Distance;
            updateUiNumerics();
            updateSurface();

            doc.Views.Redraw();
        }

        //Update all elements by Height modification with Arrow
        private void updateHeightArrow(object sender, EventArgs e)
        {
            _settings.Height = _HeightArrow.Distance;
            updateUiNumerics();
            updateSurface();

            doc.Views.Redraw();
        }

        //When the form is loading update all elements of the form
        private void loadUserInterface(object sender, EventArgs e)
        {
            // These tab indices override the ones set in the designer, giving the order in which
            // Tab moves through the fields.
            numHeight.TabIndex = 1;
            numDivRadius.TabIndex = 2;
            numRadius.TabIndex = 3;
            numDivHeight.TabIndex = 4;
            btnApply.TabIndex = 5;
            btnCancel.TabIndex = 6;
            btnOk.TabIndex = 7;


            int index = doc.Layers.CurrentLayer.RenderMaterialIndex;
            Material material = doc.Materials[index];
            _MeshMaterial = new DisplayMaterial(material);

            // The plane is set before the handles and the first surface are built, because both
            // read _settings.Plane.
            _settings.Plane = doc.Views.ActiveView.ActiveViewport.ConstructionPlane();//Initialize plane
            LoadControls();
            ReadControls();
            // The first preview mesh is built before the conduit is hooked, so the first redraw
            // already has something to draw.
            updateSurface();
            HookDisplay(true);
            // The handles take their starting distances from _settings. This call must stay after
            // ReadControls so they start at the sizes in the fields.
            ShowGizmos(true);
            updateUiNumerics();
            doc.Views.Redraw();

        }

        //Update all elements by DivRadius modification
        private void updateDivRadius(object sender, EventArgs e)
        {
            if (!allowUpdates)
                return;

            int value = (int)numDivRadius.Value;
            // Holding Ctrl sets both division counts to the same value. The other field is then
            // synced with its events suppressed.
            if (Control.ModifierKeys == Keys.Control)
            {
                _settings.DivRadius = value;
                _settings.DivHeight = value;
                updateUiNumerics();
            }
            else
            {
                _settings.DivRadius = value;
            }

            updateSurface();

        }

        //Update all elements by DivHeight modification
        private void updateDivHeight(object sender, EventArgs e)
        {
            if (!allowUpdates)
                return;

            int value = (int)numDivHeight.Value;

            if (Control.ModifierKeys == Keys.Control)
            {
                _settings.DivRadius = value;
                _settings.DivHeight = value;
                updateUiNumerics();
            }
            else
            {
                _settings.DivHeight = value;
            }

            updateSurface();

        }

        //Apply with Enter key
        private void onApplyKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Enter is caught in PreviewKeyDown because a button does not raise KeyDown for
            // Return.
            if (e.KeyCode == Keys.Return)
                ClearParentControls(true);
        }

        //Highlight apply button
        private void onApplyEnter(object sender, EventArgs e)
        {
            btnApply.Checked = true;
        }

        //Unhighlight apply button
        private void onApplyLeave(object sender, EventArgs e)
        {
            btnApply.Checked = false;
        }

        //On apply button
        private void onApplyClick(object sender, EventArgs e)
        {
            ClearParentControls(true);
        }

        //On cancel button
        private void onCancelClick(object sender, EventArgs e)
        {
            ClearParentControls(false);
        }

        //Highlight cancel button
        private void onCancelEnter(object sender, EventArgs e)
        {
            btnCancel.Checked = true;
        }

        //Unhighlight cancel button
        private void onCancelLeave(object sender, EventArgs e)
        {
            btnCancel.Checked = false;
        }

        //Cancel with Enter key
        private void onCancelKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                ClearParentControls(false);
        }

        //Highlight info button
        private void onOkEnter(object sender, EventArgs e)
        {
            btnOk.Checked = true;
        }

        //Unhighlight info button
        private void onOkLeave(object sender, EventArgs e)
        {
            btnOk.Checked = false;
        }

        //Update all elements by Radius modification
        private void updateRadius(object sender, EventArgs e)
        {
            if (!allowUpdates)
                return;

            double radius = (double)numRadius.Value;

            // Holding Ctrl makes height equal to radius. The arrows are then moved to match.
            if (Control.ModifierKeys == Keys.Control)
            {
                _settings.Radius = radius;
                _settings.Height = radius;
                updateUiNumerics();
            }
            else
            {
                _settings.Radius = radius;
            }

            updateArrows();//Update arrows

            updateSurface();

            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        //Update all elements by Height modification
        private void updateHeight(object sender, EventArgs e)
        {
            if (!allowUpdates)
                return;

            double height = (double)numHeight.Value;

            // Holding Ctrl makes radius equal to height.
            if (Control.ModifierKeys == Keys.Control)
            {
                _settings.Radius = height;
                _settings.Height = height;
                updateUiNumerics();
            }
            else
            {
                _settings.Height = height;
            }

            updateArrows();//Update arrows

            updateSurface();

            doc.Views.Redraw();
        }

        //On apply or cancel
        public override void ClearParentControls(bool editing)
        {

            #region Undo Mode

            if (editing)
            {

                // Everything editSf adds to the document falls inside one undo record, so a single
                // undo removes the applied surface.
                uint undoSerialNumber = doc.BeginUndoRecord(UiStrings.Editing_surface);

                editSf();

                doc.EndUndoRecord(undoSerialNumber);
            }

            #endregion

            // Hiding the handles and removing the pipeline handlers must happen on both apply and
            // cancel. The display events are static, so the preview would otherwise keep drawing
            // after the panel is cleared.
            ShowGizmos(false);//dispose plane control
            HookDisplay(false);//dispose conduit

            if (Parent != null)
                Parent.Controls.Clear();//clear controls parent
        }

        #region Methods

        private void updateUiNumerics()
        {

            // Writing Value raises ValueChanged. With the flag off, the update handlers return
            // early, so a field synced from code does not feed back into _settings or rebuild it
            // twice.
            allowUpdates = false; //annul events

            // NumericUpDown throws if Value is set outside Minimum to Maximum, so the range is
            // widened to the new size before the assignment below. Example: a handle dragged to
            // 5000 lifts Maximum to 5000 first.
            if (numRadius.Maximum <= (decimal)_settings.Radius)//update numeric max
                numRadius.Maximum = (decimal)_settings.Radius;


            if (numHeight.Maximum <= (decimal)_settings.Height)//update numeric max
                numHeight.Maximum = (decimal)_settings.Height;
            if (numRadius.Minimum > (decimal)_settings.Radius)
                numRadius.Minimum = (decimal)_settings.Radius;
            if (numHeight.Minimum > (decimal)_settings.Height)
                numHeight.Minimum = (decimal)_settings.Height;
            numRadius.Value = Convert.ToDecimal(_settings.Radius);
            numHeight.Value = Convert.ToDecimal(_settings.Height);
            numDivRadius.Value = Convert.ToDecimal(_settings.DivRadius);
            numDivHeight.Value = Convert.ToDecimal(_settings.DivHeight);

            allowUpdates = true; //up events

        }

        //Update surface values from controls
        private void ReadControls()
        {
            _settings.DivRadius = Convert.ToInt32(numDivRadius.Value);
            _settings.DivHeight = Convert.ToInt32(numDivHeight.Value);
            // Radius and height take the field values, as the handles store them.
            _settings.Radius = Convert.ToDouble(numRadius.Value);
            _settings.Height = Convert.ToDouble(numHeight.Value);

        }

        //Update UI
        private void LoadControls()
        {
            allowUpdates = false; //annul events

            // Sizes at or above Maximum are left out, so the field keeps its designer value. The
            // division counts are written without any range check.
            if (_settings.Radius < (double)numRadius.Maximum)//update numeric
                numRadius.Value = (decimal)_settings.Radius;

            if (_settings.Height < (double)numHeight.Maximum)//update numeric
                numHeight.Value = (decimal)_settings.Height;

            numDivRadius.Value = (decimal)_settings.DivRadius;
            numDivHeight.Value = (decimal)_settings.DivHeight;

            allowUpdates = true; //up events
        }

        // Update Surface
        private void updateSurface()
        {
            _AlsatiaSurface = new CylinderSurfaceBuilder(_settings).GetSurface();

            if (smooth)
            {

                previewMesh = CatmullClark.SubdivideToMesh(_AlsatiaSurface, 2, out polylines);

            }
            else
            {
                // If the builder returns null, previewMesh and polylines keep their previous values, so
                // the last valid preview stays on screen.
                if (_AlsatiaSurface != null)
                    _AlsatiaSurface.CreateMesh(out previewMesh, true);

                if (_AlsatiaSurface != null)
                    _AlsatiaSurface.TryGetPolylines(out polylines);
            }

            doc.Views.Redraw();

        }

        //This create (or destroy) all control about custom plane surface
        private void ShowGizmos(bool active)
        {
            if (active)
            {

                // Each Plane here is built from a point and a normal. The radius handle's plane
                // has the surface X axis as its normal, and the height handle's plane has the
                // surface Z axis.
                Plane planeX = new Plane(_settings.Plane.Origin, _settings.Plane.XAxis);
                Plane planey = new Plane(_settings.Plane.Origin, _settings.Plane.ZAxis);

                _planeGizmo = new PlaneGizmo(_settings.Plane);
                _planeGizmo.ValueChanged += new EventHandler(updatePlane);
                _planeGizmo.IsActive = true;


                _RadiusArrow = new PlaneDistanceCallback(planeX, PlaneDistanceCallback.MeasureMode.Radius);
                _RadiusArrow.Distance = _settings.Radius;
                _RadiusArrow.ValueChanged += new EventHandler(moveRadiusArrow);
                _RadiusArrow.ValueCommitted += new EventHandler(updateRadiusArrow);
                _RadiusArrow.IsActive = true;


                _HeightArrow = new PlaneDistanceCallback(planey, PlaneDistanceCallback.MeasureMode.Linear);
                _HeightArrow.Distance = _settings.Height;
                _HeightArrow.ValueChanged += new EventHandler(moveHeightArrow);
                _HeightArrow.ValueCommitted += new EventHandler(updateHeightArrow);
                _HeightArrow.IsActive = true;




            }
            else
            {


                // This assumes the handles were built during load; before that these fields are
                // null.
                _planeGizmo.IsActive = false;
                _RadiusArrow.IsActive = false;
                _HeightArrow.IsActive = false;

            }
        }

        //Update arrows
        private void updateArrows()
        {

            // The null checks let this run before the handles exist.
            if (_RadiusArrow != null)
                _RadiusArrow.Distance = _settings.Radius;

            if (_HeightArrow != null)
                _HeightArrow.Distance = _settings.Height;


        }

        // Add surface to document
        private void editSf()
        {
            // Clearing the flag sends updateSurface through the unsmoothed branch, so previewMesh
            // comes from toMesh before the null check below. The flag is then restored for the
            // preview.
            if (smooth)
            {
                smooth = false;
                updateSurface();

                smooth = true;
            }

            // A null previewMesh means no surface was meshed, and then nothing is added.
            if (previewMesh != null && _AlsatiaSurface != null)
            {
                MainPlugIn.Instance.Documents.Modified = true;
                MainPlugIn.Instance.Documents.AddSurface(_AlsatiaSurface, 2);
                MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Light;

                doc.Views.Redraw();
            }
        }

        //This create (or destroy) all conduits points plane custom mode
        private void HookDisplay(bool active)
        {

            if (active)
            {
                Rhino.Display.DisplayPipeline.CalculateBoundingBox += display_CalculateBoundingBox;
                Rhino.Display.DisplayPipeline.PostDrawObjects += OnPostDrawObjects;
                Rhino.Display.DisplayPipeline.CalculateBoundingBoxZoomExtents += DisplayPipeline_CalculateBoundingBoxZoomExtents;
            }
            else
            {
                Rhino.Display.DisplayPipeline.CalculateBoundingBox -= display_CalculateBoundingBox;
                Rhino.Display.DisplayPipeline.PostDrawObjects -= OnPostDrawObjects;
                Rhino.Display.DisplayPipeline.CalculateBoundingBoxZoomExtents -= DisplayPipeline_CalculateBoundingBoxZoomExtents;

            }

            doc.Views.Redraw();

        }

        private void OnPostDrawObjects(object sender, Rhino.Display.DrawEventArgs e)
        {

            Color someColor = doc.Layers.CurrentLayer.Color;
            DisplayMaterial material = new DisplayMaterial(doc.Materials[doc.Materials.CurrentMaterialIndex]);

            // Wireframe draws only the polylines. Shaded uses the layer render material captured
            // at load. Every other mode uses the document's current material, re-read on every
            // frame.
            switch (e.Viewport.DisplayMode.EnglishName)
            {

                case Alsatia.Kernel.Constantes.wire_frame:

                    if (polylines != null)
                    {
                        foreach (Polyline poly in polylines)
                        {
                            e.Display.DrawPolyline(poly, someColor, 1);
                        }
                    }
                    break;

                case "Shaded":

                    if (previewMesh != null)
                    {
                        e.Display.DrawMeshShaded(previewMesh, _MeshMaterial);
                    }

                    if (polylines != null)
                    {
                        foreach (Polyline poly in polylines)
                        {
                            e.Display.DrawPolyline(poly, someColor, 1);
                        }
                    }

                    break;



                default:

                    if (previewMesh != null)
                    {
                        e.Display.DrawMeshShaded(previewMesh, material);
                    }

                    if (polylines != null)
                    {
                        foreach (Polyline poly in polylines)
                        {
                            e.Display.DrawPolyline(poly, someColor, 1);
                        }
                    }

                    break;

            }

        }

        private void DisplayPipeline_CalculateBoundingBoxZoomExtents(object sender, CalculateBoundingBoxEventArgs e)
        {
            if (previewMesh != null)
            {
                // Without this, zoom extents would ignore the preview, since it is not a document
                // object yet.
                e.IncludeBoundingBox(previewMesh.GetBoundingBox(true));
            }
        }

        private void display_CalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
        {
            if (previewMesh != null)
            {
                // The preview mesh is added to the view bounds so the viewport does not clip it.
                e.IncludeBoundingBox(previewMesh.GetBoundingBox(true));
            }
        }


        //Update Cap
        private void updateCap(object sender, EventArgs e)
        {

            // All four check boxes share this handler, so every state is re-read on any change. It
            // is not gated by allowUpdates.
            _settings.CapBottom = checkCapBottom.Checked;
            _settings.CapTop = checkCapTop.Checked;
            _settings.CreaseBottom = checkCreaseB_T.Checked;
            _settings.CreaseTop = checkCreaseT_B.Checked;

            updateSurface();
        }

        //Update Smooth
        private void updateSmooth(object sender, EventArgs e)
        {

            smooth = checkSmooth.Checked;
            updateSurface();
        }

        //On select numeric define radius
        private void selectNumRadius(object sender, EventArgs e)
        {
            // Selecting all the text on entry lets typing replace the value instead of appending
            // to it.
            numRadius.Select(0, numRadius.Text.Length);
        }

        //On select numeric define height
        private void selectNumHeight(object sender, EventArgs e)
        {
            numHeight.Select(0, numHeight.Text.Length);
        }

        //On select numeric define radius divisions
        private void selectDivRadius(object sender, EventArgs e)
        {
            numDivRadius.Select(0, numDivRadius.Text.Length);
        }

        //On select numeric define height divisions
        private void selectDivHeight(object sender, EventArgs e)
        {
            numDivHeight.Select(0, numDivHeight.Text.Length);
        }

        //Show Info Message
        private void showMessage(object sender, EventArgs e)
        {
            LanguageScriptRunner.RunLocalizedScript("Message_Primitives");
        }

        protected override void Dispose(bool disposing)
        {
            if ((disposing) && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }


        #endregion

    }


}
