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
        private readonly CylinderSettings _Surface;
        private AlsatiaSurface _AlsatiaSurface;
        private bool modifyingProcess;
        private PlaneGizmo _Plane;
        private PlaneDistanceCallback _RadiusArrow;
        private PlaneDistanceCallback _HeightArrow;
        private Mesh preMesh;
        private bool smooth;
        private List<Polyline> lPoints;
        private DisplayMaterial _MeshMaterial;

        public PrimitiveEditor(RhinoDoc doc, CylinderSettings primitive)
        {
            InitializeComponent();
            // This must come after InitializeComponent, which creates the controls being labelled.
            initializeText();

            this.doc = doc;

            // InitializeComponent runs while this flag is still false, so the designer's Value
            // assignments do not reach the handlers. From here on, field edits drive the surface.
            modifyingProcess = true;

            _Surface = primitive;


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
            _Surface.Plane = _Plane.Plane;
            updateSurface();

            _RadiusArrow.SetOrigin(_Surface.Plane.Origin);
            _HeightArrow.SetOrigin(_Surface.Plane.Origin);

            doc.Views.Redraw();
        }

        //Update all elements by Radius modification
        private void moveRadiusArrow(object sender, EventArgs e)
        {
            // While the handle is being dragged, only the surface follows. The fields are synced
            // once the drag is committed.
            _Surface.Radius = _RadiusArrow.Distance;
            updateSurface();

            doc.Views.Redraw();
        }

        //Update all elements by Height modification
        private void moveHeightArrow(object sender, EventArgs e)
        {
            _Surface.Height = _HeightArrow.Distance;
            updateSurface();

            doc.Views.Redraw();
        }

        //Update all elements by Radius modification with Arrow
        private void updateRadiusArrow(object sender, EventArgs e)
        {
            // On commit, the fields are synced to the dropped distance before the surface is
            // rebuilt.
            _Surface.Radius = _RadiusArrow.Distance;
            updateUiNumerics();
            updateSurface();

            doc.Views.Redraw();
        }

        //Update all elements by Height modification with Arrow
        private void updateHeightArrow(object sender, EventArgs e)
        {
            _Surface.Height = _HeightArrow.Distance;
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
            Material matIndex = doc.Materials[index];
            _MeshMaterial = new DisplayMaterial(matIndex);

            // The plane is set before the handles and the first surface are built, because both
            // read _Surface.Plane.
            _Surface.Plane = doc.Views.ActiveView.ActiveViewport.ConstructionPlane();//Initialize plane
            createUiNumerics();
            updateNumerics();
            // The first preview mesh is built before the conduit is hooked, so the first redraw
            // already has something to draw.
            updateSurface();
            createConduitPoints(true);
            // The handles take their starting distances from _Surface. This call must stay after
            // updateNumerics so they start at the sizes in the fields.
            ceateControlJuncture(true);
            updateUiNumerics();
            doc.Views.Redraw();

        }

        //Update all elements by DivRadius modification
        private void updateDivRadius(object sender, EventArgs e)
        {
            if (!modifyingProcess)
                return;

            int value = (int)numDivRadius.Value;
            // Holding Ctrl sets both division counts to the same value. The other field is then
            // synced with its events suppressed.
            if (Control.ModifierKeys == Keys.Control)
            {
                _Surface.DivRadius = value;
                _Surface.DivHeight = value;
                updateUiNumerics();
            }
            else
            {
                _Surface.DivRadius = value;
            }

            updateSurface();

        }

        //Update all elements by DivHeight modification
        private void updateDivHeight(object sender, EventArgs e)
        {
            if (!modifyingProcess)
                return;

            int value = (int)numDivHeight.Value;

            if (Control.ModifierKeys == Keys.Control)
            {
                _Surface.DivRadius = value;
                _Surface.DivHeight = value;
                updateUiNumerics();
            }
            else
            {
                _Surface.DivHeight = value;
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
            if (!modifyingProcess)
                return;

            double radius = (double)numRadius.Value;

            // Holding Ctrl makes height equal to radius. The arrows are then moved to match.
            if (Control.ModifierKeys == Keys.Control)
            {
                _Surface.Radius = radius;
                _Surface.Height = radius;
                updateUiNumerics();
            }
            else
            {
                _Surface.Radius = radius;
            }

            updateArrows();//Update arrows

            updateSurface();

            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        //Update all elements by Height modification
        private void updateHeight(object sender, EventArgs e)
        {
            if (!modifyingProcess)
                return;

            double height = (double)numHeight.Value;

            // Holding Ctrl makes radius equal to height.
            if (Control.ModifierKeys == Keys.Control)
            {
                _Surface.Radius = height;
                _Surface.Height = height;
                updateUiNumerics();
            }
            else
            {
                _Surface.Height = height;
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

                bool ok = doc.EndUndoRecord(undoSerialNumber);
            }

            #endregion

            // Hiding the handles and removing the pipeline handlers must happen on both apply and
            // cancel. The display events are static, so the preview would otherwise keep drawing
            // after the panel is cleared.
            ceateControlJuncture(false);//dispose plane control
            createConduitPoints(false);//dispose conduit

            if (Parent != null)
                Parent.Controls.Clear();//clear controls parent
        }

        #region Methods

        private void updateUiNumerics()
        {

            // Writing Value raises ValueChanged. With the flag off, the update handlers return
            // early, so a field synced from code does not feed back into _Surface or rebuild it
            // twice.
            modifyingProcess = false; //annul events

            // NumericUpDown throws if Value is set outside Minimum to Maximum, so the range is
            // widened to the new size before the assignment below. Example: a handle dragged to
            // 5000 lifts Maximum to 5000 first.
            if (numRadius.Maximum <= (decimal)_Surface.Radius)//update numeric max
                numRadius.Maximum = (decimal)_Surface.Radius;


            if (numHeight.Maximum <= (decimal)_Surface.Height)//update numeric max
                numHeight.Maximum = (decimal)_Surface.Height;
            if (numRadius.Minimum > (decimal)_Surface.Radius)
                numRadius.Minimum = (decimal)_Surface.Radius;
            if (numHeight.Minimum > (decimal)_Surface.Height)
                numHeight.Minimum = (decimal)_Surface.Height;
            numRadius.Value = Convert.ToDecimal(_Surface.Radius);
            numHeight.Value = Convert.ToDecimal(_Surface.Height);
            numDivRadius.Value = Convert.ToDecimal(_Surface.DivRadius);
            numDivHeight.Value = Convert.ToDecimal(_Surface.DivHeight);

            modifyingProcess = true; //up events

        }

        //Update surface values from controls
        private void updateNumerics()
        {
            _Surface.DivRadius = Convert.ToInt32(numDivRadius.Value);
            _Surface.DivHeight = Convert.ToInt32(numDivHeight.Value);
            // Radius and height take the field values, as the handles store them.
            _Surface.Radius = Convert.ToDouble(numRadius.Value);
            _Surface.Height = Convert.ToDouble(numHeight.Value);

        }

        //Update UI
        private void createUiNumerics()
        {
            modifyingProcess = false; //annul events

            // Sizes at or above Maximum are left out, so the field keeps its designer value. The
            // division counts are written without any range check.
            if (_Surface.Radius < (double)numRadius.Maximum)//update numeric
                numRadius.Value = (decimal)_Surface.Radius;

            if (_Surface.Height < (double)numHeight.Maximum)//update numeric
                numHeight.Value = (decimal)_Surface.Height;

            numDivRadius.Value = (decimal)_Surface.DivRadius;
            numDivHeight.Value = (decimal)_Surface.DivHeight;

            modifyingProcess = true; //up events
        }

        // Update Surface
        private void updateSurface()
        {
            _AlsatiaSurface = new CylinderSurfaceBuilder(_Surface).GetSurface();

            if (smooth)
            {

                preMesh = CatmullClark.SubdivideToMesh(_AlsatiaSurface, 2, out lPoints);

            }
            else
            {
                // If the builder returns null, preMesh and lPoints keep their previous values, so
                // the last valid preview stays on screen.
                if (_AlsatiaSurface != null)
                    _AlsatiaSurface.CreateMesh(out preMesh, true);

                if (_AlsatiaSurface != null)
                    _AlsatiaSurface.TryGetPolylines(out lPoints);
            }

            doc.Views.Redraw();

        }

        //This create (or destroy) all control about custom plane surface
        private void ceateControlJuncture(bool active)
        {
            if (active)
            {

                // Each Plane here is built from a point and a normal. The radius handle's plane
                // has the surface X axis as its normal, and the height handle's plane has the
                // surface Z axis.
                Plane planeX = new Plane(_Surface.Plane.Origin, _Surface.Plane.XAxis);
                Plane planey = new Plane(_Surface.Plane.Origin, _Surface.Plane.ZAxis);

                _Plane = new PlaneGizmo(_Surface.Plane);
                _Plane.ValueChanged += new EventHandler(updatePlane);
                _Plane.IsActive = true;


                _RadiusArrow = new PlaneDistanceCallback(planeX, PlaneDistanceCallback.MeasureMode.Radius);
                _RadiusArrow.Distance = _Surface.Radius;
                _RadiusArrow.ValueChanged += new EventHandler(moveRadiusArrow);
                _RadiusArrow.ValueCommitted += new EventHandler(updateRadiusArrow);
                _RadiusArrow.IsActive = true;


                _HeightArrow = new PlaneDistanceCallback(planey, PlaneDistanceCallback.MeasureMode.Linear);
                _HeightArrow.Distance = _Surface.Height;
                _HeightArrow.ValueChanged += new EventHandler(moveHeightArrow);
                _HeightArrow.ValueCommitted += new EventHandler(updateHeightArrow);
                _HeightArrow.IsActive = true;




            }
            else
            {


                // This assumes the handles were built during load; before that these fields are
                // null.
                _Plane.IsActive = false;
                _RadiusArrow.IsActive = false;
                _HeightArrow.IsActive = false;

            }
        }

        //Update arrows
        private void updateArrows()
        {

            // The null checks let this run before the handles exist.
            if (_RadiusArrow != null)
                _RadiusArrow.Distance = _Surface.Radius;

            if (_HeightArrow != null)
                _HeightArrow.Distance = _Surface.Height;


        }

        // Add surface to document
        private void editSf()
        {
            // Clearing the flag sends updateSurface through the unsmoothed branch, so preMesh
            // comes from toMesh before the null check below. The flag is then restored for the
            // preview.
            if (smooth)
            {
                smooth = false;
                updateSurface();

                smooth = true;
            }

            // A null preMesh means no surface was meshed, and then nothing is added.
            if (preMesh != null && _AlsatiaSurface != null)
            {
                MainPlugIn.Instance.Documents.Modified = true;
                MainPlugIn.Instance.Documents.AddSurface(_AlsatiaSurface, 2);
                MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Light;

                doc.Views.Redraw();
            }
        }

        //This create (or destroy) all conduits points plane custom mode
        private void createConduitPoints(bool active)
        {

            if (active)
            {
                Rhino.Display.DisplayPipeline.CalculateBoundingBox += display_CalculateBoundingBox;
                Rhino.Display.DisplayPipeline.PostDrawObjects += display_PostDrawShadedCosnduit;
                Rhino.Display.DisplayPipeline.CalculateBoundingBoxZoomExtents += DisplayPipeline_CalculateBoundingBoxZoomExtents;
            }
            else
            {
                Rhino.Display.DisplayPipeline.CalculateBoundingBox -= display_CalculateBoundingBox;
                Rhino.Display.DisplayPipeline.PostDrawObjects -= display_PostDrawShadedCosnduit;
                Rhino.Display.DisplayPipeline.CalculateBoundingBoxZoomExtents -= DisplayPipeline_CalculateBoundingBoxZoomExtents;

            }

            doc.Views.Redraw();

        }

        private void display_PostDrawShadedCosnduit(object sender, Rhino.Display.DrawEventArgs e)
        {

            Color someColor = doc.Layers.CurrentLayer.Color;
            DisplayMaterial material = new DisplayMaterial(doc.Materials[doc.Materials.CurrentMaterialIndex]);

            // Wireframe draws only the polylines. Shaded uses the layer render material captured
            // at load. Every other mode uses the document's current material, re-read on every
            // frame.
            switch (e.Viewport.DisplayMode.EnglishName)
            {

                case "Wireframe":

                    if (lPoints != null)
                    {
                        foreach (Polyline poly in lPoints)
                        {
                            e.Display.DrawPolyline(poly, someColor, 1);
                        }
                    }
                    break;

                case "Shaded":

                    if (preMesh != null)
                    {
                        e.Display.DrawMeshShaded(preMesh, _MeshMaterial);
                    }

                    if (lPoints != null)
                    {
                        foreach (Polyline poly in lPoints)
                        {
                            e.Display.DrawPolyline(poly, someColor, 1);
                        }
                    }

                    break;



                default:

                    if (preMesh != null)
                    {
                        e.Display.DrawMeshShaded(preMesh, material);
                    }

                    if (lPoints != null)
                    {
                        foreach (Polyline poly in lPoints)
                        {
                            e.Display.DrawPolyline(poly, someColor, 1);
                        }
                    }

                    break;

            }

        }

        private void DisplayPipeline_CalculateBoundingBoxZoomExtents(object sender, CalculateBoundingBoxEventArgs e)
        {
            if (preMesh != null)
            {
                // Without this, zoom extents would ignore the preview, since it is not a document
                // object yet.
                e.IncludeBoundingBox(preMesh.GetBoundingBox(true));
            }
        }

        private void display_CalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
        {
            if (preMesh != null)
            {
                // The preview mesh is added to the view bounds so the viewport does not clip it.
                e.IncludeBoundingBox(preMesh.GetBoundingBox(true));
            }
        }


        //Update Cap
        private void updateCap(object sender, EventArgs e)
        {

            // All four check boxes share this handler, so every state is re-read on any change. It
            // is not gated by modifyingProcess.
            _Surface.CapBottom = checkCapBottom.Checked;
            _Surface.CapTop = checkCapTop.Checked;
            _Surface.CreaseBottom = checkCreaseB_T.Checked;
            _Surface.CreaseTop = checkCreaseT_B.Checked;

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
