/*
 * Registers a Rhino command named "Clear" that sets the gizmo controller's gumball mode to Clear
 * for the current document; it is not undoable and always returns Success.
 */
using System;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("45ab746b-9d6d-4426-8f4a-e4efe4ba9142"), CommandStyle(Style.NotUndoable)]
    public class LaunchToolCommand : Command
    {
        /// <summary>
        /// Holds the most recently constructed instance, and Instance returns it.
        /// </summary>
        static LaunchToolCommand _instance;
        public LaunchToolCommand()
        {
            _instance = this;
        }

        ///<summary>The only instance of the Clear command.</summary>
        public static LaunchToolCommand Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "Clear"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            GizmoController.GetInstance().SetModeForDocument(GumballMode.Clear, doc);
            return Result.Success;
        }
    }
}
