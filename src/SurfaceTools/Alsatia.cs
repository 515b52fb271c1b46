/*
 * Turns a subdivision surface into Rhino Breps by Catmull-Clark subdividing it, fitting one
 * bicubic NURBS patch to each source face's share of the subdivided vertices, and joining the
 * patches. ConvertToBreps calls ConvertInParallel, which subdivides once and splits the face index
 * range among tasks that each run ConvertRange. Quad faces go straight to AddFacePatch. Non-quad
 * faces are split by one subdivision level in ConvertNonQuadFaces, and each resulting face is
 * fitted instead. CollectGridPoints orders a face's vertices row by row into the point grid that
 * NurbsSurface.CreateThroughPoints expects, and cancellation makes the whole conversion return
 * null.
 */
#region

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Alsatia.Kernel.Geometry;
using Alsatia.Kernel.Geometry.BaseGeometry;
using Rhino;
using Rhino.Geometry;

#endregion

namespace SurfaceTools
{
	internal static class SubdivisionBrepBuilder
	{
		/// <summary>
		/// Number of Catmull-Clark levels applied to the whole surface before patches are fitted.
		/// </summary>
		private const int SubdivisionLevel = 4;

		private const int WorkerCount = 4;

		/// <summary>
		/// Workers that fail to fit a patch mark its points in the document one at a time.
		/// </summary>
		private static readonly object DocumentLock = new object();

		/// <summary>
		/// Raised once per source face from the worker tasks with a null sender, so handlers run on
		/// several threads at once.
		/// </summary>
		public static event EventHandler Progress;

		/// <summary>
		/// Returns null for an invalid surface or a cancelled run. Otherwise it returns the joined
		/// Breps, or the separate patches if joining fails.
		/// </summary>
		public static Brep[] ConvertToBreps(AlsatiaSurface surface,
			CancellationTokenSource cancellationTokenSource)
		{
			List<Brep> list;
            if (surface.IsValid)
            {
                list = ConvertInParallel(surface, cancellationTokenSource);
                if (list == null)
                {
                    return null;
                }
                Brep[] array = Brep.JoinBreps(list, 0.05);
                // If joining yields nothing or an invalid first Brep, the unjoined patches are
                // returned so the caller still gets geometry.
                if (array == null || array.Length == 0 || !array[0].IsValid)
                {
                    return list.ToArray();
                }
                return array;
            }
			return null;
		}

		/// <summary>
		/// Non-quad faces are first split by one subdivision level and then by three more, so 1 + 3
		/// matches the four levels used for quad faces.
		/// </summary>
		private static IEnumerable<Brep> ConvertNonQuadFaces(AlsatiaSurface surface,
			List<int> faceIndices)
		{
                List<Brep> list = new List<Brep>();
                SortedDictionary<int, int> saveVertexMapping;
                SortedDictionary<int, List<int>> basis;
                AlsatiaSurface firstSurface = CatmullClark.SubdivideWithFacesAndEdges(surface, 1, out saveVertexMapping, out basis);
                // Groups the level-1 faces under the source face they came from, so a source face
                // index leads to its new faces.
                SortedDictionary<int, List<int>> sortedDictionary = InvertMapping(saveVertexMapping);
                SortedDictionary<int, int> saveVertexMapping2;
                SortedDictionary<int, List<int>> basis2;
                AlsatiaSurface secondSurface = CatmullClark.SubdivideWithFacesAndEdges(firstSurface, 3, out saveVertexMapping2, out basis2);
                SortedDictionary<int, List<int>> sortedDictionary2 = InvertMapping(saveVertexMapping2);
                foreach (int key in faceIndices)
                {
                    List<int> list2 = sortedDictionary[key];
                    foreach (int item in list2)
                    {
                        // Each level-1 face is fitted against the level-1 surface and its
                        // further-subdivided copy, not against the original surface.
                        AddFacePatch(firstSurface, basis2, secondSurface, sortedDictionary2, list, item);
                    }
                }
                return list;
		}

