using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Alsatia.Kernel.Geometry;
using Rhino;
using Rhino.ApplicationSettings;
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
            view.Redraw();
            double pixelsPerUnit;
            view.ActiveViewport.GetWorldToScreenScale(Point3d.Origin, out pixelsPerUnit);
            double arrow = 100 / pixelsPerUnit;

            // Grab the X arrow halfway along and let go one arrow length further on.
            Mouse(gizmo, "OnMouseMove", view, new Point3d(arrow / 2, 0, 0));
            Mouse(gizmo, "OnMouseDown", view, new Point3d(arrow / 2, 0, 0));
            Mouse(gizmo, "OnMouseMove", view, new Point3d(arrow * 1.5, 0, 0));
            Mouse(gizmo, "OnMouseUp", view, new Point3d(arrow * 1.5, 0, 0));
            panel.ClearParentControls(false);

            Assert.Equal(arrow, settings.Plane.Origin.X, arrow * 0.05);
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
            preview.Dispose();

            Assert.True(updated);
            Assert.Equal(0, rail.PointAt(slider.Parameter).DistanceTo(new Point3d(0, 12, 0)), 0.25);
            Assert.Equal(0, preview.Curve.GetBoundingBox(true).Center.DistanceTo(new Point3d(0, 12, 0)), 0.25);
        }

        [Fact]
        public void ARotateDragTurnsTheSelectionByTheWholeDrag()
        {
            ObjectSelectionSet documents = EditJobTests.Documents(SelectionMode2.Face2);
            var box = EditJobTests.AddBox(documents, 1, 0);
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            var face = box.PrimitiveSurface.Faces[0].Points;
            GizmoController controller = GizmoController.GetInstance();
            RhinoView view = doc.Views.ActiveView;
            try
            {
                controller.SetModeForDocument(GumballMode.Rotate, doc);
                var gizmo = Field<GizmoBase>(controller, "_gumball");
                view.Redraw();
                Plane plane = gizmo.GetPlane();
                double pixelsPerUnit;
                view.ActiveViewport.GetWorldToScreenScale(plane.Origin, out pixelsPerUnit);
                // The point of the ring (80 pixels from the centre) at the given degrees from the gumball X axis.
                Func<double, Point3d> ring = degrees => plane.PointAt(80 / pixelsPerUnit * Math.Cos(RhinoMath.ToRadians(degrees)), 80 / pixelsPerUnit * Math.Sin(RhinoMath.ToRadians(degrees)));

                // Grabbed at 45 degrees and let go at 75 after two moves, too few for a notification before the mouse up.
                Mouse(gizmo, "OnMouseMove", view, ring(45));
                Mouse(gizmo, "OnMouseDown", view, ring(45));
                Mouse(gizmo, "OnMouseMove", view, ring(60));
                Mouse(gizmo, "OnMouseMove", view, ring(75));
                Mouse(gizmo, "OnMouseUp", view, ring(75));

                // The drag stages the turned copy for the commit.
                List<SurfaceSelection> staged;
                documents.TryGetStagedReplacements(out staged);
                var turned = staged.Single().surface.PrimitiveSurface.Faces[0].Points;
                Transform turn = Transform.Rotation(RhinoMath.ToRadians(30), plane.ZAxis, plane.Origin);
                Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(0, turned[i].DistanceTo(turn * face[i]), 1));

                // Ortho snapping measures from this drag's grab, not from an earlier press: a click at 45
                // degrees with Ortho on, then a drag grabbed at 135 with Ortho off, switched on for the
                // moves as Shift does, that goes out and comes back. A fine step, so that a jump shows.
                face = ((AlsatiaSurfaceObject)doc.Objects.Find(box.Id)).PrimitiveSurface.Faces[0].Points;
                ModelAidSettings.OrthoAngle = 1;
                ModelAidSettings.Ortho = true;
                Mouse(gizmo, "OnMouseDown", view, ring(45));
                Mouse(gizmo, "OnMouseUp", view, ring(45));
                ModelAidSettings.Ortho = false;
                Mouse(gizmo, "OnMouseMove", view, ring(135));
                Mouse(gizmo, "OnMouseDown", view, ring(135));
                ModelAidSettings.Ortho = true;
                Mouse(gizmo, "OnMouseMove", view, ring(150));
                Mouse(gizmo, "OnMouseMove", view, ring(135));
                Mouse(gizmo, "OnMouseUp", view, ring(135));

                documents.TryGetStagedReplacements(out staged);
                turned = staged.Single().surface.PrimitiveSurface.Faces[0].Points;
                Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(0, turned[i].DistanceTo(face[i]), 1));
            }
            finally
            {
                ModelAidSettings.Ortho = false;
                ModelAidSettings.OrthoAngle = 90;
                controller.SetModeForDocument(GumballMode.Move, doc);
            }
        }
    }
}
