/*
 * Matches, blends and snaps vertices on edge chains of this object's surface, pairing them with
 * chains on another surface, on the same surface or on a curve. It also keeps the element
 * selection and the drawer in step with Rhino's document, transform, draw and selection callbacks.
 * The editing methods share one pattern: order both index lists, stop quietly when either ordering
 * fails or their lengths differ, write positions pair by pair, optionally clean up, then call
 * RebuildDisplay. Failures inside the editing try blocks come back as a plain Exception whose
 * message is a localized prefix plus the original message.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Alsatia.Kernel.Geometry.BaseGeometry;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Rhino.Runtime;
using Alsatia.Kernel;
using Rhino.DocObjects.Custom;
using SurfaceTools;

#endregion

namespace Alsatia.Kernel.Geometry
{
    using AlsatiaSurface = Alsatia.Kernel.Geometry.BaseGeometry.AlsatiaSurface;
    public partial class AlsatiaSurfaceObject : CustomMeshObject
    {
        #region methods

        /// <summary>
        /// Moves each vertex of a loop on this surface onto its partner in a loop on `first`,
        /// leaving `first` unchanged. With `clean`, RemoveUnNecessaryVertices runs against `first`
        /// afterwards.
        /// </summary>
        internal void MatchSurfaceVertices(AlsatiaSurface first, List<int> matchingEdgeIs, List<int> matchingEdgeIs2, bool clean)
        {
            try
            {
                var vertexIndices = _mPrimitiveSurface.OrderLoopVertices(matchingEdgeIs, true);
                var vertexIndices2 = first.OrderLoopVertices(matchingEdgeIs2, true);

                if (vertexIndices == null || vertexIndices2 == null)
                {
                    return;
                }

                if (vertexIndices.Count != vertexIndices2.Count) return;

                // This checks orientation. If this loop's first vertex lies nearer the other
                // loop's last vertex than its first, the loops run in opposite directions. For
                // example, dist1 = 5 and dist2 = 0.1 leads to a reverse, so that vertex pairs with
                // the other loop's last index.
                var dist1 =
                    _mPrimitiveSurface.Vertices[vertexIndices[0]].MPoint.DistanceTo(
                        first.Vertices[vertexIndices2[0]].MPoint);
                var dist2 =
                    _mPrimitiveSurface.Vertices[vertexIndices[0]].MPoint.DistanceTo(
                        first.Vertices[vertexIndices2.Last()].MPoint);
                if (dist1 > dist2) vertexIndices.Reverse();

                // Pairs are matched by position alone, so the ordering and possible reversal above
                // must finish before this loop runs.
                for (var i = 0; i < vertexIndices.Count; i++)
                {
                    _mPrimitiveSurface.Vertices[vertexIndices[i]].MPoint = first.Vertices[vertexIndices2[i]].MPoint;
                }

                if (clean)
                    _mPrimitiveSurface.RemoveUnNecessaryVertices(first, 0);
                var combine = RebuildDisplay(true, true);
            }
            catch (Exception ex)
            {
                throw new Exception(
                    StringResources.GetString(17697) + ex.Message.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Blends an edge chain on this surface with one on `first`. Unlike MatchSurfaceVertices,
        /// it does not check direction, so the pairing relies on the order OrderEdgeChain returns.
        /// It returns false when either chain cannot be ordered or the lengths differ, and true
        /// after a rebuild.
        /// </summary>
        internal bool BlendSurfaceVertices(AlsatiaSurface first, List<int> matchingEdgeIs,
            List<int> matchingEdgeIs2, out Dictionary<int, Point3d> snappedVertices, bool clean = false,
            bool mergetype = false)
        {
            if (matchingEdgeIs == null) throw new ArgumentNullException(StringResources.GetString(17784));
            if (matchingEdgeIs2 == null) throw new ArgumentNullException(StringResources.GetString(17795));

            try
            {
                // The out dictionary is created before any early return, so callers always get a
                // non-null map, which is empty unless mergetype is set.
                snappedVertices = new Dictionary<int, Point3d>();

                var vertexIndices = _mPrimitiveSurface.OrderEdgeChain(matchingEdgeIs);
                var vertexIndices2 = first.OrderEdgeChain(matchingEdgeIs2);

                if (vertexIndices == null || vertexIndices2 == null)
                {
                    return false;
                }

                if (vertexIndices.Count != vertexIndices2.Count) return false;
                for (var i = 0; i < vertexIndices.Count; i++)
                {
                    // Without mergetype, only this surface moves, copying the partner's position.
                    // With mergetype, both surfaces move to the shared midpoint.
                    if (!mergetype)
                    {
                        _mPrimitiveSurface.Vertices[vertexIndices[i]].MPoint = first.Vertices[vertexIndices2[i]].MPoint;
                    }
                    else
                    {
                        // Midpoint of the pair. For example, (0,0,0) and (2,4,0) give (1,2,0),
                        // which is written to both vertices.
                        var newP = (_mPrimitiveSurface.Vertices[vertexIndices[i]].MPoint +
                                    first.Vertices[vertexIndices2[i]].MPoint)/2;
                        _mPrimitiveSurface.Vertices[vertexIndices[i]].MPoint = newP;
                        first.Vertices[vertexIndices2[i]].MPoint = newP;
                        // Keys are vertex indices on `first`, and values are their new positions.
                        // Dictionary.Add throws on a repeated key, and the catch below wraps that
                        // throw.
                        snappedVertices.Add(vertexIndices2[i], newP);
                    }
                }
                if (clean)
                    _mPrimitiveSurface.RemoveUnNecessaryVertices(first, 0);
                var combine = RebuildDisplay(true, true);
            }
            catch (Exception ex)
            {
                throw new Exception(
                    StringResources.GetString(17697) + ex.Message.ToString(CultureInfo.InvariantCulture));
            }
            return true;
        }

        /// <summary>
        /// Same-surface version of MatchSurfaceVertices: the vertices of one loop are moved onto
        /// those of another loop on this surface, with the same direction check. With `clean`, each
        /// pair is then merged one at a time.
        /// </summary>
        internal void MatchOwnVertices(List<int> matchingEdgeIs, List<int> matchingEdgeIs2, bool clean)
        {
            if (matchingEdgeIs == null) throw new ArgumentNullException(StringResources.GetString(17784));
            if (matchingEdgeIs2 == null) throw new ArgumentNullException(StringResources.GetString(17795));

            try
            {
                var vertexIndices = _mPrimitiveSurface.OrderLoopVertices(matchingEdgeIs, true);
                var vertexIndices2 = _mPrimitiveSurface.OrderLoopVertices(matchingEdgeIs2, true);
                if (vertexIndices == null || vertexIndices2 == null)
                {
                    return;
                }
                if (vertexIndices.Count != vertexIndices2.Count)
                {
                    return;
                }

                var dist1 =
                    _mPrimitiveSurface.Vertices[vertexIndices[0]].MPoint.DistanceTo(
                        _mPrimitiveSurface.Vertices[vertexIndices2[0]].MPoint);
                var dist2 =
                    _mPrimitiveSurface.Vertices[vertexIndices[0]].MPoint.DistanceTo(
                        _mPrimitiveSurface.Vertices[vertexIndices2.Last()].MPoint);
                if (dist1 > dist2) vertexIndices.Reverse();

                for (var i = 0; i < vertexIndices.Count; i++)
                {
                    _mPrimitiveSurface.Vertices[vertexIndices[i]].MPoint =
                        _mPrimitiveSurface.Vertices[vertexIndices2[i]].MPoint;
                }

                if (clean)
                {
                    for (var i = 0; i < vertexIndices.Count; i++)
                    {
                        // The returned index is treated as the vertex slot removed by the merge.
                        // Every later index above it shifts down by one. For example, if 7 is
                        // removed, a pending 10 becomes 9. Only pairs after i are adjusted because
                        // earlier pairs are already merged.
                        var removeunnecessaryvertices =
                            _mPrimitiveSurface.MergeVertices(vertexIndices[i], vertexIndices2[i], false);
                        for (var j = i + 1; j < vertexIndices.Count; j++)
                        {
                            if (vertexIndices[j] > removeunnecessaryvertices)
                                vertexIndices[j]--;
                            if (vertexIndices2[j] > removeunnecessaryvertices)
                                vertexIndices2[j]--;
                        }
                    }
                }
                // The selection is cleared because merges and moves can leave the stored element
                // indices pointing at other elements.
                SelectedItems.Clear();
                var combine = RebuildDisplay(true, true);
            }
            catch (Exception ex)
            {
                throw new Exception(
                    StringResources.GetString(17806) + ex.Message.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Same-surface blend. It pairs two ordered edge chains with no direction check, then
        /// either copies positions or moves both vertices to their midpoint. Unlike
        /// BlendSurfaceVertices, it reports no moved positions.
        /// </summary>
        internal bool BlendOwnVertices(List<int> matchingEdgeIs, List<int> matchingEdgeIs2, bool clean = false,
            bool mergetype = false)
        {
            if (matchingEdgeIs == null)
                throw new ArgumentNullException(StringResources.GetString(17784));
            if (matchingEdgeIs2 == null) throw new ArgumentNullException(StringResources.GetString(17795));

            try
            {
                var vertexIndices = _mPrimitiveSurface.OrderEdgeChain(matchingEdgeIs);
                var vertexIndices2 = _mPrimitiveSurface.OrderEdgeChain(matchingEdgeIs2);
                if (vertexIndices == null || vertexIndices2 == null)
                {
                    return false;
                }

                if (vertexIndices.Count != vertexIndices2.Count) return false;
                    for (var i = 0; i < vertexIndices.Count; i++)
                {
                    if (!mergetype)
                    {
                        _mPrimitiveSurface.Vertices[vertexIndices[i]].MPoint =
                            _mPrimitiveSurface.Vertices[vertexIndices2[i]].MPoint;
                    }
                    else
                    {
                        var newP = (_mPrimitiveSurface.Vertices[vertexIndices[i]].MPoint +
                                    _mPrimitiveSurface.Vertices[vertexIndices2[i]].MPoint)/2;
                        _mPrimitiveSurface.Vertices[vertexIndices[i]].MPoint = newP;
                        _mPrimitiveSurface.Vertices[vertexIndices2[i]].MPoint = newP;
                    }
                }

                // Cleaning replaces the whole surface with the result of WeldCopy instead of
                // merging pairs in place. Anything holding the previous _mPrimitiveSurface
                // reference keeps the old object.
                if (clean)
                    _mPrimitiveSurface = _mPrimitiveSurface.WeldCopy();
                SelectedItems.Clear();
                var combine = RebuildDisplay(true, true);
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(
                    StringResources.GetString(17806) + ex.Message.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Spreads the given vertices evenly along a curve. A copy's domain is set to [paramStart,
        /// paramEnd] and divided into Count - 1 segments with ends included. For example, 5
        /// vertices give 4 segments and their parameters. Points are then evaluated on
        /// externalCurve at those parameter values.
        /// </summary>
        internal void SnapVerticesToCurve(List<int> vertexIndices, Curve externalCurve, double paramStart, double paramEnd)
        {
            if (vertexIndices == null)
                throw new ArgumentNullException(StringResources.GetString(17784));
            if (externalCurve == null) throw new ArgumentNullException(StringResources.GetString(17893));

            var curve2 = externalCurve.DuplicateCurve();
            var dom = new Interval(paramStart, paramEnd);
            curve2.Domain = dom;
            var parameters = curve2.DivideByCount(vertexIndices.Count - 1, true);
            for (var i = 0; i < vertexIndices.Count; i++)
            {
                // On a closed curve, the last vertex takes parameters[0], so the chain ends where
                // it started instead of reading parameters at index Count - 1.
                if (curve2.IsClosed)
                {
                    if (i == vertexIndices.Count - 1)
                    {
                        _mPrimitiveSurface.Vertices[vertexIndices[i]].MPoint = externalCurve.PointAt(parameters[0]);
                        continue;
                    }
                }
                _mPrimitiveSurface.Vertices[vertexIndices[i]].MPoint = externalCurve.PointAt(parameters[i]);
            }

            var combine = RebuildDisplay(true, true);
        }

        /// <summary>
        /// Stores the child-to-parent face map and builds its inverse, grouping children under each
        /// parent in key order. For example, {0:5, 1:5, 2:7} becomes {5:[0,1], 7:[2]}.
        /// </summary>
        private void SetSonToParentFaces(SortedDictionary<int, int> sonToPaFaces)
        {
            _mSonToPaFaces = sonToPaFaces;

            var dicList = new SortedDictionary<int, List<int>>();

            foreach (var kvp in sonToPaFaces)
            {
                if (dicList.ContainsKey(kvp.Value))
                {
                    dicList[kvp.Value].Add(kvp.Key);
                }
                else
                {
                    dicList.Add(kvp.Value, new List<int>(new[] {kvp.Key}));
                }
            }


            _mPaToSonFaces = dicList;
        }

        /// <summary>
        /// Center of the given element indices, interpreted by selectionMode (faces by default). It
        /// returns Point3d.Unset when no surface is loaded, and throws on a null index list.
        /// </summary>
        internal Point3d GetSelectionCentroid(IEnumerable<int> coordinateIndex,
            SelectionMode2 selectionMode = SelectionMode2.Face2)
        {
            if (coordinateIndex == null)
                throw new ArgumentNullException(StringResources.GetString(17904));

            if (_mPrimitiveSurface == null)
                return Point3d.Unset;

            return _mPrimitiveSurface.GetCenterPoint(selectionMode, coordinateIndex);
        }

        /// <summary>
        /// Replaces the surface with one built from the vertices of the current selection. It does
        /// nothing with no selection mode, no selected items, or when TryCollectVertices reports an
        /// empty result.
        /// </summary>
        public void ExtractSelectedSurface()
        {
            if (SelectionMode == SelectionMode2.None)
                return;
            if (SelectedItems.Count == 0)
                return;
            List<int> vList;
            var emptyObj = _mPrimitiveSurface.TryCollectVertices(_mSelectionMode,
                new List<int>(SelectedItems), out vList);
            if (emptyObj) return;
            _mPrimitiveSurface = _mPrimitiveSurface.CollapseVertices(vList);
            if (_mPrimitiveSurface == null) return;
            var rebuilt = RebuildDisplay(true, true);
            // A failed rebuild discards the surface entirely instead of keeping a half-built one.
            if (rebuilt == false) _mPrimitiveSurface = null;
        }

        /// <summary>
        /// Reorients faces and rebuilds the display with a different second flag than most edits
        /// here.
        /// </summary>
        public void RefreshSurface()
        {
            _mPrimitiveSurface.ReorientFaces();
            var rebuilt = RebuildDisplay(true, false);
        }

        /// <summary>
        /// A face selection counts as Closed only if it has at least three faces and each face has
        /// exactly two edge entries other than -1. For example, a face with edges [4, -1, 9, -1]
        /// passes. Every other case is Invalid.
        /// </summary>
        internal LoopKind CheckSelectionLoop(List<int> selectedItems)
        {
            if (SelectionMode != SelectionMode2.Face2) return LoopKind.Invalid;
            if (selectedItems.Count <= 2) return LoopKind.Invalid;
            var faceEdges = selectedItems.Select(GetFaceEdges);
            foreach (var edgeList in faceEdges)
            {
                edgeList.RemoveAll(x => x == -1);
                if (edgeList.Count != 2) return LoopKind.Invalid;
            }
            return LoopKind.Closed;
        }

        /// <summary>
        /// Calls RebuildEdgeLinks with the selected faces, and only in face mode. With `checker`,
        /// the selection must first pass CheckSelectionLoop as Closed; otherwise the call returns
        /// without changes.
        /// </summary>
        internal void RemoveFaces(List<int> selectedItems, bool checker = true)
        {
            if (SelectionMode != SelectionMode2.Face2)
                return;
            if (checker)
            {
                if (CheckSelectionLoop(selectedItems) != LoopKind.Closed)
                    return;
            }
            _mPrimitiveSurface.RebuildEdgeLinks(selectedItems);
            ClearSelection();
            var rebuilt = RebuildDisplay(true, true);
        }

        public void DrawMesh(DisplayPipeline display)
        {
            _mDrawer.DrawConduit(display, _materialIndex);
        }

        /// <summary>
        /// Writes stored positions back by vertex index on this surface. A null or empty map
        /// returns before any rebuild.
        /// </summary>
        public void RestoreVertexPositions(Dictionary<int, Point3d> movedSecondSurfaceVertices)
        {
            if (movedSecondSurfaceVertices == null || movedSecondSurfaceVertices.Count == 0)
                return;

            foreach (var movedVertex in movedSecondSurfaceVertices)
            {
                _mPrimitiveSurface.Vertices[movedVertex.Key].MPoint = movedVertex.Value;
            }
            var combine = RebuildDisplay(true, false);
        }

        /// <summary>
        /// Selecting everything first makes TransformSelection apply to the whole surface. An
        /// orientation-reversing transform such as a mirror then triggers Reset, and the temporary
        /// selection is cleared.
        /// </summary>
        protected override void OnTransform(Transform transform)
        {
            SelectAll(true);

            TransformSelection(transform);
            if (transform.SimilarityType == TransformSimilarityType.OrientationReversing)
                Reset();

            ClearSelection();
        }

        /// <summary>
        /// Morphs the surface points, rebuilds the display, then refreshes the mesh, in that order.
        /// </summary>
        protected override void OnSpaceMorph(SpaceMorph morph)
        {
            _mPrimitiveSurface.MorphPoints(morph);
            var movedVertexSpaceMorph = RebuildDisplay(true, false);
            RefreshMesh();
        }

        /// <summary>
        /// The source surface is deep-copied so the duplicate and source can be edited
        /// independently. The smoothing object must be built on the new copy before its level is
        /// set. The drawer is then reinitialized from the smoothed result, and base.OnDuplicate
        /// runs last.
        /// </summary>
        protected override void OnDuplicate(RhinoObject source)
        {
            var osource = (AlsatiaSurfaceObject) source;
            _mPrimitiveSurface = osource._mPrimitiveSurface.DeepCopy();
            _mCatMull = new CatmullClark(ref _mPrimitiveSurface);
            _mSmoothingLevel = osource._mSmoothingLevel;
            _mCatMull.SetSmoothingLevel(_mSmoothingLevel);
            _mSelectionMode = osource._mSelectionMode;
            _mVisualizationMode = osource._mVisualizationMode;

            _mDrawer = new AlsatiaSurfaceDrawer(_mPrimitiveSurface, SelectionMode, ref _mDrawMeshToAlsatiaSurface,
                ref _mAlsatiaSurfaceToDrawMesh);

            _mDrawer.Reinitialize(_mCatMull.GetSurface(), _mCatMull.FaceDictionary, _mCatMull.EdgeDictionary,
                _mPrimitiveSurface.Vertices.Count, _mPrimitiveSurface.Edges.CreaseEdges,
                _mPrimitiveSurface.Faces.GetBorderEdges());
            _mSelectedItems = new List<int>();

            base.OnDuplicate(source);
        }

        /// <summary>
        /// Starts with an empty element selection and hands the document to the drawer before the
        /// base handler runs.
        /// </summary>
        protected override void OnAddToDocument(RhinoDoc doc)
        {
            SelectedItems = new List<int>();
            _mDrawer.Doc = doc;
            base.OnAddToDocument(doc);
        }

        protected override void OnDeleteFromDocument(RhinoDoc doc)
        {
            SelectedItems = new List<int>();
            base.OnDeleteFromDocument(doc);
        }

        /// <summary>
        /// Keeps the drawer's selection in step before drawing. When the object is deselected but
        /// items remain, only the drawer's list is emptied and SelectedItems is untouched. When the
        /// object is selected and the list counts differ, the selection is pushed again. Equal
        /// counts with different contents are not detected.
        /// </summary>
        protected override void OnDraw(DrawEventArgs e)
        {
            var isSelected = IsSelected(true);

            if (isSelected == 0 && SelectedItems.Count > 0)
            {
                _mDrawer.SelectedItems = new List<int>();
            }
            else if (isSelected != 0 && _mDrawer.SelectedItems.Count != SelectedItems.Count)
            {
                PushSelectionToDrawer();
            }

            _mDrawer.Doc = e.RhinoDoc;

            _mDrawer.DrawOverlay(Attributes, e);
        }

        /// <summary>
        /// Deselecting the object drops its element selection, and selecting it with no elements
        /// chosen selects all of them. Listeners are notified with null event args, and the pick
        /// flag is reset afterwards.
        /// </summary>
        protected override void OnSelectionChanged()
        {
            var isSelected = IsSelected(true);

            if (isSelected == 0 && SelectedItems.Count > 0)
            {
                SelectedItems = new List<int>(); 
            }
            else if (isSelected != 0 && SelectedItems.Count == 0)
            {
                SelectAll(true);
            }

            SelectionChanged?.Invoke(this, null);

            if (_mOnPick)
            {
                _mOnPick = false;
            }
        }

        /// <summary>
        /// Localized singular or plural object name.
        /// </summary>
        public override string ShortDescription(bool plural)
        {
            return plural ?
                StringResources.GetString(17913) :
                StringResources.GetString(17954);
        }

        /// <summary>
        /// Picking raises SelectionChanged only when elements are already selected and the object
        /// itself is selected, then defers to the base handler.
        /// </summary>
        protected override void OnPicked(PickContext context, IEnumerable<ObjRef> pickedItems)
        {
            if (SelectedItems.Count > 0)
            {
                if (IsSelected(true) > 0)
                {
                    SelectionChanged?.Invoke(this, null);
                }
            }

            base.OnPicked(context, pickedItems);
        }

        #endregion
    }
}
