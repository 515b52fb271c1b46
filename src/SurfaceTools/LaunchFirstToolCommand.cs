/*
 * Registers a Rhino command that puts the shared gizmo controller into its first-tool mode for the
 * active document. It always reports success and is marked not undoable, since it changes only the
 * controller's mode.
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
    [System.Runtime.InteropServices.Guid("ab0c50d7-f752-4f23-8257-8239253fae15")]
    [CommandStyle(Style.NotUndoable)]
    public class LaunchFirstToolCommand : Command
    {
        /// <summary>
        /// Holds the most recently constructed instance, which the Instance property returns.
        /// </summary>
        private static LaunchFirstToolCommand instance;

        public LaunchFirstToolCommand()
        {
            instance = this;
        }

        ///<summary>Gets the only instance of the LaunchFirstToolCommand command.</summary>
        public static LaunchFirstToolCommand Instance 
        {
            get { return instance; }
        }

        public override string EnglishName
        {
            get { return StringResources.GetString(578); }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // The mode is set per document, so other open documents keep their own modes.
            GizmoController.GetInstance().SetModeForDocument(GumballMode.FirstTool, doc);
            return Result.Success;
        }
    }
}
