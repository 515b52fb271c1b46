/*
 * Builds a quad-mesh roof surface between ordered section curves. The constructor lofts four
 * curves pairwise in a ring (0-1, 1-2, 2-3, 3-0), grids each loft face into an AlsatiaSurface and
 * appends the last three onto the first. The private methods hold a second, strip-based route.
 * sortLinesByPosition aligns seams and directions, and createPanels walks consecutive curve pairs
 * through BuildStrip. BuildStrip adds quads to the shared roofSurface and, for closed curves, seam
 * and cap faces. createRoofEdges turns the faces into closed polylines; strips must be built in
 * curve order because BuildStrip reads loopIterator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Alsatia.Kernel.Geometry.BaseGeometry;

namespace SurfaceTools
{
    //It is important to rhhink about the direction of the face, so it always has to be counter_clock wise. 
    public class LoftedPanel
    {
        /// <summary>
        /// Segment count along each curve: the grid count across every loft in the constructor, and
        /// the basis for the division counts in BuildStrip.
        /// </summary>
        private int numberOfDivisionsRoofBetweenCurves;
        /// <summary>
        /// Segment count along each connecting rung in BuildStrip, so each pair of neighbouring
        /// rungs yields this many quads.
        /// </summary>
        private int numberOfDivisionsRoofPerSide;
        /// <summary>
        /// Together with closeCaps, decides whether BuildStrip builds the end cap faces.
        /// </summary>
        private bool addCaps;
        /// <summary>
        /// Creases the edges of the cap built from the last strip's upper curve (actIndOne).
        /// </summary>
        private bool creaseFirstCap;
        /// <summary>
        /// Creases the edges of the cap built from the first strip's source curve (actIndTwo).
        /// </summary>
        private bool creaseSecondCap;
        /// <summary>
        /// Counts strips built so far, so BuildStrip can tell the first and last curve pair
        /// apart.
        /// </summary>
        int loopIterator = 0;
        private List<Polyline> roofEdges; //only for display inorder to see the mesh normals
        /// <summary>
        /// Shallow copy of the caller's list: reordering the list stays local, but seam changes and
        /// reversals in sortLinesByPosition act on the shared curve objects.
        /// </summary>
        private List<Curve> curves;
        private bool closeCaps;
        private AlsatiaSurface roofSurface;

        /// <summary>
        /// Reads curves 0 to 3 only, so at least four are needed; each loft spans two neighbouring
        /// curves and is gridded with its divSide count and divisionsBetweenCurves.
        /// </summary>
        public LoftedPanel(List<Curve> source, int divisionsBetweenCurves, int divSideOne, int divSideTwo, int divSideThree, int divSideFour)
        {
            numberOfDivisionsRoofBetweenCurves = divisionsBetweenCurves;
            // Replaced at the end by the merged loft surface.
            roofSurface = new AlsatiaSurface();
            curves = new List<Curve>(source);

            Brep[] loftBrepOne, loftBrepTwo, loftBrepThree, loftBrepFour;

            List<Curve> firstSideCurves = new List<Curve>();
            firstSideCurves.Add(curves[0]);
            firstSideCurves.Add(curves[1]);
            // Only Faces[0] of the first returned Brep is gridded.
            loftBrepOne = Rhino.Geometry.Brep.CreateFromLoft(firstSideCurves, Point3d.Unset, Point3d.Unset, Rhino.Geometry.LoftType.Normal, false);
            AlsatiaSurface surfaceOne;
            AlsatiaSurface.CreateFromSurfaceGrid(loftBrepOne[0].Faces[0], divSideOne, divisionsBetweenCurves, out surfaceOne);

            List<Curve> secondSideCurves = new List<Curve>();
            secondSideCurves.Add(curves[1]);
            secondSideCurves.Add(curves[2]);
            loftBrepTwo = Rhino.Geometry.Brep.CreateFromLoft(secondSideCurves, Point3d.Unset, Point3d.Unset, Rhino.Geometry.LoftType.Normal, false);
            AlsatiaSurface surfaceTwo;
            AlsatiaSurface.CreateFromSurfaceGrid(loftBrepTwo[0].Faces[0], divSideTwo, divisionsBetweenCurves, out surfaceTwo);

            List<Curve> thirdSideCurves = new List<Curve>();
            thirdSideCurves.Add(curves[2]);
            thirdSideCurves.Add(curves[3]);
            loftBrepThree = Rhino.Geometry.Brep.CreateFromLoft(thirdSideCurves, Point3d.Unset, Point3d.Unset, Rhino.Geometry.LoftType.Normal, false);

            AlsatiaSurface surfaceThree;
            AlsatiaSurface.CreateFromSurfaceGrid(loftBrepThree[0].Faces[0], divSideThree, divisionsBetweenCurves, out surfaceThree);

            List<Curve> fourthSideCurves = new List<Curve>();
            fourthSideCurves.Add(curves[3]);
            // Pairing curve 3 back with curve 0 closes the ring, so the four lofts meet all round.
            fourthSideCurves.Add(curves[0]);
            loftBrepFour = Rhino.Geometry.Brep.CreateFromLoft(fourthSideCurves, Point3d.Unset, Point3d.Unset, Rhino.Geometry.LoftType.Normal, false);
            AlsatiaSurface surfaceFour;
            AlsatiaSurface.CreateFromSurfaceGrid(loftBrepFour[0].Faces[0], divSideFour, divisionsBetweenCurves, out surfaceFour);

            // Appends in ring order with a 0.01 tolerance, so each loft joins next to the one that
            // shares its curve.
            surfaceOne.appendSurface(surfaceTwo, 0.01);
            surfaceOne.appendSurface(surfaceThree, 0.01);
            surfaceOne.appendSurface(surfaceFour, 0.01);

            this.roofSurface = surfaceOne;
        }

        /// <summary>
        /// Closed face outlines from createRoofEdges; null until that runs or a caller sets them.
        /// </summary>
        public List<Polyline> Polylines
        {
            get {return roofEdges; }
            set { roofEdges = value; }
        }

        public AlsatiaSurface Surface
        {
            get { return roofSurface; }
        }

        private void createRoofEdges()
        {
            // Rebuilt from scratch on each call; stays an empty list when there is no surface or
            // it has no faces.
            roofEdges = new List<Polyline>();
            if (roofSurface == null)
                return;
            if (roofSurface.Faces.Count == 0)
                return;

            //Is needed to render roof edges
            for (int i = 0; i < roofSurface.Faces.Count; i++)
            {
                if (roofSurface.Faces[i].Points.Count < 1)
                    continue;

                Polyline line = new Polyline(roofSurface.Faces[i].Points);
                // Repeating the first point closes the outline, e.g. quad a,b,c,d becomes the
                // polyline a,b,c,d,a.
                line.Add(roofSurface.Faces[i].Points[0]);
                roofEdges.Add(line);
            }
        }

        /// <summary>
        /// One strip per neighbouring pair, so n curves give n-1 strips and the last curve is not
        /// paired back to the first; with fewer than two curves nothing is built.
        /// </summary>
        private void createPanels()
        {
            for (int i = 0; i < curves.Count - 1; i++)
            {
                BuildStrip(curves[i], curves[i + 1]);
            }
        }

        /// <summary>
        /// Normalises each curve in place so the divisions of neighbouring curves start on matching
        /// sides: closed curves get a common winding and a seam at the point nearest the
        /// bounding-box minimum, and open curves are flipped to start at the end nearer that
        /// minimum.
        /// </summary>
        private void sortLinesByPosition()
        { 
            //sorts the lines by geometrical postions, so the first is the left most line ;)
            Rhino.Geometry.Plane plane = Rhino.Geometry.Plane.Unset;
            for (int i = 0; i < curves.Count; i++)
            {
                if (curves[i].IsClosed)
                {
                    //we sort make sure that we have a closed curve that has its first seame on the left most location
                    BoundingBox bb = curves[i].GetBoundingBox(true);

                    double t;
                    // t is the parameter of the curve point nearest bb.Min, and it becomes the new
                    // seam.
                    curves[i].ClosestPoint(bb.Min, out t);
                    curves[i].ChangeClosedCurveSeam(t);

                    // The plane is taken from the first closed curve and reused for later ones, so
                    // every orientation is judged in the same plane.
                    if (plane == Rhino.Geometry.Plane.Unset)
                    {
                        bool pla = curves[i].TryGetPlane(out plane);
                    }

                    //test the orientation
                    CurveOrientation orientation = curves[i].ClosedCurveOrientation(plane);
                    // Closed curves reported as counter-clockwise are reversed; clockwise and
                    // undefined ones are left as they are.
                    if (orientation == CurveOrientation.CounterClockwise)
                    {
                        bool reverseOk = curves[i].Reverse();
                    }
                }
                else 
                {
                    //first get the bounding box
                    BoundingBox bb = curves[i].GetBoundingBox(true);
                    //then check which point is closer to the bounding boxes min point
                    if (bb.Min.DistanceTo(curves[i].PointAtStart) > bb.Min.DistanceTo(curves[i].PointAtEnd))
                    {
                        // Example: start 5 units from bb.Min, end 1 unit away, so the curve is
                        // reversed and now starts nearer the minimum corner.
                        curves[i].Reverse();
                    }
                }
            }

        }

        /// <summary>
        /// Meshes the band between source and upper. Matching division points on both curves are
        /// joined by straight rungs, each pair of neighbouring rungs is split into quads, and every
        /// quad is added to roofSurface. The four local breakingPoints lists gather this strip's
        /// boundary vertex pairs, which feed the seam faces and, in the first and last strip, the
        /// cap faces.
        /// </summary>
        void BuildStrip(Curve source, Curve upper) { 
            NurbsCurve nurbSource = source.ToNurbsCurve();
            NurbsCurve nurbUpper = upper.ToNurbsCurve();
            List<Line> softLines = new List<Line>();

            //we have to create the same count of divisions for both curves so we can create quads on the inside.
            int divCount1;
            int divCount2;

            //Take the number divisions parameter into account

            if (source.IsClosed && !upper.IsClosed)
            {
                // With includeEnds, a closed curve yields one parameter per segment (its end
                // equals its start), an open one segments plus one. Example with 4: closed gets 5
                // segments and 5 parameters, open gets 4 segments and also 5.
                divCount1 = numberOfDivisionsRoofBetweenCurves + 1;
                divCount2 = numberOfDivisionsRoofBetweenCurves;
            }
            else if (!source.IsClosed && upper.IsClosed)
            {
                divCount1 = numberOfDivisionsRoofBetweenCurves;
                divCount2 = numberOfDivisionsRoofBetweenCurves + 1;
            }
            else {
                // Both open or both closed: equal segment counts already give equal parameter
                // counts.
                divCount1 = numberOfDivisionsRoofBetweenCurves;
                divCount2 = numberOfDivisionsRoofBetweenCurves;
            }

            List<double> divisionsBase = source.DivideByCount(divCount1, true).ToList();
            List<double> divisionsUpper = upper.DivideByCount(divCount2, true).ToList();

            // Taking the minimum means surplus parameters on one curve are dropped rather than
            // indexed out of range.
            int count = (Math.Min(divisionsBase.Count, divisionsUpper.Count));
            for (int i = 0; i < count; i++)
            { 
                // Rung i joins the i-th division point on source to the i-th on upper.
                softLines.Add(new Line(source.PointAt(divisionsBase[i]), upper.PointAt(divisionsUpper[i])));
            }

            // One and Three hold segments of the first and last rung, Four the first strip's
            // source curve, Two the last strip's upper curve.
            List<KeyValuePair<int, int>> breakingPointsVerticesOne = new List<KeyValuePair<int, int>>();
            List<KeyValuePair<int, int>> breakingPointsVerticesTwo = new List<KeyValuePair<int, int>>();
            List<KeyValuePair<int, int>> breakingPointsVerticesThree = new List<KeyValuePair<int, int>>();
            List<KeyValuePair<int, int>> breakingPointsVerticesFour = new List<KeyValuePair<int, int>>();



            //Here start the code to create the faces
            for (int i = 0; i < softLines.Count - 1; i++)
            {
                Line current = softLines[i];
                NurbsCurve curveCurrent = current.ToNurbsCurve();
                NurbsCurve curveAfter = softLines[i + 1].ToNurbsCurve();
                
                // Both rungs use the same count, so index z names matching points and the quad
                // corners line up.
                List<double> divCurrCurveOne = curveCurrent.DivideByCount(this.numberOfDivisionsRoofPerSide, true).ToList();
                List<double> divCurrCurveTwo = curveAfter.DivideByCount(this.numberOfDivisionsRoofPerSide, true).ToList();

                for (int z = 0; z < divCurrCurveOne.Count - 1; z++)
                { 

                    Point3d divCrntOneCurveOne = curveCurrent.PointAt(divCurrCurveOne[z]);
                    Point3d divCrntOneCurveTwo = curveCurrent.PointAt(divCurrCurveOne[z+1]);

                    Point3d divCrnt2CurveOne = curveAfter.PointAt(divCurrCurveTwo[z+1]);
                    Point3d divCrnt2CurveTwo = curveAfter.PointAt(divCurrCurveTwo[z]);

                    // Geometry for 1 Polygon for Tang
                    List<Point3d> points = new List<Point3d>();
                    // Corners run next rung z, next rung z+1, this rung z+1, this rung z, walking
                    // once round the quad.
                    points.Add(divCrnt2CurveTwo); // the first point stays always in the startig corner
                    points.Add(divCrnt2CurveOne);
                    points.Add(divCrntOneCurveTwo);
                    points.Add(divCrntOneCurveOne);

                    if (source.IsClosed && upper.IsClosed)
                    {
                        // Flips the winding, and with it the face normal, when both curves are
                        // closed; the list then starts at this rung's point z.
                        points.Reverse();
                    }



                    // One vertex index comes back per point in list order; the face and the
                    // breakingPoints pairs below read corners by position in that list.
                    List<int> faces = roofSurface.Vertices.AddPointsWithTolerance(points, 0);
                    roofSurface.AddFace(faces);

                    if (i == 0)
                    {
                        // With both curves closed, the only case where these pairs are used,
                        // corners 1 and 0 are rung 0's points z+1 and z, so One traces the first
                        // rung.
                        breakingPointsVerticesOne.Add(new KeyValuePair<int, int>(faces[1], faces[0]));
                    }

                    if (i == softLines.Count - 2)
                    {
                        // Likewise corners 3 and 2 are the last rung's points z and z+1, so Three
                        // traces the last rung.
                        breakingPointsVerticesThree.Add(new KeyValuePair<int, int>(faces[3], faces[2]));
                    }


                    if (loopIterator == 0 && z == 0)
                    {
                        // In the first strip the z==0 corners 0 and 3 sit at the source ends of
                        // neighbouring rungs, so Four traces the first curve as chained vertex
                        // pairs.
                        breakingPointsVerticesFour.Add(new KeyValuePair<int, int>(faces[0], faces[3]));
                    }

                    // loopIterator equals curves.Count-2 only in the last strip, where the last z
                    // gives corners 1 and 2 at the upper ends, tracing the last curve.
                    if (loopIterator == curves.Count - 2)
                    {
                        if (z == divCurrCurveOne.Count - 2)
                        {
                            breakingPointsVerticesTwo.Add(new KeyValuePair<int, int>(faces[1], faces[2]));
                        }
                    }
                }
            }

            // Seam and cap faces are built only when both curves are closed.
            if (source.IsClosed && upper.IsClosed)
            {
                if (upper.IsClosed && roofSurface != null)
                {
                    if (roofSurface.Faces.Count > 1)
                    {

                        // Closed-curve divisions have no repeated end, so the loop leaves the band
                        // between the last rung and the first rung empty; these faces bridge it,
                        // pairing the i-th segment of one rung with the i-th of the other. Unequal
                        // counts skip the bridge.
                        if (breakingPointsVerticesOne.Count == breakingPointsVerticesThree.Count)
                        {
                            for (int i = 0; i < breakingPointsVerticesOne.Count; i++)
                            {
                                List<int> verts = new List<int>();
                                verts.Add(breakingPointsVerticesOne[i].Key);
                                verts.Add(breakingPointsVerticesOne[i].Value);
                                verts.Add(breakingPointsVerticesThree[i].Key);
                                verts.Add(breakingPointsVerticesThree[i].Value);

                                int v = roofSurface.Faces.AddFace(verts);
                            }

                            

                        }

                        if (closeCaps &&  addCaps)
                        {

                            int actIndOne = -1;
                            int actIndTwo = -1;

                            List<int> verticesOneTwo = new List<int>();

                            
                            // Four is only filled when loopIterator is 0, so this cap can only
                            // appear in the first strip's call, and it needs at least two pairs.
                            if (breakingPointsVerticesFour.Count > 1)
                            {
                                foreach (KeyValuePair<int, int> kp in breakingPointsVerticesFour)
                                {
                                    // Skipping seen indices keeps first-seen order, so chained
                                    // pairs (a,b),(b,c),(c,d) give the polygon a,b,c,d.
                                    if (!verticesOneTwo.Contains(kp.Key))
                                        verticesOneTwo.Add(kp.Key);

                                    if (!verticesOneTwo.Contains(kp.Value))
                                        verticesOneTwo.Add(kp.Value);
                                }

                                actIndTwo = roofSurface.Faces.AddFace(verticesOneTwo);

                            }

                            // Two is only filled in the last strip, so this cap can only appear in
                            // that call.
                            if (breakingPointsVerticesTwo.Count > 1)
                            {
                                verticesOneTwo.Clear();
                                foreach (KeyValuePair<int, int> kp in breakingPointsVerticesTwo)
                                {
                                    if (!verticesOneTwo.Contains(kp.Key))
                                        verticesOneTwo.Add(kp.Key);

                                    if (!verticesOneTwo.Contains(kp.Value))
                                        verticesOneTwo.Add(kp.Value);
                                }

                                // Reversing the loop makes this cap face the opposite way to the
                                // first one.
                                verticesOneTwo.Reverse();
                                actIndOne = roofSurface.Faces.AddFace(verticesOneTwo);
                            }

                            // A value of -1 means that cap was not built during this call, so
                            // there is nothing to crease.
                            if (creaseFirstCap && actIndOne != -1){
                                List<int> creaseEdgesOne = roofSurface.Faces[actIndOne].GetEdgeList();
                                // All edges of the cap face are added to the surface's CreaseEdges
                                // list.
                                roofSurface.Edges.CreaseEdges.AddRange(creaseEdgesOne);
                            } 

                            if (creaseSecondCap && actIndTwo != -1)
                            {
                                List<int> creaseEdgesTwo = roofSurface.Faces[actIndTwo].GetEdgeList();
                                roofSurface.Edges.CreaseEdges.AddRange(creaseEdgesTwo);
                            }

                        }
                    }
                }
            }

            // Counting after the work keeps loopIterator equal to the zero-based index of the
            // strip being built, which the first- and last-strip tests rely on.
            loopIterator++;

        }

    }
}
