/*
 * Offsets the selected faces by a distance the user enters, then replaces them in the document.
 * When nothing is selected, it prompts for faces and then rereads the document's selection. Each
 * selected surface is duplicated and paired with its id. OffsetDistanceTool edits those copies,
 * and if it confirms, the pairs are staged and committed like a smoothing result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.DocObjects;
using Rhino.Collections;
using Alsatia.Kernel;
using Alsatia.Kernel.Geometry;
using System.Runtime.InteropServices;
namespace SurfaceTools
{
    [Guid("a016ce11-fcae-492e-a44e-b255155fbecc")]
    public class ClayShellCommand : Command
    {
        #region private members

        #endregion.

        #region constructor
        /// <summary>
        /// ClayShellCommand constructor.
        /// </summary>
        public ClayShellCommand()
            : base()
        {
        }

        #endregion.

        #region Public methods

        public override string EnglishName
        {
            get { return ResourceStrings._ClayShell; }
        }


        public override string LocalName
        {
            get { return UiStrings._ClayShell; }
        }

        protected override Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            if (!MainPlugIn.Instance.Licensing.IsAllowed())
            {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Result.Success;
            }

            // Face mode is set here without clearing the current selection, so an existing face
            // selection is reused.
            MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Face2;
            List<AlsatiaSurfaceObject> selectedAlsatiaSurfaces = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);

            if (selectedAlsatiaSurfaces.Count == 0)
            {
                GizmoController.GetInstance().SetEnabled(false);
                MainPlugIn.Instance.Documents.IsGetObjectMode = true;
                ObjRef[] objects;
                // Passing true lets Enter with nothing picked return Nothing. The picked objects
                // array is not used, because the surfaces are read back from the document
                // selection.
                var rc = RhinoGet.GetMultipleObjects(
                                                    UiStrings.Select_faces,
                                                     true, ObjectType.None,
                                                     out objects);
                MainPlugIn.Instance.Documents.IsGetObjectMode = false;
                GizmoController.GetInstance().SetEnabled(true);

                if (rc == Result.Nothing || rc == Result.Cancel)
                {
                    RhinoApp.WriteLine(UiStrings.You_must_select_at_least_one_face);
                    return Result.Nothing;
                }
                selectedAlsatiaSurfaces = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);

            }

            // This catches both a pre-existing selection that yields no surfaces and a prompt that
            // ended with none selected.
            if (selectedAlsatiaSurfaces.Count == 0)
            {
                RhinoApp.WriteLine(UiStrings.You_must_select_at_least_one_face);
                return Result.Nothing;
            }
            List<SurfaceSelection> surfaces = selectedAlsatiaSurfaces
                                                        .Select(surface => new SurfaceSelection(surface.Id, surface.Duplicate(true))).ToList();
            OffsetDistanceTool shellForm = new OffsetDistanceTool(surfaces, doc);
            // The tool works on the duplicates and hands back, through surfaces, the list to
            // stage. A false result cancels the command and leaves the document unchanged.
            bool create = shellForm.RunDistanceInput(out surfaces);
            if (create)
            {
                // Staging and then committing swaps each original surface for its offset copy by
                // id, after which the selection is cleared and the views redrawn.
                MainPlugIn.Instance.Documents.StageReplacements(surfaces);
                Result cmdresult = CommitSmoothedCommand.ApplySmoothedResultsChecked(doc, mode);
                doc.Objects.UnselectAll();
                doc.Views.Redraw();
                return Result.Success;
            }
            else
                return Result.Cancel;

        }
        #endregion.

    }
}
