/*
 * Builds a quad surface lofted through an ordered list of curves, then exposes each face outline
 * as a closed polyline. Both constructors run the same steps: optionally normalise each curve's
 * seam and direction, stitch each consecutive curve pair into a strip of quads, then read the
 * faces back as polylines. Each pair is sampled at matching points and joined by straight rungs,
 * and each rung is split into steps to form a grid. When all curves are closed, closing faces join
 * each strip's last rung to its first, with optional caps and creased cap edges at the first and
 * last curve.
 */
using Alsatia.Kernel.Geometry.BaseGeometry;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SurfaceTools
{
    public class CurveLoftBuilder
    {
        private readonly int mDivisions;
        private readonly int mSteps;
        private readonly bool mCap;
        private readonly bool mCreaseStart;
        private readonly bool mCreaseEnd;

        /// <summary>
        /// Counts the curve pairs already stitched. InsertUVtoMesh reads it to spot the first pair
        /// (0) and the last pair (curve count minus 2) for capping, and increments it after each
        /// call.
        /// </summary>
        private int mCurrentStepIndex;
        private List<Polyline> mPolylines;
        private readonly List<Curve> mCurves;
        /// <summary>
        /// True only when every input curve is closed, and caps are added only then.
        /// </summary>
        private readonly bool mIsClosed;

        private readonly AlsatiaSurface mAlsatiaSurface;

        public CurveLoftBuilder(List<Curve> curves, int divisions, int steps, bool cap = false,
                            bool creaseStart=false, bool creaseEnd=false, bool autoSeam=true)
        {
            mDivisions = divisions;
            mSteps = steps;
            mCap = cap;
            mCreaseStart = creaseStart;
            mCreaseEnd = creaseEnd;

            mAlsatiaSurface = new AlsatiaSurface();
            // A new list holding the same Curve objects, so the seam changes and reversals in
            // ApplyStartPoints act on the caller's curves.
            mCurves = new List<Curve>(curves);
            mCurrentStepIndex = 0;
            mIsClosed = true;

            for (int i = 0; i < mCurves.Count; i++)
            {
                if (!mCurves[i].IsClosed)
                {
                    mIsClosed = false;
                    break;
                }
            }

            // Seams and directions must be settled before stitching, because each pair's sample
            // points follow parameter order starting from the seam.
            if (autoSeam)
            {
                ApplyStartPoints();
            }
            // Stitching fills the surface that CreatePolylines reads, so this order is required.
            foldSelectedCurves();
            CreatePolylines();
        }

        public CurveLoftBuilder(CurveLoftSettings _CurveLoftSettings)
        {
            mDivisions = _CurveLoftSettings.Divisions;
            mSteps = _CurveLoftSettings.Steps;
            mCap = _CurveLoftSettings.Cap;
            mCreaseStart = _CurveLoftSettings.CreaseStart;
            mCreaseEnd = _CurveLoftSettings.CreaseEnd;

            mAlsatiaSurface = new AlsatiaSurface();
            mCurves = new List<Curve>(_CurveLoftSettings.Curves);
            mCurrentStepIndex = 0;
            // Here closedness is taken from the settings rather than checked on the curves.
            mIsClosed = _CurveLoftSettings.AllCurvesClosed;

            if (_CurveLoftSettings.AutoSeam)
            {
                ApplyStartPoints();
            }
            foldSelectedCurves();
            CreatePolylines();
        }

        /// <summary>
        /// Filled once at construction, so later changes to the surface do not show here unless the
        /// list is set again.
        /// </summary>
        public List<Polyline> Polylines { get { return mPolylines; } set { mPolylines = value; } }
        public AlsatiaSurface Surface { get { return mAlsatiaSurface; } }

        private void CreatePolylines()
        {
            mPolylines = new List<Polyline>();

            if (mAlsatiaSurface is null) return;
             
            // With fewer than two curves no pair is stitched, so there are no faces and the list
            // stays empty.
            if (mAlsatiaSurface.Faces.Count == 0) return;

            for (int i = 0; i < mAlsatiaSurface.Faces.Count; i++)
            {
                if (mAlsatiaSurface.Faces[i].Points.Count >= 1)
                {
                    // The collection initializer appends the face's first point again, closing the
                    // polyline: a four-point face gives five points.
                    Polyline polyline = new Polyline(mAlsatiaSurface.Faces[i].Points)
                    {
                        mAlsatiaSurface.Faces[i].Points[0]
                    };
                    mPolylines.Add(polyline);
                }
            }
        }

        private void foldSelectedCurves()
        {
            // N curves give N-1 strips.
            for (int i = 0; i < mCurves.Count - 1; i++)
            {
                InsertUVtoMesh(mCurves[i], mCurves[i + 1]);
            }
        }

        private void ApplyStartPoints()
        {
            // Every closed curve's orientation is judged against the plane of the first closed
            // curve whose plane could be found.
            Plane curvePlane = Plane.Unset;
            for (int i = 0; i < mCurves.Count; i++)
            {
                if (mCurves[i].IsClosed)
                {
                    BoundingBox bbox = (mCurves[i].GetBoundingBox(true));
                    // Each closed curve's seam moves to the point nearest its bounding-box minimum
                    // corner, giving the curves comparable start points.
                    bool success = mCurves[i].ClosestPoint(bbox.Min, out double seamT);
                    mCurves[i].ChangeClosedCurveSeam(seamT);

                    if (curvePlane == Plane.Unset)
                    {
                        mCurves[i].TryGetPlane(out curvePlane); //Update plane from first curve
                    }
                    CurveOrientation orientation = mCurves[i].ClosedCurveOrientation(curvePlane);
                    // Reversing counterclockwise curves leaves each closed curve running clockwise
                    // relative to the shared plane.
                    if (orientation == CurveOrientation.CounterClockwise)
                    {
                        bool reversed = mCurves[i].Reverse();
                    }
                }
                else //Open Curve
                {
                    BoundingBox bbox = mCurves[i].GetBoundingBox(true);
                    // An open curve is flipped when its end is nearer the bounding-box minimum
                    // corner, so it starts at the end closest to that corner.
                    if (bbox.Min.DistanceTo(mCurves[i].PointAtStart) > bbox.Min.DistanceTo(mCurves[i].PointAtEnd))
                    {
                        mCurves[i].Reverse();
                    }
                }
            }
        }

        private void InsertUVtoMesh(Curve aCurve, Curve bCurve)
        {
            List<Line> lines = new List<Line>();

            int divs1;
            int divs2;

            // A closed curve divided into n segments yields n points, because its end repeats its
            // start, while an open one yields n+1. One extra division on the closed side makes the
            // counts match. With mDivisions 4, a closed and an open curve both give 5 points, two
            // closed curves give 4 each and two open curves 5 each.
            if (aCurve.IsClosed && !bCurve.IsClosed)
            {
                divs1 = mDivisions + 1;
                divs2 = mDivisions;
            }
            else if(!aCurve.IsClosed && bCurve.IsClosed)
            {
                divs1 = mDivisions;
                divs2 = mDivisions + 1;
            }
            else
            {
                divs1 = mDivisions;
                divs2 = mDivisions;
            }
            List<double> uValues1 = aCurve.DivideByCount(divs1, true).ToList();
            List<double> uValues2 = bCurve.DivideByCount(divs2, true).ToList();

            // Points are paired by index, and the shorter list bounds the rung count.
            int count = Math.Min(uValues1.Count, uValues2.Count);
            for (int i = 0; i < count; i++)
            {
                lines.Add(new Line(aCurve.PointAt(uValues1[i]), bCurve.PointAt(uValues2[i])));
            }

            List<KeyValuePair<int, int>> verticesPair1 = new List<KeyValuePair<int, int>>();
            List<KeyValuePair<int, int>> verticesPair2 = new List<KeyValuePair<int, int>>();
            List<KeyValuePair<int, int>> verticesPairFirstFace = new List<KeyValuePair<int, int>>();
            List<KeyValuePair<int, int>> verticesPairLastFace = new List<KeyValuePair<int, int>>();

            for (int j = 0; j < lines.Count - 1; j++)
            {
                Line line1 = lines[j];
                Curve line1Nurbs = line1.ToNurbsCurve();
                Curve line2Nurbs = lines[j + 1].ToNurbsCurve();

                // Each rung gives mSteps+1 parameters and so mSteps quads per column, from
                // parameter 0 on aCurve to the last on bCurve.
                List<double> divpms = line1Nurbs.DivideByCount(mSteps, true).ToList(); //divide line by number of steps
                // If the second rung cannot be divided, the first rung's parameters are reused for
                // it.
                List<double> divpmsCorresponding = (line2Nurbs.DivideByCount(mSteps, true) ?? line1Nurbs.DivideByCount(mSteps, true)).ToList(); //divide line by number of steps

                for (int m = 0; m < divpms.Count - 1; m++)
                {
                    Point3d A = line1Nurbs.PointAt(divpms[m]);
                    Point3d B = line1Nurbs.PointAt(divpms[m + 1]);
                    Point3d C = line2Nurbs.PointAt(divpmsCorresponding[m + 1]);
                    Point3d D = line2Nurbs.PointAt(divpmsCorresponding[m]);

                    List<Point3d> vertices = new List<Point3d>()
                    {
                        D, C, B, A
                    };

                    // Closed pairs get A, B, C, D and all other pairs D, C, B, A, which decides
                    // which index slots the bookkeeping below reads.
                    if (aCurve.IsClosed)
                    {
                        if (bCurve.IsClosed)
                        {
                            vertices.Reverse();
                        }
                    }

                    // The later bookkeeping treats indices[k] as the index of the k-th vertex in
                    // this list.
                    List<int> indices = mAlsatiaSurface.Vertices.AddPointsWithTolerance(vertices, 0.0);
                    mAlsatiaSurface.AddFace(indices);

                    // For a closed pair, slots 1 and 0 of the first column are B and A, the points
                    // on rung 0.
                    if (j == 0)
                    {
                        verticesPair1.Add(new KeyValuePair<int, int>(indices[1], indices[0]));
                    }

                    // For a closed pair, slots 3 and 2 of the last column are D and C, the points
                    // on the final rung.
                    if (j == lines.Count - 2)
                    {
                        verticesPair2.Add(new KeyValuePair<int, int>(indices[3], indices[2]));
                    }

                    // In the first pair, slots 0 and 3 of the quad at parameter 0 are A and D,
                    // both on the first curve, so this ring outlines the start cap.
                    if (mCurrentStepIndex == 0 && m == 0)
                    {
                        verticesPairFirstFace.Add(new KeyValuePair<int, int>(indices[0], indices[3]));
                    }

                    // In the last pair, the last quad's B and C lie on the final curve and build
                    // the end cap ring.
                    if (mCurrentStepIndex == mCurves.Count - 2 && m == divpms.Count - 2)
                    {
                        verticesPairLastFace.Add(new KeyValuePair<int, int>(indices[1], indices[2]));
                    }
                }
            }

            if (aCurve.IsClosed)
            {
                if (bCurve.IsClosed)//Ommit if curve is not closed
                {
                    if (mAlsatiaSurface != null)
                    {
                        if (mAlsatiaSurface.Faces.Count > 1)
                        {
                            // A closed curve's division skips its end point, so the last rung is
                            // separate from rung 0. These faces, one per step, join the two, and
                            // the lists must match in length.
                            if (verticesPair1.Count == verticesPair2.Count)
                            {
                                for (int m = 0; m < verticesPair1.Count; m++)
                                {
                                    List<int> indices = new List<int>()
                                    {
                                        verticesPair1[m].Key,
                                        verticesPair1[m].Value,
                                        verticesPair2[m].Key,
                                        verticesPair2[m].Value
                                    };
                                    int vindx = mAlsatiaSurface.Faces.AddFace(indices);
                                }
                            }

                            if (mIsClosed && mCap)
                            {
                                int firstFace = -1;
                                int lastFace = -1;
                                List<int> vIndices = new List<int>();

                                // A cap ring needs more than one edge pair, and the Contains
                                // checks keep an index shared by neighbouring pairs from appearing
                                // twice in the face.
                                if (verticesPairFirstFace.Count > 1)
                                {
                                    foreach (KeyValuePair<int, int> item in verticesPairFirstFace)
                                    {
                                        if (!vIndices.Contains(item.Key))
                                        {
                                            vIndices.Add(item.Key);
                                        }
                                        if (!vIndices.Contains(item.Value))
                                        {
                                            vIndices.Add(item.Value);
                                        }
                                    }
                                    firstFace = mAlsatiaSurface.Faces.AddFace(vIndices);
                                }

                                if (verticesPairLastFace.Count > 1)
                                {
                                    vIndices.Clear();

                                    foreach (KeyValuePair<int, int> item in verticesPairLastFace)
                                    {
                                        if (!vIndices.Contains(item.Key))
                                        {
                                            vIndices.Add(item.Key);
                                        }
                                        if (!vIndices.Contains(item.Value))
                                        {
                                            vIndices.Add(item.Value);
                                        }
                                    }

                                    // The end ring is reversed so the end cap faces the opposite
                                    // way from the start cap.
                                    vIndices.Reverse();
                                    lastFace = mAlsatiaSurface.Faces.AddFace(vIndices);
                                }

                                // A face index of -1 means no cap was made in this call, so there
                                // is nothing to crease.
                                if (mCreaseStart && firstFace != -1)
                                {
                                    List<int> firstEdges = mAlsatiaSurface.Faces[firstFace].GetEdgeList();

                                    mAlsatiaSurface.Edges.CreaseEdges.AddRange(firstEdges);
                                }
                                if (mCreaseEnd && lastFace != -1)
                                {
                                    List<int> lastEdges = mAlsatiaSurface.Faces[lastFace].GetEdgeList();
                                    mAlsatiaSurface.Edges.CreaseEdges.AddRange(lastEdges);
                                }
                            }
                        }
                    }
                }
            }

            // Runs after every pair, including pairs that add no closing faces, so the first and
            // last pair checks track the curve index.
            mCurrentStepIndex++;
        }
    }
}
