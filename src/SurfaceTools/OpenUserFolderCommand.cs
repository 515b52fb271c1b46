/*
 * Rhino command that opens the plug-in's data folder through Process.Start, letting the operating
 * system choose how to show it.
 */
using System;
using System.Diagnostics;
using Rhino;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("b81f794c-133b-44a5-a147-c1648b92ccb6")]
    public class OpenUserFolderCommand: Rhino.Commands.Command
    {
        public OpenUserFolderCommand()
        {
        }

        public override string EnglishName
        {
            get {
                return ResourceStrings._ClayUserFolder;
            }
        }

        public override string LocalName
        {
            get { return UiStrings._ClayUserFolder; }
        }

        protected override Rhino.Commands.Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {            
            // Returns Success once Process.Start returns without throwing.
            Process.Start(MainPlugIn.Instance.DataFolder);
            return Rhino.Commands.Result.Success;
        }
    }
}
