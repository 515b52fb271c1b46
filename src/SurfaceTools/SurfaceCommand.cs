/*
 * A Rhino command that opens an about window without blocking. It keeps one form for each command
 * object and builds a new one once the old form has been disposed. It shows the form, owned by
 * Rhino's main window, only when the form is not already visible.
 */
using System;
using System.Runtime.InteropServices;
using Rhino;
using Rhino.Commands;

namespace SurfaceTools
{
    [Guid("f4524b34-3e95-45a7-93f2-81afc06d76dc")]
    public class SurfaceCommand : Command
    {
        /// <summary>
        /// Each constructor call overwrites this field, so Instance returns the most recently
        /// created command.
        /// </summary>
        static SurfaceCommand instance;
        AboutForm aboutForm
            = null;
        public SurfaceCommand()
        {
            instance = this;
        }

        /// <summary>
        /// The one and only instance of this command.
        /// </summary>
        public static SurfaceCommand Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The command name as it appears on the Rhino command line.
        /// </summary>
        public override string EnglishName
        {
            get { return ResourceStrings.ClayAbout; }

        }
        public override string LocalName
        {
            get { return UiStrings.ClayAbout; }
        }
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // A disposed form can't be shown again, so the reference is dropped here and the next
            // block creates a fresh form.
            if (aboutForm != null)
            {
                if (aboutForm.IsDisposed){
                    aboutForm = null;
                }
            }

            if (aboutForm == null)
            {
                aboutForm = new AboutForm();
            }

            // A form that is already open is left as it is, so running the command again does not
            // call Show a second time.
            if (!aboutForm.Visible)
            {
                aboutForm.Show(RhinoApp.MainWindow());
            }

            return Rhino.Commands.Result.Success;
        }
    }
}
