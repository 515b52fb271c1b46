/*
 * Stores vertices as an indexed list of points, with two maps keyed by vertex index alongside it.
 * Points enter through AddVertex, AddPoint or the batch adders, and each returned list position
 * then serves as that vertex's index. The merging adders call IndexOfPoint, which scans GetPoints
 * in order and raises the tolerance to the active Rhino document's absolute tolerance, so a
 * document must be open. RemoveVertexAt renumbers the map keys, and the neighbour indices in
 * ConnectedVertexs, so that they still point at the same vertices after later entries in the list
 * shift down.
 */
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Geometry;

namespace Alsatia.Kernel.Geometry.BaseGeometry
{
    [System.Serializable]
    public class Vertexs : System.IDisposable
    {
        /// <summary>
        /// Backing list; a vertex's index is its position here, so any removal shifts the index of
        /// every later vertex.
        /// </summary>
        private readonly List<Vertex> _mVertexs;

        /// <summary>
        /// Public map keyed by vertex index; RemoveVertexAt shifts its keys but copies its value
        /// lists unchanged.
        /// </summary>
        public Dictionary<int, List<int>> VertexFaces;

        /// <summary>
        /// Public map from a vertex index to other vertex indices; RemoveVertexAt renumbers both
        /// the keys and the listed indices.
        /// </summary>
        public Dictionary<int, List<int>> ConnectedVertexs;

        public Vertexs()
        {
            _mVertexs = new List<Vertex>();
            VertexFaces = new Dictionary<int, List<int>>();
            ConnectedVertexs = new Dictionary<int, List<int>>();
        }

        /// <summary>
        /// Read-only indexer that checks bounds itself and throws IndexOutOfRangeException; it
        /// returns the stored Vertex object, so edits to its fields reach the collection.
        /// </summary>
        public Vertex this[int vertexIndex]
        {
            get
            {
                if (vertexIndex < 0 || vertexIndex >= _mVertexs.Count)
                {
                    throw new System.IndexOutOfRangeException("Vertexs");
                }

                return _mVertexs[vertexIndex];
            }
        }

        /// <summary>
        /// Return how many Vertex included.
        /// </summary>
        public int Count
        {
            get { return _mVertexs.Count; }
        }

