/*
 * Runs a divide operation whose path depends on the document manager's SelectionMode2. In face
 * mode with a selection, one of two things happens. If a surface's selected faces form a closed
 * loop, a duplicate with those faces removed is merged in place of that surface. Otherwise each
 * selected face's lines go into a FaceLineSet, EdgeDirectionPicker assigns directions, the sets
 * are grouped per surface and applied to duplicates, and the duplicates are staged and committed.
 * With no selection, break points are picked and inserted into copies in a loop. In edge mode, the
 * selected edges are split on duplicates. EdgeBreakInfo carries the picked break between the
 * picker and InsertBreak.
 */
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
    /// Set by the constructor, so Instance returns the most recently constructed command object.
    /// </summary>
    static DivideCommand _instance;
    /// <summary>
    /// Replaced with a new picker before every pick in the break loop.
    /// </summary>
    SurfaceVertexPicker _go;
    /// <summary>
    /// Rebuilt from empty on each run, just before the duplicates are staged.
    /// </summary>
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
      // A refused license shows the restriction notice but still returns Success.
      if (!MainPlugIn.Instance.Licensing.IsAllowed()) { MainPlugIn.Instance.Licensing.ShowRestriction(); return Result.Success; }
      if (MainPlugIn.Instance.Documents.SelectionMode2 == SelectionMode2.Face2)
      {
        List<FaceLineSet> infos = new List<FaceLineSet>();
        List<AlsatiaSurfaceObject> selectedSurfaces = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);

        if (selectedSurfaces.Count > 0)
        {
          if (MainPlugIn.Instance.Documents.SelectionMode2 == SelectionMode2.Face2)
          {
            #region 获取已选择
                        for (int i = 0; i < selectedSurfaces.Count; i++)
                        {
                            // The face indices are read before the loop check, and they are used
                            // only when the selection is not a closed loop.
                            List<int> fi = selectedSurfaces[i].GetSelectedItemIndices();
                            {
                                // A closed loop on any surface ends the whole command after that
                                // one merge, so any later selected surfaces are not processed.
                                if (selectedSurfaces[i].CheckSelectionLoop(selectedSurfaces[i].SelectedItems) == LoopKind.Closed)
                                {
                                    AlsatiaSurfaceObject coo = selectedSurfaces[i].Duplicate(false);
                                    coo.RemoveFaces(selectedSurfaces[i].SelectedItems, false);
                                    MainPlugIn.Instance.Documents.PrepareMerge(new List<AlsatiaSurfaceObject> { selectedSurfaces[i] }, coo);
                                    MergeSurfacesCommand.MergeSurfaces(doc, mode);
                                    doc.Objects.UnselectAll();
                                    return Result.Success;
                                }
                                // A face whose lines cannot be obtained is skipped silently rather
                                // than failing the command.
                                foreach (int fIndex in fi)
                                {
                                    List<Line> lines;
                                    bool r = selectedSurfaces[i].TryGetFaceLines(fIndex, out lines);
                                    if (r)
                                    {
                                        // SurfaceIndex is the position i in selectedSurfaces,
                                        // which the grouping below uses as an index into that same
                                        // list.
                                        FaceLineSet lineSet = new FaceLineSet(i, fIndex, lines);
                                        infos.Add(lineSet);
                                    }
                                }
                            }
                        }
                        // If no face yields lines, the selection is cleared and the command
                        // restarts from the top.
                        if (infos.Count == 0) { MainPlugIn.Instance.Documents.ClearSelection(); return RunCommand(doc, mode); }//未选中面
                        #endregion // 获取已选择完成

            // The gizmo is switched off while directions are picked and switched on again once the
            // results are grouped.
            GizmoController.GetInstance().SetEnabled(false);
            EdgeDirectionPicker directionPicker = new EdgeDirectionPicker(infos);

            directionPicker.RunSelection();

            // Only the sets the picker hands back are applied, not the ones originally gathered.
            infos = directionPicker.LineSets;

            // Groups the sets by list position, for example sets from surfaces 0, 0 and 2 give key
            // 0 with two entries and key 2 with one.
            Dictionary<int, List<FaceLineSet>> d = new Dictionary<int, List<FaceLineSet>>();
            foreach (FaceLineSet lineSet in infos)
            {
              if (!d.ContainsKey(lineSet.SurfaceIndex)) { d.Add(lineSet.SurfaceIndex, new List<FaceLineSet>()); }
              d[lineSet.SurfaceIndex].Add(lineSet);
            }

            GizmoController.GetInstance().SetEnabled(true);
            _changedObjects = new List<SurfaceSelection>();

            foreach (KeyValuePair<int, List<FaceLineSet>> pairWithSurfaceIndex in d)
            {
              // Changes go into a duplicate, and the original's Id tells the staged replacement
              // which document object it replaces.
              AlsatiaSurfaceObject coo = selectedSurfaces[pairWithSurfaceIndex.Key].Duplicate(false);
              coo.ApplyDirectedFaces(pairWithSurfaceIndex.Value);
              _changedObjects.Add(new SurfaceSelection(selectedSurfaces[pairWithSurfaceIndex.Key].Id, coo) { SelectedIndices = new List<int>() { } });
            }
            // Staging the replacements and then calling ApplySmoothedResultsChecked is the same
            // two-step commit the edge branch uses.
            MainPlugIn.Instance.Documents.StageReplacements(_changedObjects);

            CommitSmoothedCommand.ApplySmoothedResultsChecked(doc, mode);
            doc.Objects.UnselectAll();
            return Result.Success;
          }
        }

        // Reached in face mode when no surfaces are selected.
        EdgeBreakInfo breakInfo = new EdgeBreakInfo();
        List<AlsatiaSurfaceObject> allSurfaces = MainPlugIn.Instance.Documents.AllAlsatiaObject;

        // The first break is picked from every surface. The picker may set breakInfo to null through
        // ref, which ends the command with Nothing.
        _go = new SurfaceVertexPicker(allSurfaces, breakInfo, PickSettings.Default);
        // Failing the first pick returns Failure, whereas the same failure inside the loop returns
        // Nothing.
        if (!_go.TryPickBreak(ref breakInfo)) { return Result.Failure; }
        if (breakInfo == null) { return Result.Nothing; }

        // Repeats until a pick fails (Nothing) or InsertBreak returns null (Success), and each
        // later pick is limited to the surface held in breakInfo.
        while (true)
        {
          AlsatiaSurfaceObject rs1 = breakInfo.CooSurface;
          // This picker sees only the single surface from the previous break, not every surface.
          _go = new SurfaceVertexPicker(rs1, breakInfo, PickSettings.Default);
          if (!_go.TryPickBreak(ref breakInfo)) { return Result.Nothing; }

          // The original goes into the replace list and breakInfo is moved to the copy, so InsertBreak
          // edits the copy rather than the document object.
          rs1 = breakInfo.CooSurface.Duplicate(false);
          List<AlsatiaSurfaceObject> brushedSurfaces = new List<AlsatiaSurfaceObject>();
          brushedSurfaces.Add(breakInfo.CooSurface);
          breakInfo.CooSurface = rs1;

          breakInfo = breakInfo.CooSurface.InsertBreak(breakInfo);
          // A null result ends the command at once, without merging this pass.
          if (breakInfo == null) { return Result.Success; }

          // Each pass merges its result in place of the original, then clears the selection before
          // the next pick.
          MainPlugIn.Instance.Documents.PrepareMerge(brushedSurfaces, breakInfo.CooSurface);
          MergeSurfacesCommand.MergeSurfaces(doc, mode);
          doc.Objects.UnselectAll();
        }
      }
      else if (MainPlugIn.Instance.Documents.SelectionMode2 == SelectionMode2.Edge2)
      {
        // Edge-mode branch.
        List<AlsatiaSurfaceObject> selectedSurfaces = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
        if (selectedSurfaces.Count == 0)
        {
          // The returned object references are not read; the surfaces are fetched again from the
          // document's selection once the prompt ends.
          Result r0 = RhinoGet.GetMultipleObjects(UiStrings.Select_edges_and_press_Enter, true, Rhino.DocObjects.ObjectType.None, out Rhino.DocObjects.ObjRef[] objref);
          if (r0 == Result.Cancel || r0 == Result.Nothing) { return Result.Nothing; }
          selectedSurfaces = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
          if (selectedSurfaces.Count == 0) { return Result.Nothing; }
        }
        _changedObjects = new List<SurfaceSelection>();
        // Each surface gets its own duplicate with its selected edges split, keyed by the
        // original's Id.
        foreach (AlsatiaSurfaceObject rs1 in selectedSurfaces)
        {
          AlsatiaSurfaceObject coo = rs1.Duplicate(true);
          coo.SplitSelectedEdges();
          SurfaceSelection cco = new SurfaceSelection(rs1.Id, coo);
          _changedObjects.Add(cco);
        }
        MainPlugIn.Instance.Documents.StageReplacements(_changedObjects);
        CommitSmoothedCommand.ApplySmoothedResultsChecked(doc, mode);
        doc.Objects.UnselectAll();
      }
      // Maximum or None switches the mode to Face2 and re-runs the command; the result of that
      // inner run is ignored and Success is returned.
      if (MainPlugIn.Instance.Documents.SelectionMode2 == SelectionMode2.Maximum || MainPlugIn.Instance.Documents.SelectionMode2 == SelectionMode2.None)
      {
        MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Face2;
        this.RunCommand(doc, mode);
      }
      return Result.Success;
    }
  }

  /// <summary>
  /// A mutable record of one break with two ends, each having a flag, a vertex index, a point and
  /// an edge index. It is passed by ref into SurfaceVertexPicker.TryPickBreak, and InsertBreak
  /// returns a new one or null.
  /// </summary>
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

    /// <summary>
    /// Indices of -1 and Point3d.Unset stand for an end that has not been picked yet.
    /// </summary>
    public EdgeBreakInfo()
    {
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
  /// <summary>
  /// The lines of one face on one surface, together with a Direction and an OverDirection. Both
  /// start at -1 and stay publicly settable for the direction picker and ApplyDirectedFaces.
  /// </summary>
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

    /// <summary>
    /// Stores the list passed to the constructor as it is.
    /// </summary>
    public System.Collections.Generic.List<Line> Lines { get; private set; }

    public int Direction { get; set; }

    public int OverDirection { get; set; }

    public FaceLineSet(int surfaceIndex, int faceIndex, System.Collections.Generic.List<Line> lines)
    {
      SurfaceIndex = surfaceIndex;
      FaceIndex = faceIndex;
      Lines = lines;
      Direction = -1;
      OverDirection = -1;
    }
  }
}
