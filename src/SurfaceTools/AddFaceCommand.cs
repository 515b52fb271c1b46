/*
 * Edits one selected surface object in Rhino, using whichever of two selection modes is active. In
 * Maximum mode the user is asked for vertices and TryMergeSelection runs on a duplicate. In Edge2
 * mode the user picks edges and TryRemoveEdges runs on a duplicate. If the edit returns true, the
 * original and the edited object go to PrepareMerge, and MergeSurfaces applies them to the
 * document. A licence check runs before anything else.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using Alsatia.Kernel;
using Alsatia.Kernel.Geometry;

using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Input;
using Rhino.Input.Custom;
using Result = Rhino.Commands.Result;

namespace SurfaceTools
{
    [Guid("7a2385d2-ad96-44fd-b3d5-b9a8a8e2839a")]
    public class AddFaceCommand : Command
    {
        public AddFaceCommand()
        {
        }

        public override string EnglishName
        {
            get { return ResourceStrings._ClayAddFace; }
        }

        public override string LocalName
        {
            get { return UiStrings._ClayAddFace; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {

          // If the licence is refused, the restriction message is shown and the command still
          // returns Success.
          if(!MainPlugIn.Instance.Licensing.IsAllowed())
          {
            MainPlugIn.Instance.Licensing.ShowRestriction();
            return Result.Success;
          }
           
            // Maximum mode is left as it is; any other mode is switched to Edge2 and the views are
            // redrawn before picking starts.
            if (MainPlugIn.Instance.Documents.SelectionMode2 != SelectionMode2.Maximum)
            {
                if (MainPlugIn.Instance.Documents.SelectionMode2 != SelectionMode2.Edge2)
                {
                    MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Edge2;
                    doc.Views.Redraw();
                }
            }

            List<AlsatiaSurfaceObject> selectedSurfaces = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);

            // Only one surface can be edited at a time, so with two or more selected the selection
            // and the list are emptied, which makes the prompt below run.
            if (selectedSurfaces.Count > 1)
            {
                MainPlugIn.Instance.Documents.ClearSelection();
                selectedSurfaces.Clear();
            }

            if (MainPlugIn.Instance.Documents.SelectionMode2 == SelectionMode2.Maximum)
            {
                if (selectedSurfaces.Count == 0)
                {
                    // The gizmo and normal picking are off while sub-items are picked and are
                    // restored after the prompt. The string from GetString is never read; the
                    // prompt only waits for Enter.
                    GizmoController.GetInstance().SetEnabled(false);
                    MainPlugIn.Instance.Documents.IsNotPick = true;

                    GetString gs = new GetString();
                    gs.SetCommandPrompt(UiStrings.Select_the_vertices_in_counter_clock_wise__the_vertexs_to_create_a_new_face_and_press_enter);
                    gs.Get();
                    MainPlugIn.Instance.Documents.IsNotPick = false;
                    GizmoController.GetInstance().SetEnabled(true);
                    selectedSurfaces = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
                    if (selectedSurfaces.Count == 0)
                    {
                        return Result.Nothing;
                    }
                }

                AlsatiaSurfaceObject original = selectedSurfaces[0];

                // At least three selected vertices are needed; with two or fewer the selection is
                // cleared and nothing changes.
                if (selectedSurfaces[0].GetSelectedItemIndices().Count <= 2)
                {
                    MainPlugIn.Instance.Documents.ClearSelection();
                    return Result.Nothing;
                }

               
                // The edit runs on the object from Duplicate, not on original. PrepareMerge then
                // gets both as the pair that MergeSurfaces works on.
                AlsatiaSurfaceObject editedCopy = original.Duplicate(true);
                bool edited = editedCopy.TryMergeSelection();

                if (edited)
             {
               ObjectSelectionSet controller = MainPlugIn.Instance.Documents;
               List<AlsatiaSurfaceObject> originals = new List<AlsatiaSurfaceObject>();
originals.Add(original);
               controller.PrepareMerge(originals, editedCopy);
                
                    MergeSurfacesCommand.MergeSurfaces(doc, mode);

                    doc.Objects.UnselectAll();
                }
            }
            // This is a separate if, not an else, so it is tested after the Maximum branch and
            // runs only if the mode is Edge2 at that point.
            if (MainPlugIn.Instance.Documents.SelectionMode2 == SelectionMode2.Edge2)
            {
                if (selectedSurfaces.Count == 0)
                {

                    GizmoController.GetInstance().SetEnabled(false);
                    MainPlugIn.Instance.Documents.IsNotPick = true;

                    GetString gs = new GetString();
                    gs.SetCommandPrompt(UiStrings.Select_edges_and_press_Enter);
                    gs.Get();
                    MainPlugIn.Instance.Documents.IsNotPick = false;
                    GizmoController.GetInstance().SetEnabled(true);
                    selectedSurfaces = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
                    if (selectedSurfaces.Count == 0)
                    {
                        return Result.Nothing;
                    }
                }

                AlsatiaSurfaceObject original = selectedSurfaces[0];

                // Edge removal needs at least two selected edges; with one or none the selection
                // is cleared.
                if (selectedSurfaces[0].GetSelectedItemIndices().Count <= 1)
                {
                    MainPlugIn.Instance.Documents.ClearSelection();
                    return Result.Nothing;
                }


                AlsatiaSurfaceObject editedCopy = original.Duplicate(true);
                bool edited = editedCopy.TryRemoveEdges();

                if (edited)
                {
                  ObjectSelectionSet controller = MainPlugIn.Instance.Documents;
                  List<AlsatiaSurfaceObject> originals = new List<AlsatiaSurfaceObject>();
                  originals.Add(original);
                  controller.PrepareMerge(originals, editedCopy);
                    MergeSurfacesCommand.MergeSurfaces(doc, mode);
                    doc.Objects.UnselectAll();
                }


            }
           
           
            // Success is also returned when the edit returned false and nothing was merged.
            return Result.Success;
            
        }
    }

  
}
