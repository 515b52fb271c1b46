using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.DocObjects;
using System;
using System.Text;
using System.Windows.Forms;
using Rhino.UI;
using Rhino.Render;
using Rhino.Display;
using Rhino.Geometry.Collections;


namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("b87279d8-4ad4-4ee5-be97-fc751bbe81c8")]
    [CommandStyle(Style.Hidden)]
    public class CrashReportCommand : Command
    {
        public CrashReportCommand()
        { 
        
        }
        public override string EnglishName
        {
            get { return StringResources.GetString(26102); }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Opens a panel through RecentCommandsTracker, passing it a resource string as its
            // argument, and always reports success without reading the document or mode.
            RecentCommandsTracker.ShowPanel(StringResources.GetString(26139));

            return Result.Success;
        }


    }

    
}
