// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
// The pipeline accepts every draw call and draws nothing; its depth state and the
// bounding box that the conduits add to are kept.
using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino.Geometry;

namespace Rhino.Display
{
    public enum PointStyle
    {
        Simple = 0,
        ControlPoint = 1,
        ActivePoint = 2,
        X = 3
    }

    public enum DepthMode
    {
        Neutral = 0,
        AlwaysInFront = 1,
        AlwaysInBack = 2
    }

    public enum ZBiasMode
    {
        Disabled = 0,
        TowardsCamera = 1,
        AwayFromCamera = 2
    }

    public class DisplayPipeline
    {
        private static bool drawing;
        private readonly Stack<bool> depthTesting = new Stack<bool>();
        private readonly Stack<bool> depthWriting = new Stack<bool>();

        internal DisplayPipeline(RhinoViewport viewport)
        {
            Viewport = viewport;
            DepthTesting = true;
            DepthWriting = true;
        }

        public static event EventHandler<CalculateBoundingBoxEventArgs> CalculateBoundingBox;
        public static event EventHandler<CalculateBoundingBoxEventArgs> CalculateBoundingBoxZoomExtents;
        public static event EventHandler<DrawEventArgs> PreDrawObjects;
        public static event EventHandler<DrawObjectEventArgs> PreDrawObject;
        public static event EventHandler<DrawEventArgs> PostDrawObjects;
        public static event EventHandler<DrawEventArgs> DrawOverlay;

        public RhinoViewport Viewport { get; private set; }
        public DepthMode DepthMode { get; set; }
        public ZBiasMode ZBiasMode { get; set; }
        internal bool DepthTesting { get; private set; }
        internal bool DepthWriting { get; private set; }

        /// <summary>
        /// One frame of the view: the bounding box pass, then the draw events in the host's order.
        /// </summary>
        internal static void DrawFrame(RhinoView view, IEnumerable<DocObjects.RhinoObject> objects)
        {
            // A redraw asked for while a frame is drawn is dropped, as the host does.
            if (drawing)
                return;
            drawing = true;
            try
            {
                DrawFrameCore(view, objects == null ? null : new List<DocObjects.RhinoObject>(objects));
            }
            finally
            {
                drawing = false;
            }
        }

        private static void DrawFrameCore(RhinoView view, List<DocObjects.RhinoObject> objects)
        {
            var pipeline = new DisplayPipeline(view.ActiveViewport);
            var box = new CalculateBoundingBoxEventArgs(pipeline);
            Raise(CalculateBoundingBox, box);
            var draw = new DrawEventArgs(pipeline);
            Raise(PreDrawObjects, draw);
            if (objects != null)
            {
                foreach (var obj in objects)
                {
                    if (!obj.Visible)
                        continue;
                    var e = new DrawObjectEventArgs(pipeline, obj);
                    Raise(PreDrawObject, e);
                    if (e.DrawObject)
                        Run(() => obj.DrawObject(draw));
                }
            }
            Raise(PostDrawObjects, draw);
            Raise(DrawOverlay, draw);
        }

        internal static void Raise<T>(EventHandler<T> handlers, T e) where T : EventArgs
        {
            if (handlers == null)
                return;
            foreach (EventHandler<T> handler in handlers.GetInvocationList())
                Run(() => handler(null, e));
        }

        // As the host does, a failing conduit or object draw is reported and the frame goes on.
        private static void Run(Action draw)
        {
            try
            {
                draw();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Display error: " + ex.Message);
            }
        }

        public void PushDepthTesting(bool enable)
        {
            depthTesting.Push(DepthTesting);
            DepthTesting = enable;
        }

        public void PopDepthTesting()
        {
            if (depthTesting.Count > 0)
                DepthTesting = depthTesting.Pop();
        }

        public void PushDepthWriting(bool enable)
        {
            depthWriting.Push(DepthWriting);
            DepthWriting = enable;
        }

