/*
 * Registers a Rhino command that switches the shared gizmo controller back on and reports success.
 * It is marked not undoable, since it changes no document geometry.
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
    [System.Runtime.InteropServices.Guid("c6b5869c-a294-4154-9943-27340785462b")]
    [CommandStyle(Style.NotUndoable)]
    public class ShowPanelCommand : Command
    {
        /// <summary>
        /// Holds the most recently constructed instance, which the Instance property returns.
        /// </summary>
        private static ShowPanelCommand instance;

        public ShowPanelCommand()
        {
            instance = this;
        }

        ///<summary>Gets the only instance of the ShowPanelCommand command.</summary>
        public static ShowPanelCommand Instance 
        {
            get { return instance; }
        }

        public override string EnglishName
        {
            get { return StringResources.GetString(545); }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            GizmoController gizmo = GizmoController.GetInstance();
            // Enabling the gizmo is the command's only effect.
            gizmo.SetEnabled(true);

          
            return Result.Success;
        }
    }
}
