using System;

using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("d4afe84e-a274-4103-9524-76419446f901")]
    public class ClaySelectEdgeLoopCommand : Rhino.Commands.Command
    {
        public ClaySelectEdgeLoopCommand()
        {
        }

        public override string EnglishName
        {
            get { return ResourceStrings._ClaySelectEdgeLoop; }
        }

        public override string LocalName
        {
            get { return UiStrings._ClaySelectEdgeLoop; }
        }

        /// <summary>
        /// A missing licence returns Success after the notice. All selection work is done by
        /// Documents.SelectEdgeLoop; this command adds only the licence gate.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            if (!MainPlugIn.Instance.Licensing.IsAllowed())
            {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Result.Success;
            }

            MainPlugIn.Instance.Documents.SelectEdgeLoop();
            return Result.Success;
        }
    }
}
