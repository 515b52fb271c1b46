/*
 * Runs ring-edge selection through the document manager, with a licence gate in front.
 */
using System;
using System.Windows.Forms;

using Rhino;
using Rhino.Commands;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("e384613f-efab-4ae4-9a4b-9c6ca544a397")]
    public class ClaySelectRingEdgesCommand : Rhino.Commands.Command
    {
        public ClaySelectRingEdgesCommand()
        {
        }

        public override string EnglishName
        {
            get { return ResourceStrings._ClaySelectRingEdges; }
        }

        public override string LocalName
        {
            get { return UiStrings._ClaySelectRingEdges; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Without a licence the notice is shown and the command returns Success, leaving the
            // selection unchanged.
            if (!MainPlugIn.Instance.Licensing.IsAllowed())
            {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Result.Success;
            }

            MainPlugIn.Instance.Documents.SelectRingEdges();
            return Result.Success;
        }
    }
}
