/*
 * Command that, once licensing allows it, asks the plug-in's document manager to select creases,
 * passing false, and always reports Success. The constructor records the instance for the static
 * Instance accessor.
 */
using System;

using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input.Custom;

using SurfaceTools;

namespace SurfaceTools
{
  [System.Runtime.InteropServices.Guid("f16006ec-7313-49dd-bf69-c6727498f63d")]
  public class SelectCreaseCommand : Command
  {
    /// <summary>
    /// Holds whichever instance was constructed last.
    /// </summary>
    static SelectCreaseCommand _instance;

    public SelectCreaseCommand()
    {
      _instance = this;
    }

    ///<summary>The only instance of the SelectCreaseCommand command.</summary>
    public static SelectCreaseCommand Instance
    {
      get { return _instance; }
    }

    public override string EnglishName { get { return ResourceStrings._ClaySelectCrease; } }
	public override string LocalName { get { return UiStrings._ClaySelectCrease; } }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      // A refused license shows the restriction notice and returns Success without selecting
      // anything.
      if (!MainPlugIn.Instance.Licensing.IsAllowed()) { MainPlugIn.Instance.Licensing.ShowRestriction(); return Result.Success; }
      MainPlugIn.Instance.Documents.SelectCreases(false);
      return Result.Success;
    }
  }

}