        /// <summary>
        /// Find the first vertex
        /// </summary>
        /// <param name="iPoint"></param>
        /// <param name="iDistTolerance"></param>
        /// <returns></returns>
        public int IndexOfPoint(Point3d iPoint, double iDistTolerance = 0)
        {
            // Raises any tolerance below the active document's model absolute tolerance, so the
            // default 0 means the document tolerance.
            if (iDistTolerance < RhinoDoc.ActiveDoc.ModelAbsoluteTolerance)
            {
                iDistTolerance = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
            }

            // GetPoints builds a fresh list on each call, so every lookup is a linear scan that
            // returns the lowest matching index.
            var temp = GetPoints();
            for (int i = 0; i < temp.Count; i++)
            {
                // Strict comparison: with a tolerance of 0.01 a point exactly 0.01 away does not
                // match, while one 0.005 away does.
                if (temp[i].DistanceTo(iPoint) < iDistTolerance)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Dispose the instance itself.
        /// </summary>
        public void Dispose()
        {
            // Clears contents rather than releasing anything, so the instance stays usable and
            // reports Count 0 afterwards.
            _mVertexs.Clear();
            VertexFaces.Clear();
            ConnectedVertexs.Clear();
        }

        /// <summary>
        /// Addes a vertex in the collection.
        /// </summary>
        /// <param name="iVertex"></param>
        /// <returns></returns>
        public int AddVertex(Vertex iVertex)
        {
            // Appends with no duplicate check; the returned index stays valid only until a vertex
            // before it is removed.
            _mVertexs.Add(iVertex);
            return (_mVertexs.Count - 1); // return the Vertex index: Count-1
        }

        /// <summary>
        /// Addes a vertex in the collection.
        /// </summary>
        /// <param name="iPoint"></param>
        /// <param name="isCombine"></param>
        /// <param name="iDistTolerance"></param>
        /// <returns></returns>
        public int AddPoint(Point3d iPoint, bool isCombine = false, double iDistTolerance = 0)
        {
            // With isCombine false the point is always appended, even when an identical point
            // already exists.
            if (isCombine)
            {
                if (iDistTolerance < RhinoDoc.ActiveDoc.ModelAbsoluteTolerance)
                {
                    iDistTolerance = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
                }

                // A hit returns the existing index and adds nothing.
                var tTempIndex = IndexOfPoint(iPoint, iDistTolerance);
                if (tTempIndex != -1)
                {
                    return tTempIndex;
                }
            }

            _mVertexs.Add(new Vertex(iPoint));
            return (_mVertexs.Count - 1); // return the Vertex index: Count-1
        }


        /// <summary>
        /// Adds vertexs 
        /// </summary>
        /// <param name="iPoints">Enumable vertexs</param>
        public void AddPoints(IEnumerable<Point3d> iPoints)
        {
            // Plain append with no merging and no returned indices; callers can take Count before
            // the call to know where the new vertices start.
            foreach (var point3d in iPoints)
            {
                _mVertexs.Add(new Vertex(point3d));
            }
        }

        /// <summary>
        /// Adds vertexs 
        /// </summary>
        /// <param name="iPoints">Enumable vertexs</param>
        /// <param name="iDistTolerance"></param>
        /// <returns></returns>
        public List<int> AddPointsWithTolerance(List<Point3d> iPoints, double iDistTolerance = 0)
        {
            var rIndices = new List<int>();

            if (iPoints == null || iPoints.Count == 0) return rIndices;
            // Each point is merged against all vertices present so far, including ones added
            // earlier in this same call: on an empty collection, points A, A2 within tolerance of
            // A, and B yield indices 0, 0, 1 and Count 2.
            rIndices.AddRange(iPoints.Select(c => AddPoint(c, true, iDistTolerance)));

            return rIndices;
        }

        /// <summary>
        /// Adds vertexs
        /// 根据索引来进行增加Vertex同时保证连接关系
        /// </summary>
        /// <param name="iPoints"></param>
        /// <param name="iOriginalPoints"></param>
        /// <returns></returns>
        internal List<int> AddPointsExcluding(List<Point3d> iPoints, List<Point3d> iOriginalPoints)
        {
            var rIndices = new List<int>();
            if (iPoints == null || iPoints.Count == 0) return rIndices;
            // Only points exactly equal (Point3d equality) to an entry of iOriginalPoints are
            // merged at document tolerance; every other point gets a new vertex, so coinciding new
            // points stay separate.
            rIndices.AddRange(iPoints.Select(c => iOriginalPoints.Contains(c) ? AddPoint(c, true) : AddPoint(c, false)));

            return rIndices;
        }

        /// <summary>
        /// Gets vertex points
        /// </summary>
        /// <returns></returns>
        public List<Point3d> GetPoints()
        {
            // Point3d is a struct, so the returned list holds copies and editing it moves no
            // vertex.
            return _mVertexs.Count == 0
                ? new List<Point3d>()
                : _mVertexs.Select(v => v.MPoint).ToList();
        }

        /// <summary>
        /// Removes base on index.
        /// </summary>
        /// <param name="iVertexIndex"></param>
        internal void RemoveVertexAt(int iVertexIndex)
        {
            var success = VertexFaces.Remove(iVertexIndex);
            var success2 = ConnectedVertexs.Remove(iVertexIndex);
            _mVertexs.RemoveAt(iVertexIndex);

            var tempCon = new Dictionary<int, List<int>>();
            foreach (var cvd in ConnectedVertexs)
            {
                var tempInfo = new List<int>();
                // Neighbour indices below the removed index stay, those above drop by one, and any
                // equal to it are dropped: removing 2 turns neighbours {1, 2, 3} into {1, 2}.
                foreach (var cvdValue in cvd.Value)
                {
                    if (cvdValue < iVertexIndex)
                    {
                        tempInfo.Add(cvdValue);
                        continue;
                    }
                    if (cvdValue > iVertexIndex)
                    {
                        tempInfo.Add(cvdValue - 1);
                        continue;
                    }
                }

                // -1 marks the removed key; because that key was already removed above, every
                // remaining entry is kept, and key 4 becomes 3 when 2 is removed.
                var tempKey = -1;

                if (cvd.Key > iVertexIndex)
                    tempKey = cvd.Key - 1;
                else if (cvd.Key < iVertexIndex)
                    tempKey = cvd.Key;

                if (tempKey != -1)
                {
                    tempCon.Add(tempKey, tempInfo);
                }
            }
            // Replaced by a new dictionary, so a reference to the old ConnectedVertexs taken
            // earlier no longer sees changes.
            ConnectedVertexs = new Dictionary<int, List<int>>(tempCon);

            var tempVF = new Dictionary<int, List<int>>();

            foreach (var cvd in VertexFaces)
            {
                // Keys shift as in ConnectedVertexs, but the value lists are copied as they are,
                // so the numbers inside VertexFaces are not renumbered.
                if (cvd.Key == iVertexIndex) continue;

                int tempKey;
                if (cvd.Key > iVertexIndex)
                {
                    tempKey = cvd.Key - 1;
                }
                else
                {
                    tempKey = cvd.Key;
                }

                tempVF.Add(tempKey, new List<int>(cvd.Value));
            }

            VertexFaces = new Dictionary<int, List<int>>(tempVF);
        }
    }

    /// <summary>
    /// Plain data holder; MNormal is not set by the constructor and so stays the zero vector until
    /// assigned.
    /// </summary>
    [System.Serializable]
    public class Vertex
    {
        public Point3d MPoint;

        public Vector3d MNormal;

        public Vertex(Point3d iPoint)
        {
            MPoint = iPoint;
        }
    }
}
