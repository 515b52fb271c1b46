/*
 * Tests for the mesh kernel, from whole Catmull-Clark steps down to the small containers the
 * kernel is built on. Box and Grid build the starting surfaces. The subdivision tests check
 * element counts and crease handling, and that an undo on a cloned smoother leaves the original
 * alone. The other tests cover ring rotation, edge lookup that ignores direction, tube capping and
 * merging faces by removing edges. Every test builds its own surface, so none of them depends on
 * state left by another.
 */
using System.Collections.Generic;
using System.Linq;
using Alsatia.Kernel;
using Alsatia.Kernel.Geometry;
using Alsatia.Kernel.Geometry.BaseGeometry;
using Rhino.Geometry;
using SurfaceTools;
using Xunit;
using AlsatiaSurface = Alsatia.Kernel.Geometry.BaseGeometry.AlsatiaSurface;

namespace SurfaceTools.Tests
{
    public class KernelTests
    {
        /// <summary>
        /// Builds a box surface with div divisions along each axis; the tests below treat Box(1) as
        /// one cube with 8 vertices, 12 edges and 6 faces.
        /// </summary>
        internal static AlsatiaSurface Box(int div)
        {
            var settings = new BoxSettings { DivX = div, DivY = div, DivZ = div };
            return new SurfaceMeshBuilder(settings).GetSurface();
        }

        // A grid of n by n quads of side 10 in the XY plane; vertex j * (n + 1) + i lies at (10i, 10j).
        internal static AlsatiaSurface Grid(int n)
        {
            var mesh = new Mesh();
            for (int j = 0; j <= n; j++)
            {
                for (int i = 0; i <= n; i++)
                {
                    mesh.Vertices.Add(new Point3d(10 * i, 10 * j, 0));
                }
            }
            for (int j = 0; j < n; j++)
            {
                for (int i = 0; i < n; i++)
                {
                    // v is the lower-left corner of quad (i, j), so the face runs v, v + 1, v + n
                    // + 2, v + n + 1. For example, n = 2, i = 1, j = 0 gives v = 1 and the face 1,
                    // 2, 5, 4.
                    int v = j * (n + 1) + i;
                    mesh.Faces.AddFace(v, v + 1, v + n + 2, v + n + 1);
                }
            }
            return new AlsatiaSurface(mesh);
        }

        [Fact]
        public void OneCatmullClarkStepGivesTheSchemeCounts()
        {
            var cube = Box(1);
            // The cage is passed by ref, so the smoother may replace the caller's reference to it.
            var smoother = new CatmullClark(ref cube);
            smoother.SubdivideLevels(1);
            var smooth = smoother.GetSurface();
            // V + E + F vertices, 2E + (sum of face sizes) edges, one quad per face corner.
            Assert.Equal(new[] { 26, 48, 24 }, new[] { smooth.Vertices.Count, smooth.Edges.Count, smooth.Faces.Count });
            Assert.True(Enumerable.Range(0, smooth.Faces.Count).All(f => smooth.Faces[f].MIsQuad));
            // The dictionary's values must take exactly six distinct values, as many as the cube
            // has faces.
            Assert.Equal(6, smoother.FaceDictionary.Values.Distinct().Count());
        }

        [Fact]
        public void AClonedSmootherLowersItsLevelFromTheCageItWasBuiltOn()
        {
            var cube = Box(1);
            var smoother = new CatmullClark(ref cube);
            // Two levels take the cube from 6 faces to 24 and then to 96.
            smoother.SubdivideLevels(2);

            var clone = smoother.Clone(true);
            // Undo on the clone steps it back one level to 24 faces, while the source smoother
            // still reports 96, so the two do not share level state.
            clone.Undo();

            Assert.Equal(24, clone.GetSurface().Faces.Count);
            Assert.Equal(96, smoother.GetSurface().Faces.Count);
        }

