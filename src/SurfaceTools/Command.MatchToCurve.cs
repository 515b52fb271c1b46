/*
 * Opens the clay panel and shows an EdgeCurveEditor for matching an edge loop to a curve. If the
 * panel already shows an EdgeCurveEditor, that editor is cleared and the command stops without a
 * new pick. Any other first child is cleared, and then GetSelectionCurve builds an
 * EdgeSelectionState. It does this by switching to edge mode, asking for edges if none are
 * selected, and then asking for one curve. The state is handed to a new editor that is added to
 * the panel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.Render;
using Alsatia.Kernel.Geometry;
using Alsatia.Kernel;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("3c6c623e-ea61-4b0c-91ae-5c96b92c9e6b")]
    public class MatchToCurveCommand : Rhino.Commands.Command
    {
        /// <summary>
        /// Set at the start of each run so that GetSelectionCurve can read the selection from the
        /// same document.
        /// </summary>
        private RhinoDoc doc;
        public override string EnglishName { get { return ResourceStrings._ClayMatchToCurve; } }

        public override string LocalName { get { return UiStrings._ClayMatchToCurve; } }

        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            //=================================================
            if (!MainPlugIn.Instance.Licensing.IsAllowed())
            {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Rhino.Commands.Result.Success;
            }
            
            // Get data
            this.doc = doc;

            //=================================================            
            Rhino.UI.Panels.OpenPanel(new Guid(StringResources.GetString(3536)));
            // A missing panel instance ends the command with Failure, and nothing is selected or
            // prompted.
            ClayPanel panelContentHost = ClayPanel.GetInstance();
            if (panelContentHost == null) { return Result.Failure; }
            bool hasChild = false;
            HostPanel title;

            // Get one defined window
            if (panelContentHost.Controls.Count > 0)
            {
                title = (HostPanel)panelContentHost.Controls[0];
                if (title != null)
                {
                    // An existing editor is only cleared with ClearParentControls(false);
                    // returning here skips the edge and curve prompts.
                    EdgeCurveEditor selectionWindow = title as EdgeCurveEditor;
                    if (selectionWindow != null)
                    {
                        selectionWindow.ClearParentControls(false);
                        return Result.Success;
                    }
                    else { hasChild = true; }
                }
                else { hasChild = true; }
            }
            // Any other first child is cleared before the new editor is added.
            if (hasChild)
            {
                title = (HostPanel)panelContentHost.Controls[0];
                if (title != null) { title.ClearParentControls(false); }
            }

            List<AlsatiaSurfaceObject> objects = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
            // On cancel the state can come back without a SelectedObject or Curve, and the editor
            // is still built from it.
            EdgeSelectionState data = GetSelectionCurve(objects);
            EdgeCurveEditor cps = new EdgeCurveEditor(doc, data);
            panelContentHost.Controls.Add(cps);
            return Result.Success;
        }

        /// <summary>
        /// Switches to edge selection mode and disables the gizmo, and this method restores
        /// neither. On cancel it returns a partly filled state: empty if no edges were picked, or
        /// with SelectedObject reset to null if no curve was picked.
        /// </summary>
        private EdgeSelectionState GetSelectionCurve(List<AlsatiaSurfaceObject> objects)
        {            
            MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Edge2;
            GizmoController.GetInstance().SetEnabled(false);
            EdgeSelectionState data = new EdgeSelectionState();

            //=================================================
            ObjRef[] objRefs;
            Result rc;
            if (objects.Count == 0)
            {
                // After the pick the selection is read again from the document, not taken from
                // objRefs.
                rc = RhinoGet.GetMultipleObjects(UiStrings.Select_a_loop_of_edges, true, ObjectType.None, out objRefs);
                if (rc == Result.Cancel)
                {
                    return data;
                }
                objects = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
                if (objects.Count == 0) { return data; }
            }

            // Set data
            data.SelectedObject = objects[0];
            data.EdgeSelection = objects[0].GetSelectedItemIndices();
            if (data.SelectedObject == null) { return data; }

            //=================================================
            ObjRef objRef;
            // The Result is not checked; a null objRef covers a cancelled or failed curve pick.
            RhinoGet.GetOneObject(UiStrings.Select_a_Curve, false, ObjectType.Curve, out objRef);
            if (objRef == null)
            {
                // Clearing SelectedObject marks the state as incomplete, even though EdgeSelection
                // stays filled.
                data.SelectedObject = null;
                return data;
            }

            data.Curve = objRef.Curve();
            return data;
        }
    }
}
