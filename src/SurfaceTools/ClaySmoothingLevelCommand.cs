/*
 * Shows a hidden, script-runnable command-line prompt with two options and runs a stored script
 * for whichever one is picked. Each option's prompt text and script text come from
 * `StringResources` by numeric key. The constructor records the instance so the static `Instance`
 * property can reach it. Whatever the user does, the views are redrawn and the command reports
 * success.
 */
using System;
using System.Text;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Alsatia.Kernel.Geometry;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("2c6646d6-c365-4e66-9332-d5ef5d76423b")]
    [Rhino.Commands.CommandStyle(Rhino.Commands.Style.Hidden | Rhino.Commands.Style.ScriptRunner)]
    public class ClaySmoothingLevelCommand : Rhino.Commands.Command
    {
        #region Constructor
        public ClaySmoothingLevelCommand()
        {
            // Each construction overwrites the static field, so `Instance` returns the most
            // recently constructed command, or null before any is built.
            instance = this;
        }
        #endregion

        #region Properties
        public static ClaySmoothingLevelCommand Instance { get { return instance; } }
        public override string EnglishName { get { return ResourceStrings.ClaySmoothingLevel; } }
        public override string LocalName { get { return UiStrings.ClaySmoothingLevel; } }
        #endregion

        #region Methods
        protected override Rhino.Commands.Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            GetOption go = new GetOption();
            go.SetCommandPrompt(StringResources.GetString(16977));

            // Rhino numbers added options from 1, so these two calls become indices 1 and 2 in the
            // switch below.
            go.AddOption(StringResources.GetString(17002));
            go.AddOption(StringResources.GetString(17011));

            // Anything other than an option pick, such as Escape or Enter, skips the switch and
            // runs no script.
            GetResult res = go.Get();
            if (res == GetResult.Option)
            {
                int idxOpt = go.Option().Index;

                switch (idxOpt)
                {
                    case 1:
                        // The second argument `false` keeps the script's commands out of the
                        // command history.
                        RhinoApp.RunScript(StringResources.GetString(17024), false);
                        break;
                    case 2:
                        RhinoApp.RunScript(StringResources.GetString(17055), false);
                        break;
                }
            }

            // This redraw and the `Success` result also happen when the prompt was cancelled.
            doc.Views.Redraw();
            return Result.Success;
        }
        #endregion

        #region StaticVariables
        private static ClaySmoothingLevelCommand instance;
        #endregion

    }
}
