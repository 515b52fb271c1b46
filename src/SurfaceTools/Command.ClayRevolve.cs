/*
 * Starts the revolve workflow. After a licence check it opens the clay panel and either resets an
 * existing division panel or clears whatever host panel is there. It then asks for one curve and
 * mounts a new SurfaceDivisionPanel built from RadialFillSettings.
 */
using System;
using System.Text;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;

namespace SurfaceTools
{
  [System.Runtime.InteropServices.Guid("A8ACD8C4-FD1C-4EC5-940D-1B1764EC4783")]
  public class ClayRevolveCommand : Rhino.Commands.Command
  {
    public ClayRevolveCommand()
    {
    }

    public override string EnglishName { get { return ResourceStrings._ClayRevolve; } }
    public override string LocalName { get { return UiStrings._ClayRevolve; } }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
        bool isAllowed = MainPlugIn.Instance.Licensing.IsAllowed();
        if (!isAllowed)
        {
            MainPlugIn.Instance.Licensing.ShowRestriction();
            // A refused licence still returns Success, so the restriction message is the only
            // feedback and no selection prompt appears.
            return Result.Success;
        }
      Rhino.UI.Panels.OpenPanel(new Guid(StringResources.GetString(3536)));

      var panel = ClayPanel.GetInstance();
      if (panel == null)
        return Result.Failure;
      bool resetPanel = false;
      if (panel.Controls.Count > 0)
      {
          var b = panel.Controls[0] as HostPanel;
          if (b != null)
          {
              var p = b as SurfaceDivisionPanel;
              if (p != null)
              {
                  // If a division panel is already showing, it is reset in place and the command
                  // ends without asking for a new curve.
                  p.ClearParentControls(true);
                  return Result.Success;
              }
              else
                  resetPanel = true;
          }
          else
              resetPanel = true;
      }
      if (resetPanel)
      {
          (panel.Controls[0] as HostPanel).ClearParentControls(false);
      }

      ObjRef curveRef;
      RhinoGet.GetOneObject(UiStrings.Select_a_Curve, false, Rhino.DocObjects.ObjectType.Curve, out curveRef);
      if (curveRef == null)
        return Result.Failure;

      var curve = curveRef.Curve();
      if (curve == null)
        return Result.Failure;


        // The settings always use the world XY plane, not the active construction plane.
        var data = new RadialFillSettings(curve, Plane.WorldXY);
      var view = new SurfaceDivisionPanel(doc, data);
      panel.Controls.Add(view);
      return Result.Success;
    }
  }
}
