/*
 * Opens the plugin's dockable panel and makes sure it hosts a single CubeImageForm bound to the
 * current document. When the license check fails, the restriction notice is shown and the command
 * still returns Success.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.PlugIns;
using Rhino.UI;
using Rhino.Runtime;

 

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("f66e157c-a510-4e33-8ad3-1399ea65fd46")]
    public class BluePrintCommand : Command
    {
        public BluePrintCommand()
        {
            
        }

        ///<summary>The command name as it appears on the Rhino command line.</summary>
        public override string EnglishName
        {

            get { return ResourceStrings._ClayBluePrint; }
        }
        public override string LocalName
        {
            get { return UiStrings._ClayBluePrint; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            
            if(! MainPlugIn.Instance.Licensing.IsAllowed())
            {
 
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Rhino.Commands.Result.Success;
            }
             
            // The panel has to be open before ClayPanel.GetInstance can return it; a null instance
            // ends the command with Failure.
            Panels.OpenPanel(new Guid(StringResources.GetString(3536)));

            ClayPanel tabPage = ClayPanel.GetInstance();
            if (tabPage == null)
                return Result.Failure;

            bool were_controlers_disposed = false;
            if (tabPage.Controls.Count > 0)
            {
                // Only the first child is inspected. If it is already a CubeImageForm, it is
                // cleared with true and kept, so running the command again does not add a second
                // browser.
                HostPanel hostControl = (HostPanel)tabPage.Controls[0];
                if (hostControl != null)
                {
                    CubeImageForm castControl = hostControl as CubeImageForm;
                    if (castControl != null)
                    {
                        castControl.ClearParentControls(true);
                        return Result.Success;
                    }
                    else
                    {

                        // Any other host type is flagged here and cleared with false below, before
                        // a new CubeImageForm is added.
                        were_controlers_disposed = true;
                    }
                }
                else
                {
                    were_controlers_disposed = true;
                }
            }

            if (were_controlers_disposed)
            {
                // A null first child casts to null and skips the clear, but the new browser is
                // still added.
                HostPanel clayControl = (HostPanel)tabPage.Controls[0];
                if (clayControl != null)
                    clayControl.ClearParentControls(false);
            }
            CubeImageForm browser = new CubeImageForm(doc);
            tabPage.Controls.Add(browser);
       
            return Result.Success;
        }
    }
}
