/*
 * Checks that each Clay primitive editor, hosted in the Clay panel and committed as its OK button
 * would, adds one surface whose vertex, edge and face counts and extent follow from its settings.
 * OpenClayPanel loads the plug-in if needed, opens the panel and clears any editor left there, and
 * Host adds the editor under test. Commit notes the existing surface ids, calls
 * ClearParentControls(true), checks the panel is empty and returns the single new surface. Tick
 * and Raise reach private check boxes and handlers by reflection. Further tests cover handle
 * limits, the fill command and the blueprint box.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Alsatia.Kernel.Geometry;
using Alsatia.Kernel.Geometry.BaseGeometry;
using Rhino;
using Rhino.Geometry;
using Rhino.UI;
using Xunit;

namespace SurfaceTools.Tests
{
    /// <summary>
    /// Shares an xUnit collection with LicenceTests, so tests that load the plug-in and use the
    /// Clay panel do not run alongside each other.
    /// </summary>
    [Collection("PlugIn")]
    public class PrimitiveJobTests
    {
        // What a Clay command does behind the licence check: open the Clay panel, clear the editor it hosts.
        private static ClayPanel OpenClayPanel()
        {
            // Loads the plug-in when it has no instance yet or its instance has no Licensing.
            if (MainPlugIn.Instance == null || MainPlugIn.Instance.Licensing == null)
            {
                Rhino.PlugIns.PlugIn.LoadPlugIn(typeof(MainPlugIn).Assembly);
            }
            Panels.OpenPanel(typeof(ClayPanel).GUID);
            ClayPanel panel = ClayPanel.GetInstance();
            panel.CreateControl();
            // An editor left by an earlier test is cleared with false, not committed, so Commit's
            // count of new surfaces and its empty-panel check start from a clean panel.
            if (panel.Controls.Count > 0)
            {
                ((HostPanel)panel.Controls[0]).ClearParentControls(false);
            }
            return panel;
        }

        // ... then host the command's editor in it.
        private static T Host<T>(T editor) where T : HostPanel
        {
            // The panel is emptied first, so the new editor is its only control.
            OpenClayPanel().Controls.Add(editor);
            editor.CreateControl();
            return editor;
        }

        // Ticks one of an editor's check boxes as the user would.
        private static void Tick(HostPanel editor, string checkBox)
        {
            ((CheckBox)editor.GetType().GetField(checkBox, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor)).Checked = true;
        }

        // Raises one of an editor's handlers as its control or handle does.
        private static void Raise(HostPanel editor, string handler)
        {
            // Handlers take a sender and EventArgs; a null sender and EventArgs.Empty fill both,
            // since the reflection call must pass exactly two arguments.
            editor.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { null, System.EventArgs.Empty });
        }

        // Commits the hosted editor as its OK button does and returns the surface it added.
        private static AlsatiaSurfaceObject Commit(HostPanel editor)
        {
            // Ids are recorded before the commit so the new surface is found by id, not by
            // position; Assert.Single fails if OK adds no surface or more than one, and the
            // empty-panel check shows the editor removed itself.
            var before = MainPlugIn.Instance.Documents.SurfaceObjects.Select(o => o.Id).ToList();
            editor.ClearParentControls(true);
            Assert.Empty(ClayPanel.GetInstance().Controls);
            return Assert.Single(MainPlugIn.Instance.Documents.SurfaceObjects, o => !before.Contains(o.Id));
        }

        private static void AssertShape(AlsatiaSurface surface, int[] counts, Point3d min, Point3d max)
        {
            // Counts are compared in the order vertices, edges, faces; the extent is the bounding
            // box of the vertex points, and each corner must match within six decimal places.
            Assert.Equal(counts, new[] { surface.Vertices.Count, surface.Edges.Count, surface.Faces.Count });
            var extent = new BoundingBox(Enumerable.Range(0, surface.Vertices.Count).Select(i => surface.Vertices[i].MPoint));
            Assert.Equal(0, extent.Min.DistanceTo(min), 6);
            Assert.Equal(0, extent.Max.DistanceTo(max), 6);
        }

        [Fact]
        public void ClayBoxCommitsABoxOfThePanelsSizeAndDivisions()
        {
            var settings = new BoxSettings();
            var half = new Point3d(settings.X, settings.Y, settings.Z) / 2;
            var box = Commit(Host(new SubdivisionControl(RhinoDoc.ActiveDoc, settings))).PrimitiveSurface;

            int n = settings.DivX;
            // A box with n divisions per side has 6n²+2 vertices, 12n² edges and 6n² faces, so n =
            // 2 gives 26, 48 and 24, a closed surface (26 − 48 + 24 = 2). The formula uses DivX
            // for every side, which fits only when all three sides are divided alike.
            AssertShape(box, new[] { 6 * n * n + 2, 12 * n * n, 6 * n * n }, -1 * half, half);
        }

        [Fact]
        public void ClayCylinderCommitsAnOpenTube()
        {
            var settings = new CylinderSettings();
            double r = settings.Radius, height = settings.Height;
            var tube = Commit(Host(new PrimitiveEditor(RhinoDoc.ActiveDoc, settings))).PrimitiveSurface;

            int around = settings.DivRadius, up = settings.DivHeight;
            // There are up + 1 rings of around vertices, and the edges are one ring's worth per
            // ring plus one per band between rings. So around = 8 and up = 2 give 24 vertices, 40
            // edges and 16 faces, with no caps (24 − 40 + 16 = 0).
            AssertShape(tube, new[] { around * (up + 1), around * (2 * up + 1), around * up }, new Point3d(-r, -r, 0), new Point3d(r, r, height));
        }

        [Fact]
        public void ClayConeCommitsAConeClosedAtItsApex()
        {
            var settings = new CylinderSettings2();
            var cone = Commit(Host(new CylinderPanel(RhinoDoc.ActiveDoc, settings))).PrimitiveSurface;

            int n = settings.DivX;
            double r = settings.Radius;
            // There are n rings of n vertices plus the apex, n² edges round the rings and n²
            // running up, the top band meeting the apex. With n = 4 that is 17, 32 and 16, and 17
            // − 32 + 16 = 1 leaves one open rim at the base.
            AssertShape(cone, new[] { n * n + 1, 2 * n * n, n * n }, new Point3d(-r, -r, 0), new Point3d(r, r, settings.Height));
        }

        [Fact]
        public void ClayTruncatedConeCommitsATubeBetweenItsTwoRadii()
        {
            var settings = new TruncatedConeSettings();
            var cone = Commit(Host(new CylinderEditor(RhinoDoc.ActiveDoc, settings))).PrimitiveSurface;

            int n = settings.DivX;
            // The wider of the two rims sets the x and y extent, whichever end it is at.
            double r = System.Math.Max(settings.RadiusBottom, settings.RadiusTop);
            // There are n + 1 rings of n vertices, so n = 4 gives 20 vertices, 36 edges and 16
            // faces.
            AssertShape(cone, new[] { n * (n + 1), n * (2 * n + 1), n * n }, new Point3d(-r, -r, 0), new Point3d(r, r, settings.Height));
        }

        [Fact]
        public void TruncatedConeCapsCloseBothRingsAndTheirCreasesFollowTheRims()
        {
            var settings = new TruncatedConeSettings();
            var editor = Host(new CylinderEditor(RhinoDoc.ActiveDoc, settings));
            foreach (string box in new[] { "CheckBoxTopCap", "CheckBoxCapBottom", "CheckBoxTopCrease", "CheckBoxBottomCrease" })
            {
                Tick(editor, box);
            }
            var cone = Commit(editor).PrimitiveSurface;

            // The caps reuse the rings' vertices and edges: two more faces, nothing else.
            int n = settings.DivX;
            // The two caps are the last faces, at indices n² and n² + 1.
            Assert.Equal(new[] { n * (n + 1), n * (2 * n + 1), n * n + 2 }, new[] { cone.Vertices.Count, cone.Edges.Count, cone.Faces.Count });
            foreach (int cap in new[] { n * n, n * n + 1 })
            {
                // Each cap has one vertex per rim point, all at one height: 0 for the bottom or
                // Height for the top.
                var heights = cone.Faces[cap].MVertex.Select(v => cone.Vertices[v].MPoint.Z).Distinct().ToList();
                Assert.Equal(n, cone.Faces[cap].MVertex.Count);
                Assert.Single(heights);
                Assert.Contains(heights[0], new[] { 0, settings.Height });
            }
            // Each rim's n edges are creased, so n = 4 gives 8 distinct crease edges.
            Assert.Equal(2 * n, cone.Edges.CreaseEdges.Distinct().Count());
        }

        [Fact]
        public void ClayEllipsoidCommitsAQuadEllipsoidOfTheGivenAxes()
        {
            var settings = new EllipsoidSettings();
            var ellipsoid = Commit(Host(new EllipsoidEditorPanel(RhinoDoc.ActiveDoc, settings))).PrimitiveSurface;

            int n = settings.DivX;
            var half = new Point3d(settings.X, settings.Y, settings.Z) / 2;
            // The counts match the box; the extent is half of each axis either way of the origin.
            AssertShape(ellipsoid, new[] { 6 * n * n + 2, 12 * n * n, 6 * n * n }, -1 * half, half);
        }

        [Fact]
        public void ClaySphereCommitsAQuadSphereOfThePanelsRadius()
        {
            var settings = new SphereSettings();
            var sphere = Commit(Host(new SphereEditorPanel(RhinoDoc.ActiveDoc, settings))).PrimitiveSurface;

            // DivY sets the divisions here, and the extent is the radius either way along every
            // axis.
            int n = settings.DivY;
            var r = new Point3d(settings.Radius, settings.Radius, settings.Radius);
            AssertShape(sphere, new[] { 6 * n * n + 2, 12 * n * n, 6 * n * n }, -1 * r, r);
        }

        [Fact]
        public void ClayPlaneCommitsAFlatGridOfThePanelsSizeAndDivisions()
        {
            var settings = new BoxSettings2();
            var grid = Commit(Host(new SubdivisionPanel2(RhinoDoc.ActiveDoc, settings))).PrimitiveSurface;

            int u = settings.DivX, v = settings.DivY;
            // An open u × v grid with u = 2 and v = 3 has 12 vertices, 8 + 9 = 17 edges and 6
            // faces. The extent runs from −X to X and from −Y to Y, so the grid is 2X by 2Y and
            // lies flat at z = 0.
            AssertShape(grid, new[] { (u + 1) * (v + 1), u * (v + 1) + v * (u + 1), u * v }, new Point3d(-settings.X, -settings.Y, 0), new Point3d(settings.X, settings.Y, 0));
        }

        [Fact]
        public void ClayRingCommitsARingOfThePanelsSize()
        {
            var ring = Commit(Host(new SurfaceSettingsPanel(RhinoDoc.ActiveDoc))).PrimitiveSurface;

            // A closed grid: each of the segments round the ring has a face per division of the profile.
            var c = new ModelingParameters();
            // A closed grid has twice as many edges as vertices and as many faces as vertices,
            // giving n, 2n and n. Only its size against ScaleFactor is checked, not exact bounds.
            int n = c.SegmentCount * (c.ProfileDivisions + c.PathDivisions + c.WallDivisions + c.CapDivisions);
            Assert.Equal(new[] { n, 2 * n, n }, new[] { ring.Vertices.Count, ring.Edges.Count, ring.Faces.Count });
            var extent = new BoundingBox(Enumerable.Range(0, ring.Vertices.Count).Select(i => ring.Vertices[i].MPoint));
            Assert.True(extent.Diagonal.X > c.ScaleFactor && extent.Diagonal.Z > c.ScaleFactor);
        }

        [Fact]
        public void ClayTorusCommitsAClosedGridRoundTheRing()
        {
            var settings = new GridSettings();
            var torus = Commit(Host(new SubdivisionPanel(RhinoDoc.ActiveDoc, settings))).PrimitiveSurface;

            int n = settings.DivX * settings.DivY;
            double outer = settings.X + settings.Y;
            // The outer radius is X + Y and the tube radius is Y, so the surface spans z from −Y
            // to Y. DivX = 8 and DivY = 4 would give 32 vertices, 64 edges and 32 faces.
            AssertShape(torus, new[] { n, 2 * n, n }, new Point3d(-outer, -outer, -settings.Y), new Point3d(outer, outer, settings.Y));
        }
        [Fact]
        public void ClayPipeCommitsATaperedTubeAlongThePickedCurve()
        {
            // A line has two control points, so the pipe takes two spans: rings of radius 6, 4 and 2.
            var settings = new PipeSettings(new LineCurve(new Point3d(0, 0, 0), new Point3d(0, 0, 10)));
            var pipe = Commit(Host(new PipeControl(RhinoDoc.ActiveDoc, settings))).PrimitiveSurface;

            int around = settings.DivRadial;
            // There are three rings of around vertices, three rings of edges plus two bands of
            // lengthwise edges, and two bands of faces; the widest ring, radius 6, sets the x and
            // y extent.
            AssertShape(pipe, new[] { 3 * around, 5 * around, 2 * around }, new Point3d(-6, -6, 0), new Point3d(6, 6, 10));

            // An odd number of points round each ring keeps the rings centred on the curve.
            settings = new PipeSettings(new LineCurve(new Point3d(0, 0, 0), new Point3d(0, 0, 10))) { DivRadial = 3 };
            pipe = Commit(Host(new PipeControl(RhinoDoc.ActiveDoc, settings))).PrimitiveSurface;
            var points = Enumerable.Range(0, pipe.Vertices.Count).Select(i => pipe.Vertices[i].MPoint).ToList();
            // Vertex averages of x = 0 and y = 0 put the rings' centres on the z-axis line.
            Assert.Equal(0, points.Average(p => p.X), 6);
            Assert.Equal(0, points.Average(p => p.Y), 6);
        }

        [Fact]
        public void ClaySweep1CommitsAGridOfTheEditorsRowsAndColumnsAlongTheRail()
        {
            var grid = new CurveGrid(new LineCurve(new Point3d(0, 0, 0), new Point3d(0, 20, 0)));
            grid.Curves.Add(new Arc(new Point3d(0, 0, 0), new Point3d(5, 0, 5), new Point3d(10, 0, 0)).ToNurbsCurve());
            var swept = Commit(Host(new SurfaceEditorPanel(grid))).PrimitiveSurface;

            Assert.Equal(grid.Rows * grid.Columns, swept.Faces.Count);
            // The rail runs 20 units along y, so the vertices span exactly 20 in y whatever the
            // grid's rows and columns.
            Assert.Equal(20, new BoundingBox(Enumerable.Range(0, swept.Vertices.Count).Select(i => swept.Vertices[i].MPoint)).Diagonal.Y, 6);

            // With its only profile removed, as the grid's remove button does, OK adds nothing.
            grid = new CurveGrid(new LineCurve(new Point3d(0, 0, 0), new Point3d(0, 20, 0)));
            grid.Curves.Add(new Arc(new Point3d(0, 0, 0), new Point3d(5, 0, 5), new Point3d(10, 0, 0)).ToNurbsCurve());
            var editor = Host(new SurfaceEditorPanel(grid));
            // Called so that m_datarelationcurves holds the previews the test then edits.
            editor.GetType().GetMethod("UpdateDataRelationCurve", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, null);
            var profiles = PlugInTests.Field<System.Collections.Generic.List<CurvePreview>>(editor, "m_datarelationcurves");
            profiles[0].IsActive = false;
            profiles.RemoveAt(0);
            // The surface count is read before OK so the check shows that nothing was added.
            int before = MainPlugIn.Instance.Documents.SurfaceObjects.Count;
            editor.ClearParentControls(true);
            Assert.Equal(before, MainPlugIn.Instance.Documents.SurfaceObjects.Count);
        }

        [Fact]
        public void HandlesMovedPastTheRangeOfTheirBoxesStopTheBoxAtItsEnd()
        {
            // A truncated cone's bottom radius handle let go on the axis.
            var cone = Host(new CylinderEditor(RhinoDoc.ActiveDoc, new TruncatedConeSettings()));
            // The handler is raised as the gizmo's commit does, and for a handle at 0.001 the box
            // must read 0.01, the low end of its range.
            PlugInTests.Field<PlaneDistanceCallback>(cone, "bottomRadiusGizmo").Distance = 0.001;
            Raise(cone, "BottomRadiusGizmo_ValueCommitted");
            Assert.Equal(0.01m, PlugInTests.Field<NumericUpDown>(cone, "numericUpDown3").Value);
            // Cleared with false, so nothing is committed between the cases.
            cone.ClearParentControls(false);

            // A plane's width handle let go on its centre.
            var plane = Host(new SubdivisionPanel2(RhinoDoc.ActiveDoc, new BoxSettings2()));
            // The same case for the plane's width handle: 0.001 goes in and numericX must read
            // 0.01.
            PlugInTests.Field<PlaneDistanceCallback>(plane, "distanceX").Distance = 0.001;
            Raise(plane, "DistanceXCommitted");
            Assert.Equal(0.01m, PlugInTests.Field<NumericUpDown>(plane, "numericX").Value);
            plane.ClearParentControls(false);

            // A ring's rim handle dragged past 100: its box stops there, and later edits still rebuild.
            var ring = Host(new SurfaceSettingsPanel(RhinoDoc.ActiveDoc));
            // 150 lies above the box's range, and after the change handler runs nud_slope_U0 must
            // read 100.
            PlugInTests.Field<CurveAlignTool>(ring, "m_surfaceCtrlPts3").XLength = 150;
            Raise(ring, "m_surfaceCtrlPts3_ValuesChanged");
            Assert.Equal(100m, PlugInTests.Field<NumericUpDown>(ring, "nud_slope_U0").Value);
            // m_is_load must still be true after the limited change.
            Assert.True(PlugInTests.Field<bool>(ring, "m_is_load"));
            ring.ClearParentControls(false);
        }

        [Fact]
        public void ClayFillBridgesTheTwoOpenEndsOfATube()
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            var settings = new CylinderSettings();
            // OpenClayPanel clears any editor left open, and the assertion confirms that before
            // the tube is added.
            Assert.Empty(OpenClayPanel().Controls);
            var documents = MainPlugIn.Instance.Documents;
            documents.ClearSelection();
            documents.SelectionMode2 = SelectionMode2.Edge2;
            var tube = documents.AddSurface(new CylinderSurfaceBuilder(settings).GetSurface(), 2);
            var ends = tube.PrimitiveSurface;
            // Boundary edges are those with exactly one adjacent face: every edge of both open
            // rims, 2 × DivRadius of them.
            tube.SetSelection(Enumerable.Range(0, ends.Edges.Count).Where(e => ends.Faces.GetEdgeFaces(e).Count == 1).ToList());

            // With the Clay panel empty the fill joins, and Enter at the crease prompt commits.
            new JoinSurfaceCommand(doc).Run();
            CommitSmoothedCommand.ApplySmoothedResultsChecked(doc, Rhino.Commands.RunMode.Interactive);

            int around = settings.DivRadius, up = settings.DivHeight + 1;
            var filled = ((AlsatiaSurfaceObject)doc.Objects.Find(tube.Id)).PrimitiveSurface;
            // The fill adds one band of edges and faces and no vertices. DivRadius = 8 and
            // DivHeight = 2 go from 24, 40, 16 to 24, 48, 24, a closed tube (24 − 48 + 24 = 0).
            Assert.Equal(new[] { around * up, 2 * around * up, around * up }, new[] { filled.Vertices.Count, filled.Edges.Count, filled.Faces.Count });
        }

        [Fact]
        public void BluePrintAddsATwentyUnitBoxAtTheConstructionPlane()
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // Blueprints already present are counted so that Skip(before) reaches the new one,
            // which relies on the document listing it after them.
            int before = doc.Objects.OfType<BluePrintMeshObject>().Count();
            Host(new CubeImageForm(doc)).ClearParentControls(true);

            var blueprint = Assert.Single(doc.Objects.OfType<BluePrintMeshObject>().Skip(before));
            var mesh = (Mesh)blueprint.Geometry;
            // Each face has four corners of its own: 6 × 4 = 24 vertices. The ±10 extent is a
            // 20-unit box centred on the origin.
            Assert.Equal(new[] { 24, 6 }, new[] { mesh.Vertices.Count, mesh.Faces.Count });
            BoundingBox extent = mesh.GetBoundingBox(true);
            Assert.Equal(0, extent.Min.DistanceTo(new Point3d(-10, -10, -10)), 6);
            Assert.Equal(0, extent.Max.DistanceTo(new Point3d(10, 10, 10)), 6);
            Assert.Empty(ClayPanel.GetInstance().Controls);

            // The host reports a failing draw on its error output and goes on.
            var errors = new System.IO.StringWriter();
            System.IO.TextWriter stderr = System.Console.Error;
            System.Console.SetError(errors);
            doc.Views.Redraw();
            System.Console.SetError(stderr);
            Assert.Equal("", errors.ToString());
        }

    }
}
