/*
 * Clears the current clay selection through the document manager after the licence check, and
 * keeps a static handle to the most recently constructed command object.
 */
using System;
using System.Windows.Forms;

using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("8ad48944-2ce4-4309-bf82-6d7a12e0b30b")]
    public class ClaySelectNoneCommand : Rhino.Commands.Command
    {
        /// <summary>
        /// Set by each constructor call, so Instance returns the latest instance and stays null
        /// until one has been constructed.
        /// </summary>
        static ClaySelectNoneCommand instance;
        public ClaySelectNoneCommand()
        {
            instance = this;
        }

        public static ClaySelectNoneCommand Instance { get { return instance; } }

        public override string EnglishName
        {
            get { return ResourceStrings._ClaySelectNone; }
        }

        public override string LocalName
        {
            get { return UiStrings._ClaySelectNone; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // An unlicensed run shows the restriction notice and still returns Success without
            // clearing anything.
            if (!MainPlugIn.Instance.Licensing.IsAllowed())
            {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Result.Success;
            }

            MainPlugIn.Instance.Documents.ClearSelection();
            return Result.Success;
        }
    }
}
