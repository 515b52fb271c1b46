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
        private static AlsatiaSurface Box(int div)
        {
            var settings = new BoxSettings { DivX = div, DivY = div, DivZ = div };
            return new SurfaceMeshBuilder(settings).GetSurface();
        }

        [Fact]
        public void OneCatmullClarkStepGivesTheSchemeCounts()
        {
            var cube = Box(1);
            var smoother = new CatmullClark(ref cube);
            smoother.SubdivideLevels(1);
            var smooth = smoother.GetSurface();
            // V + E + F vertices, 2E + (sum of face sizes) edges, one quad per face corner.
            Assert.Equal(new[] { 26, 48, 24 }, new[] { smooth.Vertices.Count, smooth.Edges.Count, smooth.Faces.Count });
            Assert.True(Enumerable.Range(0, smooth.Faces.Count).All(f => smooth.Faces[f].MIsQuad));
            Assert.Equal(6, smoother.FaceDictionary.Values.Distinct().Count());
        }

        [Fact]
        public void AnEdgeAddedEitherWayRoundIsFoundOnce()
        {
            var vertexs = new Vertexs();
            var edges = new Edges(ref vertexs);
            int first = edges.AddEdge(3, 7);
            Assert.Equal(first, edges.AddEdge(7, 3));
            Assert.Equal(1, edges.Count);
            Assert.Equal(first, edges.FindEdgeIndex(7, 3));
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
            Assert.NotEqual(midpoint, smooth.Vertices[edgePoint].MPoint);

            cube.Edges.CreaseEdges.Add(0);
            smooth = CatmullClark.SubdivideWithFaces(cube, 1, out _);
            Assert.Equal(midpoint, smooth.Vertices[edgePoint].MPoint);
        }
    }
}
