/*
 * Lets the user pick on the selected surfaces by dragging over one combined mesh built from their
 * basic meshes. RunCommand checks the license and selection, appends each surface's mesh and
 * records running face totals, then disables the gizmo while a point is picked. While the left
 * button is held, OnMouseMove finds the touched face and FindSurface maps it back to its surface
 * and local face index.
 */
using System;
using System.Collections.Generic;
using Alsatia.Kernel.Geometry;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;

namespace SurfaceTools
{
  [System.Runtime.InteropServices.Guid("53a48a53-d091-4a9e-83b7-1d0ec11f8a2e")]
  public class MeshSurfacePickCommand : Command
  {
    private static MeshSurfacePickCommand instance;
    private Mesh combinedMesh;
    /// <summary>
    /// Running totals, not per-surface counts: for meshes of 4, 6 and 5 faces the list is 4, 10,
    /// 15.
    /// </summary>
    private List<int> faceCounts;
    /// <summary>
    /// Kept in the same order as faceCounts, so a list index identifies the surface.
    /// </summary>
    private List<AlsatiaSurfaceObject> surfaces;

    public MeshSurfacePickCommand()
    {
      instance = this;
    }

    ///<summary>Gets the only instance of the MeshSurfacePickCommand command.</summary>
    public static MeshSurfacePickCommand Instance
    {
      get { return instance; }
    }

    public override string EnglishName
    {
      get { return StringResources.GetString(34); }
    }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
        // An invalid license opens the activation form and still reports success.
        if (!MainPlugIn.Instance.Licensing.IsLicenseValid())
        {
            MainPlugIn.Instance.Licensing.ShowActivationForm();
            return Result.Success;
        }

        if (MainPlugIn.Instance.Documents == null || !MainPlugIn.Instance.Documents.HasSelection)
        {
            return Result.Nothing;
        }

        surfaces = MainPlugIn.Instance.Documents.SelectedSurfaces;
        combinedMesh = new Mesh();
        faceCounts = new List<int>();

        foreach (AlsatiaSurfaceObject surface in surfaces)
        {
            combinedMesh.Append(surface.Basic);
            // The count is read after appending, so each entry is the total faces so far.
            faceCounts.Add(combinedMesh.Faces.Count);
        }

        GizmoController.GetInstance().SetEnabled(false);

        GetPoint getPoint = new GetPoint();
        getPoint.MouseMove += this.OnMouseMove;
        getPoint.Constrain(combinedMesh, true);
        getPoint.Get(true);

        // The gizmo is re-enabled once Get returns, whatever the pick result.
        GizmoController.GetInstance().SetEnabled(true);
        return Result.Success;
    }

    private void OnMouseMove(object sender, GetPointMouseEventArgs e)
    {
        if (e.LeftButtonDown)
        {
            MeshPoint meshPoint = combinedMesh.ClosestMeshPoint(e.Point, 0.0);
            // A negative face index means no face was found, so nothing is selected.
            if (meshPoint.FaceIndex < 0)
            {
                return;
            }

            int faceIndex = meshPoint.FaceIndex;
            AlsatiaSurfaceObject surface = FindSurface(ref faceIndex);
            if (surface != null)
            {
                // The Control key state is passed on so the surface can treat the pick
                // differently.
                surface.SelectAtPoint(e.Point, faceIndex, e.ControlKeyDown);
            }
        }
    }

    private AlsatiaSurfaceObject FindSurface(ref int faceIndex)
    {
        for (int index = 0; index < faceCounts.Count; index++)
        {
            // The first total above the combined index gives the surface; with totals 4, 10, 15
            // and face 7, index 1 is chosen and the local face is 7 - 4 = 3.
            if (faceIndex < faceCounts[index])
            {
                faceIndex = index != 0 ? faceIndex - faceCounts[index - 1] : faceIndex;
                return surfaces[index];
            }
        }
        // Reached only when the index is at or beyond the last total.
        return null;
    }
  }
}