        public void PopDepthWriting()
        {
            if (depthWriting.Count > 0)
                DepthWriting = depthWriting.Pop();
        }

        /// <summary>
        /// Each drawing method here has an empty body. The arguments are accepted and nothing
        /// reaches the viewport, whereas RhinoCommon's pipeline renders each point, line, curve,
        /// mesh, dot, text and sprite into the view being drawn.
        /// </summary>
        public void DrawPoint(Point3d point, Color color) { }
        public void DrawPoint(Point3d point, PointStyle style, int radius, Color color) { }
        public void DrawPoints(IEnumerable<Point3d> points, PointStyle style, int radius, Color color) { }
        public void DrawLine(Line line, Color color) { }
        public void DrawLine(Line line, Color color, int thickness) { }
        public void DrawLine(Point3d from, Point3d to, Color color, int thickness) { }
        public void DrawDottedLine(Line line, Color color) { }
        public void DrawDottedLine(Point3d from, Point3d to, Color color) { }
        public void DrawArrow(Line line, Color color) { }
        public void DrawArrow(Line line, Color color, double screenSize, double relativeSize) { }
        public void DrawDirectionArrow(Point3d location, Vector3d direction, Color color) { }
        public void DrawPolyline(IEnumerable<Point3d> polyline, Color color) { }
        public void DrawPolyline(IEnumerable<Point3d> polyline, Color color, int thickness) { }
        public void DrawPolygon(IEnumerable<Point3d> points, Color color, bool filled) { }
        public void DrawCurve(Curve curve, Color color) { }
        public void DrawCurve(Curve curve, Color color, int thickness) { }
        public void DrawArc(Arc arc, Color color, int thickness) { }
        public void DrawCircle(Circle circle, Color color, int thickness) { }
        public void DrawMeshShaded(Mesh mesh, DisplayMaterial material) { }
        public void DrawMeshShaded(Mesh mesh, DisplayMaterial material, int[] faceIndices) { }
        public void DrawMeshWires(Mesh mesh, Color color) { }
        public void DrawDot(Point3d worldPosition, string text) { }
        public void DrawDot(Point3d worldPosition, string text, Color dotColor, Color textColor) { }
        public void Draw2dText(string text, Color color, Point3d worldPosition, bool middleJustified) { }
        public void Draw2dText(string text, Color color, Point2d screenPosition, bool middleJustified) { }
        public void Draw2dText(string text, Color color, Point2d screenPosition, bool middleJustified, int height) { }
        public void Draw2dText(string text, Color color, Point2d screenPosition, bool middleJustified, int height, string fontface) { }
        public void DrawSprite(DisplayBitmap bitmap, Point2d screenLocation, float size) { }
        public void DrawConstructionPlane(DocObjects.ConstructionPlane constructionPlane) { }
    }

    public class DrawEventArgs : EventArgs
    {
        internal DrawEventArgs(DisplayPipeline display)
        {
            Display = display;
        }

        public DisplayPipeline Display { get; private set; }
        public RhinoViewport Viewport { get { return Display.Viewport; } }
        public RhinoDoc RhinoDoc { get { return RhinoDoc.ActiveDoc; } }
    }

    public class DrawObjectEventArgs : DrawEventArgs
    {
        internal DrawObjectEventArgs(DisplayPipeline display, DocObjects.RhinoObject rhinoObject)
            : base(display)
        {
            RhinoObject = rhinoObject;
            DrawObject = true;
        }

        public DocObjects.RhinoObject RhinoObject { get; private set; }
        public bool DrawObject { get; set; }
    }

    public class CalculateBoundingBoxEventArgs : DrawEventArgs
    {
        private BoundingBox box = BoundingBox.Empty;

        internal CalculateBoundingBoxEventArgs(DisplayPipeline display)
            : base(display)
        {
        }

        public BoundingBox BoundingBox { get { return box; } }

        public void IncludeBoundingBox(BoundingBox box)
        {
            this.box.Union(box);
        }
    }
}
