/*
 * Edge, face and vertex queries for the surface, plus small sealed holder classes whose bool
 * methods compare an int, or a point, against values stored in their fields. The edge tests all
 * depend on how many faces `_mFaces.GetEdgeFaces` reports for an edge. The holder classes keep no
 * state beyond their public fields, and every method reads those fields at the moment it is
 * called. A caller must therefore assign the fields before using a method. An unset int field
 * compares as 0, and an unset list or array field throws when it is read. Several methods are
 * exact duplicates of a sibling, so either one gives the same answer.
 */
namespace Alsatia.Kernel.Geometry.BaseGeometry
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Rhino.Geometry;
    using SurfaceTools;

    public partial class AlsatiaSurface
    {
        /// <summary>
        /// Stores the two ints in the order given, so swapping the arguments gives a different
        /// link.
        /// </summary>
        private static EdgeLink<int, int> CreateValuePair(int first, int second)
        {
            return new EdgeLink<int, int>(first, second);
        }

        private static int PairFirst(EdgeLink<int, int> link)
        {
            return link.ed;
        }

        /// <summary>
        /// Adds the face's center to the point as a vector, so point (1,0,0) with center (0,2,0)
        /// gives (1,2,0). The index must be a valid face index.
        /// </summary>
        private Point3d OffsetByFaceCenter(Point3d point, int index)
        {
            return point + _mFaces[index].Center;
        }

        /// <summary>
        /// Gives the same result as OffsetByFaceCenter for the same arguments.
        /// </summary>
        private Point3d AddFaceCenterOffset(Point3d point, int index)
        {
            return point + _mFaces[index].Center;
        }

        /// <summary>
        /// The same neighbour count drives all three edge tests. A count of zero makes all three
        /// false, and a count of 1 makes this one false and the other two true.
        /// </summary>
        private bool IsSharedEdge(int index)
        {
            return _mFaces.GetEdgeFaces(index).Count > 1;
        }

        private bool IsBoundaryEdge(int index)
        {
            return _mFaces.GetEdgeFaces(index).Count == 1;
        }

        private bool IsUnsharedEdge(int index)
        {
            // Uses the same test as IsBoundaryEdge, so the two always return the same value for a
            // given edge.
            return _mFaces.GetEdgeFaces(index).Count == 1;
        }

        private List<int> GetEdgeNeighbours(int index)
        {
            // Returns the list produced by `Edges.GetAdjacentEdges` unchanged, so any change a
            // caller makes to it affects whatever that call returned.
            return Edges.GetAdjacentEdges(index);
        }

        private static int CountItems(List<int> items)
        {
            return items.Count;
        }

        /// <summary>
        /// True only for exactly 1. Both 0 and 2 give false.
        /// </summary>
        private static bool IsOne(int index)
        {
            return index == 1;
        }

        private bool IsEdgeIndexOutOfRange(int index)
        {
            // Only the upper bound is checked. With 5 edges, 5 and 7 return true and 4 returns
            // false. A negative index also returns false.
            return index >= Edges.Count;
        }

        private static bool IsFirstIndex(int index)
        {
            // Same test as IsOne: true only when the value is 1.
            return index == 1;
        }

        private ConnectedSet<int, List<int>> CreateVertexNeighbours(int index)
        {
            // The neighbour indices are copied into a new list, so adding to or removing from the
            // set's list leaves `_mVertexs.ConnectedVertexs[index]` unchanged.
            return new ConnectedSet<int, List<int>>(index, new List<int>(_mVertexs.ConnectedVertexs[index]));
        }

        private static int GetNeighbourKey(ConnectedSet<int, List<int>> set)
        {
            return set.i;
        }

        /// <summary>
        /// Builds the point from the vertex's MPoint. GetVertexLocation below does the same.
        /// </summary>
        private Point3d GetVertexPoint(int vertexIndex)
        {
            return new Point3d(Vertices[vertexIndex].MPoint);
        }

        private Point3d GetVertexLocation(int vertexIndex)
        {
            return new Point3d(Vertices[vertexIndex].MPoint);
        }

        /// <summary>
        /// Both methods compare against TargetVertex. If it has not been assigned, they match
        /// vertex 0.
        /// </summary>
        private sealed class NextVertexSearch
        {
            public int TargetVertex;

            public bool IsTargetVertex(int vertex)
            {
                return vertex == TargetVertex;
            }

            public bool MatchesTargetVertex(int vertex)
            {
                return vertex == TargetVertex;
            }
        }

        /// <summary>
        /// The first, "again" and "copy" methods test FirstVertex, and the two second-vertex
        /// methods test SecondVertex. Each pair is interchangeable.
        /// </summary>
        private sealed class EdgeEndpointSearch
        {
            public int FirstVertex;
            public int SecondVertex;

            public bool MatchesFirst(int vertex)
            {
                return vertex == FirstVertex;
            }

            public bool MatchesFirstAgain(int vertex)
            {
                return vertex == FirstVertex;
            }

            public bool MatchesSecond(int vertex)
            {
                return vertex == SecondVertex;
            }

            public bool MatchesFirstCopy(int vertex)
            {
                return vertex == FirstVertex;
            }

            public bool MatchesSecondCopy(int vertex)
            {
                return vertex == SecondVertex;
            }
        }

        /// <summary>
        /// Each call reads EdgeIds at that moment, so the two methods match the VertexIndex1 or
        /// VertexIndex2 value it holds then.
        /// </summary>
        private sealed class CutContext
        {
            public EdgeBreakInfo EdgeIds;

            public bool MatchesVertexIndex1(int index)
            {
                return index == EdgeIds.VertexIndex1;
            }

            public bool MatchesVertexIndex2(int index)
            {
                return index == EdgeIds.VertexIndex2;
            }
        }

        /// <summary>
        /// EdgeIndexPair must have at least two elements, or the first two methods throw
        /// IndexOutOfRangeException. EdgeFilter is not read by these methods.
        /// </summary>
        private sealed class EdgeSplitContext
        {
            public CutContext EdgeFilter;
            public int ExtraIndex;
            public int[] EdgeIndexPair;

            public bool MatchesFirstEdgeIndex(int index)
            {
                return index == EdgeIndexPair[0];
            }

            public bool MatchesSecondEdgeIndex(int index)
            {
                return index == EdgeIndexPair[1];
            }

            public bool MatchesExtraIndex(int index)
            {
                return index == ExtraIndex;
            }
        }

        private sealed class FaceSplitContext
        {
            public CutContext EdgeFilter;
            public List<int> ForwardNeighbours;
            public List<int> BackwardNeighbours;
            public int ExcludedIndex;

            /// <summary>
            /// True only when the index is in both lists. An index in only one list, or in neither,
            /// gives false.
            /// </summary>
            public bool IsBidirectionalNeighbour(int index)
            {
                if (BackwardNeighbours.Contains(index))
                {
                    return ForwardNeighbours.Contains(index);
                }

                return false;
            }

            /// <summary>
            /// Both exclusion methods return false only for ExcludedIndex itself.
            /// </summary>
            public bool IsNotExcludedIndex(int index)
            {
                return !(index == ExcludedIndex);
            }

            public bool IsNotExcludedValue(int index)
            {
                return !(index == ExcludedIndex);
            }
        }

        private sealed class EdgeCutContext
        {
            public int FirstEndpoint;
            public int SecondEndpoint;

            public bool MatchesFirstEndpoint(int index)
            {
                return index == FirstEndpoint;
            }

            public bool MatchesSecondEndpoint(int index)
            {
                return index == SecondEndpoint;
            }
        }

        /// <summary>
        /// IndexPair needs at least two elements. Index 0 is compared by the first method and index
        /// 1 by the second.
        /// </summary>
        private sealed class EdgeEndpoints
        {
            public int[] IndexPair;

            public bool MatchesFirstIndex(int index)
            {
                return index == IndexPair[0];
            }

            public bool MatchesSecondIndex(int index)
            {
                return index == IndexPair[1];
            }
        }

        private sealed class RemainingEdges
        {
            public List<int> VertexList;
        }

        private sealed class LoopWalkState
        {
            public RemainingEdges ExcludedHolder;
            public List<int> IncludedVertices;

            /// <summary>
            /// True only when the vertex is in ExcludedHolder.VertexList and not in
            /// IncludedVertices. With excluded {2,5} and included {5}, vertex 2 gives true, 5 gives
            /// false, and 9 gives false because it is in neither list.
            /// </summary>
            public bool IsVertexOutsideSet(int vertex)
            {
                if (ExcludedHolder.VertexList.Contains(vertex) || IncludedVertices.Contains(vertex))
                {
                    return !IncludedVertices.Contains(vertex);
                }

                return false;
            }
        }

        private sealed class EdgeVertexPair
        {
            public int[] EdgeIndexPair;

            public bool MatchesFirstEdgeIndex(int index)
            {
                return index == EdgeIndexPair[0];
            }

            public bool MatchesSecondEdgeIndex(int index)
            {
                return index == EdgeIndexPair[1];
            }
        }

        private sealed class SurfaceBuildContext
        {
            public List<int> ExcludedVertices;
            public AlsatiaSurface Surface;

            /// <summary>
            /// A null ExcludedVertices throws on the first call. An empty list makes every index
            /// pass.
            /// </summary>
            public bool IsNotExcludedVertex(int index)
            {
                return !ExcludedVertices.Contains(index);
            }
        }

        private sealed class ExcludeEdgeFilter
        {
            public SurfaceBuildContext ExclusionFilter;
            public int EdgeIndex;

            public bool IsNotContainedInEdge(int edge)
            {
                // Calls GetAdjacentEdges again on every test, so filtering n edges makes n such
                // calls. It returns true for edges not adjacent to EdgeIndex.
                return !ExclusionFilter.Surface._mEdges.GetAdjacentEdges(EdgeIndex).Contains(edge);
            }
        }

        private sealed class PointMatchFilter
        {
            public SurfaceBuildContext ExclusionFilter;
            public PointPair PointPair;

            public bool MatchesFirstPoint(Point3d point)
            {
                // Uses Point3d equality on the exact coordinates, so a point that differs from
                // PointPair.Start or End by any amount does not match.
                return point == PointPair.Start;
            }

            public bool MatchesSecondPoint(Point3d point)
            {
                return point == PointPair.End;
            }
        }

        private sealed class EdgeEndpointPair
        {
            public int FirstVertex;
            public int SecondVertex;

            public bool MatchesFirstVertex(int index)
            {
                return index == FirstVertex;
            }

            public bool MatchesSecondVertex(int index)
            {
                return index == SecondVertex;
            }
        }

        private sealed class ValueMatcher
        {
            public int ExpectedValue;

            public bool MatchesExpectedValue(int index)
            {
                return index == ExpectedValue;
            }
        }

        private sealed class WrappedValueMatcher
        {
            public ValueMatcher Matcher;
            public int ComparisonValue;

            /// <summary>
            /// Compares only against ComparisonValue. Matcher and its ExpectedValue play no part in
            /// this result.
            /// </summary>
            public bool MatchesComparisonValue(int index)
            {
                return index == ComparisonValue;
            }
        }

        private sealed class TwoValueMatcher
        {
            public int FirstValue;
            public int SecondValue;

            public bool MatchesFirstValue(int index)
            {
                return index == FirstValue;
            }

            public bool MatchesSecondValue(int index)
            {
                return index == SecondValue;
            }
        }

        private sealed class EndpointMatcher
        {
            public int StartVertex;
            public int EndVertex;

            /// <summary>
            /// The start and end methods each have a copy that performs the identical comparison.
            /// </summary>
            public bool MatchesStartVertex(int index)
            {
                return index == StartVertex;
            }

            public bool MatchesEndVertex(int index)
            {
                return index == EndVertex;
            }

            public bool MatchesStartCopy(int index)
            {
                return index == StartVertex;
            }

            public bool MatchesEndCopy(int index)
            {
                return index == EndVertex;
            }
        }

        private sealed class EdgeVertexMatcher
        {
            public AlsatiaSurface Surface;
            public int EdgeIndex;

            public bool MatchesEdgeFirstVertex(int index)
            {
                return index == Surface.Edges[EdgeIndex].I;
            }

            public bool MatchesEdgeSecondVertex(int index)
            {
                return index == Surface.Edges[EdgeIndex].J;
            }

            public bool MatchesEdgeFirstVertexCopy(int index)
            {
                return index == Surface.Edges[EdgeIndex].I;
            }

            public bool MatchesEdgeSecondVertexCopy(int index)
            {
                return index == Surface.Edges[EdgeIndex].J;
            }
        }

        private sealed class IndexMismatchFilter
        {
            public int[] PairIndices;
            public int ExcludedValue;

            /// <summary>
            /// Returns false only for ExcludedValue. PairIndices is not used by this test.
            /// </summary>
            public bool IsNotExcludedIndex(int value)
            {
                return !(value == ExcludedValue);
            }
        }

        private sealed class PairedIndexMatcher
        {
            public IndexMismatchFilter Filter;
            public int PairIndex;

            public bool MatchesFirstPairedIndex(int vertex)
            {
                // PairIndices holds pairs laid out one after another, so pair 3 is elements 6 and
                // 7. The array must have at least 2 × PairIndex + 2 elements.
                return vertex == Filter.PairIndices[PairIndex * 2];
            }

            public bool MatchesSecondPairedIndex(int vertex)
            {
                return vertex == Filter.PairIndices[PairIndex * 2 + 1];
            }
        }

        private sealed class ListExclusionFilter
        {
            public List<int> FirstList;
            public List<int> SecondList;

            /// <summary>
            /// Each method tests membership in only one of the lists, so callers combine them to
            /// get values in one list but not the other.
            /// </summary>
            public bool IsNotInSecondList(int value)
            {
                return !SecondList.Contains(value);
            }

            public bool IsNotInFirstList(int index)
            {
                return !FirstList.Contains(index);
            }
        }

        private sealed class CreaseEdgeFilter
        {
            public List<int> ExcludedVertices;
            public AlsatiaSurface Surface;

            public bool IsNotCreaseOrExcluded(int vertex)
            {
                // Returns false only when the value is outside ExcludedVertices and inside
                // `Surface.Edges.CreaseEdges`. With excluded {1} and creases {1,4}, 1 gives true,
                // 4 gives false and 6 gives true.
                if (!ExcludedVertices.Contains(vertex))
                {
                    return !Surface.Edges.CreaseEdges.Contains(vertex);
                }

                return true;
            }
        }

        private sealed class CreaseExclusionFilter
        {
            public List<int> ExcludedList;
            public List<int> CreaseList;

            public bool IsNotExcluded(int vertex)
            {
                return !ExcludedList.Contains(vertex);
            }

            public bool IsCreaseOutsideExclusion(int vertex)
            {
                // Returns false only when the value is outside CreaseList and inside ExcludedList.
                // With crease {3} and excluded {3,8}, 3 gives true, 8 gives false and 2 gives
                // true.
                if (!CreaseList.Contains(vertex))
                {
                    return !ExcludedList.Contains(vertex);
                }

                return true;
            }
        }

        private sealed class BulgeContext
        {
            public ClayExtrudeSettings CurvePair;

            /// <summary>
            /// Samples Curve1 or Curve2 with PointAt, so the parameter should lie in that curve's
            /// own domain.
            /// </summary>
            public Point3d SampleFirstCurve(double parameter)
            {
                return CurvePair.Curve1.PointAt(parameter);
            }

            public Point3d SampleSecondCurve(double parameter)
            {
                return CurvePair.Curve2.PointAt(parameter);
            }
        }

        private sealed class CapEndMapper
        {
            public BulgeContext Sampler;
            public AlsatiaSurface Surface;

            public int ResolveVertexIndex(Point3d point)
            {
                // Returns the vertex index that `Vertices.AddPoint` produces for the point, always
                // with arguments true and 0. CapStartMapper makes the identical call.
                return Surface.Vertices.AddPoint(point, true, 0d);
            }
        }

        private sealed class CapStartMapper
        {
            public BulgeContext Sampler;
            public AlsatiaSurface Surface;

            public int FindVertexIndex(Point3d point)
            {
                return Surface.Vertices.AddPoint(point, true, 0d);
            }
        }
    }
}
