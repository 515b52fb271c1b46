/*
 * Tests the plug-in's surface tools on the host's active document: each test first calls Documents
 * to load the plug-in if needed, empty the document, clear anything staged and set the selection
 * mode. The small builders below create meshes whose vertex, edge and face order the tests depend
 * on. Edits are usually made on a Duplicate of a surface, staged with PrepareMerge or
 * StageReplacements, and committed with MergeSurfaces or ApplySmoothedResultsChecked; the test
 * then reads the result back from the document by id. Command-line answers are queued with Type
 * before the call that prompts. Private fields and methods are reached by reflection, so renaming
 * them breaks these tests only when they run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Alsatia.Kernel.Geometry;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Xunit;
using AlsatiaSurface = Alsatia.Kernel.Geometry.BaseGeometry.AlsatiaSurface;

namespace SurfaceTools.Tests
{
    /// <summary>
    /// xUnit runs the test classes of one collection one after another, not in parallel; every test
    /// here shares RhinoDoc.ActiveDoc and the plug-in's single selection set.
    /// </summary>
    [Collection("PlugIn")]
    public class ShapeJobTests
    {
        // Each job starts on an empty document with nothing selected.
        private static ObjectSelectionSet Documents(SelectionMode2 mode)
        {
            // Loads the plug-in when there is no instance yet or its Licensing is still null, so
            // any test can be the first to run.
            if (MainPlugIn.Instance == null || MainPlugIn.Instance.Licensing == null)
            {
                Rhino.PlugIns.PlugIn.LoadPlugIn(typeof(MainPlugIn).Assembly);
            }
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // ToList takes a snapshot of the ids before the delete starts, so the document's
            // object table is not enumerated while objects are being removed.
            doc.Objects.Delete(doc.Objects.Select(o => o.Id).ToList(), true);
            ObjectSelectionSet documents = MainPlugIn.Instance.Documents;
            // Drops any merge or replacement an earlier test left staged, so that a commit in this
            // test sees only what this test staged.
            documents.ClearStaged();
            // The mode decides how SetSelection indices are read in later calls: as faces in
            // Face2, as edges in Edge2, as vertices in Maximum; Light tests select whole objects
            // with Select(true).
            documents.SelectionMode2 = mode;
            return documents;
        }

        private static AlsatiaSurfaceObject AddBox(ObjectSelectionSet documents, double x = 0)
        {
            // One division on each axis gives 8 vertices and 6 quad faces; the extrude and bridge
            // counts below start from these numbers.
            var settings = new BoxSettings { DivX = 1, DivY = 1, DivZ = 1 };
            settings.Plane = new Plane(new Point3d(x, 0, 0), Vector3d.ZAxis);
            return documents.AddSurface(new SurfaceMeshBuilder(settings).GetSurface(), 2);
        }

        // A box as ClayBox makes it (side 5, centred at height z) without its face open.
        private static AlsatiaSurfaceObject AddOpenBox(ObjectSelectionSet documents, double z, int open)
        {
            var settings = new BoxSettings { DivX = 1, DivY = 1, DivZ = 1 };
            settings.Plane = new Plane(new Point3d(0, 0, z), Vector3d.ZAxis);
            // The full box is built first, and only its faces are filtered below, so the vertex
            // indices match those of a closed box.
            var box = new SurfaceMeshBuilder(settings).GetSurface();
            var mesh = new Mesh();
            mesh.Vertices.AddVertices(Enumerable.Range(0, box.Vertices.Count).Select(v => box.Vertices[v].MPoint));
            // Each face's MVertex is used as a four-index loop; every face except the one numbered
            // open is copied, which leaves a rim of four border edges.
            foreach (var loop in Enumerable.Range(0, box.Faces.Count).Where(f => f != open).Select(f => box.Faces[f].MVertex))
            {
                mesh.Faces.AddFace(loop[0], loop[1], loop[2], loop[3]);
            }
            return documents.AddSurface(new AlsatiaSurface(mesh), 2);
        }

        // One quad of side 10 at height z.
        private static AlsatiaSurfaceObject AddSquare(ObjectSelectionSet documents, double z)
        {
            var mesh = new Mesh();
            // Corners are listed counter-clockwise seen from +Z, so the square's four border edges
            // are its only edges; the join test selects them as indices 0 to 3.
            mesh.Vertices.AddVertices(new[] { new Point3d(0, 0, z), new Point3d(10, 0, z), new Point3d(10, 10, z), new Point3d(0, 10, z) });
            mesh.Faces.AddFace(0, 1, 2, 3);
            return documents.AddSurface(new AlsatiaSurface(mesh), 2);
        }

        // Two quads side by side at height z: vertices 0, 1, 2 along y = 0 and 3, 4, 5 along y = 10.
        private static AlsatiaSurfaceObject AddStrip(ObjectSelectionSet documents, double z)
        {
            var mesh = new Mesh();
            mesh.Vertices.AddVertices(new[] { new Point3d(0, 0, z), new Point3d(10, 0, z), new Point3d(20, 0, z), new Point3d(0, 10, z), new Point3d(10, 10, z), new Point3d(20, 10, z) });
            // Both faces share the edge 1 to 4, so the border chains 0-1-2 and 3-4-5 each run
            // along two edges.
            mesh.Faces.AddFace(0, 1, 4, 3);
            mesh.Faces.AddFace(1, 2, 5, 4);
            return documents.AddSurface(new AlsatiaSurface(mesh), 2);
        }

        private static void SelectChain(AlsatiaSurfaceObject surface, params int[] vertices)
        {
            var edges = surface.PrimitiveSurface.Edges;
            // Consecutive vertex pairs become edge indices; for example (0, 1, 2) selects
            // FindEdgeIndex(0, 1) and FindEdgeIndex(1, 2). One vertex gives an empty selection,
            // and no vertices at all make Enumerable.Range throw because its count would be -1.
            surface.SetSelection(Enumerable.Range(1, vertices.Length - 1).Select(i => edges.FindEdgeIndex(vertices[i - 1], vertices[i])).ToList());
        }

        // Words typed at the host's command line for the next prompts.
        internal static void Type(params string[] words)
        {
            // Reaches RhinoApp's private static string queue s_input by reflection; the prompts
            // that the tests answer take their words from it.
            var input = (Queue<string>)typeof(RhinoApp).GetField("s_input", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Words left over from an earlier test are dropped first, so Type() with no arguments
            // leaves the queue empty.
            input.Clear();
            foreach (string word in words)
            {
                input.Enqueue(word);
            }
        }

        private static List<AlsatiaSurfaceObject> Surfaces()
        {
            // Tests call Single() on this list, which also asserts that the document holds exactly
            // one surface.
            return RhinoDoc.ActiveDoc.Objects.OfType<AlsatiaSurfaceObject>().ToList();
        }

        [Fact]
        public void MergeJoinsTheSelectedSurfacesIntoOne()
        {
            var documents = Documents(SelectionMode2.Light);
            AddBox(documents).Select(true);
            AddBox(documents, 5).Select(true);

            // The two boxes touch (each has side 5, and they are centred at x = 0 and x = 5), yet
            // the merged counts below are simply the sum of the parts.
            documents.MergedMesh(documents.GetSelectedSurfaces(RhinoDoc.ActiveDoc));

            var merged = Surfaces().Single().PrimitiveSurface;
            // 16 = 8 + 8 vertices and 12 = 6 + 6 faces, so none of the touching corners are
            // welded.
            Assert.Equal(new[] { 16, 12 }, new[] { merged.Vertices.Count, merged.Faces.Count });

            // A staged merge whose first source is gone keeps the other source and is not left staged.
            var gone = AddBox(Documents(SelectionMode2.Light));
            // The same selection set object is used again, now on the document that Documents has
            // just emptied.
            var kept = AddBox(documents, 20);
            var result = gone.Duplicate(true);
            // The first source is deleted before the merge is staged, which is the case this part
            // of the test checks.
            RhinoDoc.ActiveDoc.Objects.Delete(gone.Id, true);
            documents.PrepareMerge(new List<AlsatiaSurfaceObject> { gone, kept }, result);
            // The merge reports Failure, and the next assert shows that the surviving source stays
            // in the document and that no result is added.
            Assert.Equal(Result.Failure, MergeSurfacesCommand.MergeSurfaces(RhinoDoc.ActiveDoc, RunMode.Scripted));
            Assert.Same(kept, Surfaces().Single());
            // Nothing on the second call shows the failed merge left nothing staged behind.
            Assert.Equal(Result.Nothing, MergeSurfacesCommand.MergeSurfaces(RhinoDoc.ActiveDoc, RunMode.Scripted));
        }

        // Two quads of side 10 with a gap of 10 between them: vertices 0 to 3 along y = 0, 4 to 7 along y = 10.
        private static AlsatiaSurfaceObject AddGap(ObjectSelectionSet documents)
        {
            var mesh = new Mesh();
            // v % 4 * 10 and v / 4 * 10 place vertex 5 at (10, 10) and vertex 6 at (20, 10); the
            // gap between the two quads is bounded by vertices 1, 2, 6 and 5.
            mesh.Vertices.AddVertices(Enumerable.Range(0, 8).Select(v => new Point3d(v % 4 * 10, v / 4 * 10, 0)));
            mesh.Faces.AddFace(0, 1, 5, 4);
            mesh.Faces.AddFace(2, 3, 7, 6);
            return documents.AddSurface(new AlsatiaSurface(mesh), 2);
        }

        [Fact]
        public void AddFaceFillsTheGapThroughTheSelectedVerticesOrEdges()
        {
            // In Maximum mode the indices passed to SetSelection are vertices, given in loop order
            // around the gap.
            var documents = Documents(SelectionMode2.Maximum);
            var gap = AddGap(documents);
            gap.SetSelection(new List<int> { 1, 2, 6, 5 });
            var edited = gap.Duplicate(true);
            Assert.True(edited.TryMergeSelection());
            // The gap is the only source and the edited duplicate is the result, so the commit
            // replaces the surface in place.
            documents.PrepareMerge(new List<AlsatiaSurfaceObject> { gap }, edited);
            Assert.Equal(Result.Success, MergeSurfacesCommand.MergeSurfaces(RhinoDoc.ActiveDoc, RunMode.Scripted));

            // Finding the result by the original id shows that the committed surface keeps that
            // id.
            var filled = ((AlsatiaSurfaceObject)RhinoDoc.ActiveDoc.Objects.Find(gap.Id)).PrimitiveSurface;
            // The eight vertices are reused and one face is added, at index 2; the sort makes the
            // check independent of the new face's winding.
            Assert.Equal(new[] { 8, 3 }, new[] { filled.Vertices.Count, filled.Faces.Count });
            Assert.Equal(new[] { 1, 2, 5, 6 }, filled.Faces[2].MVertex.OrderBy(v => v));
            Assert.Equal(Result.Nothing, MergeSurfacesCommand.MergeSurfaces(RhinoDoc.ActiveDoc, RunMode.Scripted));

            // Edge mode: the two edges that face each other across the gap.
            documents = Documents(SelectionMode2.Edge2);
            gap = AddGap(documents);
            // The two edges face each other across the gap, from (10, 0) to (10, 10) and from (20,
            // 0) to (20, 10).
            gap.SetSelection(new List<int> { gap.PrimitiveSurface.Edges.FindEdgeIndex(1, 5), gap.PrimitiveSurface.Edges.FindEdgeIndex(2, 6) });
            edited = gap.Duplicate(true);
            Assert.True(edited.TryRemoveEdges());
            documents.PrepareMerge(new List<AlsatiaSurfaceObject> { gap }, edited);
            // The return value is not checked here; the face counts below check the outcome.
            MergeSurfacesCommand.MergeSurfaces(RhinoDoc.ActiveDoc, RunMode.Scripted);

            filled = ((AlsatiaSurfaceObject)RhinoDoc.ActiveDoc.Objects.Find(gap.Id)).PrimitiveSurface;
            Assert.Equal(3, filled.Faces.Count);
            Assert.Equal(new[] { 1, 2, 5, 6 }, filled.Faces[2].MVertex.OrderBy(v => v));
        }

        [Fact]
        public void JoinBridgesTheBorderLoopsOfTwoSquaresIntoABox()
        {
            var documents = Documents(SelectionMode2.Edge2);
            var bottom = AddSquare(documents, 0);
            var top = AddSquare(documents, 10);
            // In Edge2 mode, indices 0 to 3 are all four border edges of each square.
            bottom.SetSelection(new List<int> { 0, 1, 2, 3 });
            top.SetSelection(new List<int> { 0, 1, 2, 3 });
            // Empties the input queue so that no word left from an earlier test answers the join's
            // prompts.
            Type();

            Assert.True(new JoinSurfaceCommand(RhinoDoc.ActiveDoc).Run());
            // The join's result is only staged by Run; this commit puts it into the document.
            CommitSmoothedCommand.ApplySmoothedResultsChecked(RhinoDoc.ActiveDoc, RunMode.Scripted);

            var joined = Surfaces().Single().PrimitiveSurface;
            // 8 vertices, 12 edges and 6 faces make a closed box: the two squares plus four side
            // faces, using the squares' own corners.
            Assert.Equal(new[] { 8, 12, 6 }, new[] { joined.Vertices.Count, joined.Edges.Count, joined.Faces.Count });
        }

        // What ClayMatchCommand does after its check for two surfaces; false when the check refuses.
        private static bool Match(ObjectSelectionSet documents, AlsatiaSurfaceObject first, AlsatiaSurfaceObject second)
        {
            var match = new ClayMatchCommand();
            // Invokes the command's private selection check, the same gate the real command
            // applies before matching.
            var check = typeof(ClayMatchCommand).GetMethod("RunCommand_CheckSelectedObjs", BindingFlags.NonPublic | BindingFlags.Instance);
            if (!(bool)check.Invoke(match, new object[] { documents.GetSelectedSurfaces(RhinoDoc.ActiveDoc) }))
            {
                return false;
            }
            // The boundary edge lists are read from this same command instance after its check has
            // run, which is where the check leaves them.
            Func<string, List<int>> loop = name => (List<int>)typeof(ClayMatchCommand).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(match);

            var matched = first.Duplicate(true);
            Dictionary<int, Point3d> moved;
            // Only the duplicate of the first surface is reshaped; moved receives the vertices
            // that were moved and is not used further.
            Assert.True(matched.BlendSurfaceVertices(second.PrimitiveSurface, loop("facesOneBoundaryEdgesIndice"), loop("facesTwoBoundaryEdgesIndice"), out moved));
            // The second surface is staged as an unchanged copy next to the reshaped first one, so
            // both are committed together.
            documents.StageReplacements(new List<SurfaceSelection> { new SurfaceSelection(first.Id, matched), new SurfaceSelection(second.Id, second.Duplicate(true)) });
            CommitSmoothedCommand.ApplySmoothedResultsChecked(RhinoDoc.ActiveDoc, RunMode.Scripted);
            return true;
        }

        [Fact]
        public void MatchMovesTheFirstSurfacesEdgeOntoTheSecondsEdge()
        {
            var documents = Documents(SelectionMode2.Edge2);
            var first = AddStrip(documents, 0);
            var second = AddStrip(documents, 5);
            // Loops of one edge on two surfaces are refused.
            SelectChain(first, 0, 1);
            // Each chain here is a single edge, on the y = 0 side of the first strip and on the y
            // = 10 side of the second.
            SelectChain(second, 3, 4);
            Assert.False(Match(documents, first, second));
            SelectChain(first, 0, 1, 2);
            SelectChain(second, 3, 4, 5);
            // Two-edge chains pass the check, and the blend is committed.
            Assert.True(Match(documents, first, second));

            var result = ((AlsatiaSurfaceObject)RhinoDoc.ActiveDoc.Objects.Find(first.Id)).PrimitiveSurface;
            // Vertices 0, 1 and 2 of the first strip, which started at y = 0 and z = 0, now lie on
            // the second strip's vertices 3, 4 and 5 at y = 10 and z = 5.
            Assert.Equal(new[] { new Point3d(0, 10, 5), new Point3d(10, 10, 5), new Point3d(20, 10, 5) }, new[] { 0, 1, 2 }.Select(v => result.Vertices[v].MPoint));
        }

        [Fact]
        public void MatchMovesEveryRimVertexOfAnOpenBoxOntoTheOtherBoxsRim()
        {
            var documents = Documents(SelectionMode2.Edge2);
            // A ClayBox box without its top (face 5) under one without its bottom (face 4).
            var first = AddOpenBox(documents, 0, 5);
            var second = AddOpenBox(documents, 10, 4);
            // A rim edge is any edge with just one adjacent face, so only the open face's border
            // is selected.
            Func<AlsatiaSurface, List<int>> rim = s => Enumerable.Range(0, s.Edges.Count).Where(e => s.Faces.GetEdgeFaces(e).Count == 1).ToList();
            first.SetSelection(rim(first.PrimitiveSurface));
            second.SetSelection(rim(second.PrimitiveSurface));
            // Heights are compared exactly; the sort by x and then y gives both lists the same
            // order so they can be compared point by point.
            Func<AlsatiaSurface, double, List<Point3d>> at = (s, z) => Enumerable.Range(0, s.Vertices.Count).Select(v => s.Vertices[v].MPoint).Where(p => p.Z == z).OrderBy(p => p.X).ThenBy(p => p.Y).ToList();
            var target = at(second.PrimitiveSurface, 7.5);

            Assert.True(Match(documents, first, second));

            var result = ((AlsatiaSurfaceObject)RhinoDoc.ActiveDoc.Objects.Find(first.Id)).PrimitiveSurface;
            // Every rim vertex of the first box now has exactly the coordinates of the second
            // box's rim at 7.5.
            Assert.Equal(target, at(result, 7.5));
            // No vertex is left at the old rim height of 2.5.
            Assert.Empty(at(result, 2.5));
        }

        [Fact]
        public void OffsetCopiesTheSelectedFaceAtTheTypedDistance()
        {
            var documents = Documents(SelectionMode2.Face2);
            var box = AddBox(documents);
            box.SetSelection(new List<int> { 0 });
            // The centre is taken before the offset, so the distance below is measured from the
            // original face.
            Point3d faceCenter = box.GetSelectionCenter();
            var preview = new PreviewCommand(new List<AlsatiaSurfaceObject> { box });
            // Each of the two prompts is answered with 3.
            Type("3", "3");

            List<AlsatiaSurfaceObject> offsets;
            Assert.True(preview.TryGetSurfaces(out offsets));

            var offset = offsets.Single().PrimitiveSurface;
            Assert.Equal(1, offset.Faces.Count);
            // Averages the first four vertices; the offset holds a single quad face, so these are
            // its corners.
            var center = new Point3d(Enumerable.Range(0, 4).Average(v => offset.Vertices[v].MPoint.X), Enumerable.Range(0, 4).Average(v => offset.Vertices[v].MPoint.Y), Enumerable.Range(0, 4).Average(v => offset.Vertices[v].MPoint.Z));
            Assert.Equal(3, center.DistanceTo(faceCenter), 6);

            // Cancelled at the first prompt, it offsets nothing.
            preview = new PreviewCommand(new List<AlsatiaSurfaceObject> { box });
            Type("Cancel");
            // A cancelled run still returns true but yields an empty list.
            Assert.True(preview.TryGetSurfaces(out offsets));
            Assert.Empty(offsets);
        }

        [Fact]
        public void ProjectToPlaneFlattensTheSurfaceOntoThePickedWorldPlane()
        {
            var documents = Documents(SelectionMode2.Light);
            var box = AddBox(documents);
            box.Select(true);
            var picker = new ConstructionPlaneCommand();
            // The typed point lies on the world XY plane; the pick returns a plane equal to
            // WorldXY, origin included, and not one centred on the typed point.
            Type("3,4,0");
            picker.Run();
            Assert.Equal(Plane.WorldXY, picker.Plane);

            var projected = box.Duplicate(true);
            // In Light mode the whole object is selected, so every vertex is projected.
            projected.TransformSelectionByPlane(picker.Plane);
            documents.StageReplacements(new List<SurfaceSelection> { new SurfaceSelection(box.Id, projected) });
            CommitSmoothedCommand.ApplySmoothedResultsChecked(RhinoDoc.ActiveDoc, RunMode.Scripted);

            var result = (AlsatiaSurfaceObject)RhinoDoc.ActiveDoc.Objects.Find(box.Id);
            // Every vertex ends at Z = 0, to nine decimal places.
            Assert.All(Enumerable.Range(0, result.PrimitiveSurface.Vertices.Count), v => Assert.Equal(0, result.PrimitiveSurface.Vertices[v].MPoint.Z, 9));
        }

        [Fact]
        public void ExtrudeRaisesSideWallsAroundTheSelectedFaces()
        {
            // One face, two neighbouring faces, two faces apart: vertex and face counts after.
            var cases = new[] { new[] { 0 }, new[] { 0, 1 }, new[] { 0, 2 } };
            // One face: 8 + 4 vertices and 6 + 4 wall faces. Two neighbours form one region with a
            // boundary of 6 edges: 14 and 12. Two separate regions have 4 boundary edges each: 16
            // and 14.
            var counts = new[] { new[] { 12, 10 }, new[] { 14, 12 }, new[] { 16, 14 } };
            for (int i = 0; i < cases.Length; i++)
            {
                var documents = Documents(SelectionMode2.Face2);
                var box = AddBox(documents);
                box.SetSelection(cases[i].ToList());
                List<List<int>> regions, boundaries;
                // Groups the selected faces into connected regions and fills in their boundary
                // loops; the region count chooses the panel below.
                box.PrimitiveSurface.FindFaceRegions(out regions, out boundaries, new List<int>(box.GetSelectedItemIndices()));
                Assert.True(box.PrimitiveSurface.IsExtrudable(boundaries));
                // A single region goes to the plain extrude panel; more than one region goes to
                // the crease settings panel.
                var panel = regions.Count <= 1 ? new SurfaceExtrudePanel(RhinoDoc.ActiveDoc, new WallSettings(), box) : new CreaseSettingsPanel(RhinoDoc.ActiveDoc, new WallSettings(), box);
                panel.CreateControl();

                // With true, the extruded surface replaces the box in the document, as the counts
                // read back below show.
                panel.ClearParentControls(true);

                var extruded = Surfaces().Single().PrimitiveSurface;
                Assert.Equal(counts[i], new[] { extruded.Vertices.Count, extruded.Faces.Count });
            }
        }

        // An extrude panel on face 0 (the side at y = -2.5) of a box of side 5.
        private static SurfaceExtrudePanel ExtrudeFirstFace()
        {
            var box = AddBox(Documents(SelectionMode2.Face2));
            box.SetSelection(new List<int> { 0 });
            // Face 0 of the side-5 box lies at y = -2.5, so the extrusion moves away toward
            // negative y.
            var panel = new SurfaceExtrudePanel(RhinoDoc.ActiveDoc, new WallSettings(), box);
            panel.CreateControl();
            return panel;
        }

        // Width across x of the panel's working copy beyond y.
        private static double WidthBeyond(SurfaceExtrudePanel panel, double y)
        {
            // Reads the panel's private working copy, which is updated while controls change
            // before anything is committed.
            var s = PlugInTests.Field<AlsatiaSurfaceObject>(panel, "m_extrusionObj").PrimitiveSurface;
            // Vertices below the given y lie beyond the original face, farther out along the
            // extrusion.
            var far = Enumerable.Range(0, s.Vertices.Count).Select(i => s.Vertices[i].MPoint).Where(p => p.Y < y).ToList();
            // An empty set would make Max and Min throw, so the test fails here with a clearer
            // message.
            Assert.NotEmpty(far);
            return far.Max(p => p.X) - far.Min(p => p.X);
        }

        [Fact]
        public void ExtrudeKeepsItsTaperAndCreasesAsTheDivisionsChange()
        {
            var panel = ExtrudeFirstFace();
            PlugInTests.Field<System.Windows.Forms.NumericUpDown>(panel, "m_numDistance").Value = 3;
            // At distance 3 the cap lies at y = -5.5 and, before any taper, has the full face
            // width of 5.
            double width = WidthBeyond(panel, -5);
            PlugInTests.Field<DevComponents.DotNetBar.Controls.Slider>(panel, "m_sldTapered").Value = 10;
            PlugInTests.Field<System.Windows.Forms.NumericUpDown>(panel, "m_numDivisions").Value = 2;
            // The cap takes the whole taper of 0.1, and the ring between takes half of it.
            Assert.Equal(width * 0.1, WidthBeyond(panel, -5), 6);
            // With two divisions the ring sits at y = -4, halfway out, and its width lies halfway
            // between 1 and 0.1 of the original: 0.55, or 2.75 for a width of 5.
            Assert.Equal(width * 0.55, WidthBeyond(panel, -3), 6);
            panel.ClearParentControls(false);

            // A crease ticked before the divisions change and unticked after stays off when the taper moves.
            foreach (var crease in new[] { new[] { "m_checkBoxBottomFixed", "BottomEdges" }, new[] { "m_checkBoxTopFixed", "TopEdges" }, new[] { "m_checkBoxWallFixed", "WallEdges" } })
            {
                panel = ExtrudeFirstFace();
                var tick = PlugInTests.Field<DevComponents.DotNetBar.Controls.CheckBoxX>(panel, crease[0]);
                tick.Checked = true;
                PlugInTests.Field<System.Windows.Forms.NumericUpDown>(panel, "m_numDivisions").Value = 2;
                tick.Checked = false;
                // The taper change comes after the untick, so the check below tests that the new
                // geometry does not restore the crease.
                PlugInTests.Field<DevComponents.DotNetBar.Controls.Slider>(panel, "m_sldTapered").Value = 90;

                var unticked = (List<int>)typeof(ExtrudedSurfaceData).GetProperty(crease[1]).GetValue(PlugInTests.Field<ExtrudedSurfaceData>(panel, "m_Plane"));
                // A non-empty edge list keeps the DoesNotContain check from passing trivially.
                Assert.NotEmpty(unticked);
                Assert.DoesNotContain(PlugInTests.Field<AlsatiaSurfaceObject>(panel, "m_extrusionObj").PrimitiveSurface.Edges.CreaseEdges, unticked.Contains);
                panel.ClearParentControls(false);
            }
            // Clears the box left by the last panel and sets the mode back to Light.
            Documents(SelectionMode2.Light);
        }

        [Fact]
        public void ExtrudeTakesATypedDistanceAfterAGizmoClickAndAlongAPickedCurve()
        {
            // A click on the gizmo that moves nothing, then a typed distance: the face moves out by it.
            var panel = ExtrudeFirstFace();
            // Calls the private plane-modified handler with a null sender, as a gizmo click that
            // moves nothing would.
            panel.GetType().GetMethod("m_extrudeSketchPlane_OnPlaneModified", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, new object[] { null, EventArgs.Empty });
            PlugInTests.Field<System.Windows.Forms.NumericUpDown>(panel, "m_numDistance").Value = 3;
            panel.ClearParentControls(true);
            var extruded = Surfaces().Single().PrimitiveSurface;
            // The box spans 5 along y and the face moves out by 3, so the committed surface is 8
            // deep along y.
            Assert.Equal(8, new BoundingBox(Enumerable.Range(0, extruded.Vertices.Count).Select(i => extruded.Vertices[i].MPoint)).Diagonal.Y, 6);

            // Along a picked curve the typed distance becomes the curve's length, and a taper of 10 stays.
            panel = ExtrudeFirstFace();
            // The rail starts at the centre of face 0 and runs 4 units further out along -y.
            Guid rail = RhinoDoc.ActiveDoc.Objects.Add(new LineCurve(new Point3d(0, -2.5, 0), new Point3d(0, -6.5, 0)), new ObjectAttributes());
            // The rail id is queued before the checkbox is ticked, so it is ready for the curve
            // pick that ticking starts.
            Type(rail.ToString());
            PlugInTests.Field<DevComponents.DotNetBar.Controls.CheckBoxX>(panel, "m_checkBoxUseCurve").Checked = true;
            PlugInTests.Field<DevComponents.DotNetBar.Controls.Slider>(panel, "m_sldTapered").Value = 10;
            PlugInTests.Field<System.Windows.Forms.NumericUpDown>(panel, "m_numDistance").Value = 6;
            // The rail is 4 long, but after the typed distance of 6 the stored extrude curve
            // measures 6.
            Assert.Equal(6, PlugInTests.Field<ExtrudedSurfaceData>(panel, "m_Plane").ExtrudeCurve.GetLength(), 6);
            // The cap lies at y = -8.5; tapered to 0.1 of width 5, it is 0.5 wide, which is under
            // 1.
            Assert.True(WidthBeyond(panel, -8) < 1);
            panel.ClearParentControls(false);
            Documents(SelectionMode2.Light);
        }

        [Fact]
        public void PolylineCirclesPutsACircleOnEveryVertexOfThePickedPolyline()
        {
            Documents(SelectionMode2.Light);
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            var vertices = new[] { new Point3d(0, 0, 0), new Point3d(10, 0, 0), new Point3d(10, 10, 0), new Point3d(10, 10, 10) };
            Guid polyline = doc.Objects.Add(new PolylineCurve(vertices), new ObjectAttributes());

            // The polyline's id is passed on the script line as the answer to the command's curve
            // pick.
            Assert.True(RhinoApp.RunScript("InteriorEdgeVertexnormalsCmd " + polyline, false));

            // A circle's bounding-box centre is its centre, so each new curve can be matched to a
            // polyline vertex.
            var centres = doc.Objects.OfType<CurveObject>().Where(o => o.Id != polyline).Select(o => o.Geometry.GetBoundingBox(true).Center).ToList();
            Assert.Equal(vertices.Length, centres.Count);
            Assert.All(vertices, v => Assert.Contains(centres, c => c.DistanceTo(v) < 1e-6));
        }

        [Fact]
        public void SetPlanePutsTheConstructionPlaneOnThePickedFace()
        {
            BoundingBox box = AddBox(Documents(SelectionMode2.Light)).BoundingBox;
            var top = new Point3d(box.Center.X, box.Center.Y, box.Max.Z);
            var picker = new MeshPlanePicker();
            // The invariant culture keeps a dot as the decimal separator, so commas only separate
            // the coordinates.
            Type(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2}", top.X, top.Y, top.Z));

            Assert.True(picker.PickPlane());
            RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.SetConstructionPlane(picker.Plane);

            Plane plane = RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.ConstructionPlane();
            // The world plane is restored before the assert, so a failing check does not leave the
            // view's construction plane changed.
            RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.SetConstructionPlane(Plane.WorldXY);
            // The pick lands on the drawn top, 0.3 below the cage's, on one of the faces that
            // slope away from its middle.
            Assert.True(plane.Normal.Z > 0.95 && plane.Origin.DistanceTo(top) < 0.1);
        }

        [Fact]
        public void ConvertToNurbsTurnsTheSurfaceIntoBreps()
        {
            var documents = Documents(SelectionMode2.Light);
            var box = AddBox(documents);
            var progress = new ConversionProgressForm(RhinoDoc.ActiveDoc, box, 1, 1);
            // Results are read only after the dialog has closed.
            progress.ShowDialog();

            Assert.False(progress.IsCancelled);
            Assert.NotEmpty(progress.ResultBreps);
            // AddBrep returns Guid.Empty when an object cannot be added, so each brep is shown to
            // be accepted by the document.
            Assert.All(progress.ResultBreps, b => Assert.NotEqual(Guid.Empty, RhinoDoc.ActiveDoc.Objects.AddBrep(b, new ObjectAttributes())));

            // Cancelling the command's pick puts the selection mode back.
            documents = Documents(SelectionMode2.Face2);
            // Escape answers the command's object pick.
            Assert.True(RhinoApp.RunScript("ClayToNurbsCommand Escape", false));
            Assert.Equal(SelectionMode2.Face2, documents.SelectionMode2);
        }

        [Fact]
        public void SweepAlongTwoRailsAddsTheSweptSurface()
        {
            Documents(SelectionMode2.Light);
            var settings = new RailSweepSettings(new LineCurve(new Point3d(0, 0, 0), new Point3d(0, 20, 0)), new LineCurve(new Point3d(10, 0, 0), new Point3d(10, 20, 0)));
            // The arc runs from the start of the first rail to the start of the second, rising to
            // z = 5 at the midpoint.
            settings.Curves.Add(new Arc(new Point3d(0, 0, 0), new Point3d(5, 0, 5), new Point3d(10, 0, 0)).ToNurbsCurve());
            var panel = new SweepPanel(RhinoDoc.ActiveDoc, settings);

            // Committed without CreateControl being called first; the result is read back from the
            // document.
            panel.ClearParentControls(true);

            var swept = Surfaces().Single().PrimitiveSurface;
            // Expected faces are the settings' division along the rails multiplied by the
            // divisions across the profile.
            Assert.Equal(settings.DivSegmentAlongCurve * settings.DivSegmentsProfile, swept.Faces.Count);
        }

        [Fact]
        public void CreateByCurveAddsTheArcsBetweenTheTwoCurves()
        {
            Documents(SelectionMode2.Light);
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            Curve first = new LineCurve(new Point3d(0, 0, 0), new Point3d(0, 20, 0));
            Curve second = new LineCurve(new Point3d(10, 0, 0), new Point3d(10, 20, 0));
            // The two curves are also added to the document, and their ids are stored in the
            // settings.
            var settings = new ClayExtrudeSettings(Plane.WorldXY, first, second) { Id1 = doc.Objects.Add(first, null), Id2 = doc.Objects.Add(second, null) };
            var panel = new SlashSurfaceControl(doc, settings);
            panel.CreateControl();

            panel.ClearParentControls(true);

            var arcs = Surfaces().Single().PrimitiveSurface;
            // Expected faces are the settings' divisions multiplied by its side count.
            Assert.Equal(settings.Divisions * settings.Sides, arcs.Faces.Count);
        }

        [Fact]
        public void BridgeJoinsTheFacingFacesOfTwoBoxesWithATunnel()
        {
            var documents = Documents(SelectionMode2.Face2);
            var left = AddBox(documents);
            var right = AddBox(documents, 20);
            // Sorting by negative centre X takes the left box's face with the largest X, the face
            // turned toward the right box.
            left.SetSelection(new List<int> { Enumerable.Range(0, 6).OrderBy(f => -left.PrimitiveSurface.Faces[f].Center.X).First() });
            // Takes the right box's face with the smallest X, the face turned toward the left box.
            right.SetSelection(new List<int> { Enumerable.Range(0, 6).OrderBy(f => right.PrimitiveSurface.Faces[f].Center.X).First() });
            var panel = new SurfaceDivisionPanel2(left, right);
            panel.CreateControl();

            panel.ClearParentControls(true);

            // Both boxes lose the facing faces; four faces join their rims.
            var bridged = Surfaces().Single().PrimitiveSurface;
            // 16 = 8 + 8 vertices, since no vertex is added; 14 = 6 + 6 - 2 + 4 faces; 28 = 12 +
            // 12 + 4 edges, the new ones joining the rims.
            Assert.Equal(new[] { 16, 28, 14 }, new[] { bridged.Vertices.Count, bridged.Edges.Count, bridged.Faces.Count });
            // Nothing on this call shows the bridge left nothing staged.
            Assert.Equal(Result.Nothing, MergeSurfacesCommand.MergeSurfaces(RhinoDoc.ActiveDoc, RunMode.Scripted));
        }

        [Fact]
        public void LoftedPanelWeldsItsFourStripsIntoAClosedTube()
        {
            var corners = new[] { new Point3d(0, 0, 0), new Point3d(10, 0, 0), new Point3d(10, 10, 0), new Point3d(0, 10, 0) };
            var curves = corners.Select(c => (Curve)new LineCurve(c, c + new Vector3d(0, 0, 20))).ToList();

            // The side counts 1, 2, 3 and 1 add up to 7 faces round; with 4 along that makes 28
            // faces and 7 × 5 = 35 vertices once the seam is welded.
            var tube = new LoftedPanel(curves, 4, 1, 2, 3, 1).Surface;

            // Seven faces round times four along; the shared sides are welded.
            Assert.Equal(new[] { 35, 28 }, new[] { tube.Vertices.Count, tube.Faces.Count });
            // Each side takes its own count: one face round on the first, three on the third.
            Assert.Equal(4, Enumerable.Range(0, tube.Faces.Count).Count(f => tube.Faces[f].Center.Y < 1e-6));
            // The side at y = 10 is the third, with three faces round, so 3 × 4 = 12.
            Assert.Equal(12, Enumerable.Range(0, tube.Faces.Count).Count(f => tube.Faces[f].Center.Y > 10 - 1e-6));
        }

        [Fact]
        public void ACappedCurveLoftCreasesTheCapAtTheEndThatIsAskedFor()
        {
            // Three closed square sections at z = 0, 10 and 20.
            var sections = new[] { 0, 10, 20 }.Select(z => (Curve)new PolylineCurve(new[] { new Point3d(0, 0, z), new Point3d(10, 0, z), new Point3d(10, 10, z), new Point3d(0, 10, z), new Point3d(0, 0, z) })).ToList();

            var loft = new CurveLoftBuilder(sections, 4, 2, true, true, false).Surface;

            // A non-empty list keeps the All check below from passing with no crease edges at all.
            Assert.NotEmpty(loft.Edges.CreaseEdges);
            // The check passes when the heights of a crease edge's two ends add up to 0, as they
            // do for an edge on the z = 0 section.
            Assert.All(loft.Edges.CreaseEdges, e => Assert.Equal(0, loft.Vertices[loft.Edges[e].I].MPoint.Z + loft.Vertices[loft.Edges[e].J].MPoint.Z, 6));
        }

        [Fact]
        public void RevolveTurnsTheCurveIntoARingOfFaces()
        {
            var box = AddBox(Documents(SelectionMode2.Light));
            box.Select(true);
            // A line from x = 2 to x = 6 on the world XY plane is the curve that is revolved.
            var settings = new RadialFillSettings(new LineCurve(new Point3d(2, 0, 0), new Point3d(6, 0, 0)), Plane.WorldXY);
            var panel = new SurfaceDivisionPanel(RhinoDoc.ActiveDoc, settings);
            panel.CreateControl();

            panel.ClearParentControls(true);

            // The revolved surface is the one whose id is not the box's.
            var revolved = Surfaces().Single(s => s.Id != box.Id).PrimitiveSurface;
            // Expected faces are DivX multiplied by DivY.
            Assert.Equal(settings.DivX * settings.DivY, revolved.Faces.Count);
            // The same object is still in the document under the box's id, so the revolve does not
            // replace the selected box.
            Assert.Same(box, RhinoDoc.ActiveDoc.Objects.Find(box.Id));
        }
    }
}
