/*
 * Matches one selected edge loop to another and hands the reshaped copies to the document's merge
 * or replacement staging. The two loops can both lie on one surface, or there can be one loop on
 * each of two surfaces. RunCommand first tries the current selection. If
 * RunCommand_CheckSelectedObjs rejects it, RunCommand clears the selection, prompts through
 * RunCommand_SelectFaces (which also sets the two maintain flags) and checks again. The check
 * stores the surfaces and both ordered edge-index lists in fields, with the second list aligned so
 * its leading edges sit nearest the first list's leading edges, and RunCommand reads those fields
 * when it calls the blend.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.DocObjects;
using Rhino.Collections;
using Alsatia.Kernel;
using Alsatia.Kernel.Geometry;
using System.Runtime.InteropServices;
namespace SurfaceTools
{
    [Guid("221cbf47-7c0b-48ed-895a-cd2ae84ffeb3")]
    public class ClayMatchCommand : Command
    {
        #region private members
        /// <summary>
        /// Ordered edge indices of the first loop, written by RunCommand_CheckSelectedObjs and read
        /// by the blend calls in RunCommand.
        /// </summary>
        List<int> facesOneBoundaryEdgesIndice;
        /// <summary>
        /// Edge indices of the second loop, rotated or reversed by the check so that its order
        /// follows the first list's order.
        /// </summary>
        List<int> facesTwoBoundaryEdgesIndice;
        /// <summary>
        /// First surface; every successful check sets it.
        /// </summary>
        private AlsatiaSurfaceObject FacesOneSurfaceObj;
        /// <summary>
        /// Second surface, or null when both loops were found on the first surface; RunCommand uses
        /// this null to choose between BlendOwnVertices and BlendSurfaceVertices.
        /// </summary>
        private AlsatiaSurfaceObject FacesTwoSurfaceObj;
        /// <summary>
        /// Set only by RunCommand_SelectFaces, so when an existing selection passes the check
        /// without a prompt, this keeps the value from an earlier prompt on this instance, or
        /// false.
        /// </summary>
        private bool boolMaintainEdge;
        private bool boolMaintainControlCorner;
        #endregion

        #region constructor
        /// <summary>
        /// ClayMatchCommand constructor.
        /// </summary>
        public ClayMatchCommand()
            : base()
        {
        }
        #endregion

        #region Public methods

        public override string EnglishName
        {
            get { return ResourceStrings._ClayMatch; }
        }


        public override string LocalName
        {
            get { return UiStrings._ClayMatch; }
        }

        protected override Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // An unlicensed run shows the restriction and ends with Success before any selection
            // or geometry work.
            if (!MainPlugIn.Instance.Licensing.IsAllowed())
            {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Result.Success;
            }

            ClayPanel clayMatchForm = ClayPanel.GetInstance();
            if (clayMatchForm == null)
                return Result.Failure;

            // The cast expects the panel's first control to be a HostPanel; any other control type
            // throws InvalidCastException here.
            if (clayMatchForm.Controls.Count > 0)
            {
                HostPanel matchControl = (HostPanel)clayMatchForm.Controls[0];
                if (matchControl != null)
                    matchControl.ClearParentControls(false);

            }


            // Loops are read from edge selections, so switching into Edge2 first clears whatever
            // was selected in another mode.
            if (MainPlugIn.Instance.Documents.SelectionMode2 != SelectionMode2.Edge2)
            {
                MainPlugIn.Instance.Documents.ClearSelection();
                MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Edge2;
            }


            List<AlsatiaSurfaceObject> surfaces = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
            // A selection that already holds one or two surfaces with valid loops is used as is,
            // and no prompt is shown.
            bool flag = RunCommand_CheckSelectedObjs(surfaces);
            if (!flag)
            {
                MainPlugIn.Instance.Documents.ClearSelection();
                try
                {
                    RunCommand_SelectFaces(UiStrings.Select_edges_to_match);
                    surfaces = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
                    flag = RunCommand_CheckSelectedObjs(surfaces);

                }
                catch (System.Exception e)
                {
                    // An exception from the prompt is reported on the panel; flag then stays
                    // false, so the command returns Nothing.
                    RecentCommandsTracker.ShowPanel(StringResources.GetString(4508) + e.Message.ToString());
                }
            }
            if (!flag)
                return Result.Nothing;


            try
            {
                bool result;
                // The blend works on a duplicate, and the original surface stays in the document
                // until the merge or replacement step swaps it.
                var blendedCopy = FacesOneSurfaceObj.Duplicate(true);
                if (FacesTwoSurfaceObj == null)
                {
                    result = blendedCopy.BlendOwnVertices(facesOneBoundaryEdgesIndice,
                                               facesTwoBoundaryEdgesIndice,
                                               boolMaintainControlCorner, boolMaintainEdge);
                    if (result)
                    {
                        blendedCopy.ClearSelection();
                        ObjectSelectionSet alsatiaDataController = MainPlugIn.Instance.Documents;
                        var ret = new List<AlsatiaSurfaceObject> { FacesOneSurfaceObj };

                        // The original surface and its blended copy are staged together before
                        // MergeSurfaces commits them. When the blend fails, nothing is staged, yet
                        // Success is still returned.
                        alsatiaDataController.PrepareMerge(ret, blendedCopy);
                        MergeSurfacesCommand.MergeSurfaces(doc, mode);
                    }

                    return Result.Success;
                }
                else
                {
                    // This duplicate of the second surface is what receives the moved control
                    // points, so the second original is not edited directly.
                    AlsatiaSurfaceObject loopTwoSurfaceCopy = FacesTwoSurfaceObj.Duplicate(true);
                    Dictionary<int, Point3d> modifiedControlPoints;


                    // The blend reads the second surface's original geometry rather than its copy,
                    // and reports the points it moved through modifiedControlPoints.
                    result = blendedCopy.BlendSurfaceVertices(FacesTwoSurfaceObj.PrimitiveSurface,
                                                   facesOneBoundaryEdgesIndice,
                                                   facesTwoBoundaryEdgesIndice,
                                                   out  modifiedControlPoints,
                                                   boolMaintainControlCorner, boolMaintainEdge);

                    // Only when edges are kept and control corners are not, the points in
                    // modifiedControlPoints are written into loopTwoSurfaceCopy. This runs whether or
                    // not the blend succeeded.
                    if (boolMaintainEdge && !boolMaintainControlCorner)
                    {
                        loopTwoSurfaceCopy.RestoreVertexPositions(modifiedControlPoints);
                    }

                    if (result)
                    {

                        // The second entry carries null when control corners are maintained,
                        // otherwise loopTwoSurfaceCopy.
                        var ret = new List<SurfaceSelection> {
                            new SurfaceSelection(FacesOneSurfaceObj.Id, blendedCopy),
                            new SurfaceSelection(FacesTwoSurfaceObj.Id, boolMaintainControlCorner ? null : loopTwoSurfaceCopy)
                        };

                        // The staged pairs are committed by ApplySmoothedResultsChecked, which
                        // uses the document's replacement staging.
                        MainPlugIn.Instance.Documents.StageReplacements(ret);
                        CommitSmoothedCommand.ApplySmoothedResultsChecked(doc, mode);
                    }
                    else
                    {

                        // A failed blend returns Cancel and leaves the edge selection in place.
                        return Result.Cancel;

                    }

                    MainPlugIn.Instance.Documents.ClearSelection();

                }
            }
            catch (System.Exception e)
            {
                // Any exception thrown while blending or committing is reported on the panel, and
                // Success is returned.
                RecentCommandsTracker.ShowPanel(StringResources.GetString(4508) + e.Message.ToString());
            }


            return Result.Success;
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Accepts one or two surfaces and fills the surface and edge-list fields. It returns false
        /// when the count is outside 1..2, when the surfaces do not yield exactly one loop each (or
        /// two loops on a single surface), when the loop lengths differ, or when the loop kinds
        /// differ or are None. On a false return, some fields may already have been overwritten.
        /// </summary>
        private bool RunCommand_CheckSelectedObjs(List<AlsatiaSurfaceObject> surfaces)
        {
            if (surfaces.Count > 2 || surfaces.Count < 1)
                return false;

            if (surfaces.Count == 2)
            {
                FacesOneSurfaceObj = surfaces[0];
                FacesTwoSurfaceObj = surfaces[1];
                List<List<int>> boundaryEdgeIndices;
                // GetSelectionLoops groups the selected edge indices into connected loops, and
                // each of the two surfaces must yield exactly one.
                FacesOneSurfaceObj.GetSelectionLoops(FacesOneSurfaceObj.GetSelectedItemIndices(), out boundaryEdgeIndices);
                if (boundaryEdgeIndices.Count != 1)
                    return false;

                facesOneBoundaryEdgesIndice = new List<int>(boundaryEdgeIndices[0]);

                FacesTwoSurfaceObj.GetSelectionLoops(FacesTwoSurfaceObj.GetSelectedItemIndices(), out boundaryEdgeIndices);
                if (boundaryEdgeIndices.Count != 1)
                    return false;

                facesTwoBoundaryEdgesIndice = new List<int>(boundaryEdgeIndices[0]);

                // Lengths are compared before OrderLoopEdges runs.
                if (facesOneBoundaryEdgesIndice.Count != facesTwoBoundaryEdgesIndice.Count)
                    return false;


                // Both loops must have the same LoopKind, and None rejects the selection.
                LoopKind loopKind1 = FacesOneSurfaceObj.PrimitiveSurface.ClassifyFaceLoop(facesOneBoundaryEdgesIndice);
                LoopKind loopKind2 = FacesTwoSurfaceObj.PrimitiveSurface.ClassifyFaceLoop(facesTwoBoundaryEdgesIndice);
                if (loopKind2 != loopKind1 || loopKind1 == LoopKind.None)
                    return false;

                facesOneBoundaryEdgesIndice = FacesOneSurfaceObj.PrimitiveSurface.OrderLoopEdges(facesOneBoundaryEdgesIndice, false);
                facesTwoBoundaryEdgesIndice = FacesTwoSurfaceObj.PrimitiveSurface.OrderLoopEdges(facesTwoBoundaryEdgesIndice, false);

                // For open loops, the first edge of loop one is compared with both ends of loop
                // two. If cornerOne is 5 from cornerTwo but 1 from cornerThree, loop two is
                // reversed so that its former last edge, the nearer end, comes first.
                if (loopKind1 == LoopKind.OpenBoundary)
                {
                    Point3d cornerOne = FacesOneSurfaceObj.PrimitiveSurface.Edges.GetStartPoint(facesOneBoundaryEdgesIndice[0]);
                    Point3d cornerTwo = FacesTwoSurfaceObj.PrimitiveSurface.Edges.GetStartPoint(facesTwoBoundaryEdgesIndice[0]);
                    Point3d cornerThree = FacesTwoSurfaceObj.PrimitiveSurface.Edges.GetStartPoint(facesTwoBoundaryEdgesIndice[facesTwoBoundaryEdgesIndice.Count - 1]);
                    if (cornerOne.DistanceTo(cornerTwo) > cornerOne.DistanceTo(cornerThree))
                    {
                        facesTwoBoundaryEdgesIndice.Reverse();
                    }
                    return true;
                }

                // For closed loops, the offset between the two loop centroids gives a direction.
                // Lines from the starts of loop one's first two edges in that direction pick the
                // nearest edges of loop two.
                Point3d facesOneMidPoint = FacesOneSurfaceObj.GetSelectionCentroid(facesOneBoundaryEdgesIndice, SelectionMode2.Edge2);
                Point3d facesTwoMidPoint = FacesTwoSurfaceObj.GetSelectionCentroid(facesTwoBoundaryEdgesIndice, SelectionMode2.Edge2);
                Vector3d vector3D = facesTwoMidPoint - facesOneMidPoint;
                Line line = new Line(FacesOneSurfaceObj.PrimitiveSurface.Edges.GetStartPoint(facesOneBoundaryEdgesIndice[0]), vector3D);

                int headEdge = FindCurveIntersection(FacesTwoSurfaceObj, facesTwoBoundaryEdgesIndice, line);

                line = new Line(FacesOneSurfaceObj.PrimitiveSurface.Edges.GetStartPoint(facesOneBoundaryEdgesIndice[1]), vector3D);
                int nextEdge = FindCurveIntersection(FacesTwoSurfaceObj, facesTwoBoundaryEdgesIndice, line);

                // When loop two already begins with headEdge followed by nextEdge, no reordering
                // is needed.
                if (facesTwoBoundaryEdgesIndice[0] == headEdge)
                {
                    if (facesTwoBoundaryEdgesIndice[1] == nextEdge)
                    {
                        return true;
                    }
                }

                // Loop two is rotated so headEdge leads. With loop 7,8,9,10, headEdge 9 and
                // nextEdge 8, the rotation puts 10 second, which differs from 8, so the order is
                // reversed.
                CircularList<int> orderList = new CircularList<int>(facesTwoBoundaryEdgesIndice);
                orderList.TryMoveToHead(headEdge);
                int index;
                orderList.TryGetAt(1, out  index);
                if (index != nextEdge)
                {
                    orderList.Reverse();
                }
                facesTwoBoundaryEdgesIndice = orderList.ToList();


            }
            else
            {
                // With a single surface, the selection must form exactly two loops of equal edge
                // count.
                FacesOneSurfaceObj = surfaces[0];
                FacesTwoSurfaceObj = null;
                List<List<int>> boundaryEdgeIndices;
                FacesOneSurfaceObj.GetSelectionLoops(FacesOneSurfaceObj.GetSelectedItemIndices(),
                                                          out boundaryEdgeIndices);
                if (boundaryEdgeIndices.Count != 2 || boundaryEdgeIndices[0].Count != boundaryEdgeIndices[1].Count)
                    return false;

                facesOneBoundaryEdgesIndice = boundaryEdgeIndices[0];
                facesTwoBoundaryEdgesIndice = boundaryEdgeIndices[1];
                // Single-edge loops have no order to align, so they are accepted at once.
                if (facesOneBoundaryEdgesIndice.Count == 1)
                {
                    return true;
                }

                LoopKind loopKind1 = FacesOneSurfaceObj.PrimitiveSurface.ClassifyFaceLoop(facesOneBoundaryEdgesIndice);
                LoopKind loopKind2 = FacesOneSurfaceObj.PrimitiveSurface.ClassifyFaceLoop(facesTwoBoundaryEdgesIndice);

                if (loopKind2 != loopKind1)
                {
                    return false;

                }

                // Both kinds already match at this point, so a None for the second loop rejects
                // both loops.
                if (FacesOneSurfaceObj.PrimitiveSurface.ClassifyFaceLoop(facesTwoBoundaryEdgesIndice) == LoopKind.None)
                {
                    return false;
                }

                facesOneBoundaryEdgesIndice = FacesOneSurfaceObj.PrimitiveSurface.OrderLoopEdges(facesOneBoundaryEdgesIndice, false);
                facesTwoBoundaryEdgesIndice = FacesOneSurfaceObj.PrimitiveSurface.OrderLoopEdges(facesTwoBoundaryEdgesIndice, false);

                if (loopKind1 == LoopKind.OpenBoundary)
                {
                    Point3d cornerOne = FacesOneSurfaceObj.PrimitiveSurface.Edges.GetStartPoint(facesOneBoundaryEdgesIndice[0]);
                    Point3d cornerTwo = FacesOneSurfaceObj.PrimitiveSurface.Edges.GetStartPoint(facesTwoBoundaryEdgesIndice[0]);
                    Point3d cornerThree = FacesOneSurfaceObj.PrimitiveSurface.Edges.GetStartPoint(facesTwoBoundaryEdgesIndice[facesTwoBoundaryEdgesIndice.Count - 1]);
                    if (cornerOne.DistanceTo(cornerTwo) > cornerOne.DistanceTo(cornerThree))
                    {
                        facesTwoBoundaryEdgesIndice.Reverse();
                    }
                    return true;
                }

                Point3d facesOneDomainMidPoint = FacesOneSurfaceObj.GetSelectionCentroid(facesOneBoundaryEdgesIndice, SelectionMode2.Edge2);
                Point3d facesTwoDomainMidPoint = FacesOneSurfaceObj.GetSelectionCentroid(facesTwoBoundaryEdgesIndice, SelectionMode2.Edge2);
                Vector3d vector3D = facesTwoDomainMidPoint - facesOneDomainMidPoint;
                Line line = new Line(FacesOneSurfaceObj.PrimitiveSurface.Edges.GetStartPoint(facesOneBoundaryEdgesIndice[0]), vector3D);

                // This is the same alignment as in the two-surface case, except that both loops
                // are measured on the first surface.
                int headEdge = FindCurveIntersection(FacesOneSurfaceObj, facesTwoBoundaryEdgesIndice, line);

                line = new Line(FacesOneSurfaceObj.PrimitiveSurface.Edges.GetStartPoint(facesOneBoundaryEdgesIndice[1]), vector3D);
                int nextEdge = FindCurveIntersection(FacesOneSurfaceObj, facesTwoBoundaryEdgesIndice, line);

                CircularList<int> meshEdgeLoop = new CircularList<int>(facesTwoBoundaryEdgesIndice);
                meshEdgeLoop.TryMoveToHead(headEdge);
                int index;
                meshEdgeLoop.TryGetAt(1, out  index);
                if (index != nextEdge)
                {
                    meshEdgeLoop.Reverse();
                }
                facesTwoBoundaryEdgesIndice = meshEdgeLoop.ToList();


            }

            return true;


        }

        /// <summary>
        /// Finds an index of a mesh edge nearest to the line.
        /// </summary>
        /// <returns>An index of a mesh edge nearest to the line. If there's no such mesh edge, returns -1.</returns>
        private int FindCurveIntersection(AlsatiaSurfaceObject clayoofaceB, List<int> edgeIndices, Line line)
        {
            if (clayoofaceB == null || (edgeIndices == null || edgeIndices.Count == 0))
                return -1;

            double bestDistance = double.MaxValue;
            int nearestEdge = -1;

            foreach (int i in edgeIndices)
            {
                Point3d edgeStart = clayoofaceB.Edges.GetStartPoint(i);
                double u = line.DistanceTo(edgeStart, true);
                if (u >= bestDistance)
                    continue;

                bestDistance = u;
                nearestEdge = i;
            }
            return nearestEdge;
        }
        /// <summary>
        /// Disables the gizmo and enables get-object mode while prompting for one or two objects.
        /// The prompt offers two toggles, which both default to no.
        /// </summary>
        private void RunCommand_SelectFaces(string prompt)
        {
            GizmoController.GetInstance().SetEnabled(false);
            MainPlugIn.Instance.Documents.IsGetObjectMode = true;
            OptionToggle maintainControlCornerOption = new OptionToggle(false, UiStrings.NO, UiStrings.YES);
            OptionToggle maintainEdgeOption = new OptionToggle(false, UiStrings.NO, UiStrings.YES);

            GetObject getObjectCommand = new GetObject();
            getObjectCommand.SetCommandPrompt(prompt);
            var maintainControlCornerIndex = getObjectCommand.AddOptionToggle(StringResources.GetString(4535), ref maintainControlCornerOption);
            var maintainEdgesIndex = getObjectCommand.AddOptionToggle(StringResources.GetString(4544), ref maintainEdgeOption);

            GetResult resultObjectCommand;
            // Clicking a toggle returns Option and repeats the prompt. Cancel, Object or Nothing
            // ends the loop.
            do
            {
                resultObjectCommand = getObjectCommand.GetMultiple(1, 2);
                if (resultObjectCommand == GetResult.Cancel)
                    break;
            } while (resultObjectCommand != GetResult.Object && resultObjectCommand != GetResult.Nothing);

            MainPlugIn.Instance.Documents.IsGetObjectMode = false;
            GizmoController.GetInstance().SetEnabled(true);

            // The toggle values are copied into the fields even when the prompt was cancelled.
            boolMaintainEdge = maintainEdgeOption.CurrentValue;
            boolMaintainControlCorner = maintainControlCornerOption.CurrentValue;

            MainPlugIn.Instance.Documents.IsGetObjectMode = false;
            GizmoController.GetInstance().SetEnabled(true);
        }

        #endregion
    }
}
