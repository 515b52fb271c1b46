/*
 * Follows the same repeat-aware flow as the U selection command, but routes to
 * ToggleUvSelectionAlternate.
 */
using System;

using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("26ac7290-5e2b-41cd-a27a-ec73b42a8d56")]
    public class ClaySelectVCommand : Rhino.Commands.Command
    {
        public ClaySelectVCommand()
        {
        }

        public override string EnglishName
        {
            get { return ResourceStrings._ClaySelectV; }
        }

        public override string LocalName
        {
            get { return UiStrings._ClaySelectV; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            if (!MainPlugIn.Instance.Licensing.IsAllowed())
            {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Result.Success;
            }

            // Comparing LastCommandId with this command's own Id detects a back-to-back repeat;
            // for example, running it twice in a row passes false and then true.
            bool last = Rhino.Commands.Command.LastCommandId == Id;
            if (last)
            {
                MainPlugIn.Instance.Documents.ToggleUvSelectionAlternate(true);
            }
            else
            {
                MainPlugIn.Instance.Documents.ToggleUvSelectionAlternate(false);
            }

            return Result.Success;
        }
    }
}
