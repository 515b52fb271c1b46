/*
 * Applies creases to the current clay selection. In edge mode the selected surfaces go straight to
 * the document as crease edges. In face mode each selected surface is duplicated, crease flags are
 * set on the duplicates, and the duplicates are staged as replacements before the smoothed result
 * is committed. When any duplicate has more than one selected item, the user chooses the crease
 * setting in a prompt loop. During that loop, display handlers draw the duplicates in place of
 * their originals.
 */
using System;
using System.Collections.Generic;

using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.Collections;
using Rhino.Display;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("df462fd0-0ba4-4266-94e8-cd8b0d4e9f3e")]
    public class ClayCreaseCommand : Rhino.Commands.Command
    {
		/// <summary>
		/// Pairs each original surface id with its working duplicate in face mode. The display
		/// handlers read it, and it stays set after the command ends, so their null check only
		/// matters before the first face-mode run.
		/// </summary>
		private List<SurfaceSelection> borderSurfaces;

		public ClayCreaseCommand()
        {
        }

        public override string EnglishName
        {
            get { return ResourceStrings._ClayCrease; }
        }

        public override string LocalName
        {
            get { return UiStrings._ClayCrease; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Without a licence the restriction notice is shown and Success is returned, before
            // the gizmo is touched.
            if (!MainPlugIn.Instance.Licensing.IsAllowed())
            {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Result.Success;
            }

            // The gizmo stays off while the command runs and is switched back on before every exit.
            GizmoController.GetInstance().SetEnabled(false);

            List<Alsatia.Kernel.Geometry.AlsatiaSurfaceObject> selectedSurfaceObjects;
            // Only edge and face selection modes are handled; any other mode prints a message and
            // returns Nothing.
            if (MainPlugIn.Instance.Documents.SelectionMode2 == SelectionMode2.Edge2 || MainPlugIn.Instance.Documents.SelectionMode2 == SelectionMode2.Face2)
            {
                selectedSurfaceObjects = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);

                // With nothing preselected the user is asked to pick, and PickingObjects is raised
                // only for the pick, then lowered on both the cancel and continue paths.
                if (selectedSurfaceObjects.Count == 0)
                {
                    MainPlugIn.Instance.Documents.PickingObjects = true;

                    ObjRef[] objRefs;
                    // The returned object references are not used: the selection is read back from
                    // Documents afterwards, so only a Cancel result changes the flow.
                    Result res = RhinoGet.GetMultipleObjects(UiStrings.Select_edges_or_faces, true, ObjectType.None, out objRefs);
                    if (res == Result.Cancel)
                    {
                        MainPlugIn.Instance.Documents.PickingObjects = false;
                        GizmoController.GetInstance().SetEnabled(true);
                        return Result.Nothing;
                    }

                    MainPlugIn.Instance.Documents.PickingObjects = false;
                    selectedSurfaceObjects = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);

                    if (selectedSurfaceObjects.Count == 0)
                    {
                        GizmoController.GetInstance().SetEnabled(true);
                        return Result.Nothing;
                    }
                }
            }
            else
            {
                RhinoApp.WriteLine(UiStrings.Selection_mode_must_be_in_face_or_edge_mode);
                GizmoController.GetInstance().SetEnabled(true);
                return Result.Nothing;
            }

            if (MainPlugIn.Instance.Documents.SelectionMode2 == SelectionMode2.Edge2)
            {
                // Edge mode needs no prompt: the surfaces are handed to the document and the
                // smoothed result is committed.
                MainPlugIn.Instance.Documents.AddCreaseEdges(selectedSurfaceObjects);
                CommitSmoothedCommand.ApplySmoothedResultsChecked(doc, mode);
            }
            else if (MainPlugIn.Instance.Documents.SelectionMode2 == SelectionMode2.Face2)
            {
                borderSurfaces = new List<SurfaceSelection>();

                bool isBorder = false;
                foreach (Alsatia.Kernel.Geometry.AlsatiaSurfaceObject creaseSrfObj in selectedSurfaceObjects)
                {
                    // Crease flags change only on the duplicate, so each original stays as it was
                    // until the replacements are staged.
                    Alsatia.Kernel.Geometry.AlsatiaSurfaceObject borderSrfObj = creaseSrfObj.Duplicate(true);
                    borderSurfaces.Add(new SurfaceSelection(creaseSrfObj.Id, borderSrfObj));
                    // Any surface with more than one selected item turns on the prompt. For
                    // example, a single surface with exactly one selected item skips it and is
                    // creased with true directly.
                    if (borderSrfObj.GetSelectedItemIndices().Count > 1)
                    {
                        isBorder = true;
                    }
                }

                if (!isBorder)
                {
                    foreach (SurfaceSelection borderSrfInfo in borderSurfaces)
                    {
                        borderSrfInfo.surface.SetCreaseEdges(true);
                    }
                }
                else
                {
                    GetOption go = new GetOption();
                    go.SetCommandPrompt(UiStrings.Crease_edges);
                    OptionToggle allBordersOption = new OptionToggle(false, UiStrings.All, UiStrings.OnlyBorders);

                    bool keepPrompting = true;
                    bool toggleClicked = false;

                    // The handlers are attached only for the prompt, so the duplicates are drawn
                    // and counted in zoom extents while the user decides. They are removed below
                    // with newly built delegates, which match because they share method and
                    // target.
                    DisplayPipeline.CalculateBoundingBox += new EventHandler<CalculateBoundingBoxEventArgs>(DisplayPipeline_CalculateBoundingBox);
                    DisplayPipeline.CalculateBoundingBoxZoomExtents += new EventHandler<CalculateBoundingBoxEventArgs>(DisplayPipeline_CalculateBoundingBox);
                    DisplayPipeline.PreDrawObject += new System.EventHandler<DrawObjectEventArgs>(DisplayPipeline_PreDrawObject);
                    foreach (SurfaceSelection borderSrfInfo in borderSurfaces)
                    {
                        borderSrfInfo.surface.SetCreaseEdges(false);
                    }

                    while (keepPrompting)
                    {
                        // The options are cleared and the toggle is re-added on each pass, so the
                        // prompt shows the toggle's current value.
                        go.ClearCommandOptions();
                        go.AddOptionToggle(UiStrings.CreaseEdges, ref allBordersOption);

                        // Each toggle click reapplies its value to every duplicate. Any other
                        // result, Cancel included, ends the loop and still goes on to staging.
                        if (go.Get() == GetResult.Option)
                        {
                            foreach (SurfaceSelection borderSrfInfo in borderSurfaces)
                            {
                                borderSrfInfo.surface.SetCreaseEdges(allBordersOption.CurrentValue);
                            }
                            toggleClicked = true;
                        }
                        else
                        {
                            keepPrompting = false;
                        }
                    }

                    // If the toggle was never used, every duplicate keeps creasing off.
                    if (!toggleClicked)
                    {
                        foreach (SurfaceSelection borderSrfInfo in borderSurfaces)
                        {
                            borderSrfInfo.surface.SetCreaseEdges(false);
                        }
                    }

                    DisplayPipeline.CalculateBoundingBox -= new EventHandler<CalculateBoundingBoxEventArgs>(DisplayPipeline_CalculateBoundingBox);
                    DisplayPipeline.CalculateBoundingBoxZoomExtents -= new EventHandler<CalculateBoundingBoxEventArgs>(DisplayPipeline_CalculateBoundingBox);
                    DisplayPipeline.PreDrawObject -= new System.EventHandler<DrawObjectEventArgs>(DisplayPipeline_PreDrawObject);
                }
                // The duplicates replace their originals through the document, and then the
                // smoothed result is applied.
                MainPlugIn.Instance.Documents.StageReplacements(borderSurfaces);

                Result ret = CommitSmoothedCommand.ApplySmoothedResultsChecked(doc, mode);
            }

            GizmoController.GetInstance().SetEnabled(true);
            return Result.Success;
        }

        /// <summary>
        /// Hides any object whose id matches a staged duplicate and draws the duplicate's mesh in
        /// its place; objects without a match draw normally.
        /// </summary>
        void DisplayPipeline_PreDrawObject(object sender, DrawObjectEventArgs e)
        {
			if (borderSurfaces == null)
                return;

            foreach (SurfaceSelection borderSrfInfo in borderSurfaces)
            {
                if (e.RhinoObject.Id == borderSrfInfo.Id)
                {
                    e.DrawObject = false;
                    borderSrfInfo.surface.DrawMesh(e.Display);
                    break;
                }
            }
        }

        /// <summary>
        /// Adds every duplicate's bounding box, so view extents and zoom extents include the
        /// previewed geometry.
        /// </summary>
        void DisplayPipeline_CalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
        {
			if (borderSurfaces == null)
                return;

            foreach (SurfaceSelection borderSrfInfo in borderSurfaces)
            {
                e.IncludeBoundingBox(borderSrfInfo.surface.BoundingBox);
            }
        }
    }
}
