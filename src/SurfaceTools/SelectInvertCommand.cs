/*
 * Checks licensing, then asks the plug-in's document manager to invert the current selection, and
 * reports Success.
 */
using System;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input.Custom;

using SurfaceTools;

namespace SurfaceTools

{
  [System.Runtime.InteropServices.Guid("552b5d84-a47f-4d3c-bb5e-a350b0632168")]
  public class SelectInvertCommand : Command
  {
    public override string EnglishName { get { return ResourceStrings._ClaySelectInvert; } }
    public override string LocalName { get { return UiStrings._ClaySelectInvert; } }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      // Without a license, only the restriction notice is shown and the selection is left as it
      // was.
      if (!MainPlugIn.Instance.Licensing.IsAllowed()) { MainPlugIn.Instance.Licensing.ShowRestriction(); return Result.Success; }

      MainPlugIn.Instance.Documents.InvertSelection();
      return Result.Success;
    }
  }
}
