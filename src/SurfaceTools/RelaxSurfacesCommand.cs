/*
 * Raises the smooth level of surfaces under the command name "Subdivider", and only while the
 * plugin's control panel is shown. It takes the surfaces selected in the document, or the plugin's
 * stored valid list when none are selected. It duplicates each one, raises the copy's smooth level
 * and stages the copy as a replacement for the original's Id. It then commits at once through
 * CommitSmoothedCommand.ApplySmoothedResults and records the highest resulting level.
 */
using System;
using System.Collections.Generic;
using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using Alsatia.Kernel.Geometry;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("d352d093-0a39-42c1-bbf7-878681f2ca05"), CommandStyle(Style.NotUndoable)]
    public class RelaxSurfacesCommand : Command
    {
        static RelaxSurfacesCommand _instance;
        public RelaxSurfacesCommand()
        {
            _instance = this;
        }

        ///<summary>The only instance of the Subdivider command.</summary>
        public static RelaxSurfacesCommand Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "Subdivider"; }
        }
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Returns Result.Nothing when the plugin has no document state or the panel is hidden.
            if (MainPlugIn.Instance.Documents == null || !MainPlugIn.Instance.Documents.isShownControlPanel)
            {
                return Result.Nothing;
            }

            List<SurfaceSelection> staged = new List<SurfaceSelection>();

            List<AlsatiaSurfaceObject> selectedObjs = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
            // The plugin's selection is cleared after it is read, whichever list is then used.
            MainPlugIn.Instance.Documents.ClearSelection();


            List<AlsatiaSurfaceObject> meshList = new List<AlsatiaSurfaceObject>();
            if (selectedObjs.Count > 0)
            {
                meshList = selectedObjs;
            }
            else
            {
                meshList = MainPlugIn.Instance.Documents.SelectedValidObjectList;
            }

            // Starts at 0, so an empty list records level 0; clones at levels 1, 3 and 2 record 3.
            int maxSubdivideLevel = 0;
            foreach (AlsatiaSurfaceObject mesh in meshList)
            {

                // Working on a duplicate leaves the original untouched until Replace swaps in the
                // clone under the original's Id.
                AlsatiaSurfaceObject clone = mesh.Duplicate(true);
                clone.IncreaseSmoothLevel();

                int sLevel = clone.GetSmoothLevel();

                if (sLevel > maxSubdivideLevel)
                {
                    maxSubdivideLevel = sLevel;
                }
                staged.Add(new SurfaceSelection(mesh.Id, clone));
            }

            MainPlugIn.Instance.Documents.StageReplacements(staged);

            // The result of the commit is not used; this command returns Success either way.
            CommitSmoothedCommand.ApplySmoothedResults(doc, mode);

            // SmoothLevel is written after the commit.
            MainPlugIn.Instance.Documents.SmoothLevel = maxSubdivideLevel;

            return Result.Success;
        }
    }
}
