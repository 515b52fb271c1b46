/*
 * Checks that the borders selected on a surface are linked to one another, then lets the user pick
 * a point on that surface to set an offset distance and applies the offset to a copy of the
 * surface. The constructor walks edge adjacency outward from the first selected border. If every
 * selected border is reached, it builds the preview geometry and a GetPoint constrained to the
 * surface. ConfirmSelection runs the picking loop. Each mouse move measures the distance from the
 * cursor to the outer border and recomputes the offset outlines, which DynamicDraw paints. The
 * result field gates everything: when it is 0, getPoint and the preview lists are never built, and
 * ConfirmSelection returns before touching them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino;
using Rhino.Display;
using Alsatia.Kernel.Geometry;

namespace SurfaceTools
{
    class BoundaryPointPicker
    {
        /// <summary>
        /// Built only when the border check passes; stays null otherwise, like polylines,
        /// borderCurves and outerBorder.
        /// </summary>
        readonly GetPoint getPoint;
        readonly AlsatiaSurfaceObject surface;

        readonly List<Polyline> polylines;

        /// <summary>
        /// Indices of the selected borders, also used as indices into polylines when drawing.
        /// </summary>
        readonly List<int> selectedBorders;
        readonly List<List<PolylineCurve>> borderCurves;
        /// <summary>
        /// Null until the first mouse move and cleared again on each option click, so
        /// ConfirmSelection keeps looping until the cursor moves after any option change.
        /// </summary>
        List<Polyline> offsetOutlines;
        /// <summary>
        /// Flipped on each option click and passed to OffsetSelection2 as its second argument.
        /// </summary>
        bool optionToggled;

        /// <summary>
        /// результат внутренней операции
        /// 0 - операция произведена неуспешно
        /// 1 - операция произведена успешно
        /// </summary>
        readonly int result;

        readonly PolylineCurve outerBorder;

        /// <summary>
        /// Last cursor-to-outer-border distance from OnPointMouseMove; ConfirmSelection offsets by
        /// whatever value it holds when its loop ends.
        /// </summary>
        double distance;

        public BoundaryPointPicker(AlsatiaSurfaceObject surfaceObject)
        {
            distance = 0;

            surface = surfaceObject;
            optionToggled = false;
            result = 1;
            if (surface == null)
            {
                result = 0; // Не выделены border 
                return;
            }

            selectedBorders = surface.GetSelectedItemIndices();

            // Working copy, so selectedBorders keeps every index for drawing and curve building;
            // at least one index is expected, since First throws on an empty list.
            List<int> remainingBorders = new List<int>(selectedBorders);

            //remainingBorders - все Id выбранных бордеров
            int firstBorder = remainingBorders.First();
            remainingBorders.RemoveAt(0);
            // Queue of the walk. Example: selected {4,7,9}, adjacent(4)={3,7}: 3 is dropped, 7 is
            // removed and adds adjacent(7)={4,9}, 4 is dropped, 9 is removed, and the loop ends
            // with result 1.
            List<int> connectedEdges = surface.Edges.GetAdjacentEdges(firstBorder);

            //connectedEdges - все Id Эджей полученных из первого border (firstBorder).

            while (remainingBorders.Count > 0)
            {
                // Catches a first border with no adjacent edges while other borders are still
                // unvisited.
                if (connectedEdges.Count == 0)
                {//если в списке остались бордера то выбраны неверные бордеры
                    RhinoApp.WriteLine(StringResources.GetString(19221));
                    result = 0;
                    break;
                }
                int edgeIndex = connectedEdges.First();
                connectedEdges.RemoveAt(0);
                // Adjacent edges outside the remaining selection are discarded without expansion,
                // so the walk travels only through selected borders.
                if (remainingBorders.Contains(edgeIndex))
                {
                    connectedEdges.AddRange(surface.Edges.GetAdjacentEdges(edgeIndex));

                    remainingBorders.Remove(edgeIndex);
                }
                // Queue exhausted: any border still left cannot be reached from the first one.
                if (connectedEdges.Count == 0)
                {
                    if (remainingBorders.Count != 0)
                    {//если в списке остались бордера то выбраны неверные бордеры
                        RhinoApp.WriteLine(StringResources.GetString(19221));
                        result = 0;
                        break;
                    }
                }
            }

            if (result == 1)
            {
                // Edge selection stays switched off while the point is being picked.
                MainPlugIn.Core.ActiveSettings.EdgeSelectionEnabled = false; // запрещаем выборку линий объекта

                polylines = surface.GetPolylines();

                IEnumerable<int> neighborVertices = surface.GetSelectedLoopVertices();

                //плоский список координат для внешнего border'а
                List<Point3d> borderPoints = new List<Point3d>();
                // The polyline joins these vertices in the order GetSelectedLoopVertices yields them.
                foreach (int vertexIndex in neighborVertices)
                {
                    borderPoints.Add(surface.SurfaceGeometry.Vertices[vertexIndex].MPoint);
                }
                //создаем полилинию со всеми точками вершин внешнего бордера
                outerBorder = new PolylineCurve(borderPoints);

                borderCurves = new List<List<PolylineCurve>>();
                Dictionary<int, int> curveMap;
                foreach (int borderIndex in selectedBorders)
                {
                    int currentBorder = borderIndex;
                    // The curve map output is not kept; one curve list is added per border, in
                    // selectedBorders order.
                    borderCurves.Add(surface.GetFaceCurvesWithMap(currentBorder, out curveMap, true));
                }

                getPoint = new GetPoint();
                getPoint.MouseMove += OnPointMouseMove;
                getPoint.DynamicDraw += OnPointDynamicDraw;
                // Picked points are restricted to the surface's base object.
                getPoint.Constrain(surface.Basic, false);
            }
        }

        /// <summary>
        /// Returns 0 if construction failed, -1 on cancel or an empty input, and 1 after the offset
        /// copy is created.
        /// </summary>
        public int ConfirmSelection(out AlsatiaSurfaceObject offsetSurface)
        {
            offsetSurface = null;
            if (result != 1)
            {
                return result;
            }
            OptionToggle toggle = new OptionToggle(false, StringResources.GetString(19166), StringResources.GetString(19177));
            // A picked point ends the loop only if a mouse move has already produced outlines;
            // otherwise Get runs again.
            while (offsetOutlines == null)
            {
                int optionIndex = getPoint.AddOptionToggle(StringResources.GetString(19186), ref toggle);
                GetResult getResult = getPoint.Get();
                if (getResult == GetResult.Option)
                {
                    offsetOutlines = null;
                    optionToggled = !optionToggled;
                }
                if (getResult == GetResult.Cancel || getResult == GetResult.Nothing)
                {
                    MainPlugIn.Core.ActiveSettings.ShowIsocurves = true; // показываем изоизвода
                    return -1; // вышли из выбора
                }
            }
            // The offset is applied to a duplicate, so the original surface object is left
            // unchanged.
            offsetSurface = surface.Duplicate(true);
            offsetSurface.OffsetSelection2(distance, optionToggled);
            MainPlugIn.Core.ActiveSettings.ShowIsocurves = true;
            return 1; // Всё хорошо)
        }

        #region события GetPoint
        public void OnPointMouseMove(object sender, GetPointMouseEventArgs e)
        {
            double parameter;
            outerBorder.ClosestPoint(e.Point, out parameter);

            Point3d closestPoint = outerBorder.PointAt(parameter);
            
            // Plain Euclidean distance: for a cursor at (5,2,0) whose closest point on the outer
            // border is (5,0,0), the distance is 2.
            distance = (closestPoint - e.Point).Length;

            offsetOutlines = surface.GetSelectionOutlines(distance);
        }

        public void OnPointDynamicDraw(object sender, GetPointDrawEventArgs e)
        {
            //отрисовка бордеров
            foreach (int borderIndex in selectedBorders)
            {
                // Selected borders are drawn in red at width 3, then the black face curves, then
                // the blue offset outlines with red end points.
                e.Display.DrawPolyline(polylines[borderIndex], System.Drawing.Color.Red, 3);
            }

            //отрисовка обрезанных эджей выбранных бордеров
            foreach (List<PolylineCurve> curves in borderCurves)
            {
                foreach (PolylineCurve curve in curves)
                {
                    e.Display.DrawCurve(curve, System.Drawing.Color.Black);
                }
            }

            //отрисовка внутреннего эджа
            if (offsetOutlines != null)
            {
                foreach (Polyline outline in offsetOutlines)
                {
                    e.Display.DrawPoint(outline.First, System.Drawing.Color.Red);
                    e.Display.DrawPoint(outline.Last, System.Drawing.Color.Red);
                    e.Display.DrawPolyline(outline, System.Drawing.Color.Blue, 3);
                }
            }
        }
        #endregion
    }
}
