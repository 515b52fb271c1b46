/*
 * Checks licensing, then asks the plug-in's document manager to select everything and reports
 * Success.
 */
using System;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input.Custom;

using SurfaceTools;

namespace SurfaceTools

{
  [System.Runtime.InteropServices.Guid("b27919f1-43b4-4780-864c-3ee1c15ecabc")]
  public class SelectAllCommand : Command
  {
    public override string EnglishName { get { return ResourceStrings._ClaySelectAll; } }
	public override string LocalName { get { return UiStrings._ClaySelectAll; } }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      // The license is checked before any selection change, and a refusal still reports Success.
      if (!MainPlugIn.Instance.Licensing.IsAllowed()) { MainPlugIn.Instance.Licensing.ShowRestriction(); return Result.Success; }

      MainPlugIn.Instance.Documents.SelectAll();
     
      return Result.Success;
    }
  }
}