        [Fact]
        public void ARingListsReversesAndTurnsToAnyOfItsValuesEvenWithOneNode()
        {
            // With a single node, reversing the ring and turning it to its own value must both
            // leave [7].
            var one = new CircularList<int>(new[] { 7 });
            one.Reverse();
            Assert.True(one.TryMoveToHead(7));
            Assert.Equal(new[] { 7 }, one.ToList());

            // The tail is found too, and the ring turns so that it leads.
            var three = new CircularList<int>(new[] { 1, 2, 3 });
            // Turning [1, 2, 3] to 3 rotates it to 3, 1, 2; the ring is not reordered in any other
            // way.
            Assert.True(three.TryMoveToHead(3));
            Assert.Equal(new[] { 3, 1, 2 }, three.ToList());
            // A value that is not in the ring gives false.
            Assert.False(three.TryMoveToHead(4));
        }

        [Fact]
        public void AnEdgeAddedEitherWayRoundIsFoundOnce()
        {
            var vertexs = new Vertexs();
            var edges = new Edges(ref vertexs);
            int first = edges.AddEdge(3, 7);
            // Adding the same pair in the other order returns the existing index instead of adding
            // a second edge.
            Assert.Equal(first, edges.AddEdge(7, 3));
            Assert.Equal(1, edges.Count);
            Assert.Equal(first, edges.FindEdgeIndex(7, 3));
            // An edge from a vertex to itself is rejected with -1, and Count stays at 1.
            Assert.Equal(-1, edges.AddEdge(4, 4));
        }

        [Fact]
        public void ACreaseEdgeStaysWhereACreasedBoxIsSubdivided()
        {
            var cube = Box(1);
            var ends = cube.Edges.GetEdgeVertices(0);
            var midpoint = (cube.Vertices[ends[0]].MPoint + cube.Vertices[ends[1]].MPoint) / 2;
            // The edge point of edge e lands at V + F + e on the subdivided surface.
            int edgePoint = cube.Vertices.Count + cube.Faces.Count + 0;

            var smooth = CatmullClark.SubdivideWithFaces(cube, 1, out _);
            // A smooth edge point also averages in the two neighbouring face points, so it leaves
            // the midpoint of the edge.
            Assert.NotEqual(midpoint, smooth.Vertices[edgePoint].MPoint);

            // Once edge 0 is marked as a crease, its edge point must be exactly the midpoint of
            // its two ends.
            cube.Edges.CreaseEdges.Add(0);
            smooth = CatmullClark.SubdivideWithFaces(cube, 1, out _);
            Assert.Equal(midpoint, smooth.Vertices[edgePoint].MPoint);
        }

        [Fact]
        public void FillingBothEndsOfATubeGivesTheEdgesOfBothRims()
        {
            var tube = new CylinderSurfaceBuilder(new CylinderSettings()).GetSurface();
            // Rim edges are the border edges, each with exactly one adjacent face.
            var rims = Enumerable.Range(0, tube.Edges.Count).Where(e => tube.Faces.GetEdgeFaces(e).Count == 1).ToList();
            int faces = tube.Faces.Count;

            // This call changes the tube: it adds one face per rim and returns the edges of the
            // filled regions, which must equal the rim edges once sorted.
            var edges = tube.GetFaceRegionEdges(false);

            Assert.Equal(faces + 2, tube.Faces.Count);
            Assert.Equal(rims, edges.OrderBy(e => e));
        }

        [Fact]
        public void RemovingAnEdgeChainBesideTurnedFacesGivesAFaceWithoutRepeats()
        {
            // Grid(2) has vertices 0 to 8. Faces 0 and 1 form the bottom row, and edges 3–4 and
            // 4–5 lie between that row and the row above.
            var grid = Grid(2);
            grid.Faces[0].ReverseFaceVertexNormal();
            grid.Faces[1].ReverseFaceVertexNormal();

            // Removing the chain joins each bottom face to the face above it, so 4 faces become 2.
            // Because faces 0 and 1 were reversed first, each pair joins one reversed face and one
            // unreversed face, yet each result must still list its six corners once each.
            grid.RemoveEdgeSet(new List<int> { grid.Edges.FindEdgeIndex(3, 4), grid.Edges.FindEdgeIndex(4, 5) });

            Assert.Equal(2, grid.Faces.Count);
            Assert.All(Enumerable.Range(0, grid.Faces.Count), f => Assert.Equal(grid.Faces[f].MVertex.Count, grid.Faces[f].MVertex.Distinct().Count()));
            EditJobTests.AssertFacesMatchEdges(grid);
        }
    }
}
