/*
 * Shrinks the current clay selection through the document manager. A failed licence check shows
 * the notice and returns Success with the selection untouched.
 */
using System;

using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("4ae15669-57e4-461d-8ae1-ee4a202a034f")]
    public class ClaySelectionShrinkCommand : Rhino.Commands.Command
    {
        public ClaySelectionShrinkCommand()
        {
        }

        public override string EnglishName
        {
            get { return ResourceStrings._ClaySelectionShrink; }
        }

        public override string LocalName
        {
            get { return UiStrings._ClaySelectionShrink; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            if (!MainPlugIn.Instance.Licensing.IsAllowed())
            {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Result.Success;
            }

            MainPlugIn.Instance.Documents.ShrinkSelection();
            return Result.Success;
        }
    }
}
