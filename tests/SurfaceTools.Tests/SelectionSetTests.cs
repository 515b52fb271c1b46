/*
 * Checks face growing, shrinking and inverting, and crease edges, on a one-division cube added
 * through the plug-in's Documents set. Documents() creates a MainPlugIn only when there is none,
 * and AddCube builds a box of six quads.
 */
using System.Collections.Generic;
using System.Linq;
using Alsatia.Kernel.Geometry;
using Rhino;
using Rhino.Commands;
using Xunit;

namespace SurfaceTools.Tests
{
    public class SelectionSetTests
    {
        private static ObjectSelectionSet Documents()
        {
            if (MainPlugIn.Instance == null)
            {
                new MainPlugIn();
            }
            return MainPlugIn.Instance.Documents;
        }

        // A cube of six quads: each face shares corners with four faces and none with the opposite one.
        private static AlsatiaSurfaceObject AddCube(ObjectSelectionSet documents)
        {
            // One division per side gives 8 vertices, 12 edges and 6 faces.
            var settings = new BoxSettings { DivX = 1, DivY = 1, DivZ = 1 };
            return documents.AddSurface(new SurfaceMeshBuilder(settings).GetSurface(), 2);
        }

        [Fact]
        public void GrowShrinkAndInvertFollowTheFaceRules()
        {
            var documents = Documents();
            documents.SelectionMode2 = SelectionMode2.Face2;
            var cube = AddCube(documents);
            var set = new SelectionSet("one face", SelectionMode2.Face2);
            set.FaceIndexMap[cube.Id] = new List<int> { 0 };
            documents.ApplySelectionSet(set);

            documents.GrowSelection();
            // Growing adds the four faces that share corners with face 0, while the opposite face
            // stays out.
            Assert.Equal(5, cube.GetSelectedItemIndices().Count);

            documents.ShrinkSelection();
            Assert.Equal(new[] { 0 }, cube.GetSelectedItemIndices());

            documents.InvertSelection();
            // Inverting after the shrink selects every face except 0.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, cube.GetSelectedItemIndices().OrderBy(i => i));
        }

        [Fact]
        public void CreaseEdgesAddedThroughItAreOnTheObject()
        {
            var documents = Documents();
            documents.SelectionMode2 = SelectionMode2.Edge2;
            var cube = AddCube(documents);
            // In Edge2 mode these indices are edges.
            cube.SetSelection(new List<int> { 0, 1 });

            documents.AddCreaseEdges(new List<AlsatiaSurfaceObject> { cube });
            CommitSmoothedCommand.ApplySmoothedResults(RhinoDoc.ActiveDoc, RunMode.Scripted);

            // The object is looked up again by id after the scripted commit, and its creases must
            // be exactly the two selected edges.
            var committed = (AlsatiaSurfaceObject)RhinoDoc.ActiveDoc.Objects.Find(cube.Id);
            Assert.Equal(new[] { 0, 1 }, committed.PrimitiveSurface.Edges.CreaseEdges.OrderBy(i => i));
        }
    }
}
