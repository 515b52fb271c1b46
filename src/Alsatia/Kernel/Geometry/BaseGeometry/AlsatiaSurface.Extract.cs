/*
 * Copies chosen faces into a new surface, giving each source vertex one new index through a map
 * that is also handed back to the caller. Normals that are set, and creases whose two endpoints
 * were both copied, come along with them. The source faces are removed only when asked. Collapsing
 * moves the listed vertices of this surface itself before a welded copy is returned.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Alsatia.Kernel.Geometry.BaseGeometry
{
	public partial class AlsatiaSurface : IDisposable
	{
		/// <summary>
		/// Returns null for an empty list; otherwise every listed vertex is moved in place to one
		/// center point, so this surface changes too.
		/// </summary>
		public AlsatiaSurface CollapseVertices(List<int> vertexIndices)
		{
			if (vertexIndices.Count == 0)
			{
				return null;
			}

			var center = GetCenterPoint(SurfaceTools.SelectionMode2.Maximum,
				vertexIndices);
			foreach (int i in vertexIndices)
			{
				_mVertexs[i].MPoint = center;
			}
			return WeldCopy();
		}

		internal AlsatiaSurface ExtractFaces(List<int> faceIndices, out Dictionary<int, int> vertexMap,
			bool removeSource = false)
		{
			AlsatiaSurface result = new AlsatiaSurface();
			vertexMap = new Dictionary<int, int>();
			foreach (int i in faceIndices)
			{
				List<int> faceVertices = new List<int>();
				foreach (int vertexIndex in this.Faces[i].Vertices)
				{
					// A vertex shared by several faces is added once. For example, faces that both
					// use vertex 7 both point to vertexMap[7].
					if (vertexMap.ContainsKey(vertexIndex))
					{
						faceVertices.Add(vertexMap[vertexIndex]);
					}
					else
					{
						var newIndex = result.Vertices.AddPoint(Vertices[vertexIndex].MPoint, false, 0d);
						// Unset normals are left at the new vertex's default.
						if (Vertices[vertexIndex].MNormal != Vector3d.Unset)
						{
							result.Vertices[result.Vertices.Count - 1].MNormal = Vertices[vertexIndex].MNormal;
						}
						vertexMap.Add(vertexIndex, newIndex);
						faceVertices.Add(newIndex);
					}
				}
				var faceIndex = result.Faces.AddFace(faceVertices);
			}

			if (this.Edges.CreaseEdges.Count > 0)
			{
				var creases = new List<int>();
				foreach (var edgeIndex in Edges.CreaseEdges)
				{
					var edgeVertices = this.Edges.GetEdgeVertices(edgeIndex);
					// A crease is kept only when both ends were copied, and its index is found
					// again among the result's edges.
					if (vertexMap.ContainsKey(edgeVertices[0]))
					{
						if (vertexMap.ContainsKey(edgeVertices[1]))
						{
							creases.Add(result.Edges.FindEdgeIndex(vertexMap[edgeVertices[0]],
								vertexMap[edgeVertices[1]]));
						}
					}
				}
				result.Edges.CreaseEdges.AddRange(creases);
			}
			if (removeSource)
			{
				// Removal runs last because the steps above still read the source faces and edges.
				RemoveFaces(faceIndices);
			}

			return result;
		}
	}
}
