// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
// The one-call gets, built on the custom gets: Nothing and Cancel map to the command
// results Nothing and Cancel.
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input.Custom;

namespace Rhino.Input
{
    public static class RhinoGet
    {
        private static Result ToResult(GetResult got, GetResult wanted)
        {
            if (got == wanted)
                return Result.Success;
            return got == GetResult.Cancel ? Result.Cancel : Result.Nothing;
        }

        public static Result GetOneObject(string prompt, bool acceptNothing, ObjectType filter, out ObjRef rhObject)
        {
            var go = new GetObject();
            go.SetCommandPrompt(prompt);
            go.AcceptNothing(acceptNothing);
            go.GeometryFilter = filter;
            Result rc = ToResult(go.Get(), GetResult.Object);
            rhObject = rc == Result.Success ? go.Object(0) : null;
            return rc;
        }

        public static Result GetMultipleObjects(string prompt, bool acceptNothing, ObjectType filter, out ObjRef[] rhObjects)
        {
            var go = new GetObject();
            go.SetCommandPrompt(prompt);
            go.AcceptNothing(acceptNothing);
            go.GeometryFilter = filter;
            Result rc = ToResult(go.GetMultiple(1, 0), GetResult.Object);
            rhObjects = rc == Result.Success ? go.Objects() : null;
            return rc;
        }

        public static Result GetString(string prompt, bool acceptNothing, ref string outputString)
        {
            var gs = new GetString();
            gs.SetCommandPrompt(prompt);
            gs.AcceptNothing(acceptNothing);
            GetResult got = gs.Get();
            if (got == GetResult.String)
                outputString = gs.StringResult();
            // An accepted empty line keeps the string it was given.
            if (got == GetResult.Nothing && acceptNothing)
                return Result.Success;
            return ToResult(got, GetResult.String);
        }

        public static Result GetInteger(string prompt, bool acceptNothing, ref int outputNumber, int lowerLimit, int upperLimit)
        {
            var gn = new GetNumber();
            gn.SetCommandPrompt(prompt);
            gn.AcceptNothing(acceptNothing);
            for (; ; )
            {
                GetResult got = gn.Get();
                // An empty line takes the number it was given.
                if (got == GetResult.Nothing)
                    return Result.Success;
                if (got != GetResult.Number)
                    return ToResult(got, GetResult.Number);
                double value = gn.Number();
                if (value == System.Math.Floor(value) && value >= lowerLimit && value <= upperLimit)
                {
                    outputNumber = (int)value;
                    return Result.Success;
                }
                RhinoApp.WriteLine(string.Format("Number must be an integer from {0} to {1}.", lowerLimit, upperLimit));
            }
        }

        /// <summary>
        /// No prompt is set and no line is drawn while the end is picked here, unlike the host's
        /// GetLine, which prompts for the start and the end of the line.
        /// </summary>
        public static Result GetLine(out Line line)
        {
            line = Line.Unset;
            var gp = new GetPoint();
            GetResult got = gp.Get();
            if (got != GetResult.Point)
                return ToResult(got, GetResult.Point);
            Point3d start = gp.Point();
            got = gp.Get();
            if (got != GetResult.Point)
                return ToResult(got, GetResult.Point);
            line = new Line(start, gp.Point());
            return Result.Success;
        }
    }
}
