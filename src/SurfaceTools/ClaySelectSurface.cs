using System;
using System.Collections.Generic;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Alsatia.Kernel.Geometry;

using SurfaceTools;

namespace SurfaceTools
{
  [System.Runtime.InteropServices.Guid("bb04c6e7-a6e2-4e47-9887-9c8539ebf7a6")]
  public class DivideCommand : Command
  {
    /// <summary>
    /// Set by each construction, so Instance stays null until the command object has been built.
    /// </summary>
    static DivideCommand _instance;
    SurfaceVertexPicker _go;
    List<SurfaceSelection> _changedObjects;
    public DivideCommand()
    {
      _instance = this;
    }
    ///<summary>The only instance of the DivideCommand command.</summary>
    public static DivideCommand Instance { get { return _instance; } }

    public override string EnglishName { get { return ResourceStrings._ClayDivide; } }
	public override string LocalName { get { return UiStrings._ClayDivide; } }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      if (!MainPlugIn.Instance.Licensing.IsAllowed()) { MainPlugIn.Instance.Licensing.ShowRestriction(); return Result.Success; }
      if (MainPlugIn.Instance.Documents.SelectionMode2 == SelectionMode2.Face2)
      {
        List<FaceLineSet> infos = new List<FaceLineSet>();
        List<AlsatiaSurfaceObject> brushedSurfaces1 = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);

        if (brushedSurfaces1.Count > 0)
        {
          if (MainPlugIn.Instance.Documents.SelectionMode2 == SelectionMode2.Face2)
          {
            #region 获取已选择
                        for (int i = 0; i < brushedSurfaces1.Count; i++)
                        {
                            List<int> fi = brushedSurfaces1[i].GetSelectedItemIndices();
                            {
                                // A closed loop of selected faces is cut out whole: the copy loses
                                // those faces and is merged in place of the original. The command
                                // then ends without any line picking.
                                if (brushedSurfaces1[i].CheckSelectionLoop(brushedSurfaces1[i].SelectedItems) == LoopKind.Closed)
                                {
                                    AlsatiaSurfaceObject coo = brushedSurfaces1[i].Duplicate(false);
                                    coo.RemoveFaces(brushedSurfaces1[i].SelectedItems, false);
                                    MainPlugIn.Instance.Documents.PrepareMerge(new List<AlsatiaSurfaceObject> { brushedSurfaces1[i] }, coo);
                                    Result r = MergeSurfacesCommand.MergeSurfaces(doc, mode);
                                    doc.Objects.UnselectAll();
                                    return Result.Success;
                                }
                                foreach (int fIndex in fi)
                                {
                                    List<Line> lines;
                                    bool r = brushedSurfaces1[i].TryGetFaceLines(fIndex, out lines);
                                    if (r)
                                    {
                                        // SurfaceIndex is the position i in brushedSurfaces1,
                                        // which the grouping below uses as an index into that same
                                        // list.
                                        FaceLineSet cuv = new FaceLineSet(i, fIndex, lines);
                                        infos.Add(cuv);
                                    }
                                }
                            }
                        }
                        // Nothing could be divided, so the selection is cleared and the command
                        // runs again. With no surfaces selected, the rerun takes the break-point
                        // branch.
                        if (infos.Count == 0) { MainPlugIn.Instance.Documents.ClearSelection(); return RunCommand(doc, mode); }//未选中面
                        #endregion // 获取已选择完成

            // The gizmo is turned off only while directions are picked and is turned back on
            // before any geometry changes.
            GizmoController.GetInstance().SetEnabled(false);
            EdgeDirectionPicker divider = new EdgeDirectionPicker(infos);

            bool removed = divider.RunSelection();

            infos = divider.Edges;

            // Sets are grouped by surface so that each surface is copied once and gets all its
            // divisions in one pass. For example, sets (0,f3), (1,f7) and (0,f5) give {0: two
            // sets, 1: one set}.
            Dictionary<int, List<FaceLineSet>> d = new Dictionary<int, List<FaceLineSet>>();
            foreach (FaceLineSet cuv in infos)
            {
              if (!d.ContainsKey(cuv.SurfaceIndex)) { d.Add(cuv.SurfaceIndex, new List<FaceLineSet>()); }
              d[cuv.SurfaceIndex].Add(cuv);
            }

            GizmoController.GetInstance().SetEnabled(true);
            _changedObjects = new List<SurfaceSelection>();

            foreach (KeyValuePair<int, List<FaceLineSet>> pairWithSurfaceIndex in d)
            {
              AlsatiaSurfaceObject coo = brushedSurfaces1[pairWithSurfaceIndex.Key].Duplicate(false);
              coo.ApplyDirectedFaces(pairWithSurfaceIndex.Value);
              // An empty index list leaves the divided copy with nothing selected.
              _changedObjects.Add(new SurfaceSelection(brushedSurfaces1[pairWithSurfaceIndex.Key].Id, coo) { SelectedIndices = new List<int>() { } });
            }
            MainPlugIn.Instance.Documents.SetSelection(_changedObjects);

            CommitSmoothedCommand.ApplySmoothedResultsChecked(doc, mode);
            int i1 = doc.Objects.UnselectAll();
            return Result.Success;
          }
        }

        EdgeBreakInfo test = new EdgeBreakInfo();
        List<AlsatiaSurfaceObject> rsses = MainPlugIn.Instance.Documents.AllAlsatiaObject;

        // The first break is picked from every surface. The picker may set test to null through
        // ref, which ends the command with Nothing.
        _go = new SurfaceVertexPicker(rsses, test, PickSettings.Default);
        if (!_go.TryPickBreak(ref test)) { return Result.Failure; }
        if (test == null) { return Result.Nothing; }

