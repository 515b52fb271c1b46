/*
 * Offsets the selected regions of one or more surfaces interactively. The distance comes from a
 * typed option or from dragging a plane-distance widget. RunDistanceInput hooks display events,
 * places the widget's plane at the centroid of the first selected face, and applies a starting
 * offset of 0.1 to every selection. It then loops on GetOption, applying only the difference
 * between each new distance and the last applied one. Drag changes arrive through ValueChanged,
 * which posts the value as a custom message that the loop reads. On exit, the surfaces are reset
 * if the net change is negative, the selections are cleared, and every hook is removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Rhino;
using Rhino.Geometry;
using Rhino.Collections;
using Rhino.Display;
using Rhino.Input;
using Rhino.Input.Custom;


namespace SurfaceTools
{
    class OffsetDistanceTool
    {
        readonly GetOption getOption;
        double distance;
        PlaneDistanceCallback distanceCallback;
        /// <summary>
        /// Sum of applied deltas, not counting the starting 0.1 offset, so it is negative exactly
        /// when the final distance is below 0.1.
        /// </summary>
        double totalOffset;
        /// <summary>
        /// Distance already applied to the surfaces; each new value is applied as the difference
        /// from it.
        /// </summary>
        double previousDistance;
        List<SurfaceSelection> selections;
        RhinoDoc doc;

        public OffsetDistanceTool(List<SurfaceSelection> selectionList, RhinoDoc document)
	    {
            selections = selectionList;
            doc = document;
            getOption = new GetOption();       
	    }

        public bool RunDistanceInput(out List<SurfaceSelection> result)
        {
            result = null;

            DisplayPipeline.PreDrawObject += DisplayPipeline_PreDrawObject;
            DisplayPipeline.CalculateBoundingBox += OnCalculateBoundingBox;
            DisplayPipeline.CalculateBoundingBoxZoomExtents += OnCalculateBoundingBox;

            // Only the first selected item of the first selection sets the widget plane.
            List<int> firstItem = new List<int> { selections[0].surface.SelectedItems.First() };
            Point3d center = selections[0].surface.GetSelectionCentroid(firstItem, SelectionMode2.Face2);
            Vector3d selectionVector = selections[0].surface.GetSelectionVector(firstItem);
            
            // An invalid or zero-length normal triggers a vertex normal update and a second
            // attempt.
            if (!selectionVector.IsValid || selectionVector.Length == 0)
            {
                selections[0].surface.PrimitiveSurface.UpdateVertexNormals();
                selectionVector = selections[0].surface.GetSelectionVector(firstItem);
            }
            // The Y axis is used only when the vector still equals Vector3d.Unset.
            Vector3d direction = selectionVector != Vector3d.Unset ? selectionVector : new Vector3d(0, 1, 0);

            totalOffset = 0;

            // The plane faces against the selection vector.
            PlaneDistanceCallback callback = new PlaneDistanceCallback(new Plane(center, -direction), PlaneDistanceCallback.MeasureMode.Linear);
            distance = previousDistance = callback.Distance = 0.1;
            distanceCallback = callback;
            
            foreach (var selection in selections)
            {
                // MoveShell is called on each surface before its starting 0.1 offset.
                selection.surface.MoveShell();
                selection.surface.OffsetSelection(distance, false);
            }

            // Dragging the widget fires ValueChanged, which is routed into the GetOption loop as a
            // custom message.
            distanceCallback.ValueChanged += OnDistanceChanged; // выполняется при перетаскивании штриха           
            distanceCallback.IsActive = true;

            //бесконечный цикл для того чтобы остаться в команде Invoke до тех пор пока не будет нажата ентер или ESC
            getOption.SetCommandPrompt(StringResources.GetString(19102));
            // Enter with no input returns Nothing, which the loop treats as acceptance.
            getOption.AcceptNothing(true);
            getOption.AcceptCustomMessage(true); //позволяет перетащить гумку и получить эвент CustomMessage

            GizmoController.GetInstance().SetEnabled(false);
            MainPlugIn.Core.ActiveSettings.ShowIsocurves = false; // отключаем видимость изоизвод

            bool running = true,
                 accepted = false;

            doc.Views.Redraw();

            while (running)
            {
                // Options are rebuilt on each pass so the single distance option shows the current
                // distance.
                getOption.ClearCommandOptions();
                OptionDouble distanceOption = new OptionDouble(distance);

                getOption.AddOptionDouble(StringResources.GetString(19149), ref distanceOption);

                GetResult getResult = getOption.Get();
                if (getResult == GetResult.Option)
                {
                    distance = distanceOption.CurrentValue;
                    distanceCallback.Distance = distance;
                    // Zero, negative or unchanged values leave the surfaces as they are. Example:
                    // previousDistance 0.1 and a new value of 0.5 apply a delta of 0.4, and
                    // totalOffset becomes 0.4.
                    if (distance != previousDistance && distance > 0)
                    {
                        double delta = distance - previousDistance;
                        totalOffset += delta;
                        foreach (var selection in selections)
                        {
                            selection.surface.OffsetSelection(delta, false);
                        }
                        previousDistance = distance;
                    }

                }
                else if (getResult == GetResult.CustomMessage)
                {
                    // The message carries the double posted by OnDistanceChanged.
                    distance = (double)getOption.CustomMessage();
                    distanceOption.CurrentValue = distance;
                    if (distance != previousDistance && distance > 0)
                    {
                        double delta = distance - previousDistance;
                        totalOffset += delta;
                        foreach (var selection in selections)
                        {
                            selection.surface.OffsetSelection(delta, false);
                        }
                        previousDistance = distance;
                    }
                }
                else
                {
                    // Only Nothing accepts; cancel and any other result end the loop with result
                    // left null.
                    if (getResult == GetResult.Nothing)
                    {
                        result = selections;
                        accepted = true;
                    }
                    running = false;
                }
            }

            distanceCallback.IsActive = false;

            // This runs whether or not the input was accepted. Example: 0.1→0.5 adds 0.4, then
            // 0.5→0.05 adds -0.45, so the total is -0.05 and each surface is reset.
            if (totalOffset < 0)
            {
                foreach (var selection in selections)
                {
                    selection.surface.Reset();
                }
            }

            foreach (var selection in selections)
            {
                selection.surface.ClearSelection();
            }

            GizmoController.GetInstance().SetEnabled(true);
            MainPlugIn.Core.ActiveSettings.ShowIsocurves = true; // включаем видимость изоизвод
            
            DisplayPipeline.PreDrawObject -= DisplayPipeline_PreDrawObject;
            DisplayPipeline.CalculateBoundingBox -= OnCalculateBoundingBox;
            DisplayPipeline.CalculateBoundingBoxZoomExtents -= OnCalculateBoundingBox;

            return accepted;
        }

        /// <summary>
        /// Adds every surface's box so view extents include the offset geometry.
        /// </summary>
        void OnCalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
        {//постоянно считает общий бокобоунд по объектам
            foreach (var selection in selections)
            {
                e.IncludeBoundingBox(selection.surface.BoundingBox);
            }
        }
        /// <summary>
        /// Hides the normal drawing of each selected object and draws its surface mesh instead, so
        /// the offset shows while it changes.
        /// </summary>
        void DisplayPipeline_PreDrawObject(object sender, DrawObjectEventArgs e)
        {
            foreach (var selection in selections)
            {
                if (selection.Id == e.RhinoObject.Id)
                {
                    e.DrawObject = false;
                    selection.surface.DrawMesh(e.Display);
                }
            }
        }

        /// <summary>
        /// Passes the dragged distance to the waiting Get call and redraws the views.
        /// </summary>
        private void OnDistanceChanged(object sender, EventArgs e)
        {
            GetBaseClass.PostCustomMessage(distanceCallback.Distance);
            doc.Views.Redraw();
        }
    }
}
