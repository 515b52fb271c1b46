/*
 * Lets the user choose which of the two lines in each FaceLineSet are selected by clicking in a
 * viewport. Mouse moves cast a ray through the cursor and record in OverDirection which lines lie
 * within pickTolerance. Dynamic draw turns 10 pixels into world units for pickTolerance and draws
 * every line, coloured by its Direction and hover state. Each clicked point in RunSelection
 * toggles Direction according to the current hover state. Direction and OverDirection share one
 * code: -1 means neither line, 0 Lines[0], 1 Lines[1], and 2 both.
 */
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using Rhino.Input.Custom;
using Rhino.Geometry;
using Rhino.Display;
using Rhino.Commands;
using Rhino.Input;
using System.Windows.Forms;
using Rhino;

namespace SurfaceTools
{
    class EdgeDirectionPicker
    {
        /// <summary>
        /// One GetPoint, created and wired to the three handlers in the constructor, drives all
        /// hover, drawing and click handling.
        /// </summary>
        private readonly GetPoint getPoint;
        private List<FaceLineSet> edges;
        /// <summary>
        /// Stays 0 until the first dynamic draw, and no distance is below 0, so nothing can be
        /// hovered before then.
        /// </summary>
        private double pickTolerance;
        private readonly System.Drawing.Color hoverColor = Color.Yellow;
        private readonly System.Drawing.Color selectedColor = Color.Red;
        private readonly System.Drawing.Color normalColor = Color.White;
        public EdgeDirectionPicker(List<FaceLineSet> lineSets)
        {
            // Keeps a reference to the caller's list, not a copy, so the Direction changes made in
            // RunSelection are visible through it.
            edges = lineSets;
            getPoint = new GetPoint();
            getPoint.SetCommandPrompt(StringResources.GetString(18692));
            getPoint.MouseMove += OnMouseMove;
            getPoint.DynamicDraw += OnDynamicDraw;
            getPoint.MouseDown += OnMouseDown;
        }
        public List<FaceLineSet> LineSets
        { get { return edges; } set { edges = value; } }

        private void OnMouseDown(object sender, GetPointMouseEventArgs e)
        {
        }

        public bool RunSelection()
        {
            // Documents are disabled for the whole loop and enabled again after it. The loop ends
            // on any GetResult other than Point, and the method returns true however it ends.
            MainPlugIn.Instance.Documents.Enabled = false;
            for (GetResult result = getPoint.Get(); result == GetResult.Point; result = getPoint.Get())
            {
                for (int i = 0; i < edges.Count; i++)
                {
                    FaceLineSet cur = edges[i];

                    switch (cur.OverDirection)
                    {
                        // Hovering only Lines[0] toggles that line's membership: -1 becomes 0 and
                        // back, and 1 (second line only) becomes 2 (both) and back.
                        case 0:
                            {
                                switch (cur.Direction)
                                {
                                    case -1:
                                        cur.Direction = 0;
                                        break;
                                    case 0:
                                        cur.Direction = -1;
                                        break;
                                    case 1:
                                        cur.Direction = 2;
                                        break;
                                    case 2:
                                        cur.Direction = 1;
                                        break;
                                }
                            }
                            break;

                        // Hovering only Lines[1]: -1 becomes 1 and 0 becomes 2, while 1 becomes -1
                        // and 2 becomes 0.
                        case 1:
                            {
                                switch (cur.Direction)
                                {
                                    case -1:
                                        cur.Direction = 1;
                                        break;
                                    case 0:
                                        cur.Direction = 2;
                                        break;
                                    case 1:
                                        cur.Direction = -1;
                                        break;
                                    case 2:
                                        cur.Direction = 0;
                                        break;
                                }
                            }
                            break;
                        // Hovering both lines selects both from any state except 2, and clicking
                        // again when both are selected clears them to -1.
                        case 2:
                            {
                                switch (cur.Direction)
                                {
                                    case -1:
                                        cur.Direction = 2;
                                        break;
                                    case 0:
                                        cur.Direction = 2;
                                        break;
                                    case 1:
                                        cur.Direction = 2;
                                        break;
                                    case 2:
                                        cur.Direction = -1;
                                        break;
                                }
                            }
                            break;
                        // A click with nothing hovered leaves Direction unchanged.
                        case -1:
                        default:
                            break;

                    }
                    // Writes the item back so the list holds the updated value, the same way
                    // OnMouseMove stores hover states.
                    edges[i] = cur;

                }
            }
            MainPlugIn.Instance.Documents.Enabled = true;
            return true;
        }