        // Later picks stay on the surface of the previous break. The loop exits only by return: a
        // failed pick gives Nothing, and a null from InsertBreak gives Success.
        while (true)
        {
          AlsatiaSurfaceObject rs1 = test.CooSurface;
          _go = new SurfaceVertexPicker(rs1, test, PickSettings.Default);
          if (!_go.TryPickBreak(ref test)) { return Result.Nothing; }

          // The original goes into the replace list and test is moved to the copy, so InsertBreak
          // edits the copy rather than the document object.
          rs1 = test.CooSurface.Duplicate(false);
          List<AlsatiaSurfaceObject> brushedSurfaces = new List<AlsatiaSurfaceObject>();
          brushedSurfaces.Add(test.CooSurface);
          test.CooSurface = rs1;

          test = test.CooSurface.InsertBreak(test);
          if (test == null) { return Result.Success; }

          MainPlugIn.Instance.Documents.PrepareMerge(brushedSurfaces, test.CooSurface);
          Result r1 = MergeSurfacesCommand.MergeSurfaces(doc, mode);
          int i1 = doc.Objects.UnselectAll();
        }
      }
      else if (MainPlugIn.Instance.Documents.SelectionMode2 == SelectionMode2.Edge2)
      {
        List<AlsatiaSurfaceObject> brushedCurves1 = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
        if (brushedCurves1.Count == 0)
        {
          // The selection is read again from Documents afterwards; objref itself is not used.
          Result r0 = RhinoGet.GetMultipleObjects(UiStrings.Select_edges_and_press_Enter, true, Rhino.DocObjects.ObjectType.None, out Rhino.DocObjects.ObjRef[] objref);
          if (r0 == Result.Cancel || r0 == Result.Nothing) { return Result.Nothing; }
          brushedCurves1 = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
          if (brushedCurves1.Count == 0) { return Result.Nothing; }
        }
        _changedObjects = new List<SurfaceSelection>();
        foreach (AlsatiaSurfaceObject rs1 in brushedCurves1)
        {
          AlsatiaSurfaceObject coo = rs1.Duplicate(true);
          coo.DeleteSelection();
          SurfaceSelection cco = new SurfaceSelection(rs1.Id, coo);
          _changedObjects.Add(cco);
        }
        MainPlugIn.Instance.Documents.SetSelection(_changedObjects);
        CommitSmoothedCommand.ApplySmoothedResultsChecked(doc, mode);
        int i1 = doc.Objects.UnselectAll();
      }
      // An unset (0) or Maximum mode falls back to Face mode and reruns. Face mode always returns
      // inside its own branch, and the rerun's result is dropped.
      if (MainPlugIn.Instance.Documents.SelectionMode2 == SelectionMode2.Maximum || (int)MainPlugIn.Instance.Documents.SelectionMode2 == 0)
      {
        MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Face2;
        this.RunCommand(doc, mode);
      }
      return Result.Success;
    }
  }

  public class EdgeBreakInfo
  {
    AlsatiaSurfaceObject _coo;
    int _vi1;
    int _vi2;

    bool _isbreakv1;
    bool _isbreakv2;
    Point3d _pbreak1;
    Point3d _pbreak2;

    int _edgeIndex1;
    int _edgeIndex2;

    public EdgeBreakInfo()
    {
      // -1 and Point3d.Unset mark values not yet set by a pick.
      CooSurface = null;
      IsVertex1 = false;
      IsVertex2 = false;
      VertexIndex1 = -1;
      VertexIndex2 = -1;
      PBreak1 = Point3d.Unset;
      PBreak2 = Point3d.Unset;
      EdgeIndex1 = -1;
      EdgeIndex2 = -1;
    }

    public AlsatiaSurfaceObject CooSurface
    {
      get { return _coo; }
      set { _coo = value; }
    }
    public bool IsVertex1
    {
      get { return _isbreakv1; }
      set { _isbreakv1 = value; }
    }
    public bool IsVertex2
    {
      get { return _isbreakv2; }
      set { _isbreakv2 = value; }
    }
    public int VertexIndex1
    {
      get { return _vi1; }
      set { _vi1 = value; }
    }
    public int VertexIndex2
    {
      get { return _vi2; }
      set { _vi2 = value; }
    }
    public Point3d PBreak1
    {
      get { return _pbreak1; }
      set { _pbreak1 = value; }
    }
    public Point3d PBreak2
    {
      get { return _pbreak2; }
      set { _pbreak2 = value; }
    }
    public int EdgeIndex1
    {
      get { return _edgeIndex1; }
      set { _edgeIndex1 = value; }
    }
    public int EdgeIndex2
    {
      get { return _edgeIndex2; }
      set { _edgeIndex2 = value; }
    }
  }
  public class FaceLineSet
  {
    int _surfaceIndex;
    public int SurfaceIndex
    {
      get { return _surfaceIndex; }
      private set { _surfaceIndex = value; }
    }

    int _faceIndex;
    public int FaceIndex
    {
      get { return _faceIndex; }
      private set { _faceIndex = value; }
    }

    public System.Collections.Generic.List<Line> Lines { get; private set; }

    public int Direction { get; set; }

    public int OverDirection { get; set; }

    public FaceLineSet(int surfaceIndex, int faceIndex, System.Collections.Generic.List<Line> lines)
    {
      SurfaceIndex = surfaceIndex;
      FaceIndex = faceIndex;
      Lines = lines;
      // -1 until a direction has been assigned to this set.
      Direction = -1;
      OverDirection = -1;
    }
  }
}
