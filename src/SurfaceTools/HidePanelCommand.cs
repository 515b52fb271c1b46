/*
 * Registers a Rhino command that switches the shared gizmo controller off and reports success. It
 * is marked not to repeat and not undoable, since it changes no document geometry.
 */
using System;
using System.Text;
using Rhino.Commands;
using Rhino.Geometry;

using Rhino;
using Rhino.Collections;
using Rhino.DocObjects;
using Rhino.Input.Custom;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("7b80ad9c-1413-4ed9-84ec-23967c9d79fc")]
    [CommandStyle(Style.DoNotRepeat | Style.NotUndoable)]
    public class HidePanelCommand : Command
    {
        /// <summary>
        /// Holds the most recently constructed instance, which the Instance property returns.
        /// </summary>
        private static HidePanelCommand instance;

        public HidePanelCommand()
        {
            instance = this;
        }

        ///<summary>Gets the only instance of the HidePanelCommand command.</summary>
        public static HidePanelCommand Instance 
        {
            get { return instance; }
        }

        public override string EnglishName
        {
            get { return StringResources.GetString(508); }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            GizmoController gizmo = GizmoController.GetInstance();
            // Disabling the gizmo is the command's only effect.
            gizmo.SetEnabled(false);

          
            return Result.Success;
        }
    }
}
