/*
 * Command that opens the distance analysis panel and puts a DistancePanel for the current document
 * into it, unless the panel already holds a control.
 */
using System;
using Rhino;
using Rhino.Commands;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("d3f884ef-5fdc-45d7-8d2c-bb1080fba658")]
    public class ClayAnalyzeDistancesCommand : Command
    {
        public override string EnglishName { get { return ResourceStrings._ClayAnalyzeDistances; } }
        public override string LocalName { get { return UiStrings._ClayAnalyzeDistances; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Without a licence the restriction is shown and Success is returned, so the run ends
            // without opening any panel.
            if (!MainPlugIn.Instance.Licensing.IsAllowed())
            {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Result.Success;
            }

            // The "Analyse Distances" panel that OnLoad registers; it hosts only the distance
            // editor, which a second run leaves open.
            Rhino.UI.Panels.OpenPanel(new Guid("d4f091e1-7728-4532-903e-c3ed84bbe841"));
            ThemedPanel DockableControl = ThemedPanel.GetInstance();
            // Only an empty panel gets a new editor, so an editor created on an earlier run stays
            // bound to the document it was built with.
            if (DockableControl.Controls.Count == 0)
            {
                DockableControl.Controls.Add(new DistancePanel(doc));
            }
            return Result.Success;
        }
    }
}
