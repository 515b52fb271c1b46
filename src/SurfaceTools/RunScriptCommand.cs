/*
 * Registers a Rhino command whose name and action both come from numbered string resources;
 * running it hands one resource string to Rhino's script runner.
 */
using System;
using System.Runtime.InteropServices;

using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;

namespace SurfaceTools
{
    [Guid("c73b4d7e-dd1b-4227-977a-a9df2906266c")]

    public class RunScriptCommand : Command
    {
        public RunScriptCommand()
        {
            // Instance holds the most recently constructed command.
            RunScriptCommand.Instance = this;
        }

        public static RunScriptCommand Instance
        { get; private set; }

        public override string EnglishName
        { get { return StringResources.GetString(13544); } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            RhinoApp.RunScript(StringResources.GetString(13571), true);
            // The boolean result of RunScript is ignored, so this always reports success.
            return Result.Success;
        }

    }
}
