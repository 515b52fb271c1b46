/*
 * Drives the plug-in's selection and editing jobs against the live Rhino document and checks the
 * resulting meshes by their counts of vertices, edges and faces. Every test starts from Documents,
 * which loads the plug-in once, deletes every object in the document, clears anything staged and
 * sets the selection mode. It then builds boxes or grids with AddBox and AddGrid. Most edits
 * follow one path: duplicate each selected surface, change the duplicate, stage it with
 * StageReplacements and commit through CommitSmoothedCommand. After a commit, InDoc fetches the
 * object that replaced the old one. Other tests run commands by name through RhinoApp.RunScript,
 * or reach private members by reflection.
 */
using System.Collections.Generic;
using System.Linq;
using Alsatia.Kernel.Geometry;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Xunit;

namespace SurfaceTools.Tests
{
    // The selection and editing jobs, from where each command goes on after its licence check.
    [Collection("PlugIn")]
    public class EditJobTests
    {
        /// <summary>
        /// Static, so every test in the class shares it. It guards the check-and-load below, so two
        /// callers at once cannot both find no instance and both load the assembly.
        /// </summary>
        private static readonly object loadLock = new object();

        // The loaded plug-in over an emptied document, in the given selection mode.
        internal static ObjectSelectionSet Documents(SelectionMode2 mode)
        {
            lock (loadLock)
            {
                // The assembly is loaded again when either the instance or its licensing object is
                // missing; otherwise the loaded plug-in is reused.
                if (MainPlugIn.Instance == null || MainPlugIn.Instance.Licensing == null)
                {
                    Rhino.PlugIns.PlugIn.LoadPlugIn(typeof(MainPlugIn).Assembly);
                }
            }
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // ToList takes a snapshot, so the loop runs over a fixed list while objects are
            // deleted from the table it came from.
            foreach (RhinoObject obj in doc.Objects.ToList())
            {
                doc.Objects.Delete(obj.Id, true);
            }
            ObjectSelectionSet documents = MainPlugIn.Instance.Documents;
            // Drops replacements staged by an earlier test, which the next commit would otherwise
            // apply to this test's objects.
            documents.ClearStaged();
            documents.SelectionMode2 = mode;
            return documents;
        }

        /// <summary>
        /// A div of 1 gives the 6-face, 8-vertex, 12-edge box used below; a div of 2 gives 24 faces
        /// and 48 edges. Selected faces or edges are set only when indices are given, so with none
        /// the box keeps whatever selection AddSurface leaves.
        /// </summary>
        internal static AlsatiaSurfaceObject AddBox(ObjectSelectionSet documents, int div, params int[] selected)
        {
            var settings = new BoxSettings { DivX = div, DivY = div, DivZ = div };
            AlsatiaSurfaceObject box = documents.AddSurface(new SurfaceMeshBuilder(settings).GetSurface(), 2);
            if (selected.Length > 0)
            {
                box.SetSelection(selected.ToList());
            }
            return box;
        }

        /// <summary>
        /// A commit replaces a surface with a new object under the same id (checked at the refresh
        /// test), so a test's own reference goes stale; this fetches the current one. The cast
        /// throws if the object found is no surface.
        /// </summary>
        private static AlsatiaSurfaceObject InDoc(AlsatiaSurfaceObject surface)
        {
            return (AlsatiaSurfaceObject)RhinoDoc.ActiveDoc.Objects.Find(surface.Id);
        }

        // A grid of n by n quads of side 10 in the XY plane; vertex j * (n + 1) + i lies at (10i, 10j).
        internal static AlsatiaSurfaceObject AddGrid(ObjectSelectionSet documents, int n)
        {
            // For n = 3 there are 16 vertices and 9 quads: vertex 5 = 1 * 4 + 1 lies at (10, 10),
            // vertex 6 at (20, 10) and vertex 7 at (30, 10).
            return documents.AddSurface(KernelTests.Grid(n), 2);
        }

        // Every edge of every face is in the edge table and joins that face's consecutive vertices.
        internal static void AssertFacesMatchEdges(Alsatia.Kernel.Geometry.BaseGeometry.AlsatiaSurface surface)
        {
            // Edge k of a face is paired with vertices k and k + 1, with the last one wrapping to
            // the first. For a quad [a, b, c, d], k = 3 compares {d, a}. Both pairs are sorted, so
            // an edge stored in either direction passes.
            for (int f = 0; f < surface.Faces.Count; f++)
            {
                var face = surface.Faces[f];
                for (int k = 0; k < face.MVertex.Count; k++)
                {
                    Assert.Equal(new[] { face.MVertex[k], face.MVertex[(k + 1) % face.MVertex.Count] }.OrderBy(v => v), surface.Edges.GetEdgeVertices(face.MEdges[k]).OrderBy(v => v));
                }
            }
        }

