/*
 * Draws a strip of icon buttons centered at the top of one Rhino viewport and turns clicks on them
 * into gumball mode changes or scripted commands. OnDrawOverlay is hooked to the display pipeline
 * while OverlayEnabled is true. Each frame it lays out the button rectangles from the viewport
 * width and draws frames and icons. OnMouseMove hit-tests the mouse against those stored
 * rectangles and records hover flags and the viewport, and OnMouseDown reads the flags to act and
 * then raises Clicked. Because layout, hover flags and the active viewport are shared fields,
 * hit-testing relies on an earlier draw and drawing relies on an earlier mouse move.
 */
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.UI;
using System;
using System.Drawing;
using System.Windows.Forms;
namespace SurfaceTools
{
    /// <summary>
    /// Acts as both a mouse callback and a display-pipeline overlay. The two sides share only
    /// fields, and both run while OverlayEnabled is true, since that setter also drives Enabled.
    /// </summary>
    public class GumballToolbar : MouseCallback
    {
        /// <summary>
        /// Icon sprites drawn on top of the button frames, one per button. The pivot button has a
        /// locked and an unlocked variant, and the display-mode button has one icon per
        /// visualization mode.
        /// </summary>
        private readonly DisplayBitmap goDownBitmap;
        private readonly DisplayBitmap goUpBitmap;
        private readonly DisplayBitmap moveBitmap;
        private readonly DisplayBitmap rotateBitmap;
        private readonly DisplayBitmap scaleBitmap;
        private readonly DisplayBitmap pivotBitmap;
        private readonly DisplayBitmap pivotLockedBitmap;
        /// <summary>
        /// Frame sprites drawn under each icon: plain, "on" for the active mode or state, and
        /// hover.
        /// </summary>
        private readonly DisplayBitmap buttonBitmap;
        private readonly DisplayBitmap buttonOnBitmap;
        private readonly DisplayBitmap buttonOverBitmap;
        private readonly DisplayBitmap edgeSelectionBitmap;
        private readonly DisplayBitmap faceSelectionBitmap;
        private readonly DisplayBitmap objectSelectionBitmap;
        private readonly DisplayBitmap vertexSelectionBitmap;
        private readonly DisplayBitmap basicDisplayBitmap;
        private readonly DisplayBitmap smoothDisplayBitmap;
        /// <summary>
        /// Hover flags. OnMouseMove refreshes them against the rectangles from the last draw, and
        /// OnMouseDown and OnDrawOverlay read them.
        /// </summary>
        private bool overMove;
        private bool overGoUp;
        private bool overGoDown;
        private bool overDisplayMode;
        private bool overRotate;
        private bool overScale;
        private bool overPivot;
        private bool overObjectSelection;
        private bool overFaceSelection;
        private bool overEdgeSelection;
        private bool overVertexSelection;
        private bool overToolbar;
        /// <summary>
        /// Viewport the mouse last moved over. Null until the first mouse move, and until then
        /// OnDrawOverlay draws nothing.
        /// </summary>
        private RhinoViewport activeViewport;
        private bool overlayEnabled;
        /// <summary>
        /// Checked only in OnDrawOverlay, so it hides the drawing but leaves the mouse callback
        /// running against the last drawn rectangles.
        /// </summary>
        public bool SuppressOverlay;
        /// <summary>
        /// Screen rectangles in viewport pixels, rebuilt on every draw. Before the first draw they
        /// are all zero-sized at the origin, so IsInside reports false for every button.
        /// </summary>
        private Rectangle moveRect;
        private Rectangle goUpRect;
        private Rectangle goDownRect;
        private Rectangle displayModeRect;
        private Rectangle rotateRect;
        private Rectangle scaleRect;
        private Rectangle pivotRect;
        private Rectangle objectSelectionRect;
        private Rectangle faceSelectionRect;
        private Rectangle edgeSelectionRect;
        private Rectangle vertexSelectionRect;
        private Rectangle toolbarRect;
        /// <summary>
        /// Fixed strip size of 400 by 40 pixels. The last button ends at x offset 395, so all
        /// buttons fit inside it.
        /// </summary>
        private Size toolbarSize;
        /// <summary>
        /// Backing delegate for Clicked, combined and removed through the compare-exchange loops
        /// below.
        /// </summary>
        private EventHandler clicked;
        /// <summary>
        /// Loads every sprite once up front. The callback starts disabled so no mouse events are
        /// handled until OverlayEnabled is set.
        /// </summary>
        public GumballToolbar()
        {
            moveBitmap = new DisplayBitmap(IconResources.ICO_GUMBALLMODE_MOVE);
            rotateBitmap = new DisplayBitmap(IconResources.ICO_GUMBALLMODE_ROTATE);
            scaleBitmap = new DisplayBitmap(IconResources.ICO_GUMBALLMODE_SCALE);
            pivotBitmap = new DisplayBitmap(IconResources.ICO_GUMBALLSETPIVOT);
            pivotLockedBitmap = new DisplayBitmap(IconResources.ICO_GUMBALLSETPIVOT_LOCKED);
            objectSelectionBitmap = new DisplayBitmap(IconResources.ICO_SELECTIONMODE_OBJECT);
            faceSelectionBitmap = new DisplayBitmap(IconResources.ICO_SELECTIONMODE_FACE);
            edgeSelectionBitmap = new DisplayBitmap(IconResources.ICO_SELECTIONMODE_EDGE);
            vertexSelectionBitmap = new DisplayBitmap(IconResources.ICO_SELECTIONMODE_VERTEX);
            goUpBitmap = new DisplayBitmap(IconResources.ICO_GOUP);
            goDownBitmap = new DisplayBitmap(IconResources.ICO_GODOWN);
            basicDisplayBitmap = new DisplayBitmap(IconResources.ICO_DISPLAYMODE_BASIC);
            smoothDisplayBitmap = new DisplayBitmap(IconResources.ICO_DISPLAYMODE_SMOOTH);
            buttonBitmap = new DisplayBitmap(IconResources.ICO_RECTANGLE35);
            buttonOverBitmap = new DisplayBitmap(IconResources.ICO_RECTANGLEOVER35);
            buttonOnBitmap = new DisplayBitmap(IconResources.ICO_RECTANGLEON35);
            toolbarSize = new Size(400, 40);
            Enabled = false;
        }
        public bool OverlayEnabled
        {
            get
            {
                return overlayEnabled;
            }
            // Keeps the mouse callback and the overlay handler switched on and off together.
            // Turning it off unsubscribes OnDrawOverlay, and turning it on subscribes it.
            set
            {
                overlayEnabled = value;
                Enabled = value;
                if (overlayEnabled)
                {
                    DisplayPipeline.DrawOverlay += OnDrawOverlay;
                    return;
                }
                DisplayPipeline.DrawOverlay -= OnDrawOverlay;
            }
        }
        /// <summary>
        /// Custom accessors that update the handler list without a lock. Each one reads the current
        /// delegate, builds the combined or reduced one, and swaps it in only if no other thread
        /// changed the field meanwhile.
        /// </summary>
        public event EventHandler Clicked
        {
            add
            {
                EventHandler eventHandler = clicked;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
                    // CompareExchange returns the value that was in the field. If it differs from
                    // the one read, another thread won the race, and the loop retries with that
                    // newer value.
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref clicked, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler eventHandler = clicked;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref clicked, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }
        /// <summary>
        /// Records which viewport the mouse is in and which button, if any, lies under the pointer,
        /// using the rectangles from the last draw. Rectangles for another viewport can match here,
        /// but OnDrawOverlay only draws in the recorded viewport.
        /// </summary>
        protected override void OnMouseMove(MouseCallbackEventArgs e)
        {

            activeViewport = e.View.ActiveViewport;
            overMove = IsInside(moveRect, e.ViewportPoint);
            overRotate = IsInside(rotateRect, e.ViewportPoint);
            overScale = IsInside(scaleRect, e.ViewportPoint);
            overPivot = IsInside(pivotRect, e.ViewportPoint);
            overObjectSelection = IsInside(objectSelectionRect, e.ViewportPoint);
            overFaceSelection = IsInside(faceSelectionRect, e.ViewportPoint);
            overEdgeSelection = IsInside(edgeSelectionRect, e.ViewportPoint);
            overVertexSelection = IsInside(vertexSelectionRect, e.ViewportPoint);
            overGoUp = IsInside(goUpRect, e.ViewportPoint);
            overGoDown = IsInside(goDownRect, e.ViewportPoint);
            overDisplayMode = IsInside(displayModeRect, e.ViewportPoint);
            // Whole-strip test, used to swallow clicks that land on the toolbar background as well
            // as on buttons.
            overToolbar = IsInside(toolbarRect, e.ViewportPoint);
            base.OnMouseMove(e);
        }
        /// <summary>
        /// Cancelling keeps a double click on the toolbar from reaching Rhino's own handling, such
        /// as selecting or editing the object behind it.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseCallbackEventArgs e)
        {

            if (overToolbar)
            {
                e.Cancel = true;
            }
            base.OnMouseDoubleClick(e);
        }
        /// <summary>
        /// Acts on the button under the pointer. The rectangles never overlap, because buttons are
        /// 30 pixels wide and at least 35 apart, so at most one of the branches below runs per
        /// click.
        /// </summary>
        protected override void OnMouseDown(MouseCallbackEventArgs e)
        {
            // Cancelling stops Rhino from also treating the click as a pick in the viewport. The
            // button actions below still run.
            if (overToolbar)
            {
                e.Cancel = true;
            }
            // The mode is read once here. Since only one branch can run, the later SetMode calls
            // do not affect these checks.
            GizmoController instance = GizmoController.GetInstance();
            // Move, rotate and scale toggle the same way. Clicking the button of the current mode
            // returns to None, and clicking any other mode switches to it, for example Rotate to
            // Move.
            if (overMove)
            {
                if (instance.Mode == GumballMode.Move)
                {
                    GizmoController.GetInstance().SetMode(GumballMode.None);
                }
                else
                {
                    GizmoController.GetInstance().SetMode(GumballMode.Move);
                }
            }
            if (overRotate)
            {
                if (instance.Mode == GumballMode.Rotate)
                {
                    GizmoController.GetInstance().SetMode(GumballMode.None);
                }
                else
                {
                    GizmoController.GetInstance().SetMode(GumballMode.Rotate);
                }
            }
            if (overScale)
            {
                if (instance.Mode == GumballMode.Scale)
                {
                    GizmoController.GetInstance().SetMode(GumballMode.None);
                }
                else
                {
                    GizmoController.GetInstance().SetMode(GumballMode.Scale);
                }
            }
            // A right click on the pivot button clears any active gumball mode, and any other
            // button runs the pivot script.
            if (overPivot)
            {
                if (e.Button == MouseButtons.Right)
                {
                    if (instance.Mode != GumballMode.None)
                    {
                        GizmoController.GetInstance().SetMode(GumballMode.None);
                    }
                } else
                {
                    // Runs the resource string as a command script with echo off.
                    RhinoApp.RunScript(StringResources.GetString(51547), false);
                }
            }

            // Each selection and navigation button just runs its own resource script. The
            // resulting state shows up on the next draw through the active settings.
            if (overObjectSelection)
            {
                RhinoApp.RunScript(StringResources.GetString(51594), false);
            }
            if (overFaceSelection)
            {
                RhinoApp.RunScript(StringResources.GetString(51659), false);
            }
            if (overEdgeSelection)
            {
                RhinoApp.RunScript(StringResources.GetString(51720), false);
            }
            if (overVertexSelection)
            {
                RhinoApp.RunScript(StringResources.GetString(51781), false);
            }
            if (overGoUp)
            {
                RhinoApp.RunScript(StringResources.GetString(17024), false);
            }
            if (overGoDown)
            {
                RhinoApp.RunScript(StringResources.GetString(17055), false);
            }
            // The display-mode button picks its script from the current visualization mode. Modes
            // other than Basic and Smooth run nothing.
            if (overDisplayMode)
            {
               
                    switch (MainPlugIn.Core.ActiveSettings.VisualizationMode)
                    {
                        case VisualizationMode2.Basic:
                            RhinoApp.RunScript(StringResources.GetString(51846), false);
                            break;
                        case VisualizationMode2.Smooth:
                            RhinoApp.RunScript(StringResources.GetString(51881), false);
                            break;
                    }

            }
            // Raised on every mouse down the callback receives, including clicks outside the
            // toolbar, with null event args.
            if (clicked != null)
            {
                clicked(this, null);
            }
        }
        /// <summary>
        /// Draws the toolbar in three passes so later sprites cover earlier ones. First come the
        /// "on" frames for the active mode and state, then a hover or plain frame for every button,
        /// then the icons.
        /// </summary>
        private void OnDrawOverlay(object sender, DrawEventArgs e)
        {
            GizmoController instance = GizmoController.GetInstance();
            // Kept as a guard even though disabling unsubscribes this handler.
            if (!overlayEnabled)
            {
                return;
            }
            if (SuppressOverlay)
            {
                return;
            }
            if (activeViewport == null)
            {
                return;
            }
            // The pipeline calls this for every viewport it redraws, so the strip appears only in
            // the viewport the mouse last moved over.
            if (activeViewport.Id != e.Viewport.Id)
            {
                return;
            }
            Size size = e.Viewport.Size;
            Size buttonSize = new Size(30, 30);
            // Centers the strip horizontally 5 pixels below the top edge. For a 1000-pixel-wide
            // viewport, X is 500 minus 200, which gives 300, and the strip spans 300 to 700.
            toolbarRect = new Rectangle(size.Width / 2 - toolbarSize.Width / 2, 5, toolbarSize.Width, toolbarSize.Height);
            // Buttons sit 5 pixels below the strip top and step 35 pixels apart. For a strip at X
            // 300, move sits at 300, rotate at 335, scale at 370 and pivot at 405, all at Y 10.
            moveRect = new Rectangle(toolbarRect.Location.X, toolbarRect.Location.Y + 5, 30, 30);
            rotateRect = new Rectangle(toolbarRect.Location.X + 35, toolbarRect.Location.Y + 5, 30, 30);
            scaleRect = new Rectangle(toolbarRect.Location.X + 70, toolbarRect.Location.Y + 5, 30, 30);
            pivotRect = new Rectangle(toolbarRect.Location.X + 105, toolbarRect.Location.Y + 5, 30, 30);
            // Each new group begins 40 pixels after the previous button rather than 35, leaving a
            // 10-pixel gap. This happens at the selection group here, the navigation group at 290
            // and the display-mode button at 365.
            objectSelectionRect = new Rectangle(toolbarRect.Location.X + 145, toolbarRect.Location.Y + 5, 30, 30);
            faceSelectionRect = new Rectangle(toolbarRect.Location.X + 180, toolbarRect.Location.Y + 5, 30, 30);
            edgeSelectionRect = new Rectangle(toolbarRect.Location.X + 215, toolbarRect.Location.Y + 5, 30, 30);
            vertexSelectionRect = new Rectangle(toolbarRect.Location.X + 250, toolbarRect.Location.Y + 5, 30, 30);
            goUpRect = new Rectangle(toolbarRect.Location.X + 290, toolbarRect.Location.Y + 5, 30, 30);
            goDownRect = new Rectangle(toolbarRect.Location.X + 325, toolbarRect.Location.Y + 5, 30, 30);
            displayModeRect = new Rectangle(toolbarRect.Location.X + 365, toolbarRect.Location.Y + 5, 30, 30);
            // The active mode button gets the "on" frame. Clearing its drawn hover state means it never
            // shows the hover frame, so it gets the plain frame drawn over the "on" one.
            bool showOverMove = overMove;
            bool showOverRotate = overRotate;
            bool showOverScale = overScale;
            // Only Move, Rotate and Scale get an "on" frame. With no mode, no mode button is
            // highlighted.
            switch (instance.Mode)
            {
                case GumballMode.Move:
                    showOverMove = false;
                    e.Display.DrawSprite(buttonOnBitmap, new Point2d(moveRect.Location.X + buttonSize.Width / 2, moveRect.Location.Y + buttonSize.Height / 2), 30f);
                    break;
                case GumballMode.Rotate:
                    showOverRotate = false;
                    e.Display.DrawSprite(buttonOnBitmap, new Point2d(rotateRect.Location.X + buttonSize.Width / 2, rotateRect.Location.Y + buttonSize.Height / 2), 30f);
                    break;
                case GumballMode.Scale:
                    showOverScale = false;
                    e.Display.DrawSprite(buttonOnBitmap, new Point2d(scaleRect.Location.X + buttonSize.Width / 2, scaleRect.Location.Y + buttonSize.Height / 2), 30f);
                    break;
            }
            // A locked plane highlights the pivot button. The hover or plain frame below is still
            // drawn over it, because overPivot is not cleared.
            if (instance.LockPlane)
            {
                e.Display.DrawSprite(buttonOnBitmap, new Point2d(pivotRect.Location.X + buttonSize.Width / 2, pivotRect.Location.Y + buttonSize.Height / 2), 30f);
            }
            // Marks the button that matches the active selection mode with the "on" frame. Modes
            // not listed leave every selection button unmarked.
            switch (MainPlugIn.Core.ActiveSettings.SelectionMode2)
            {
                case SelectionMode2.Light:
                    overObjectSelection = false;
                    e.Display.DrawSprite(buttonOnBitmap, new Point2d(objectSelectionRect.Location.X + buttonSize.Width / 2, objectSelectionRect.Location.Y + buttonSize.Height / 2), 30f);
                    break;
                case SelectionMode2.Face2:
                    overFaceSelection = false;
                    e.Display.DrawSprite(buttonOnBitmap, new Point2d(faceSelectionRect.Location.X + buttonSize.Width / 2, faceSelectionRect.Location.Y + buttonSize.Height / 2), 30f);
                    break;
                case SelectionMode2.Edge2:
                    overEdgeSelection = false;
                    e.Display.DrawSprite(buttonOnBitmap, new Point2d(edgeSelectionRect.Location.X + buttonSize.Width / 2, edgeSelectionRect.Location.Y + buttonSize.Height / 2), 30f);
                    break;
                case SelectionMode2.Maximum:
                    overVertexSelection = false;
                    e.Display.DrawSprite(buttonOnBitmap, new Point2d(vertexSelectionRect.Location.X + buttonSize.Width / 2, vertexSelectionRect.Location.Y + buttonSize.Height / 2), 30f);
                    break;
            }
            // Second pass: every button gets exactly one frame, the hover frame when flagged and
            // otherwise the plain one. Sprites are centered on the rectangle, for example at 315,
            // 25 for a move rect at 300, 10.
            if (showOverMove)
            {
                e.Display.DrawSprite(buttonOverBitmap, new Point2d(moveRect.Location.X + buttonSize.Width / 2, moveRect.Location.Y + buttonSize.Height / 2), 30f);
            }
            else
            {
                e.Display.DrawSprite(buttonBitmap, new Point2d(moveRect.Location.X + buttonSize.Width / 2, moveRect.Location.Y + buttonSize.Height / 2), 30f);
            }
            if (showOverRotate)
            {
                e.Display.DrawSprite(buttonOverBitmap, new Point2d(rotateRect.Location.X + buttonSize.Width / 2, rotateRect.Location.Y + buttonSize.Height / 2), 30f);
            }
            else
            {
                e.Display.DrawSprite(buttonBitmap, new Point2d(rotateRect.Location.X + buttonSize.Width / 2, rotateRect.Location.Y + buttonSize.Height / 2), 30f);
            }
            if (showOverScale)
            {
                e.Display.DrawSprite(buttonOverBitmap, new Point2d(scaleRect.Location.X + buttonSize.Width / 2, scaleRect.Location.Y + buttonSize.Height / 2), 30f);
            }
            else
            {
                e.Display.DrawSprite(buttonBitmap, new Point2d(scaleRect.Location.X + buttonSize.Width / 2, scaleRect.Location.Y + buttonSize.Height / 2), 30f);
            }
            if (overPivot)
            {
                e.Display.DrawSprite(buttonOverBitmap, new Point2d(pivotRect.Location.X + buttonSize.Width / 2, pivotRect.Location.Y + buttonSize.Height / 2), 30f);
            }
            else
            {
                e.Display.DrawSprite(buttonBitmap, new Point2d(pivotRect.Location.X + buttonSize.Width / 2, pivotRect.Location.Y + buttonSize.Height / 2), 30f);
            }
            if (overObjectSelection)
            {
                e.Display.DrawSprite(buttonOverBitmap, new Point2d(objectSelectionRect.Location.X + buttonSize.Width / 2, objectSelectionRect.Location.Y + buttonSize.Height / 2), 30f);
            }
            else
            {
                e.Display.DrawSprite(buttonBitmap, new Point2d(objectSelectionRect.Location.X + buttonSize.Width / 2, objectSelectionRect.Location.Y + buttonSize.Height / 2), 30f);
            }
            if (overFaceSelection)
            {
                e.Display.DrawSprite(buttonOverBitmap, new Point2d(faceSelectionRect.Location.X + buttonSize.Width / 2, faceSelectionRect.Location.Y + buttonSize.Height / 2), 30f);
            }
            else
            {
                e.Display.DrawSprite(buttonBitmap, new Point2d(faceSelectionRect.Location.X + buttonSize.Width / 2, faceSelectionRect.Location.Y + buttonSize.Height / 2), 30f);
            }
            if (overEdgeSelection)
            {
                e.Display.DrawSprite(buttonOverBitmap, new Point2d(edgeSelectionRect.Location.X + buttonSize.Width / 2, edgeSelectionRect.Location.Y + buttonSize.Height / 2), 30f);
            }
            else
            {
                e.Display.DrawSprite(buttonBitmap, new Point2d(edgeSelectionRect.Location.X + buttonSize.Width / 2, edgeSelectionRect.Location.Y + buttonSize.Height / 2), 30f);
            }
            if (overVertexSelection)
            {
                e.Display.DrawSprite(buttonOverBitmap, new Point2d(vertexSelectionRect.Location.X + buttonSize.Width / 2, vertexSelectionRect.Location.Y + buttonSize.Height / 2), 30f);
            }
            else
            {
                e.Display.DrawSprite(buttonBitmap, new Point2d(vertexSelectionRect.Location.X + buttonSize.Width / 2, vertexSelectionRect.Location.Y + buttonSize.Height / 2), 30f);
            }
            if (overGoUp)
            {
                e.Display.DrawSprite(buttonOverBitmap, new Point2d(goUpRect.Location.X + buttonSize.Width / 2, goUpRect.Location.Y + buttonSize.Height / 2), 30f);
            }
            else
            {
                e.Display.DrawSprite(buttonBitmap, new Point2d(goUpRect.Location.X + buttonSize.Width / 2, goUpRect.Location.Y + buttonSize.Height / 2), 30f);
            }
            if (overGoDown)
            {
                e.Display.DrawSprite(buttonOverBitmap, new Point2d(goDownRect.Location.X + buttonSize.Width / 2, goDownRect.Location.Y + buttonSize.Height / 2), 30f);
            }
            else
            {
                e.Display.DrawSprite(buttonBitmap, new Point2d(goDownRect.Location.X + buttonSize.Width / 2, goDownRect.Location.Y + buttonSize.Height / 2), 30f);
            }
            if (overDisplayMode)
            {
                e.Display.DrawSprite(buttonOverBitmap, new Point2d(displayModeRect.Location.X + buttonSize.Width / 2, displayModeRect.Location.Y + buttonSize.Height / 2), 30f);
            }
            else
            {
                e.Display.DrawSprite(buttonBitmap, new Point2d(displayModeRect.Location.X + buttonSize.Width / 2, displayModeRect.Location.Y + buttonSize.Height / 2), 30f);
            }
            // Third pass: icons go last so they stay visible over any frame.
            e.Display.DrawSprite(moveBitmap, new Point2d(moveRect.Location.X + buttonSize.Width / 2, moveRect.Location.Y + buttonSize.Height / 2), 30f);
            e.Display.DrawSprite(rotateBitmap, new Point2d(rotateRect.Location.X + buttonSize.Width / 2, rotateRect.Location.Y + buttonSize.Height / 2), 30f);
            e.Display.DrawSprite(scaleBitmap, new Point2d(scaleRect.Location.X + buttonSize.Width / 2, scaleRect.Location.Y + buttonSize.Height / 2), 30f);
            // The pivot icon follows the same LockPlane flag that drew its "on" frame.
            if (instance.LockPlane)
            {
                e.Display.DrawSprite(pivotLockedBitmap, new Point2d(pivotRect.Location.X + buttonSize.Width / 2, pivotRect.Location.Y + buttonSize.Height / 2), 30f);
            }
            else
            {
                e.Display.DrawSprite(pivotBitmap, new Point2d(pivotRect.Location.X + buttonSize.Width / 2, pivotRect.Location.Y + buttonSize.Height / 2), 30f);
            }
            e.Display.DrawSprite(objectSelectionBitmap, new Point2d(objectSelectionRect.Location.X + buttonSize.Width / 2, objectSelectionRect.Location.Y + buttonSize.Height / 2), 30f);
            e.Display.DrawSprite(faceSelectionBitmap, new Point2d(faceSelectionRect.Location.X + buttonSize.Width / 2, faceSelectionRect.Location.Y + buttonSize.Height / 2), 30f);
            e.Display.DrawSprite(edgeSelectionBitmap, new Point2d(edgeSelectionRect.Location.X + buttonSize.Width / 2, edgeSelectionRect.Location.Y + buttonSize.Height / 2), 30f);
            e.Display.DrawSprite(vertexSelectionBitmap, new Point2d(vertexSelectionRect.Location.X + buttonSize.Width / 2, vertexSelectionRect.Location.Y + buttonSize.Height / 2), 30f);
            e.Display.DrawSprite(goUpBitmap, new Point2d(goUpRect.Location.X + buttonSize.Width / 2, goUpRect.Location.Y + buttonSize.Height / 2), 30f);
            e.Display.DrawSprite(goDownBitmap, new Point2d(goDownRect.Location.X + buttonSize.Width / 2, goDownRect.Location.Y + buttonSize.Height / 2), 30f);
            // The display-mode icon depends on the visualization mode. Other modes return with
            // only the frame drawn for that button.
            switch (MainPlugIn.Core.ActiveSettings.VisualizationMode)
            {
                default:
                    return;
                case VisualizationMode2.Basic:
                    e.Display.DrawSprite(basicDisplayBitmap, new Point2d(displayModeRect.Location.X + buttonSize.Width / 2, displayModeRect.Location.Y + buttonSize.Height / 2), 30f);
                    return;
                case VisualizationMode2.Smooth:
                    e.Display.DrawSprite(smoothDisplayBitmap, new Point2d(displayModeRect.Location.X + buttonSize.Width / 2, displayModeRect.Location.Y + buttonSize.Height / 2), 30f);
                    // Writes the smooth level as white text, 12 high, centered on the button over
                    // the icon, using the font named by the resource string.
                    e.Display.Draw2dText(MainPlugIn.Core.ActiveSettings.SmoothLevel.ToString(), Color.White, new Point2d(displayModeRect.Location.X + buttonSize.Width / 2, displayModeRect.Location.Y + buttonSize.Height / 2), true, 12, StringResources.GetString(51914));
                    return;
            }
        }
        /// <summary>
        /// Strict inequalities make edge pixels count as outside. For a rect at X 300 with width
        /// 30, X values 301 to 329 hit, while 300 and 330 do not. When offset is true, the point is
        /// shifted 12 pixels right and down before the test.
        /// </summary>
        private bool IsInside(Rectangle rect, Point location, bool offset = false)
        {
            Point point = location;
            if (offset)
            {
                point = new Point(location.X + 12, location.Y + 12);
            }
            if (point.X > rect.Left && point.X < rect.Right && point.Y > rect.Top && point.Y < rect.Bottom)
            {
                return true;
            }
            return false;
        }
    }
}
