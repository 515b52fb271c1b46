/*
 * Opens the panel identified by a GUID read from the string resources, then asks the item list
 * control to rebuild its rows.
 */
using System;
using System.Text;
using System.Windows.Forms;

using Rhino;
using Rhino.Commands;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("60dbe02d-538f-405c-99b1-3405ced54cc5")]
    public class ClaySetsCommand : Rhino.Commands.Command
    {
        public ClaySetsCommand()
        {
        }

        public override string EnglishName
        {
            get { return ResourceStrings._ClaySets; }
        }

        public override string LocalName
        {
            get { return UiStrings._ClaySets; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            if (!MainPlugIn.Instance.Licensing.IsAllowed())
            {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Result.Success;
            }

            // The panel is opened first and the item list control is fetched afterwards. A null
            // instance makes the command return Failure without rebuilding.
            Rhino.UI.Panels.OpenPanel(new Guid(StringResources.GetString(4559)));
            ItemListControl itemList = ItemListControl.GetInstance();
            if (itemList == null)
            {
                return Result.Failure;
            }

            itemList.RebuildRows();

            return Result.Success;
        }
    }
}
