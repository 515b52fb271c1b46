/*
 * Previews copies of the given surfaces offset by a distance, which the user sets by dragging a
 * plane distance widget or by typing a number. The constructor builds the copies, offsets them by
 * 1.0, and attaches the widget and display handlers. TryGetSurfaces runs the number prompt and
 * then detaches everything. Both inputs offset the copies only by the change in distance, so the
 * distance field must always equal the total offset already applied. Widget moves are posted as
 * custom messages so the prompt's default follows the drag.
 */
using System;
using System.Collections.Generic;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;


namespace SurfaceTools
{
    class PreviewCommand
    {
        readonly PlaneDistanceCallback distanceCallback;
        /// <summary>
        /// Total offset currently applied to every preview; each new value is applied as its
        /// difference from this.
        /// </summary>
        double distance;
        readonly List<Alsatia.Kernel.Geometry.AlsatiaSurfaceObject> previewSurfaces;
        readonly GetNumber getNumber = new GetNumber();

        public PreviewCommand(List<Alsatia.Kernel.Geometry.AlsatiaSurfaceObject> surfaces)
        {
            previewSurfaces = new List<Alsatia.Kernel.Geometry.AlsatiaSurfaceObject>();
            foreach (Alsatia.Kernel.Geometry.AlsatiaSurfaceObject source in surfaces)
            {
                // Each preview is built from the source's extracted surface, using the current
                // selection mode, the current display mode and the source's smooth level.
                Alsatia.Kernel.Geometry.AlsatiaSurfaceObject preview =
                    new Alsatia.Kernel.Geometry.AlsatiaSurfaceObject(source.ExtractSurface(),
                        MainPlugIn.Core.ActiveSettings.SelectionMode2,
                        MainPlugIn.Core.ActiveSettings.DisplayMode,
                        source.GetSmoothLevel()
                    );
                previewSurfaces.Add(preview);
                preview.SelectAll(false);
            }
            distance = 1.0;
            MainPlugIn.Core.ActiveSettings.ShowSelection = false;
            GizmoController.GetInstance().SetEnabled(false);

            // Requires at least one surface. The widget plane sits at the first preview's
            // selection center; a zero-length selection vector is replaced by +Z so the plane gets
            // a usable normal.
            Point3d center = previewSurfaces[0].GetSelectionCenter();
            Vector3d normal = previewSurfaces[0].GetSelectionVector();
            if (normal.Length == 0.0)
                normal = new Vector3d(0.0, 0.0, 1.0);

            foreach (Alsatia.Kernel.Geometry.AlsatiaSurfaceObject preview in previewSurfaces)
            {
                // This initial offset of 1.0 matches distance, so later deltas are measured from
                // it.
                preview.OffsetSurface(1.0);
            }

            distance = 1.0;

            Plane plane = new Plane(center, normal);

            distanceCallback = new PlaneDistanceCallback(plane, PlaneDistanceCallback.MeasureMode.Linear);
            distanceCallback.ValueChanged += OnDistanceChanged;
            distanceCallback.IsActive = true;

            DisplayPipeline.PreDrawObjects += OnPreDrawObjects;
            DisplayPipeline.CalculateBoundingBox += OnCalculateBoundingBox;
            DisplayPipeline.CalculateBoundingBoxZoomExtents += OnCalculateBoundingBox;
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        void OnCalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
        {
            foreach (Alsatia.Kernel.Geometry.AlsatiaSurfaceObject preview in previewSurfaces)
            {
                e.IncludeBoundingBox(preview.BoundingBox);
            }
        }

        void OnPreDrawObjects(object sender, DrawEventArgs e)
        {
            foreach (Alsatia.Kernel.Geometry.AlsatiaSurfaceObject preview in previewSurfaces)
            {
                preview.DrawMesh(e.Display);
            }
        }

        void OnDistanceChanged(object sender, EventArgs e)
        {
            double newDistance = distanceCallback.Distance;
            // Example: if distance is 1.0 and the widget reports 2.5, each preview is offset by
            // 1.5 more and distance becomes 2.5.
            double delta = newDistance - distance;
            distance = newDistance;
            // Makes a pending GetNumber return CustomMessage, so its default can track the drag.
            Rhino.Input.Custom.GetBaseClass.PostCustomMessage(distance);

            foreach (Alsatia.Kernel.Geometry.AlsatiaSurfaceObject preview in previewSurfaces)
            {
                preview.OffsetSurface(delta);
            }

            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        /// <summary>
        /// Always returns true. On Cancel the previews are cleared and result stays empty;
        /// otherwise result is the live preview list itself.
        /// </summary>
        public bool TryGetSurfaces(out List<Alsatia.Kernel.Geometry.AlsatiaSurfaceObject> result)
        {
            result = new List<Alsatia.Kernel.Geometry.AlsatiaSurfaceObject>();
            getNumber.AcceptNothing(true);
            getNumber.AcceptCustomMessage(true);
            getNumber.SetDefaultNumber(distance);
            getNumber.SetCommandPrompt(StringResources.GetString(18947) );
            bool accepted = true;

            GetResult getResult = GetResult.NoResult;
            // The loop ends on Nothing, on Cancel, or when a typed number equals the current
            // distance.
            while (getResult != GetResult.Nothing)
            {
                double previousDistance = distance;
                getNumber.AcceptNothing(true);
                getResult = getNumber.Get();
                if (getResult == GetResult.Cancel)
                {
                    accepted = false;
                    previewSurfaces.Clear();
                    break;
                }
                if (getResult == GetResult.CustomMessage)
                {
                    object message = getNumber.CustomMessage();
                    // The cast relies on the message being the double posted by OnDistanceChanged.
                    getNumber.SetDefaultNumber((double)message);
                }
                if (getResult == GetResult.Number)
                {
                    distance = getNumber.Number();
                    if (previousDistance == distance)
                        break;
                    getNumber.SetDefaultNumber(distance);
                    double delta = distance - previousDistance;

                    foreach (Alsatia.Kernel.Geometry.AlsatiaSurfaceObject preview in previewSurfaces)
                    {
                        preview.OffsetSurface(delta);
                    }
                    // Syncs the widget with the typed distance so later drags start from it.
                    distanceCallback.Distance = distance;
                    RhinoDoc.ActiveDoc.Views.Redraw();
                }
            }

            if (accepted)
                result = previewSurfaces;

            // Deactivates the widget and detaches handlers, so the previews are no longer drawn or
            // measured.
            distanceCallback.IsActive = false;
            MainPlugIn.Core.ActiveSettings.NeedsUpdate = true;
            GizmoController.GetInstance().SetEnabled(true);

            DisplayPipeline.PreDrawObjects -= OnPreDrawObjects;
            DisplayPipeline.CalculateBoundingBox -= OnCalculateBoundingBox;
            DisplayPipeline.CalculateBoundingBoxZoomExtents -= OnCalculateBoundingBox;

            return true;
        }
    }
}
