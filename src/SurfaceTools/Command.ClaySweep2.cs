/*
 * Starts the rail sweep workflow along the same path as the revolve command: licence check, open
 * the clay panel, reuse or clear its first host panel, then collect curves and mount a SweepPanel.
 * The selected curves are duplicated, so the panel works on copies rather than on the document
 * objects.
 */
using System;
using System.Linq;
using System.Text;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;

namespace SurfaceTools
{
  [System.Runtime.InteropServices.Guid("136761D6-301C-4C32-80A0-EA838B4392F7")]
  public class ClaySweepCommand : Rhino.Commands.Command
  {
    public ClaySweepCommand()
    {
    }

    public override string EnglishName { get { return ResourceStrings._ClaySweep2; } }
    public override string LocalName { get { return UiStrings._ClaySweep2; } }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
        bool isAllowed = MainPlugIn.Instance.Licensing.IsAllowed();
        if (!isAllowed)
        {
            MainPlugIn.Instance.Licensing.ShowRestriction();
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
              var p = b as SweepPanel;
              if (p != null)
              {
                  // An existing sweep panel is reset and reused, and no new curves are requested.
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

      ObjRef[] curveRef;
      var r = RhinoGet.GetMultipleObjects(UiStrings.Select_two_rails_and_profiles, false, Rhino.DocObjects.ObjectType.Curve, out curveRef);
      if (curveRef == null)
        return Result.Failure;

      // Null or invalid selections are dropped before counting, so picking three curves with one
      // invalid leaves two, which still passes the check below.
      var crvs = curveRef
          .Select(objRef => objRef.Curve())
          .Where(c => c != null && c.IsValid)
          .Select(c => c.DuplicateCurve())
          .ToList();

      if (crvs.Count < 2)
      {
        RhinoApp.WriteLine(UiStrings.Select_at_least_2_rails);
        return Result.Failure;
      }


      // The first two remaining curves, in the order the selection returns them, go to the
      // settings constructor; each further curve is appended to data.Curves.
      var data = new RailSweepSettings(crvs[0], crvs[1]);
      if (crvs.Count > 2)
      {
          for (int ci = 2; ci < crvs.Count; ci++)
          {
              data.Curves.Add(crvs[ci]);
          }
      }

      // Adding the panel makes it the first control, which the next run of either command
      // inspects.
      var view = new SweepPanel(doc, data);
      panel.Controls.Add(view);
      return Result.Success;


    }

  }
}
