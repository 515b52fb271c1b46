/*
 * Switches UV selection through the document manager, telling it whether this command is running
 * again directly after itself.
 */
using System;

using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("cae5ab4d-d8ef-4692-89d3-98ec316ffaab")]
    public class ClaySelectUCommand : Rhino.Commands.Command
    {
        public ClaySelectUCommand()
        {
        }

        public override string EnglishName
        {
            get { return ResourceStrings._ClaySelectU; }
        }

        public override string LocalName
        {
            get { return UiStrings._ClaySelectU; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            if (!MainPlugIn.Instance.Licensing.IsAllowed())
            {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Result.Success;
            }

            // True when the previous command had this command's id. A second run in a row passes
            // true to ToggleUvSelection, while a first run, or one after any other command, passes
            // false.
            bool last = Rhino.Commands.Command.LastCommandId == Id;
            if (last)
            {
                MainPlugIn.Instance.Documents.ToggleUvSelection(true);
            }
            else
            {
                MainPlugIn.Instance.Documents.ToggleUvSelection(false);
            }

            return Result.Success;
        }
    }
}
