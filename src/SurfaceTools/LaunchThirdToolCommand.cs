/*
 * Registers a Rhino command that puts the shared gizmo controller into its third-tool mode for the
 * active document. It always reports success and is marked not undoable, since it changes only the
 * controller's mode, not any geometry.
 */
using System;
using System.Text;
using Rhino.Commands;
using Rhino.Geometry;

using Rhino;
using Rhino.Collections;
using Rhino.DocObjects;
using Rhino.Input.Custom;
using Alsatia.Kernel.Geometry;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("3ab461e5-13a1-4393-93b6-71ff6521dfe2")]
     [CommandStyle(Style.NotUndoable)]
    public class LaunchThirdToolCommand : Command
    {
        /// <summary>
        /// Holds the most recently constructed instance, which the Instance property returns.
        /// </summary>
        private static LaunchThirdToolCommand instance;

        public LaunchThirdToolCommand()
        {
            instance = this;
        }

        ///<summary>Gets the only instance of the LaunchThirdToolCommand command.</summary>
        public static LaunchThirdToolCommand Instance 
        {
            get { return instance; }
        }

        public override string EnglishName
        {
            get { return StringResources.GetString(640); }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // The mode is set per document, so other open documents keep their own modes.
            GizmoController.GetInstance().SetModeForDocument(GumballMode.ThirdTool, doc);
            return Result.Success;
        }
    }
}
