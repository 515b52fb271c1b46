/*
 * Selects uncreased items through the document manager. An unlicensed run shows the restriction
 * notice and returns Success without selecting anything.
 */
using System;

using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("f124b2ef-6736-4a94-a59a-e7e63188601a")]
    public class ClaySelectUncreaseCommand : Rhino.Commands.Command
    {
        public ClaySelectUncreaseCommand()
        {
        }

        public override string EnglishName
        {
            get { return ResourceStrings._ClaySelectUncrease; }
        }

        public override string LocalName
        {
            get { return UiStrings._ClaySelectUncrease; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            if (!MainPlugIn.Instance.Licensing.IsAllowed())
            {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Result.Success;
            }

            MainPlugIn.Instance.Documents.SelectUncreased();
            return Result.Success;
        }
    }
}
