/*
 * Checks licensing, then asks the plug-in's document manager to grow the current selection, and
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
  [System.Runtime.InteropServices.Guid("1df9327f-5339-430f-b939-0d3a01f60261")]
  public class SelectionGrowCommand : Command
  {
    public override string EnglishName { get { return ResourceStrings._ClaySelectionGrow; } }
    public override string LocalName { get { return UiStrings._ClaySelectionGrow; } }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      // Without a license, only the restriction notice is shown and the selection is left as it
      // was.
      if (!MainPlugIn.Instance.Licensing.IsAllowed()) { MainPlugIn.Instance.Licensing.ShowRestriction(); return Result.Success; }

      MainPlugIn.Instance.Documents.GrowSelection();

      return Result.Success;
    }
  }
}
