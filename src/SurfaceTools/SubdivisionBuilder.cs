/*
 * Widens a face selection with repeated GetAdjacentFaces calls and extracts that patch into a
 * working surface. It then moves selected vertices there, subdivides the patch through
 * CatmullClark, and maps the resulting points back to control-surface vertices. The constructor
 * fills the fields that the other members read. ApplyTransform moves the vertices and calls
 * Subdivide, and GetVertexPoints needs a Subdivide result. Setting IsSmoothed to true stores a
 * snapshot that later transforms restart from.
 */
using System;
using System.Collections.Generic;
using Alsatia.Kernel.Geometry;
using Alsatia.Kernel.Geometry.BaseGeometry;

namespace SurfaceTools
{
    /// <summary>
    /// Spatial Subdivision Algorithm
    /// </summary>
    internal class SubdivisionBuilder
    {
        private AlsatiaSurface sourceSurface;
        private AlsatiaSurface controlSurface;
        private AlsatiaSurface workingSurface;
        private AlsatiaSurface smoothedCopy;
        private AlsatiaSurface subdividedSurface;
        private int level;
        private SortedDictionary<int, int> faceMap;
        private List<int> regionFaces;
        private List<int> selectedVertices;
        private bool isSmoothed;
        private SortedDictionary<int, int> subdividedFaceMap;

        public SubdivisionBuilder(ref AlsatiaSurface surface, ref AlsatiaSurface control, ref SortedDictionary<int, int> faceIndexMap, List<int> faces, int subdivisionLevel, List<int> vertices)
        {
            // With no faces, or a level of 0, the constructor returns at once and leaves
            // regionFaces and workingSurface null. Later calls such as GetVertexPoints then fail
            // on them.
            if (faces == null || faces.Count == 0 || subdivisionLevel == 0)
                return;

            sourceSurface = surface;
            controlSurface = control;
            faceMap = faceIndexMap;
            level = subdivisionLevel;
            selectedVertices = new List<int>();
            Dictionary<int,int> vertexMap;
            // GetAdjacentFaces is chained three times. The second result becomes regionFaces,
            // whose points GetVertexPoints reports, and the third is extracted into
            // workingSurface.
            var expandedFaces = surface.GetAdjacentFaces(faces);
            regionFaces = surface.GetAdjacentFaces(expandedFaces);
            // -- get expanded
            expandedFaces = surface.GetAdjacentFaces(regionFaces);
            workingSurface = sourceSurface.ExtractFaces(expandedFaces, out vertexMap, false);
            foreach (int num in vertices)
            {
                // vertexMap maps source vertex indices to indices in the extracted surface. A selected
                // vertex outside the extracted faces throws KeyNotFoundException here.
                int num2 = vertexMap[num];
                // Duplicates are dropped. For example, vertices [3, 7, 3] with 3→0 and 7→5 in
                // vertexMap yield [0, 5].
                if (!selectedVertices.Contains(num2))
                {
                    selectedVertices.Add(num2);
                }
            }
        }

        public bool IsSmoothed
        {
            get { return isSmoothed; }
            set
            {
                isSmoothed = value;
                // Setting true copies workingSurface as it is at that moment. Setting false keeps
                // the old copy but stops ApplyTransform from using it.
                if (isSmoothed)
                {
                    smoothedCopy = workingSurface.DeepCopy();
                }
            }
        }

        public void ApplyTransform(Rhino.Geometry.Transform transform)
        {
            try
            {
                // When smoothed, the surface is reset from the snapshot first, so each transform
                // starts from the same shape. Otherwise transforms accumulate on workingSurface.
                if (IsSmoothed)
                {
                    workingSurface = new AlsatiaSurface();
                    workingSurface = smoothedCopy.DeepCopy();
                }
                workingSurface.TransformVertices(selectedVertices, transform);
                Subdivide();
            }
            catch (Exception ex)
            {
                // Any failure here, including one from Subdivide, is rethrown as a plain
                // Exception. Its message is resource string 17090 followed by the original
                // message.
                throw new Exception(StringResources.GetString(17090) + ex.Message);
            }
        }

        public void Subdivide()
        {
            subdividedSurface = CatmullClark.SubdivideWithFaces(workingSurface, level, out subdividedFaceMap);
        }

        public Dictionary<int, Rhino.Geometry.Point3d> GetVertexPoints()
        {
            Dictionary<int, Rhino.Geometry.Point3d> dictionary = new Dictionary<int, Rhino.Geometry.Point3d>();
            for (int index = 0; index < regionFaces.Count; index++)
            {
                // For region face i, the control faces mapped to it are paired by position with
                // the subdivided faces whose map value is i. Both lists come back in ascending key
                // order.
                List<int> facesNum = FindKeysWithValue(regionFaces[index], faceMap);
                List<int> list2 = FindKeysWithValue(index, subdividedFaceMap);
                for (int index1 = 0; index1 < facesNum.Count; index1++)
                {
                    List<int> vertices = controlSurface.Faces[facesNum[index1]].Vertices;
                    List<Rhino.Geometry.Point3d> points = subdividedSurface.Faces[list2[index1]].Points;
                    int number = 0;
                    foreach (int civ in vertices)
                    {
                        if (!dictionary.ContainsKey(civ))
                        {
                            // Points match vertices by position: a face with vertices [4, 9, 10,
                            // 5] takes points 0 to 3. A vertex already in the dictionary keeps its
                            // first point.
                            dictionary.Add(civ, points[number]);
                        }
                        number++;
                    }
                }
            }
            return dictionary;
        }

        // facesNum is the index of the faces this vertex is tied to
        private List<int> FindKeysWithValue(int value, SortedDictionary<int, int> map)
        {
            List<int> list = new List<int>();
            // This scans the whole map. For example, {2→5, 7→5, 9→1} with value 5 gives [2, 7].
            foreach (KeyValuePair<int, int> keyValuePair in map)
            {
                if (keyValuePair.Value == value)
                {
                    list.Add(keyValuePair.Key);
                }
            }
            return list;
        }
    }
}
