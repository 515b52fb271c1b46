/*
 * Registers a Rhino command that puts the shared gizmo controller into its second-tool mode for
 * the active document. It always reports success and is marked not undoable, since it changes only
 * the controller's mode.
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
    [System.Runtime.InteropServices.Guid("19618495-0299-4634-b3a7-e40eb262716e")]
    [CommandStyle(Style.NotUndoable)]
    public class LaunchSecondToolCommand : Command
    {
        /// <summary>
        /// Holds the most recently constructed instance, which the Instance property returns.
        /// </summary>
        private static LaunchSecondToolCommand instance;

        public LaunchSecondToolCommand()
        {
            instance = this;
        }

        ///<summary>Gets the only instance of the LaunchSecondToolCommand command.</summary>
        public static LaunchSecondToolCommand Instance 
        {
            get { return instance; }
        }

        public override string EnglishName
        {
            get { return StringResources.GetString(609); }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // The mode is set per document, so other open documents keep their own modes.
            GizmoController.GetInstance().SetModeForDocument(GumballMode.SecondTool, doc);
            return Result.Success;
        }
    }
}