		private static void AddFacePatch(AlsatiaSurface sourceSurface,
			SortedDictionary<int, List<int>> vertexRings,
			AlsatiaSurface subdividedSurface,
			SortedDictionary<int, List<int>> faceGroups, List<Brep> patches, int faceIndex)
		{
			// The first two edges of the face give two adjacent sides of the patch grid, and the
			// vertex counts of their ordered loops become the u and v point counts.
			List<int> faceIndices = sourceSurface.Faces[faceIndex].GetEdgeList();
            Task<List<int>>[] array = new Task<List<int>>[2];
			// Both boundary loops are ordered concurrently, and reading Result blocks until each
			// is ready.
			array[0] = Task<List<int>>.Factory.StartNew(delegate
			{
				return subdividedSurface.OrderLoopVertices(vertexRings[faceIndices[0]], true);
			});
			array[1] = Task<List<int>>.Factory.StartNew(delegate
			{
				return subdividedSurface.OrderLoopVertices(vertexRings[faceIndices[1]], true);
			});
			var sourceStartCurve = array[0].Result;
			var sourceEndCurve = array[1].Result;
		    Task.WaitAll(array);
			int cCount = sourceStartCurve.Count;
			int cCount2 = sourceEndCurve.Count;
			List<int> list = new List<int>();
            // Gathers each distinct vertex of the subdivided faces that belong to this source
            // face.
            foreach (int item in faceGroups[faceIndex])
            {
                foreach (int item2 in subdividedSurface.Faces[item].Vertices)
                {
                    if (!list.Contains(item2))
                    {
                        list.Add(item2);
                    }
                }
            }
            List<Point3d> list_vertices = CollectGridPoints(cCount, cCount2, subdividedSurface,
                list, sourceStartCurve);
            // CreateThroughPoints needs exactly cCount times cCount2 points in row order. For
            // example, loops of 17 and 17 vertices need 289 points.
            NurbsSurface nurbsSurface = NurbsSurface.CreateThroughPoints(list_vertices, cCount, cCount2, 3, 3, false, false);
            if (nurbsSurface == null)
            {
                // When fitting fails, each grid point is marked in the active document with a text
                // dot showing its list index, and the face gets no patch.
                lock (DocumentLock)
                {
                    for (int i = 0; i < list_vertices.Count; i++)
                    {
	                    var guid = RhinoDoc.ActiveDoc.Objects.AddTextDot(i.ToString(CultureInfo.InvariantCulture), list_vertices[i]);
                    }
                }
                return;
            }
            // The patch is added to the caller's list, which is local to one worker and so needs
            // no lock.
            patches.Add(Brep.CreateFromSurface(nurbsSurface));
		}

	    private static List<Point3d> CollectGridPoints(int rowCount, int columnCount,
			AlsatiaSurface surface, List<int> vertices,
			List<int> firstRing)
		{
                // list holds placed vertices in grid order, list2 holds this face's unplaced
                // vertices, and list3 holds the row just placed.
                List<int> list = new List<int>(firstRing);
                List<int> list2 = new List<int>(vertices);
                List<int> list3 = new List<int>(firstRing);
                int num = list2.RemoveAll(firstRing.Contains);
                // Builds the grid one row at a time, starting from the first ring. Each vertex in
                // the current row steps to its first neighbour that belongs to this face and is
                // not yet placed.
                while (list2.Count > 0)
                {
                    List<int> list4 = new List<int>();
                    foreach (int item in list3)
                    {
                        List<int> list5 = new List<int>(surface.Vertices.ConnectedVertexs[item]);
                        // Keeps only neighbours that belong to this face and have not yet been
                        // placed.
                        int num2 = list5.RemoveAll((int vertex) => !list2.Contains(vertex) || list.Contains(vertex));
                        if (list5.Count != 0)
                        {
                            // Taking one neighbour per vertex keeps each new row the same length
                            // and in the same order as the first ring.
                            list4.Add(list5[0]);
                        }
                    }
                    int num3 = list2.RemoveAll((int vertex) => list4.Contains(vertex));
                    list3 = list4;
                    list.AddRange(list3);
                }

                List<Point3d> list6 = new List<Point3d>();
                foreach (int item2 in list)
                {
                    list6.Add(surface.Vertices[item2].MPoint);
                }
                return list6;
		}

		/// <summary>
		/// Groups a mapping's keys under their values. For example, {5→0, 6→0, 7→1} becomes {0: [5,
		/// 6], 1: [7]}.
		/// </summary>
		private static SortedDictionary<int, List<int>> InvertMapping(
			SortedDictionary<int, int> mapping)
		{
                SortedDictionary<int, List<int>> sortedDictionary = new SortedDictionary<int, List<int>>();
                foreach (KeyValuePair<int, int> item in mapping)
                {
                    if (!sortedDictionary.ContainsKey(item.Value))
                    {
                        sortedDictionary.Add(item.Value, new List<int>());
                    }
                    sortedDictionary[item.Value].Add(item.Key);
                }
                return sortedDictionary;
		}

