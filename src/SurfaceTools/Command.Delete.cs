/*
 * Removes the removable parts of the current selection. GetRemovableData supplies one
 * SurfaceSelection per affected object, and each one gets an empty index list. They are then
 * staged and committed through CommitSmoothedCommand, and the views are redrawn.
 */
using System;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Alsatia.Kernel.Geometry;
using Alsatia.Kernel;
using System.Collections.Generic;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("14537ec1-ad11-4d1f-a98f-a5fe2172c8a6")]
    public class DeleteCommand : Command
    {
        public override string EnglishName { get { return ResourceStrings._ClayDelete; } }

        public override string LocalName { get { return UiStrings._ClayDelete; } }

        /// <summary>
        /// Public and static, so other code can trigger the delete without a command instance;
        /// RunCommand only forwards here.
        /// </summary>
        public static Rhino.Commands.Result DeleteSelected(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            //===================================
            if (!MainPlugIn.Instance.Licensing.IsAllowed())
            {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Rhino.Commands.Result.Success;
            }

            //===================================
            List<SurfaceSelection> selections;
            MainPlugIn.Instance.Documents.GetRemovableData(doc, out selections);
            if (selections.Count > 0)
            {
                // Emptying SelectedIndices means each staged replacement carries no selected
                // items.
                foreach (SurfaceSelection data in selections)
                    data.SelectedIndices = new List<int>();

                MainPlugIn.Instance.Documents.StageReplacements(selections);
                Rhino.Commands.Result rc = CommitSmoothedCommand.ApplySmoothedResultsChecked(doc, mode);
            }
            // The redraw runs even when there was nothing to remove.
            doc.Views.Redraw();
            return Result.Success;
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            return DeleteSelected(doc, mode);
        }
    }
}
