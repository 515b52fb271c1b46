// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
// A view holds one perspective viewport: its camera, client size and construction plane
// are kept, and the projections that the plug-in reads are computed from them.
using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino.Geometry;

namespace Rhino.Display
{
    public class DisplayModeDescription
    {
        private static readonly List<DisplayModeDescription> modes = new List<DisplayModeDescription>
        {
            new DisplayModeDescription("Wireframe"),
            new DisplayModeDescription("Shaded"),
            new DisplayModeDescription("Rendered"),
            new DisplayModeDescription("Ghosted"),
            new DisplayModeDescription("X-Ray")
        };

        private DisplayModeDescription(string englishName)
        {
            EnglishName = englishName;
            Id = Guid.NewGuid();
        }

        public string EnglishName { get; private set; }
        public Guid Id { get; private set; }

        public static DisplayModeDescription FindByName(string englishName)
        {
            return modes.Find(m => string.Equals(m.EnglishName, englishName, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class RhinoView
    {
        private readonly RhinoViewport viewport;

        internal RhinoView()
        {
            viewport = new RhinoViewport();
        }

        public RhinoViewport ActiveViewport { get { return viewport; } }

        // The host's one view: the document's active view.
        internal static RhinoView Active
        {
            get
            {
                if (active == null)
                    active = new RhinoView();
                return active;
            }
        }

        private static RhinoView active;

        public void Redraw()
        {
            var doc = RhinoDoc.ActiveDoc;
            DisplayPipeline.DrawFrame(this, doc == null ? null : doc.Objects);
        }

        /// <summary>
        /// The view fills the host's main window, so its client area is the window's.
        /// </summary>
        public Point ClientToScreen(Point clientPoint)
        {
            var main = RhinoApp.MainForm;
            return main == null ? clientPoint : main.PointToScreen(clientPoint);
        }
    }

    public class RhinoViewport
    {
        // Vertical half angle of a 50 mm lens on 24 mm high film.
        private static readonly double halfAngle = Math.Atan(12.0 / 50.0);

        private Plane constructionPlane = Plane.WorldXY;
        private readonly Point3d location = new Point3d(60, -80, 50);
        private readonly Point3d target = Point3d.Origin;

        private static readonly Size defaultSize = new Size(800, 600);

        internal RhinoViewport()
        {
            Id = Guid.NewGuid();
            DisplayMode = DisplayModeDescription.FindByName("Shaded");
        }

        public Guid Id { get; private set; }
        /// <summary>
        /// The client size of the host's main window, which the view fills.
        /// </summary>
        public Size Size
        {
            get
            {
                var main = RhinoApp.MainForm;
                return main == null ? defaultSize : main.ClientSize;
            }
        }
        public DisplayModeDescription DisplayMode { get; private set; }
        public Point3d CameraLocation { get { return location; } }
        public Point3d CameraTarget { get { return target; } }

        public Vector3d CameraDirection
        {
            get
            {
                Vector3d dir = target - location;
                dir.Unitize();
                return dir;
            }
        }

        public Plane ConstructionPlane()
        {
            return constructionPlane;
        }

        public void SetConstructionPlane(Plane plane)
        {
            constructionPlane = plane;
        }

        // Distance from the camera to the image plane, in pixels.
        private double Focal
        {
            get { return Math.Max(1, Size.Height) / 2.0 / Math.Tan(halfAngle); }
        }

        private double Near { get { return location.DistanceTo(target) * 0.001; } }
        private double Far { get { return location.DistanceTo(target) * 1000.0; } }

        private void CameraFrame(out Vector3d x, out Vector3d y, out Vector3d z)
        {
            z = location - target;
            z.Unitize();
            x = Vector3d.CrossProduct(Vector3d.ZAxis, z);
            if (!x.Unitize())
                x = Vector3d.XAxis;
            y = Vector3d.CrossProduct(z, x);
            y.Unitize();
        }

        // Direction from the camera through a client point, scaled to depth 1.
        private Vector3d Ray(double clientX, double clientY)
        {
            CameraFrame(out Vector3d x, out Vector3d y, out Vector3d z);
            double f = Focal;
            return x * ((clientX - Size.Width / 2.0) / f) - y * ((clientY - Size.Height / 2.0) / f) - z;
        }

        /// <summary>
        /// The line under a client point, from the far plane to the near plane.
        /// </summary>
        public bool GetFrustumLine(double screenX, double screenY, out Line worldLine)
        {
            Vector3d ray = Ray(screenX, screenY);
            worldLine = new Line(location + ray * Far, location + ray * Near);
            return location.DistanceTo(target) > 0;
        }

        public BoundingBox GetFrustumBoundingBox()
        {
            var corners = new List<Point3d>();
            foreach (var c in new[] { new Point(0, 0), new Point(Size.Width, 0), new Point(0, Size.Height), new Point(Size.Width, Size.Height) })
            {
                Vector3d ray = Ray(c.X, c.Y);
                corners.Add(location + ray * Near);
                corners.Add(location + ray * Far);
            }
            return new BoundingBox(corners);
        }

        public Point2d WorldToClient(Point3d worldPoint)
        {
            CameraFrame(out Vector3d x, out Vector3d y, out Vector3d z);
            Vector3d v = worldPoint - location;
            double depth = -(v * z);
            if (depth <= 0)
                depth = Near;
            double f = Focal;
            return new Point2d(Size.Width / 2.0 + (v * x) / depth * f, Size.Height / 2.0 - (v * y) / depth * f);
        }

        /// <summary>
        /// Pixels per world unit at a point, from its depth in front of the camera.
        /// </summary>
        public bool GetWorldToScreenScale(Point3d pointInFrustum, out double pixelsPerUnit)
        {
            CameraFrame(out Vector3d x, out Vector3d y, out Vector3d z);
            double depth = -((pointInFrustum - location) * z);
            if (depth <= 0)
            {
                pixelsPerUnit = 0;
                return false;
            }
            pixelsPerUnit = Focal / depth;
            return true;
        }
    }
}
