/*
 * Edits the selection and the underlying AlsatiaSurface held in _mPrimitiveSurface of a custom
 * Rhino mesh object: it grows selections into strips, rings and loops, and it deletes, merges,
 * subdivides, extrudes, flips, extracts, offsets, scales and transforms. Most methods first check
 * _mSelectionMode and convert the selected indices with ResolveSelection when they must act on
 * faces or vertices. They then make one edit on _mPrimitiveSurface, set _transformed and call
 * RebuildDisplay. The extrusion helpers share an ExtrudedSurfaceData passed by ref:
 * ApplyFaceSelection hands it to SubdivideSelectedFaces, and ApplyExtrudeCurve,
 * OffsetAlongNormals, MoveAlongNormals and ScaleGroups read its Groups, GroupSegmentVertexs,
 * Normals and Segments. TransformSelection picks a path from the visualization mode, the smoothing
 * level and what TryCollectVertices reports, and it caches a SubdivisionBuilder in _cachedData for
 * partial moves.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using Alsatia.Kernel.Geometry.BaseGeometry;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects.Custom;
using Rhino.Geometry;
using SurfaceTools;
using Transform = Rhino.Geometry.Transform;

#endregion

namespace Alsatia.Kernel.Geometry
{
    using AlsatiaSurface = Alsatia.Kernel.Geometry.BaseGeometry.AlsatiaSurface;
    public partial class AlsatiaSurfaceObject : CustomMeshObject
    {
        #region Public Methods

        /// <summary>
        /// A first call with dontRedo false saves the current selection and grows it along
        /// NextEdge. Later calls with dontRedo true restart from that saved selection and alternate
        /// the growth: the first redo uses ToFaces because _mRedoUvSel was reset to false, the next
        /// uses ToVertices, and so on. A redo before any saved selection does nothing and raises no
        /// event.
        /// </summary>
        internal void ToggleUvSelection(bool dontRedo = false)
        {
            if (!dontRedo)
            {
                // A copy is stored, so later reassignments of SelectedItems leave the base for
                // every redo unchanged.
                _mLastUvSelection = new List<int>(SelectedItems);
                _mRedoUvSel = false;

                var comp = SelectedItems;
                SelectedItems = _mPrimitiveSurface.CollectQuadStripFaces(comp,
                                                                         GrowDirection.NextEdge);
            }
            else
            {
                if (_mLastUvSelection == null)
                    return;
                var comp = new List<int>(_mLastUvSelection);
                SelectedItems = _mPrimitiveSurface.CollectQuadStripFaces(comp,
                                                                         _mRedoUvSel
                                                                             ? GrowDirection.ToVertices
                                                                             : GrowDirection.ToFaces);
                _mRedoUvSel = !_mRedoUvSel;
            }

            if (SelectionChanged != null)
                SelectionChanged(this, null);
        }

        /// <summary>
        /// Works like ToggleUvSelection but grows along PreviousEdge first, and its redo order is
        /// reversed: the first redo uses ToVertices, the next ToFaces.
        /// </summary>
        internal void ToggleUvSelectionAlternate(bool dontRedo = false)
        {
            if (!dontRedo)
            {
                _mLastUvSelection = new List<int>(SelectedItems);
                _mRedoUvSel = false;

                var comp = SelectedItems;
                SelectedItems = _mPrimitiveSurface.CollectQuadStripFaces(comp,
                                                                         GrowDirection.PreviousEdge);
            }
            else
            {
                if (_mLastUvSelection == null)
                    return;
                var comp = new List<int>(_mLastUvSelection);
                SelectedItems = _mPrimitiveSurface.CollectQuadStripFaces(comp,
                                                                         _mRedoUvSel
                                                                             ? GrowDirection.ToFaces
                                                                             : GrowDirection.ToVertices);
                _mRedoUvSel = !_mRedoUvSel;
            }

            if (SelectionChanged != null)
                SelectionChanged(this, null);
        }

        /// <summary>
        /// This only works in Edge2 mode. The selection is replaced by the rings that GetEdgeRings
        /// builds from a copy of the current edge indices.
        /// </summary>
        internal void SelectRingEdges()
        {
            if (_mSelectionMode != SelectionMode2.Edge2)
                return;
            var sv = new List<int>(SelectedItems);
            List<int> final = _mPrimitiveSurface.GetEdgeRings(sv);
            SelectedItems = final;
            SelectionChanged(this, null);
        }

        /// <summary>
        /// This only works in Edge2 mode. The selection is replaced by the loop that
        /// TraceConnectedEdges follows from a copy of the selected edges.
        /// </summary>
        internal void SelectEdgeLoop()
        {
            if (_mSelectionMode != SelectionMode2.Edge2)
                return;
            var sv = new List<int>(SelectedItems);
            List<int> final = _mPrimitiveSurface.TraceConnectedEdges(sv);
            SelectedItems = final;
            SelectionChanged(this, null);
        }

        /// <summary>
        /// Returns true only when the removal leaves the surface with no faces. In every other case
        /// it returns false, including when nothing is selected or the mode is neither Face2 nor
        /// Edge2. In those other modes nothing is removed, but the selection is still cleared and
        /// the display rebuilt.
        /// </summary>
        internal bool RemoveSelectedItems()
        {
            if (SelectedItems.Count == 0)
                return false;

            switch (_mSelectionMode)
            {
                case SelectionMode2.Face2:
                    _mPrimitiveSurface.RemoveFaces(SelectedItems);
                    break;
                case SelectionMode2.Edge2:
                    // Selected edges are first resolved to faces. If any faces result, those faces
                    // are removed. If none do, the edges themselves are removed through
                    // RemoveEdgeSet.
                    List<int> fromEdges = ResolveSelection(SelectionMode2.Edge2, SelectionMode2.Face2,
                                                           new List<int>(SelectedItems), false);
                    if (fromEdges.Count != 0)
                        _mPrimitiveSurface.RemoveFaces(fromEdges);
                    else
                        _mPrimitiveSurface.RemoveEdgeSet(SelectedItems);

                    RefreshSurface();
                    break;
            }
            // An empty surface returns before the selection is cleared or the display rebuilt, so
            // the caller receives true with the old selection list still in place.
            if (_mPrimitiveSurface.Faces.Count == 0)
                return true;
            _mSelectedItems.Clear();
            RebuildDisplay(true, true);
            SetSelection(new List<int>());

            return false;
        }


        /// <summary>
        /// Adds one face through the selected indices, but only in Maximum mode and only with at
        /// least three of them. With two selected items it returns false and the surface is
        /// unchanged.
        /// </summary>
        internal bool TryMergeSelection()
        {
            if (_mSelectionMode != SelectionMode2.Maximum)
                return false;
            if (SelectedItems.Count <= 2)
                return false;

            _mPrimitiveSurface.AddFaceThroughVertices(SelectedItems);
            _transformed = true;
            RebuildDisplay(true, true);
            return true;
        }

        /// <summary>
        /// Subdivides the selected faces using a fresh ExtrudedSurfaceData with an empty Guid.
        /// Afterwards the selection is set to info.SelectedFaces as it stands after the ref call.
        /// </summary>
        internal void ApplyFaceSelection()
        {
            if (_mSelectionMode != SelectionMode2.Face2)
                return;
            List<int> items = SelectedItems;
            var info = new ExtrudedSurfaceData(Guid.Empty){SelectedFaces = items};
            _mPrimitiveSurface.SubdivideSelectedFaces(ref info);
            _transformed = true;
            RebuildDisplay(true, true);
            SelectedItems = info.SelectedFaces;
        }

        /// <summary>
        /// This overload is for the extrusion steps. The caller's info keeps what
        /// SubdivideSelectedFaces wrote into it, and SelectedItems is not touched.
        /// </summary>
        internal void ApplyFaceSelection(ref ExtrudedSurfaceData info)
        {
            if (_mSelectionMode != SelectionMode2.Face2)
                return;
            _mPrimitiveSurface.SubdivideSelectedFaces(ref info);
            _transformed = true;
            RebuildDisplay(true, true);
        }

        /// <summary>
        /// Does nothing without an ExtrudeCurve. Otherwise it subdivides the selected faces first
        /// and then carries the new vertices along the curve by mapping the curve's perpendicular
        /// frames onto one another.
        /// </summary>
        internal void ApplyExtrudeCurve(ref ExtrudedSurfaceData info)
        {

            Curve path = info.ExtrudeCurve;
            if (path == null)
                return;

            ApplyFaceSelection(ref info);

            Plane startPlane;
            // The start frame is taken at the beginning of the curve domain. Its success flag is
            // not checked.
            bool worked = path.PerpendicularFrameAt(path.Domain.ParameterAt(0),out startPlane);

            // DivideByCount with includeEnds true returns Segments + 1 parameters, so newPlanes
            // has that many frames. For example, 3 segments give 4 frames, at the start, one
            // third, two thirds and the end of the curve length. They are stored in info.Planes,
            // which ScaleGroups reads.
            if (info.Segments != 1)
            {
                double[] ts = path.DivideByCount(info.Segments, true);
                Plane[] newPlanes = path.GetPerpendicularFrames(ts);
                info.Planes = newPlanes.ToList();


                // Only the first group's per-segment vertex lists follow the curve. The loop
                // leaves the last list of vertSegments alone, because the cap is moved separately
                // below.
                List<List<int>> vertSegments = info.GroupSegmentVertexs.First();
                for (int i = 0; i < vertSegments.Count - 1; i++)
                {
                    var comp = vertSegments[i];
                    // List i goes from the start frame to frame i + 1. With three lists, lists 0
                    // and 1 land on frames 1 and 2.
                    var tempXForm = Transform.PlaneToPlane(newPlanes[0], i == 0 ? newPlanes[1] : newPlanes[i + 1]);
                    _mPrimitiveSurface.TransformVertices(comp, tempXForm);
                }
                // The first group's faces are resolved to Maximum-mode indices and moved from the
                // start frame to the final frame.
                List<int> newComp = ResolveSelection(SelectionMode2.Face2, SelectionMode2.Maximum,
                                                     info.Groups.First(), false);
                Transform tempXForm2 = Transform.PlaneToPlane(newPlanes[0], newPlanes.Last());
                _mPrimitiveSurface.TransformVertices(newComp, tempXForm2);
            }
            else
            {
                // With one segment, only the end frame at Domain.T1 is computed. The cap then goes
                // from the start frame straight to it, and info.Planes holds just that end frame.
                Plane endPlane;
                bool worked2 = path.PerpendicularFrameAt(path.Domain.T1, out endPlane);
                info.Planes = new List<Plane> {endPlane};
                List<int> newComp = ResolveSelection(SelectionMode2.Face2, SelectionMode2.Maximum,
                                                     info.Groups.First(), false);
                var tempXForm = Transform.PlaneToPlane(startPlane, endPlane);
                _mPrimitiveSurface.TransformVertices(newComp, tempXForm);
            }
            bool worked3 = RebuildDisplay(true, false);

        }
        /// <summary>
        /// This only works in Face2 mode. After the flip, SelectedItems is cleared in place rather
        /// than replaced.
        /// </summary>
        internal void FlipSelectedFaces()
        {
            if (_mSelectionMode != SelectionMode2.Face2)
                return;

            _mPrimitiveSurface.FlipFaces(SelectedItems);
            SelectedItems.Clear();
            _transformed = true;
            RebuildDisplay(true, true);
        }

        public void Reset()
        {
            _mPrimitiveSurface.Reset();
            _transformed = true;
            RebuildDisplay(true, true);
        }

        /// <summary>
        /// Returns null when nothing is selected. In modes other than Face2, the selection is first
        /// resolved to faces, and after extraction the display is not rebuilt. In both branches the
        /// returned index map is discarded and the selection is cleared.
        /// </summary>
        internal AlsatiaSurface ExtractSelection()
        {
            if (SelectedItems.Count == 0)
                return null;
            if (_mSelectionMode != SelectionMode2.Face2)
            {
                List<int> newcomp = ResolveSelection(_mSelectionMode, SelectionMode2.Face2, SelectedItems, true);
                Dictionary<int, int> dummy;
                AlsatiaSurface resultSurface = _mPrimitiveSurface.ExtractFaces(newcomp,
                                                                              out dummy, false);
                SelectedItems.Clear();
                return resultSurface;
            }
            else
            {
                Dictionary<int, int> dummy;
                AlsatiaSurface resultSurface = _mPrimitiveSurface.ExtractFaces(SelectedItems,
                                                                              out dummy, false);
                SelectedItems.Clear();
                RebuildDisplay(true, false);
                return resultSurface;
            }
        }

        public void OffsetSurface(double offsetAmount)
        {
            _mPrimitiveSurface.OffsetVertices(offsetAmount);
            _transformed = true;
            RebuildDisplay(true, true);
        }

        /// <summary>
        /// Identity and unset transforms are ignored, as are an empty or null selection.
        /// TryCollectVertices converts the selection into vertex indices in newcomp, and its result
        /// decides whether the whole surface is moved.
        /// </summary>
        internal void TransformSelection(Transform t)
        {
            if (t == Transform.Identity || t == Transform.Unset)
                return;

            if (SelectedItems == null || SelectedItems.Count == 0)
                return;

            var comp = new List<int>(SelectedItems);

            List<int> newcomp;
            bool onfaces = _mPrimitiveSurface.TryCollectVertices(_mSelectionMode, comp, out newcomp);
            // Solid view or smoothing level 0 moves only the collected vertices. While _mOnScale
            // is set, each call starts from a fresh copy of _scaleSurface, so t acts on that
            // stored base instead of adding to the previous result.
            if ((_mVisualizationMode == VisualizationMode2.Solid) || (_mSmoothingLevel == 0))
            {
                _transformed = true;
                if (_mOnScale)
                {
                    _mPrimitiveSurface = _scaleSurface.DeepCopy();
                }
                _mPrimitiveSurface.TransformVertices(newcomp,
                                                     t);

                // Outside Solid view, the smoothed copy gets the same vertex move so both stay
                // aligned.
                if (VisualizationMode != VisualizationMode2.Solid)
                _mCatMull.TransformSelected(newcomp,t);

                RebuildDisplay(true, false);
                return;
            }



            // When TryCollectVertices returns true, t is applied to every vertex of both the
            // surface and _mCatMull. While scaling, both are first restored from their stored
            // copies, and the restored smoothed copy is reset to reference the new surface
            // instance.
            if (onfaces)
            {
                if (_mOnScale)
                {
                    _mPrimitiveSurface = _scaleSurface.DeepCopy();
                    _mCatMull = _scaleCatmull.Clone(true);
                    _mCatMull.ResetSurface(ref _mPrimitiveSurface);
                }
                _mPrimitiveSurface.TransformVertices(t);
                _mCatMull.TransformSurface(t);
                RebuildDisplay(false, false);
                return;
            }

            //cuando vamos ha hacer una transformación parcial, potencialmente no efectiva,
            //tenemos que fabricarnos una version de la malla 
            if (_cachedData == null)
            {
                // The builder is created once, from the current smoothed mesh, its face
                // dictionary, and the selection resolved both to Maximum indices and to faces.
                // Later calls reuse it for as long as _cachedData stays set.
                var newCatMull = _mCatMull.GetSurface();
                SortedDictionary<int, int> newDictionary = _mCatMull.FaceDictionary;
                List<int> newCom = ResolveSelection(SelectionMode, SelectionMode2.Maximum,
                                                    comp, false);
                List<int> newComOfs = ResolveSelection(SelectionMode, SelectionMode2.Face2,
                                                       comp, true);
                _cachedData = new SubdivisionBuilder(ref _mPrimitiveSurface, ref newCatMull, ref newDictionary,
                                                     newComOfs, _mSmoothingLevel, newCom);
                if (OnScale)
                    _cachedData.IsSmoothed = true;                
            }
            // Scaling restarts from the stored base here as well, so t is not applied on top of
            // earlier scale steps.
            if (_mOnScale)
            {
                _mPrimitiveSurface = _scaleSurface.DeepCopy();
            }
            _mPrimitiveSurface.TransformVertices(newcomp,
                                                 t);
            // The same t is applied to the cached builder. Its resulting points are then written
            // into _mCatMull, so the smoothed display follows the moved base vertices.
            _cachedData.ApplyTransform(t);
            _mCatMull.SetVertexPoints(_cachedData.GetVertexPoints());

            RebuildDisplay(false, false);
        }

        /// <summary>
        /// Group i is filtered with FilterIndices and moved along info.Normals[i] scaled by
        /// scaleAmount. With several segments, intermediate ring k moves by the fraction (k + 1) /
        /// Segments. For example, 4 segments and scaleAmount 2 along a unit normal move the rings
        /// by 0.5, 1.0 and 1.5, and the cap by 2.0. Normals and GroupSegmentVertexs need at least
        /// as many entries as there are groups.
        /// </summary>
        internal void OffsetAlongNormals(ref ExtrudedSurfaceData info, double scaleAmount)
        {
            var finalComps = new List<List<int>>((from @group in info.Groups
                                                  select FilterIndices(@group))
                                                     .ToList());

            if (info.Segments == 1)
            {
                for (int i = 0; i < finalComps.Count; i++)
                {
                    var xform = Transform.Translation(info.Normals[i]*scaleAmount);
                    _mPrimitiveSurface.TransformVertices(finalComps[i],
                                                         xform);
                }
            }
            else
            {
                double t_step = 1.0/info.Segments;
                for (int index = 0; index < info.Segments - 1; index++)
                {
                    for (int i = 0; i < finalComps.Count; i++)
                    {
                        var xform = Transform.Translation(info.Normals[i]*((t_step*(index + 1)))*scaleAmount);
                        _mPrimitiveSurface.TransformVertices(info.GroupSegmentVertexs[i][index],
                                                             xform);
                    }
                }
                for (int i = 0; i < finalComps.Count; i++)
                {
                    // t_step * Segments is 1 up to rounding, so the cap receives the full offset.
                    var xform2 = Transform.Translation(info.Normals[i]*((t_step*info.Segments))*scaleAmount);
                    _mPrimitiveSurface.TransformVertices(finalComps[i],
                                                         xform2);
                }
            }
            RebuildDisplay(true, false);

        }

        /// <summary>
        /// Every group is resolved from faces to Maximum indices and moved by the same direction
        /// vector. Intermediate rings take (k + 1) / Segments of it, so with 2 segments the middle
        /// ring moves half the distance.
        /// </summary>
        internal void MoveAlongNormals(ref ExtrudedSurfaceData info, Vector3d direction)
        {
            var finalComps = new List<List<int>>();
            foreach (List<int> group in info.Groups)
            {
                finalComps.Add(ResolveSelection(SelectionMode2.Face2, SelectionMode2.Maximum, group, false));
            }

            if (info.Segments == 1)
            {
                foreach (List<int> comp in finalComps)
                {
                    var xform = Transform.Translation(direction);
                    _mPrimitiveSurface.TransformVertices(comp,
                                                         xform);
                }
            }
            else
            {
                double t_step = 1.0/info.Segments;
                for (int index = 0; index < info.Segments - 1; index++)
                {
                    for (int i = 0; i < finalComps.Count; i++)
                    {
                        var xform = Transform.Translation(t_step*(index + 1)*direction);
                        _mPrimitiveSurface.TransformVertices(info.GroupSegmentVertexs[i][index],
                                                             xform);
                    }
                }
                foreach (List<int> comp in finalComps)
                {
                    var xform2 = Transform.Translation(t_step*info.Segments*direction);
                    _mPrimitiveSurface.TransformVertices(comp,
                                                         xform2);
                }
            }
            RebuildDisplay(true, false);
        }

        /// <summary>
        /// A factor of exactly 1 returns at once and skips the rebuild. Scaling uses factor 1 along
        /// the plane normal, so vertices spread or shrink only within the plane.
        /// </summary>
        internal void ScaleGroups(ref ExtrudedSurfaceData info, double scaleAmount)
        {
            if (scaleAmount == 1)
                return;

            if (info.Segments == 1)
            {
                int index = 0;
                foreach (List<int> group in info.Groups)
                {
                    List<int> newGroup = ResolveSelection(SelectionMode2.Face2, SelectionMode2.Maximum,
                                                          group, false);
                    Plane pl;
                    // An extrusion along a curve scales about the first stored frame. Otherwise
                    // each group scales about its face centroid, in the plane normal to its own
                    // entry in info.Normals.
                    if (info.ExtrudeCurve != null)
                    {
                        pl = info.Planes.First();
                    }
                    else
                    {
                        pl = new Plane(GetSelectionCentroid(group, SelectionMode2.Face2)
                                       , info.Normals[index]);
                    }
                    Transform xForm = Transform.Scale(pl, scaleAmount, scaleAmount, 1);
                    _mPrimitiveSurface.TransformVertices(newGroup,
                                                         xForm);
                    index++;
                }
            }
            else
            {
                int indexbase = 0;
                var values = new List<double>();
                double resultStep = 1.0/info.Segments;
                // Factors ramp from near 1 to scaleAmount at the cap. For example, 2 with 4
                // segments gives 1.25, 1.5, 1.75 and 2.0, and 0.5 gives 0.875, 0.75, 0.625 and 0.5.
                for (int index = 0; index < info.Segments; index++)
                {
                    double difrevert = scaleAmount - 1;
                    values.Add((difrevert*(resultStep*(index + 1)) + 1));
                }

                // Each segment list is scaled about its own origin. That origin is the value
                // OffsetByVertex accumulates over the list, divided by the list's count. An empty
                // list would divide by zero and give non-finite coordinates.
                foreach (List<List<int>> group in info.GroupSegmentVertexs)
                {
                    for (int index = 0; index < info.Segments; index++)
                    {
                        Point3d origin = group[index].Aggregate(Point3d.Origin, OffsetByVertex);
                        origin /= group[index].Count;
                        var pl = new Plane(origin
                                           , info.Normals[indexbase]);
                        double value = values[index];
                        Transform xForm = Transform.Scale(pl, value, value, 1);
                        _mPrimitiveSurface.TransformVertices( group[index], xForm);
                    }
                    indexbase++;
                }
            }

            RebuildDisplay(true, true);
        }

        /// <summary>
        /// Returns a deep copy, so edits to the result do not reach the displayed surface.
        /// </summary>
        internal AlsatiaSurface CloneSurface()
        {
            return _mPrimitiveSurface.DeepCopy();
        }

        internal void ReplaceSurface(AlsatiaSurface c, bool uvVertices = false)
        {
            // The merge tolerance from the document settings decides which vertices match when
            // positions are followed.
            if (uvVertices)
                _mPrimitiveSurface.FollowVertexPositions(c,
                                                         MainPlugIn.Instance.Documents.Settings.MergeTolerance);
            else
                _mPrimitiveSurface.Combine(c);
            // Both branches end here: the selection is cleared because the old indices may no
            // longer match the new surface, and the display is rebuilt in full.
            ClearSelection();
            RebuildDisplay(true, true);

        }

       
       
    }
        #endregion
}
