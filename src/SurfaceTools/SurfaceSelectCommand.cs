/*
 * Replaces each selected surface with a refreshed duplicate and then applies smoothed results. If
 * nothing is selected, it prompts the user to select objects and reads the selection again. Each
 * duplicate is paired with its source id and staged on the shared document manager, and the
 * smoothing step runs afterwards.
 */
using System;
using System.Collections.Generic;
using Alsatia.Kernel.Geometry;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;

namespace SurfaceTools
{
  [System.Runtime.InteropServices.Guid("adf676f4-a1aa-4eb9-a29c-cdde262b1129")]
  public class SurfaceSelectCommand : Command
  {
    private static SurfaceSelectCommand instance;
  
    public SurfaceSelectCommand()
    {
      instance = this;
    }
  
    ///<summary>Gets the only instance of the SurfaceSelectCommand command.</summary>
    public static SurfaceSelectCommand Instance
    {
      get { return instance; }
    }
  
    public override string EnglishName
    {
      get { return StringResources.GetString(1); }
    }
  
    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
        // An invalid license opens the activation form and still reports success.
        if (!MainPlugIn.Instance.Licensing.IsLicenseValid())
        {
            MainPlugIn.Instance.Licensing.ShowActivationForm();
            return Result.Success;
        }

        List<AlsatiaSurfaceObject> surfaces = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
        if (surfaces.Count == 0)
        {
            // IsSelecting is set only for the duration of the interactive prompt and cleared right
            // after it returns.
            MainPlugIn.Instance.Documents.IsSelecting = true;
            ObjRef[] objRefs;
            Result getResult = RhinoGet.GetMultipleObjects(UiStrings.Select_objects, true, ObjectType.None, out objRefs);
            MainPlugIn.Instance.Documents.IsSelecting = false;
            // Both an empty pick and a user cancel end the command as cancelled.
            if (getResult == Result.Nothing || getResult == Result.Cancel)
            {
                return Result.Cancel;
            }
        }

        // The selection is read again because the prompt may have changed it.
        surfaces = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
        if (surfaces.Count == 0)
        {
            return Result.Nothing;
        }

        List<SurfaceSelection> selections = new List<SurfaceSelection>();

        foreach (AlsatiaSurfaceObject surfaceObject in surfaces)
        {
            AlsatiaSurfaceObject current = surfaceObject;
            // The id ties each duplicate to the surface it will replace when the replacements are
            // staged.
            SurfaceSelection selection = new SurfaceSelection(current.Id, current.Duplicate(true));

            selections.Add(selection);

            // Each duplicate is refreshed before anything is staged.
            selection.surface.RefreshSurface();
        }

        MainPlugIn.Instance.Documents.StageReplacements(selections);

        // Runs only after StageReplacements, so it sees the new selections.
        CommitSmoothedCommand.ApplySmoothedResultsChecked(doc, mode);
        return Result.Success;
    }
  }
}
