using System;
using System.Collections.Generic;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Alsatia.Kernel.Geometry;


namespace SurfaceTools
{
    /// <summary>
    /// Lowers the smooth level of surfaces under the command name "Decimator", and only while the
    /// plugin's control panel is shown. It uses the surfaces selected in the document, or the
    /// plugin's stored valid list when none are selected. It clones each one, lowers the clone's
    /// level and stages the clone against the original's Id. It then commits through
    /// CommitSmoothedCommand.ApplySmoothedResults and stores the highest level left among the
    /// clones.
    /// </summary>
    [System.Runtime.InteropServices.Guid("ee5ed242-e6c6-4449-800a-bf0596556b6d"), CommandStyle(Style.NotUndoable)]
    public class SmoothSurfacesCommand : Command
    {
        static SmoothSurfacesCommand _instance;
        public SmoothSurfacesCommand()
        {
            _instance = this;
        }

        ///<summary>The only instance of the Decimator command.</summary>
        public static SmoothSurfacesCommand Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "Decimator"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Returns Result.Nothing without touching the selection when there is no document
            // state or the panel is hidden.
            if (MainPlugIn.Instance.Documents == null || !MainPlugIn.Instance.Documents.isShownControlPanel)
            {
                return Result.Nothing;
            }

            List<SurfaceSelection> staged = new List<SurfaceSelection>();

            List<AlsatiaSurfaceObject> selectedObjs = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);

            // The selection is cleared once it has been read, before the fallback list is chosen.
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

            // The highest level after lowering is kept: clones ending at 2 and 0 store 2, and an
            // empty list stores 0.
            int maxSLevel = 0;
            foreach (AlsatiaSurfaceObject mesh in meshList)
            {

                // The original stays in the document until the commit replaces it with this
                // lowered clone.
                AlsatiaSurfaceObject clone = mesh.Duplicate(true);
                clone.DecreaseSmoothLevel();

                int sLevel = clone.GetSmoothLevel();

                if (sLevel > maxSLevel)
                {
                    maxSLevel = sLevel;
                }

                staged.Add(new SurfaceSelection(mesh.Id, clone));

            }

            MainPlugIn.Instance.Documents.StageReplacements(staged);

            // Staging is committed immediately; the command still returns Success whatever this
            // call returns.
            CommitSmoothedCommand.ApplySmoothedResults(doc, mode);

            MainPlugIn.Instance.Documents.SmoothLevel = maxSLevel;

            return Result.Success;
        }
    }
}
