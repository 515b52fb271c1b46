using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.UI;
using Xunit;

namespace SurfaceTools.Tests
{
    public class PlugInTests
    {
        // The host's stand-in has no pointer, so a mouse event is handed to a callback the way the
        // host would hand it: at a world point seen through the active view.
        private static void Mouse(MouseCallback callback, string handler, RhinoView view, Point3d at)
        {
            Point2d client = view.ActiveViewport.WorldToClient(at);
            // The event args come from their non-public constructor. The client point is rounded
            // to the nearest pixel, so a press lands within half a pixel of the world point.
            var args = (MouseCallbackEventArgs)Activator.CreateInstance(typeof(MouseCallbackEventArgs), BindingFlags.NonPublic | BindingFlags.Instance, null,
                new object[] { view, new Point((int)Math.Round(client.X), (int)Math.Round(client.Y)), MouseButtons.Left }, null);
            typeof(MouseCallback).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(callback, new object[] { args });
        }

        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        [Fact]
        public void DraggingTheBoxPanelsPlaneGizmoMovesTheBoxPlane()
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            var settings = new BoxSettings();
            var panel = new SubdivisionControl(doc, settings);
            panel.CreateControl();
            var gizmo = Field<PlaneGizmo>(panel, "gizmo");
            RhinoView view = doc.Views.ActiveView;
            // The view is drawn once before any world point is converted, so the viewport's
            // projection and scale are set.
            view.Redraw();
            double pixelsPerUnit;
            view.ActiveViewport.GetWorldToScreenScale(Point3d.Origin, out pixelsPerUnit);
            // The test takes the X arrow as 100 pixels long at the origin. At 4 pixels per unit
            // that is 25 world units.
            double arrow = 100 / pixelsPerUnit;

            // Grab the X arrow halfway along and let go one arrow length further on.
            Mouse(gizmo, "OnMouseMove", view, new Point3d(arrow / 2, 0, 0));
            Mouse(gizmo, "OnMouseDown", view, new Point3d(arrow / 2, 0, 0));
            Mouse(gizmo, "OnMouseMove", view, new Point3d(arrow * 1.5, 0, 0));
            Mouse(gizmo, "OnMouseUp", view, new Point3d(arrow * 1.5, 0, 0));
            // The panel is released before the asserts, so a failing assert cannot leave it
            // hosted.
            panel.ClearParentControls(false);

            // The grab moved one arrow length along X from an origin at the world origin, so the
            // new X is one arrow, within 5% of it.
            Assert.Equal(arrow, settings.Plane.Origin.X, arrow * 0.05);
            // Y and Z must stay zero to six decimal places.
            Assert.Equal(0, settings.Plane.Origin.DistanceTo(new Point3d(settings.Plane.Origin.X, 0, 0)), 6);
        }

        [Fact]
        public void DraggingAProfilesSliderPlacesTheProfileAtTheRailPointUnderTheMouse()
        {
            RhinoView view = RhinoDoc.ActiveDoc.Views.ActiveView;
            var rail = new LineCurve(new Point3d(0, 0, 0), new Point3d(0, 20, 0));
            var profile = new PolylineCurve(new[] { new Point3d(-1, -1, 0), new Point3d(1, -1, 0), new Point3d(1, 1, 0), new Point3d(-1, 1, 0), new Point3d(-1, -1, 0) });
            var preview = new CurvePreview(profile, rail, 0);
            bool updated = false;
            preview.Updated += (sender, e) => updated = true;
            preview.IsActive = true;
            view.Redraw();
            var slider = Field<ParameterSlider>(preview, "_slider");

            Mouse(slider, "OnMouseMove", view, rail.PointAtStart);
            Mouse(slider, "OnMouseDown", view, rail.PointAtStart);
            Mouse(slider, "OnMouseMove", view, new Point3d(0, 12, 0));
            Mouse(slider, "OnMouseUp", view, new Point3d(0, 12, 0));
            // The preview is disposed before the asserts, so a failing assert cannot leave it
            // active.
            preview.Dispose();

            Assert.True(updated);
            Assert.Equal(0, rail.PointAt(slider.Parameter).DistanceTo(new Point3d(0, 12, 0)), 0.25);
            // The profile is a 2 by 2 square round the origin, so its box centre is where it was
            // placed on the rail.
            Assert.Equal(0, preview.Curve.GetBoundingBox(true).Center.DistanceTo(new Point3d(0, 12, 0)), 0.25);
        }
    }
}
