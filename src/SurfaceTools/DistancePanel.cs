/*
 * Lets the user pick curves and surface, brep or mesh objects in Rhino and passes their ids, plus
 * min/max distance, division count and a label toggle, to a DistanceOverlay, redrawing the views
 * after each change. Each numeric handler follows the same order: set the value, RebuildGeometry,
 * ComputeMatches, then Redraw. OK and Cancel both end in ClosePanel.
 */
using Rhino.DocObjects;
using Rhino.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SurfaceTools
{
    public partial class DistancePanel : HostPanel
    {
        /// <summary>
        /// InitializeComponent must run first because ApplyLocalizedText and the lines below use
        /// the controls it creates. Raising Maximum to decimal.MaxValue lifts the default
        /// NumericUpDown cap of 100, and the document's display precision replaces the designer's
        /// two decimal places.
        /// </summary>
        public DistancePanel(Rhino.RhinoDoc rhinoDoc)
        {
            this.InitializeComponent();
            this.ApplyLocalizedText();
            overlay = new DistanceOverlay(rhinoDoc);
            this.doc = rhinoDoc;
            maxDistanceInput.Maximum = decimal.MaxValue;
            maxDistanceInput.DecimalPlaces = doc.ModelDistanceDisplayPrecision;
            minDistanceInput.DecimalPlaces = doc.ModelDistanceDisplayPrecision;
        }

        /// <summary>
        /// Disabling the overlay before Redraw removes its drawing from the viewports.
        /// Parent.Controls.Clear removes every control in the host, not just this panel.
        /// </summary>
        private void ClosePanel()
        {
            if (overlay != null)
            {
                overlay.OverlayEnabled = false;
            }

            if (this.Parent != null)
            {
                this.Parent.Controls.Clear();
            }

            doc.Views.Redraw();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            this.ClosePanel();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            this.ClosePanel();
        }

        private void SelectCurvesButton_Click(object sender, EventArgs e)
        {
            Rhino.RhinoApp.ReleaseMouseCapture();
            SelectCurves();
        }

        /// <summary>
        /// The overlay is enabled even when the pick is cancelled and MeshIds keeps its earlier
        /// value.
        /// </summary>
        private void SelectGeometryButton_Click(object sender, EventArgs e)
        {
            bool released = Rhino.RhinoApp.ReleaseMouseCapture();
            SelectObjects();
            overlay.OverlayEnabled = true;

        }

        /// <summary>
        /// A cancelled pick leaves objRefs null, and an empty result leaves the previous CurveIds
        /// in place. This method calls neither RebuildGeometry nor Redraw.
        /// </summary>
        private void SelectCurves()
        {
            ObjRef[] objRefs;
            Rhino.Input.RhinoGet.GetMultipleObjects(SurfaceTools.UiStrings.Select_Curves, false, Rhino.DocObjects.ObjectType.Curve, out objRefs);
            if (objRefs == null)
            {
                return;
            }

            ObjRef[] selected = objRefs;
            List<Guid> ids = (from objRef in selected
                              select GetCurveId(objRef)).ToList();
            if (ids.Count > 0)
            {
                overlay.CurveIds = ids;
            }
        }

        /// <summary>
        /// The filter accepts surfaces, breps and meshes, and all of their ids go to MeshIds.
        /// </summary>
        private void SelectObjects()
        {
            ObjRef[] objRefs;
            Rhino.Commands.Result result = Rhino.Input.RhinoGet.GetMultipleObjects(SurfaceTools.UiStrings.Select_objects, false, Rhino.DocObjects.ObjectType.Surface | Rhino.DocObjects.ObjectType.Brep | Rhino.DocObjects.ObjectType.Mesh, out objRefs);
            if (objRefs == null)
            {
                return;
            }

            ObjRef[] selected = objRefs;
            List<Guid> ids = (from objRef in selected
                              select GetObjectId(objRef)).ToList();
            if (ids.Count > 0)
            {
                overlay.MeshIds = ids;
            }
        }

        /// <summary>
        /// The designer sets Minimum to 0.01 (1 with scale 2) and the default to 1. Min and max are
        /// not checked against each other here.
        /// </summary>
        private void MinDistanceInput_ValueChanged(object sender, EventArgs e)
        {
            overlay.MinDistance = (double)minDistanceInput.Value;
            overlay.RebuildGeometry();
            bool matched = overlay.ComputeMatches();
            doc.Views.Redraw();
        }

        private void MaxDistanceInput_ValueChanged(object sender, EventArgs e)
        {
            overlay.MaxDistance = (double)maxDistanceInput.Value;
            overlay.RebuildGeometry();
            bool matched = overlay.ComputeMatches();
            doc.Views.Redraw();
        }

        /// <summary>
        /// The designer sets Minimum to 1 and the default to 10, with no decimal places, so the int
        /// cast keeps the full value.
        /// </summary>
        private void DivisionsInput_ValueChanged(object sender, EventArgs e)
        {
            overlay.DivisionCount = (int)divisionsInput.Value;
            overlay.RebuildGeometry();
            bool matched = overlay.ComputeMatches();
            doc.Views.Redraw();
        }

        /// <summary>
        /// Toggling labels only redraws; it does not rebuild geometry or recompute matches.
        /// </summary>
        private void ShowDistancesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (overlay != null)
            {
                overlay.ShowLabels = showDistancesCheckBox.Checked;
            }

            doc.Views.Redraw();
        }

        private void DistancePanel_Load(object sender, EventArgs e)
        {
        }

        private void HelpButton_Click(object sender, EventArgs e)
        {
            LanguageScriptRunner.RunLocalizedScript(StringResources.GetString(26250));
        }

        private static Guid GetCurveId(ObjRef objRef)
        {
            return objRef.ObjectId;
        }

        private static Guid GetObjectId(ObjRef objRef)
        {
            return objRef.ObjectId;
        }
    }
}
