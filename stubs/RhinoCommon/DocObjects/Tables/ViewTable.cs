// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using Rhino.Display;

namespace Rhino.DocObjects.Tables
{
    /// <summary>The document's views: the host shows one, which is the active view.</summary>
    public class ViewTable
    {
        internal ViewTable()
        {
            RedrawEnabled = true;
        }

        public bool RedrawEnabled { get; set; }

        public RhinoView ActiveView
        {
            get { return RhinoView.Active; }
        }

        public void Redraw()
        {
            if (RedrawEnabled)
            {
                ActiveView.Redraw();
            }
        }
    }
}