		private static List<Brep> ConvertInParallel(AlsatiaSurface surface,
			CancellationTokenSource cancellationTokenSource)
		{

            SortedDictionary<int, int> saveVertexMapping;
		    // vertexRings is later looked up by source edge index, and faceGroups by source face
		    // index.
		    AlsatiaSurface subdividedSurface = CatmullClark.SubdivideWithFacesAndEdges(
		        surface.DeepCopy(), SubdivisionLevel, out saveVertexMapping,
		        out SortedDictionary<int, List<int>> vertexRings);
            var faceGroups = InvertMapping(saveVertexMapping);
		    var concurrentBag = new ConcurrentBag<Brep>();
		    var list = new List<Task>();
		    // Splits the faces into contiguous ranges. With 10 faces, num is 2, giving ranges
		    // [0,2), [2,4), [4,6) and [6,10), because the last worker takes the remainder. With
		    // fewer than four faces, only the last range is non-empty.
		    int num = surface.Faces.Count / WorkerCount;
		    int count = surface.Faces.Count;
		    for (int i = 0; i < WorkerCount; i++)
		    {
		        // num2 and startIndex are declared inside the loop so that each delegate captures
		        // its own bounds.
		        int num2;
		        if (i == WorkerCount - 1)
		        {
		            num2 = count;
		        }
		        else
		        {
		            num2 = num * (i + 1);
		        }
		        int startIndex = i * num;
			
		        var token = cancellationTokenSource.Token;
		        list.Add(new Task(delegate
		        {
		            ConvertRange(startIndex, num2, surface,
		                vertexRings, subdividedSurface, faceGroups, concurrentBag, token);
		        }));
		        list.Last().Start();
		    }
		    var cancellationToken = cancellationTokenSource.Token;
		    try
		    {
		        // If the token is cancelled, WaitAll throws, and the method returns null and drops
		        // any patches already collected.
		        Task.WaitAll(list.ToArray(), cancellationToken);
		    }
		    catch (OperationCanceledException)
		    {
		        return null;
		    }

		    return concurrentBag.ToList();
		}

		/// <summary>
		/// Builds patches for source faces from startIndex up to but not including endIndex.
		/// Results are kept locally and copied to the shared bag only after the whole range
		/// succeeds.
		/// </summary>
		private static void ConvertRange(int startIndex, int endIndex,
			AlsatiaSurface sourceSurface, SortedDictionary<int, List<int>> vertexRings,
			AlsatiaSurface subdividedSurface,
			SortedDictionary<int, List<int>> faceGroups, ConcurrentBag<Brep> patches,
			CancellationToken cancelToken)
		{
                var list = new List<Brep>();
                var list2 = new List<int>();
                int i;
                for (i = startIndex; i < endIndex; i++)
                {
                    if (cancelToken.IsCancellationRequested)
                    {
                        // Returning here also skips copying this range's finished patches to the
                        // bag.
                        return;
                    }
                    if (Progress != null)
                    {
                        Progress(null, new FaceProcessedEventArgs(sourceSurface.Faces.Count, 1));
                    }
                    // Non-quad faces are deferred so that one extra subdivision handles all of
                    // them together after the loop.
                    if (sourceSurface.Faces[i].Vertices.Count != 4)
                    {
                        list2.Add(i);
                    }
                    else
                    {
                        AddFacePatch(sourceSurface, vertexRings, subdividedSurface,
                        faceGroups, list, i);
                    }
                }
                if (list2.Count != 0)
                {
                    list.AddRange(ConvertNonQuadFaces(sourceSurface, list2));
                }
                foreach (Brep item in list)
                {
                    patches.Add(item);
                }
		}
	}
    /// <summary>
    /// Reports progress with the total number of source faces and the number of faces completed by
    /// this event, which ConvertRange always sets to 1.
    /// </summary>
    public class FaceProcessedEventArgs : EventArgs
    {
        private readonly int faceCount;

        private readonly int step;

        public FaceProcessedEventArgs(int faceCount, int step)
        {
            this.faceCount = faceCount;
            this.step = step;
        }

        public int FaceCount
        {
            get
            {
                return faceCount;
            }
        }

        public int Step
        {
            get
            {
                return step;
            }
        }
    }
}