        private void OnDynamicDraw(object sender, GetPointDrawEventArgs e)
        {

            getPoint.DynamicDrawColor = Color.Yellow;
            double pixelsPerUnit;
            // Scale is measured at the world origin; at 50 pixels per unit, pickTolerance becomes
            // 10 / 50 = 0.2 units. The SqrtEpsilon guard avoids a near-infinite tolerance when the
            // scale is close to zero.
            if (e.Viewport.GetWorldToScreenScale(Plane.WorldXY.Origin, out pixelsPerUnit))
            {
                if (pixelsPerUnit > RhinoMath.SqrtEpsilon)
                {
                    pickTolerance = 10 / pixelsPerUnit;
                }
            }
            foreach (FaceLineSet cur in edges)
            {
                // Selected lines are drawn red at width 5 and others white at default width.
                switch (cur.Direction)
                {
                    case 0:
                        e.Display.DrawLine(cur.Lines[0], selectedColor, 5);
                        e.Display.DrawLine(cur.Lines[1], normalColor);
                        break;
                    case 1:
                        e.Display.DrawLine(cur.Lines[0], normalColor);
                        e.Display.DrawLine(cur.Lines[1], selectedColor, 5);
                        break;
                    case 2:
                        e.Display.DrawLine(cur.Lines[0], selectedColor, 5);
                        e.Display.DrawLine(cur.Lines[1], selectedColor, 5);
                        break;
                    default:
                        e.Display.DrawLine(cur.Lines[0], normalColor);
                        e.Display.DrawLine(cur.Lines[1], normalColor);
                        break;
                }
                // The yellow hover outline at width 3 is drawn after the selection colours, so it
                // appears on top.
                switch (cur.OverDirection)
                {
                    case 0:
                        e.Display.DrawLine(cur.Lines[0], hoverColor, 3);
                        break;
                    case 1:
                        e.Display.DrawLine(cur.Lines[1], hoverColor, 3);
                        break;
                    case 2:
                        e.Display.DrawLine(cur.Lines[0], hoverColor, 3);
                        e.Display.DrawLine(cur.Lines[1], hoverColor, 3);
                        break;
                    case -1:
                    default:
                        break;

                }
            }
        }
        private void OnMouseMove(object sender, GetPointMouseEventArgs e)
        {
            Point p = e.WindowPoint;
            Line line;
            // Gets the ray through the cursor pixel from the near to the far frustum plane, which
            // is then tested against each stored line.
            e.Viewport.GetFrustumLine(p.X, p.Y, out line);
            for (int j = 0; j < edges.Count; j++)
            {
                FaceLineSet cur = edges[j];
                bool f, d;
                if (cur.Lines[0].MinimumDistanceTo(line) < pickTolerance)
                {
                    f = true;
                }
                else f = false;

                if (cur.Lines[1].MinimumDistanceTo(line) < pickTolerance)
                {
                    d = true;
                }
                else d = false;

                // Combines the two hits: neither gives -1, both give 2, only Lines[0] gives 0, and
                // only Lines[1] gives 1.
                if (!f && !d) cur.OverDirection = -1;
                if (f)
                {
                    if (d) cur.OverDirection = 2;
                }
                if (f && !d) cur.OverDirection = 0;
                if (!f)
                {
                    if (d) cur.OverDirection = 1;
                }
                edges[j] = cur;
            }
        }
    }
}