        // The surface's display mode has no public getter.
        private static VisualizationMode2 Display(AlsatiaSurfaceObject surface)
        {
            // GetField returns null if the private field is renamed, and this line then throws a
            // NullReferenceException rather than failing an assertion.
            return (VisualizationMode2)typeof(AlsatiaSurfaceObject).GetField("_mVisualizationMode", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(surface);
        }

        // What DeleteCommand.DeleteSelected does after its licence check.
        private static void Delete(ObjectSelectionSet documents)
        {
            List<SurfaceSelection> selections;
            documents.GetRemovableData(RhinoDoc.ActiveDoc, out selections);
            // Emptying each selection before staging makes the committed surfaces come back with
            // nothing selected, which the face delete below checks.
            selections.ForEach(s => s.SelectedIndices = new List<int>());
            documents.StageReplacements(selections);
            CommitSmoothedCommand.ApplySmoothedResultsChecked(RhinoDoc.ActiveDoc, RunMode.Scripted);
        }

        [Fact]
        public void SelectAllSelectsEveryFaceAndSelectNoneClearsThem()
        {
            var documents = Documents(SelectionMode2.Face2);
            var box = AddBox(documents, 1);

            // On a one-division box, SelectAll gives all 6 faces.
            documents.SelectAll();
            Assert.Equal(6, box.GetSelectedItemIndices().Count);

            documents.ClearSelection();
            Assert.Empty(box.GetSelectedItemIndices());
            Assert.Empty(documents.SelectedSurfaces);
        }

        [Fact]
        public void EdgeLoopRunsAroundTheBox()
        {
            var documents = Documents(SelectionMode2.Edge2);
            var box = AddBox(documents, 2);
            var surface = box.PrimitiveSurface;
            // The first edge whose two ends each have 4 neighbours. On a two-division box the
            // corners have 3 and the side midpoints and face centres have 4, so this edge runs
            // from a side midpoint to a face centre.
            int edge = Enumerable.Range(0, surface.Edges.Count).First(e => surface.Edges.GetEdgeVertices(e).All(v => surface.Vertices.ConnectedVertexs[v].Count == 4));
            box.SetSelection(new List<int> { edge });

            documents.SelectEdgeLoop();

            // The loop crosses four sides of the box with two edges on each, giving 8; Distinct
            // counts an edge once even if the list repeats it.
            Assert.Equal(8, box.GetSelectedItemIndices().Distinct().Count());
        }

        [Fact]
        public void RingEdgesCrossTheQuadStripAroundTheBox()
        {
            var documents = Documents(SelectionMode2.Edge2);
            var box = AddBox(documents, 2);
            var surface = box.PrimitiveSurface;
            int edge = Enumerable.Range(0, surface.Edges.Count).First(e => surface.Edges.GetEdgeVertices(e).All(v => surface.Vertices.ConnectedVertexs[v].Count == 4));
            box.SetSelection(new List<int> { edge });

            documents.SelectRingEdges();

            var ring = box.GetSelectedItemIndices();
            Assert.Equal(8, ring.Distinct().Count());
            // The 8 ring edges share no vertex with each other, so they have 8 * 2 = 16 distinct
            // ends.
            Assert.Equal(16, ring.SelectMany(e => surface.Edges.GetEdgeVertices(e)).Distinct().Count());
        }

        [Fact]
        public void SelectUAndSelectVTakeTheTwoFaceStripsThroughTheFace()
        {
            var documents = Documents(SelectionMode2.Face2);
            var box = AddBox(documents, 2, 0);

            // Face 0 is the only selection here, and the strip replaces it.
            documents.ToggleUvSelection(false);
            var u = box.GetSelectedItemIndices().ToList();
            // The U strip replaced the selection, so face 0 is set again as the seed for the V
            // strip.
            box.SetSelection(new List<int> { 0 });
            documents.ToggleUvSelectionAlternate(false);
            var v = box.GetSelectedItemIndices().ToList();

            Assert.Equal(8, u.Distinct().Count());
            Assert.Equal(8, v.Distinct().Count());
            // Each strip has 8 faces around the box. They overlap on one face of each of the two
            // box sides both strips cross, which gives 2.
            Assert.Equal(2, u.Intersect(v).Count());
        }

        [Fact]
        public void RepeatedSelectUTogglesBetweenTheTwoStrips()
        {
            var documents = Documents(SelectionMode2.Face2);
            var box = AddBox(documents, 2, 0);
            documents.ToggleUvSelection(false);
            var u = box.GetSelectedItemIndices().OrderBy(i => i).ToList();

            // With true, the call switches to the other strip through the seed; a second call
            // returns to the first strip, which the last assertion checks.
            documents.ToggleUvSelection(true);
            var other = box.GetSelectedItemIndices().OrderBy(i => i).ToList();
            documents.ToggleUvSelection(true);

            Assert.Equal(8, other.Count);
            Assert.Equal(2, u.Intersect(other).Count());
            Assert.Equal(u, box.GetSelectedItemIndices().OrderBy(i => i));
        }

        [Fact]
        public void SelectUncreasedSelectsTheEdgesWithoutACrease()
        {
            var documents = Documents(SelectionMode2.Face2);
            var box = AddBox(documents, 1, 0);
            // Creases edges 0 and 1 of the 12 edges.
            box.AddCreaseEdges(new[] { 0, 1 });

            documents.SelectUncreased();

            Assert.Equal(SelectionMode2.Edge2, documents.SelectionMode2);
            // The mode moves to edges, and the 10 uncreased edges 2 to 11 are selected.
            Assert.Equal(Enumerable.Range(2, 10), box.GetSelectedItemIndices().OrderBy(i => i));
        }

        [Fact]
        public void SelectCreaseSpreadsTheSelectionUpToTheCreases()
        {
            var documents = Documents(SelectionMode2.Edge2);
            var box = AddBox(documents, 1, 5);
            box.AddCreaseEdges(new[] { 0, 1 });
            // A seed edge past the face count (24) of a box of 24 faces and 48 edges.
            var fine = AddBox(documents, 2, 47);

            // On the box the spread takes every edge except the creases 0 and 1. The fine box has
            // no creases, so it takes all 48 of its edges.
            documents.SelectCreases(false);

            Assert.Equal(Enumerable.Range(2, 10), box.GetSelectedItemIndices().OrderBy(i => i));
            Assert.Equal(Enumerable.Range(0, 48), fine.GetSelectedItemIndices().OrderBy(i => i));
        }

        [Fact]
        public void CreaseInFaceModeCreasesTheBorderOfTheSelectedFace()
        {
            var documents = Documents(SelectionMode2.Face2);
            var box = AddBox(documents, 1, 0);

            // Face mode with one face: each duplicate is creased along its border and committed.
            var selections = documents.GetSelectedSurfaces(RhinoDoc.ActiveDoc).Select(s => new SurfaceSelection(s.Id, s.Duplicate(true))).ToList();
            // With true, only the border of the selected faces is creased.
            selections.ForEach(s => s.surface.SetCreaseEdges(true));
            documents.StageReplacements(selections);
            CommitSmoothedCommand.ApplySmoothedResultsChecked(RhinoDoc.ActiveDoc, RunMode.Scripted);

            var edges = InDoc(box).PrimitiveSurface.Edges;
            Assert.Equal(4, edges.CreaseEdges.Count);
            // Four crease edges with four distinct ends form a closed loop around the single face.
            Assert.Equal(4, edges.CreaseEdges.SelectMany(e => edges.GetEdgeVertices(e)).Distinct().Count());
        }

        [Fact]
        public void CreaseOfTwoFacesTakesAllTheirEdgesOrOnlyTheBorder()
        {
            var documents = Documents(SelectionMode2.Face2);
            var box = AddBox(documents, 2);
            var surface = box.PrimitiveSurface;
            // The first face sharing exactly two vertices with face 0, meaning one shared edge, so
            // the two faces are neighbours.
            int second = Enumerable.Range(1, surface.Faces.Count - 1).First(f => surface.Faces[f].MVertex.Intersect(surface.Faces[0].MVertex).Count() == 2);
            box.SetSelection(new List<int> { 0, second });

            AlsatiaSurfaceObject all = box.Duplicate(true);
            all.SetCreaseEdges(false);
            AlsatiaSurfaceObject border = box.Duplicate(true);
            border.SetCreaseEdges(true);

            // Two quads sharing an edge have 4 + 4 - 1 = 7 edges. Their border leaves out the
            // shared one and has 6, all found among the 7, as the last assertion checks.
            Assert.Equal(7, all.PrimitiveSurface.Edges.CreaseEdges.Count);
            Assert.Equal(6, border.PrimitiveSurface.Edges.CreaseEdges.Count);
            Assert.Empty(border.PrimitiveSurface.Edges.CreaseEdges.Except(all.PrimitiveSurface.Edges.CreaseEdges));
        }

        [Fact]
        public void UncreaseRemovesTheSelectedCreases()
        {
            var documents = Documents(SelectionMode2.Edge2);
            var box = AddBox(documents, 1, 0);
            box.AddCreaseEdges(new[] { 0, 1, 2 });

            // No replacement is staged by the test itself; the commit applies whatever
            // RemoveCreaseEdges leaves.
            documents.RemoveCreaseEdges(documents.GetSelectedSurfaces(RhinoDoc.ActiveDoc));
            CommitSmoothedCommand.ApplySmoothedResultsChecked(RhinoDoc.ActiveDoc, RunMode.Scripted);

            // Edge 0 was the selection, so only creases 1 and 2 remain.
            Assert.Equal(new[] { 1, 2 }, InDoc(box).PrimitiveSurface.Edges.CreaseEdges.OrderBy(i => i));
        }

        [Fact]
        public void FlipTurnsOverOnlyTheSelectedFaces()
        {
            var documents = Documents(SelectionMode2.Face2);
            var box = AddBox(documents, 1, 0);
            // ToList copies each face's vertex order, so the comparison below is against the state
            // before the flip.
            var before = Enumerable.Range(0, 6).Select(f => box.PrimitiveSurface.Faces[f].MVertex.ToList()).ToList();

            var selections = documents.GetSelectedSurfaces(RhinoDoc.ActiveDoc).Select(s => new SurfaceSelection(s.Id, s.Duplicate(true))).ToList();
            selections.ForEach(s => s.surface.FlipSelectedFaces());
            documents.StageReplacements(selections);
            CommitSmoothedCommand.ApplySmoothedResultsChecked(RhinoDoc.ActiveDoc, RunMode.Scripted);

            var faces = InDoc(box).PrimitiveSurface.Faces;
            Assert.Equal(6, faces.Count);
            // The flipped face keeps its vertices but in reverse order; the other five keep their
            // order.
            Assert.Equal(Enumerable.Reverse(before[0]), faces[0].MVertex);
            Assert.All(Enumerable.Range(1, 5), f => Assert.Equal(before[f], faces[f].MVertex));
        }

        [Fact]
        public void ExtractAddsTheSelectedFacesAsANewSelectedSurface()
        {
            var documents = Documents(SelectionMode2.Face2);
            var box = AddBox(documents, 1, 0, 1);

            // Each extracted part is added to the document and selected here by the test.
            foreach (AlsatiaSurfaceObject part in documents.ExtractSelectedFaces(documents.GetSelectedSurfaces(RhinoDoc.ActiveDoc)))
            {
                RhinoDoc.ActiveDoc.Objects.AddRhinoObject(part, part.Basic);
                part.Select(true);
            }

            var extracted = documents.SurfaceObjects.Single(s => s.Id != box.Id);
            Assert.Equal(2, extracted.PrimitiveSurface.Faces.Count);
            Assert.True(extracted.IsSelected(true) > 0);
            // The source box keeps all 6 faces, so extracting copies the faces rather than cutting
            // them out.
            Assert.Equal(6, InDoc(box).PrimitiveSurface.Faces.Count);
        }

        [Fact]
        public void DeleteRemovesSelectedFacesOrWholeObjects()
        {
            var documents = Documents(SelectionMode2.Face2);
            var box = AddBox(documents, 1);
            // In face mode with nothing selected, the delete removes nothing.
            Delete(documents);
            Assert.Equal(6, InDoc(box).PrimitiveSurface.Faces.Count);
            // Picks a face next to face 0, as in the crease test.
            int second = Enumerable.Range(1, 5).First(f => box.PrimitiveSurface.Faces[f].MVertex.Intersect(box.PrimitiveSurface.Faces[0].MVertex).Count() == 2);
            box.SetSelection(new List<int> { 0, second });
            Delete(documents);
            var left = InDoc(box).PrimitiveSurface;
            // Removing two neighbouring faces of the box drops only their shared edge, 12 to 11.
            // Each of the 8 vertices still touches a remaining face, so all 8 stay.
            Assert.Equal(new[] { 8, 11, 4 }, new[] { left.Vertices.Count, left.Edges.Count, left.Faces.Count });
            AssertFacesMatchEdges(left);
            Assert.Empty(InDoc(box).GetSelectedItemIndices());

            // Edge mode: the two edges from (10,10) to (30,10) go, and the quads on each side merge.
            documents.SelectionMode2 = SelectionMode2.Edge2;
            var grid = AddGrid(documents, 3);
            grid.SetSelection(new List<int> { grid.PrimitiveSurface.Edges.FindEdgeIndex(5, 6), grid.PrimitiveSurface.Edges.FindEdgeIndex(6, 7) });
            Delete(documents);
            var merged = InDoc(grid).PrimitiveSurface;
            // The grid goes from 16 vertices and 9 faces to 15 and 7: each deleted edge merges one
            // pair of quads, and one vertex goes.
            Assert.Equal(new[] { 15, 7 }, new[] { merged.Vertices.Count, merged.Faces.Count });
            AssertFacesMatchEdges(merged);

            // In this mode the delete removes the whole selected object.
            documents.SelectionMode2 = SelectionMode2.Light;
            InDoc(box).Select(true);
            Delete(documents);
            Assert.Null(RhinoDoc.ActiveDoc.Objects.Find(box.Id));
        }

        [Fact]
        public void InsetPutsARingOfFacesAroundTheSelectedFace()
        {
            var documents = Documents(SelectionMode2.Face2);
            var box = AddBox(documents, 1, 0);

            var selections = new List<SurfaceSelection>();
            foreach (AlsatiaSurfaceObject surface in documents.GetSelectedSurfaces(RhinoDoc.ActiveDoc))
            {
                var data = new SurfaceSelection(surface.Id, surface.Duplicate(true));
                // Insetting the one selected face replaces it with an inner face and a ring of 4,
                // so 6 - 1 + 5 = 10 faces.
                data.surface.ApplyFaceSelection();
                // The surface's new selection is copied into the staged data so that the commit
                // keeps it; one face stays selected.
                data.SelectedIndices = new List<int>(data.surface.SelectedItems);
                selections.Add(data);
            }
            documents.StageReplacements(selections);
            CommitSmoothedCommand.ApplySmoothedResults(RhinoDoc.ActiveDoc, RunMode.Scripted);

            Assert.Equal(10, InDoc(box).PrimitiveSurface.Faces.Count);
            Assert.Single(InDoc(box).GetSelectedItemIndices());
        }

        [Fact]
        public void EdgeExtrudeAddsAFaceOnEachSelectedBorderEdge()
        {
            var documents = Documents(SelectionMode2.Edge2);
            var grid = AddGrid(documents, 2);
            // The grid's bottom border edges 0-1 and 1-2 of a 2 by 2 grid (9 vertices, 4 faces).
            grid.SetSelection(new List<int> { grid.PrimitiveSurface.Edges.FindEdgeIndex(0, 1), grid.PrimitiveSurface.Edges.FindEdgeIndex(1, 2) });

            // What ClayExtrudeCommand does in edge mode.
            var selections = documents.GetSelectedSurfaces(RhinoDoc.ActiveDoc).Select(s => new SurfaceSelection(s.Id, s.Duplicate(true))).ToList();
            // ExtrudeSelectedEdges returns the indices that become the staged selection.
            selections.ForEach(s => s.SelectedIndices = s.surface.ExtrudeSelectedEdges());
            documents.StageReplacements(selections);
            CommitSmoothedCommand.ApplySmoothedResults(RhinoDoc.ActiveDoc, RunMode.Scripted);

            var extruded = InDoc(grid).PrimitiveSurface;
            // The three ends 0, 1 and 2 each get a new vertex, 9 + 3 = 12, and each of the two
            // edges gets a face, 4 + 2 = 6.
            Assert.Equal(new[] { 12, 6 }, new[] { extruded.Vertices.Count, extruded.Faces.Count });
            AssertFacesMatchEdges(extruded);
        }

        [Fact]
        public void DivideSplitsFacesAlongTheirPickedLinesAndEdgesAtTheirMiddles()
        {
            var documents = Documents(SelectionMode2.Face2);
            var box = AddBox(documents, 1, 0, 1);

            // What DivideCommand does in face mode once a line of each face is picked.
            var sets = box.GetSelectedItemIndices().Select(f =>
            {
                List<Rhino.Geometry.Line> lines;
                box.TryGetFaceLines(f, out lines);
                return new FaceLineSet(0, f, lines) { Direction = f };
            }).ToList();
            var divided = box.Duplicate(false);
            divided.ApplyDirectedFaces(sets);
            // The divided copy replaces the box with an empty selection.
            documents.StageReplacements(new List<SurfaceSelection> { new SurfaceSelection(box.Id, divided) { SelectedIndices = new List<int>() } });
            CommitSmoothedCommand.ApplySmoothedResultsChecked(RhinoDoc.ActiveDoc, RunMode.Scripted);
            var faces = InDoc(box).PrimitiveSurface;
            // Dividing the two faces adds 4 vertices, 8 to 12, and 2 faces, 6 to 8.
            Assert.Equal(new[] { 12, 8 }, new[] { faces.Vertices.Count, faces.Faces.Count });
            AssertFacesMatchEdges(faces);

            // Edge mode: each selected edge gets a vertex at its middle.
            documents.SelectionMode2 = SelectionMode2.Edge2;
            var edges = AddBox(documents, 1, 0, 2).Duplicate(true);
            // Edges 0 and 2 are selected, so each gains a middle vertex, 8 + 2 = 10, and no faces
            // are added.
            edges.SplitSelectedEdges();
            Assert.Equal(new[] { 10, 6 }, new[] { edges.PrimitiveSurface.Vertices.Count, edges.PrimitiveSurface.Faces.Count });
            AssertFacesMatchEdges(edges.PrimitiveSurface);
            Assert.Empty(edges.GetSelectedItemIndices());

            // A break picked from the middle of one edge to the middle of the opposite edge, then,
            // from the vertex where it ended (9, past the face count), one to the top face's far edge.
            var cut = AddBox(documents, 1).Duplicate(false);
            var face = cut.PrimitiveSurface.Faces[0].MEdges;
            // A break across face 0 between opposite edges 0 and 2 adds their two midpoints, 8 to
            // 10 vertices, and splits the face, 6 to 7. The returned break starts at vertex 9, the
            // second new vertex.
            var next = cut.InsertBreak(new EdgeBreakInfo { CooSurface = cut, EdgeIndex1 = face[0], EdgeIndex2 = face[2], PBreak1 = cut.PrimitiveSurface.Edges.GetEdgeMidpoint(face[0]), PBreak2 = cut.PrimitiveSurface.Edges.GetEdgeMidpoint(face[2]) });
            Assert.Equal(new[] { 10, 7, 9 }, new[] { cut.PrimitiveSurface.Vertices.Count, cut.PrimitiveSurface.Faces.Count, next.VertexIndex1 });
            ShapeJobTests.Type("0,1.4,1.5");
            // TryPickBreak fills in the returned break by ref; its far end is expected on edge
            // 5-6.
            Assert.True(new SurfaceVertexPicker(cut, next, PickSettings.Default).TryPickBreak(ref next));
            Assert.Equal(cut.PrimitiveSurface.Edges.FindEdgeIndex(5, 6), next.EdgeIndex2);
            cut.InsertBreak(next);
            // The second break adds one vertex and one face, 11 and 8.
            Assert.Equal(new[] { 11, 8 }, new[] { cut.PrimitiveSurface.Vertices.Count, cut.PrimitiveSurface.Faces.Count });
            AssertFacesMatchEdges(cut.PrimitiveSurface);
        }

        [Fact]
        public void AnEdgePickTakesTheNearestEdge()
        {
            var grid = AddGrid(Documents(SelectionMode2.Edge2), 1);
            // The surface is put in edit mode before the hover.
            grid.VisualizationMode = VisualizationMode2.Edit;
            // The hit at (9.98, 0.01) is 0.01 from edge 0-1, near its end, and 0.02 from edge 1-3, near its start.
            grid.HoverAlongLine(new Rhino.Geometry.Line(new Rhino.Geometry.Point3d(9.98, 0.01, -10), new Rhino.Geometry.Point3d(9.98, 0.01, 10)), true);
            Assert.Equal(new[] { grid.PrimitiveSurface.Edges.FindEdgeIndex(0, 1) }, grid.GetSelectedItemIndices());
        }

        [Fact]
        public void SplitSidesOffsetsAStripAlongTheSelectedBorderEdges()
        {
            var documents = Documents(SelectionMode2.Edge2);
            var grid = AddGrid(documents, 3);
            var edges = grid.PrimitiveSurface.Edges;
            // The top border, whose edge indices (18, 21, 23) are all past the nine faces.
            grid.SetSelection(new List<int> { edges.FindEdgeIndex(12, 13), edges.FindEdgeIndex(13, 14), edges.FindEdgeIndex(14, 15) });

            // The command is run with a typed point; the top border lies at y = 30.
            Assert.True(RhinoApp.RunScript("ClaySplitSidesCommand 15,28,0", false));

            var split = InDoc(grid).PrimitiveSurface;
            Assert.Equal(new[] { 20, 12 }, new[] { split.Vertices.Count, split.Faces.Count });
            AssertFacesMatchEdges(split);
            // The strip adds 4 vertices, 16 to 20, and 3 faces, 9 to 12; the new vertices 16 to 19
            // all sit at y = 28.
            Assert.Equal(new[] { 28.0, 28.0, 28.0, 28.0 }, Enumerable.Range(16, 4).Select(v => split.Vertices[v].MPoint.Y));

            // Three edges of one inner quad give no strip, and the surface stays whole.
            grid = AddGrid(documents, 3);
            edges = grid.PrimitiveSurface.Edges;
            // Edges 5-6, 6-10 and 10-9 are three sides of the centre quad, whose corners are 5, 6,
            // 10 and 9.
            grid.SetSelection(new List<int> { edges.FindEdgeIndex(5, 6), edges.FindEdgeIndex(6, 10), edges.FindEdgeIndex(10, 9) });
            grid.OffsetSelection2(2.0, true);
            AssertFacesMatchEdges(grid.PrimitiveSurface);

            // Cancelled at the edge prompt, it turns the gizmo back on.
            Documents(SelectionMode2.Edge2);
            GizmoController.GetInstance().SetEnabled(true);
            Assert.True(RhinoApp.RunScript("ClaySplitSidesCommand Escape", false));
            Assert.True(GizmoController.GetInstance().IsEnabled);
        }

        [Fact]
        public void OffsetAddsTheSelectedFacesMovedOutByTheDefaultDistance()
        {
            var documents = Documents(SelectionMode2.Face2);
            var box = AddBox(documents, 1, 0);
            var face = box.PrimitiveSurface.Faces[0].MVertex.Select(v => box.PrimitiveSurface.Vertices[v].MPoint).ToList();

            List<AlsatiaSurfaceObject> offsets;
            // The new surface from the preview is returned rather than added; the test adds it, so
            // the document then holds 2 surfaces.
            Assert.True(new PreviewCommand(documents.GetSelectedSurfaces(RhinoDoc.ActiveDoc)).TryGetSurfaces(out offsets));
            offsets.ForEach(o => RhinoDoc.ActiveDoc.Objects.AddRhinoObject(o, o.Basic));

            Assert.Equal(2, documents.SurfaceObjects.Count);
            var moved = offsets.Single().PrimitiveSurface;
            Assert.Equal(1, moved.Faces.Count);
            var plane = new Rhino.Geometry.Plane(face[0], face[1] - face[0], face[2] - face[0]);
            // Every vertex of the single moved face lies 1.0 from the plane of the original face
            // 0, to 3 decimal places, on either side.
            Assert.All(Enumerable.Range(0, moved.Vertices.Count), v => Assert.Equal(1.0, System.Math.Abs(plane.DistanceTo(moved.Vertices[v].MPoint)), 3));
        }

        [Fact]
        public void ShellLeavesTheSelectedFaceOpenAndAddsTheInnerWallAtTheDefaultDistance()
        {
            var documents = Documents(SelectionMode2.Face2);
            // Both boxes have face 0 selected, so both are shelled in one run.
            var boxes = new[] { AddBox(documents, 1, 0), AddBox(documents, 1, 0) };
            var opened = boxes[0].PrimitiveSurface.Faces[0].Points;

            var surfaces = documents.GetSelectedSurfaces(RhinoDoc.ActiveDoc).Select(s => new SurfaceSelection(s.Id, s.Duplicate(true))).ToList();
            Assert.True(new OffsetDistanceTool(surfaces, RhinoDoc.ActiveDoc).RunDistanceInput(out surfaces));
            documents.StageReplacements(surfaces);
            CommitSmoothedCommand.ApplySmoothedResultsChecked(RhinoDoc.ActiveDoc, RunMode.Scripted);

            foreach (var box in boxes)
            {
                var shell = InDoc(box).PrimitiveSurface;
                var points = Enumerable.Range(0, shell.Vertices.Count).Select(v => shell.Vertices[v].MPoint).ToList();
                // 5 outer faces, 5 inner ones and a rim of 4 round the opening at y = -2.5.
                Assert.Equal(new[] { 16, 14 }, new[] { points.Count, shell.Faces.Count });
                // No face of the shell has all the corners of the opened face, so the opening
                // stays open.
                Assert.DoesNotContain(Enumerable.Range(0, shell.Faces.Count), f => opened.All(shell.Faces[f].Points.Contains));
                // The box spans -2.5 to 2.5 on each axis, so points with |x| below 2.5 are on the
                // inner wall.
                var inner = points.Where(p => System.Math.Abs(p.X) < 2.5).ToList();
                Assert.Equal(8, inner.Count);
                // Inner corners sit 0.1 inside: |x|, |y| and |z| are 2.4, except that the four on
                // the open side lie in its plane at y = -2.5. Rounding to 9 places absorbs
                // floating-point error.
                Assert.All(inner, p => Assert.Equal(new[] { 2.4, p.Y < 0 ? 2.5 : 2.4, 2.4 }, new[] { p.X, p.Y, p.Z }.Select(c => System.Math.Round(System.Math.Abs(c), 9))));
            }
        }

        [Fact]
        public void SurfaceModeCommandsSwitchEverySurfacesDisplay()
        {
            var documents = Documents(SelectionMode2.Face2);
            var box = AddBox(documents, 1);

            Assert.True(RhinoApp.RunScript("SecondarySurfaceModeCommand", false));
            // In box display the drawn mesh is the 6-face cage itself.
            Assert.Equal(VisualizationMode2.Box, Display(InDoc(box)));
            Assert.Equal(6, InDoc(box).Basic.Faces.Count);

            Assert.True(RhinoApp.RunScript("SurfaceModeCommand", false));
            Assert.Equal(VisualizationMode2.Smooth, Display(InDoc(box)));
            // The smooth display mesh has 6 * 4^level faces: 96 at level 2. The same rule gives 24
            // at level 1 and 384 at level 3.
            Assert.Equal(96, InDoc(box).Basic.Faces.Count);
        }

        [Fact]
        public void SyncLiveCommitsTheStagedSurfaces()
        {
            var documents = Documents(SelectionMode2.Face2);
            var box = AddBox(documents, 1, 0);
            // A staged surface of null for the box's id makes the commit remove the object.
            documents.StageReplacements(new List<SurfaceSelection> { new SurfaceSelection(box.Id, null) });

            Assert.True(RhinoApp.RunScript("SyncLive", false));

            Assert.Null(RhinoDoc.ActiveDoc.Objects.Find(box.Id));
        }

        [Fact]
        public void SubdividerAndDecimatorStepTheSmoothLevelOfTheSelection()
        {
            var documents = Documents(SelectionMode2.Face2);
            // A panel instance is made first if none exists yet.
            if (ClayPanel.GetInstance() == null)
            {
                new ClayPanel();
            }
            var boxes = new[] { AddBox(documents, 1, 0), AddBox(documents, 1, 0) };

            Assert.True(RhinoApp.RunScript("Subdivider", false));
            // The level goes from 2 to 3, so 6 * 4^3 = 384 faces are drawn for each box.
            Assert.Equal(new[] { 3, 3 }, boxes.Select(b => InDoc(b).GetSmoothLevel()));
            Assert.Equal(new[] { 384, 384 }, boxes.Select(b => InDoc(b).Basic.Faces.Count));
            Assert.Equal(3, documents.SmoothLevel);

            // The selection was cleared, so the last selected surfaces are taken; level 1 is the
            // lowest, and a copy kept at it is drawn at it.
            for (int i = 0; i < 3; i++)
            {
                Assert.True(RhinoApp.RunScript("Decimator", false));
            }
            Assert.Equal(new[] { 1, 1 }, boxes.Select(b => InDoc(b).GetSmoothLevel()));
            // Three steps down from level 3 reach 1 after two; the third leaves it at 1, so 6 * 4
            // = 24 faces are drawn.
            Assert.Equal(new[] { 24, 24 }, boxes.Select(b => InDoc(b).Basic.Faces.Count));
        }

        [Fact]
        public void MeshSelectTurnsThePickedMeshIntoASurface()
        {
            var documents = Documents(SelectionMode2.Face2);
            var mesh = new Rhino.Geometry.Mesh();
            // The box's drawn mesh is copied into a plain mesh before the next line deletes the
            // box.
            mesh.Append(AddBox(documents, 1).Basic);
            Documents(SelectionMode2.Face2);
            System.Guid id = RhinoDoc.ActiveDoc.Objects.Add(mesh, new ObjectAttributes());

            // The mesh's id is given to the command, which picks that object.
            Assert.True(RhinoApp.RunScript("MeshSelectCommand " + id, false));

            Assert.IsType<AlsatiaSurfaceObject>(RhinoDoc.ActiveDoc.Objects.Find(id));
            // The mesh is replaced under the same id, and it is the only surface in the set.
            Assert.Single(documents.SurfaceObjects);
        }

        [Fact]
        public void ClayEditGivesTaggedMeshesACageAndLeavesOthers()
        {
            var documents = Documents(SelectionMode2.Face2);
            var box = AddBox(documents, 1).Basic;
            Documents(SelectionMode2.Face2);
            var tagged = new Rhino.Geometry.Mesh();
            tagged.Append(box);
            // Only the tagged copy gets the user string the loop below tests.
            tagged.SetUserString("ClayType", "Box");
            var plain = new Rhino.Geometry.Mesh();
            plain.Append(box);
            System.Guid taggedId = RhinoDoc.ActiveDoc.Objects.Add(tagged, new ObjectAttributes());
            System.Guid plainId = RhinoDoc.ActiveDoc.Objects.Add(plain, new ObjectAttributes());

            // What ClayEditCommand does when edit mode is off.
            documents.IsEditMode = true;
            // ToList takes a snapshot, since the loop replaces objects in the table it reads.
            foreach (RhinoObject r in RhinoDoc.ActiveDoc.Objects.GetObjectList(ObjectType.Mesh).ToList())
            {
                var m = (Rhino.Geometry.Mesh)r.Geometry;
                if (m.GetUserString("ClayType") == "Ellipsoid" || m.GetUserString("ClayType") == "Box")
                {
                    documents.GenerateClayObject(m, r.Id);
                }
            }
            documents.IsEditMode = false;

            Assert.IsType<AlsatiaSurfaceObject>(RhinoDoc.ActiveDoc.Objects.Find(taggedId));
            Assert.IsNotType<AlsatiaSurfaceObject>(RhinoDoc.ActiveDoc.Objects.Find(plainId));
        }

        [Fact]
        public void SurfaceSelectRefreshesTheSelectedSurfacesInPlace()
        {
            // A surface made from a plain cage mesh, as ClayEdit makes it, drawn at level 0.
            var documents = Documents(SelectionMode2.Face2);
            Rhino.Geometry.Mesh cage;
            // The cage mesh is taken from a box that the next line deletes, so only the plain mesh
            // is left to build the surface from.
            AddBox(documents, 1).PrimitiveSurface.CreateMesh(out cage, false);
            Documents(SelectionMode2.Face2);
            documents.GenerateClayObject(cage, RhinoDoc.ActiveDoc.Objects.Add(cage, new ObjectAttributes()));
            var box = documents.SurfaceObjects.Single();
            box.SetSelection(new List<int> { 2 });

            var selections = documents.GetSelectedSurfaces(RhinoDoc.ActiveDoc).Select(s => new SurfaceSelection(s.Id, s.Duplicate(true))).ToList();
            selections.ForEach(s => s.surface.RefreshSurface());
            documents.StageReplacements(selections);
            CommitSmoothedCommand.ApplySmoothedResultsChecked(RhinoDoc.ActiveDoc, RunMode.Scripted);

            // The commit puts a new object under the same id. Face 2 stays selected, the cage
            // keeps 6 faces and the display goes to level 2, or 96 faces.
            Assert.NotSame(box, InDoc(box));
            Assert.Equal(new[] { 2 }, InDoc(box).GetSelectedItemIndices());
            Assert.Equal(6, InDoc(box).PrimitiveSurface.Faces.Count);
            Assert.Equal(2, InDoc(box).GetSmoothLevel());
            Assert.Equal(96, InDoc(box).Basic.Faces.Count);
        }

        [Fact]
        public void GumballModeBuildsItsGizmoAndSetOriginLocksItAtThePoint()
        {
            var documents = Documents(SelectionMode2.Face2);
            var box = AddBox(documents, 1, 0);
            GizmoController gizmo = GizmoController.GetInstance();
            // The private gumball field is read to see which gizmo the mode built.
            var gumball = typeof(GizmoController).GetField("_gumball", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // The finally block sets Move mode again, so the tests that follow do not start in
            // scale mode.
            try
            {
                gizmo.SetModeForDocument(GumballMode.Scale, RhinoDoc.ActiveDoc);
                Assert.IsType<GumballScaleConduit>(gumball.GetValue(gizmo));

                // With a point, the command locks the gumball plane at that point; without one,
                // the next call unlocks it.
                Assert.True(RhinoApp.RunScript("ClayGumballSetOriginCommand 1,2,3", false));
                Assert.True(gizmo.LockPlane);
                Assert.Equal(new Rhino.Geometry.Point3d(1, 2, 3), ((GizmoBase)gumball.GetValue(gizmo)).GetPlane().Origin);
                Assert.True(RhinoApp.RunScript("ClayGumballSetOriginCommand", false));
                Assert.False(gizmo.LockPlane);

                // Unlocking after the selection is deleted leaves the gumball where it is.
                Assert.True(RhinoApp.RunScript("ClayGumballSetOriginCommand 1,2,3", false));
                // Deleting the box leaves nothing selected before the unlock.
                RhinoDoc.ActiveDoc.Objects.Delete(box.Id, true);
                Assert.True(RhinoApp.RunScript("ClayGumballSetOriginCommand", false));
                Assert.False(gizmo.LockPlane);
                // Selected again, so that the mode set below builds its gizmo.
                AddBox(documents, 1, 0);
            }
            finally
            {
                gizmo.SetModeForDocument(GumballMode.Move, RhinoDoc.ActiveDoc);
            }
        }

        private static void Click(SelectionBarControl row, string handler)
        {
            // Calls a private click handler by name, with a null sender and empty event arguments,
            // as a button press would.
            typeof(SelectionBarControl).GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(row, new object[] { null, System.EventArgs.Empty });
        }

        [Fact]
        public void SetsStoreTheSelectionInARowAndPlayItBack()
        {
            var documents = Documents(SelectionMode2.Face2);
            // A new manager means no sets from earlier tests appear as rows, so the rebuild shows
            // just one row.
            documents.SetManager = new SelectionSetManager();
            var box = AddBox(documents, 1, 2);
            var list = new ItemListControl();
            list.RebuildRows();

            // Storing the selection in the one row adds a second row, which the first assertion
            // counts.
            Click(list.Controls.OfType<SelectionBarControl>().Single(), "toolStripButton_Edit_Click");
            documents.ClearSelection();
            var rows = list.Controls.OfType<SelectionBarControl>().ToList();
            // The selection was cleared, so face 2 can come back only from the stored set.
            Click(rows[0], "toolStripButton_Play_Click");

            Assert.Equal(2, rows.Count);
            Assert.Equal(new[] { 2 }, box.GetSelectedItemIndices());
        }
    }
}
