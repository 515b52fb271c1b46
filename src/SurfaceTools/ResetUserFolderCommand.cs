/*
 * Rhino command that, after a Yes confirmation, copies the plug-in's data folder into a
 * timestamped backup folder, deletes the data folder with its contents and asks the user to
 * restart Rhino. Copying happens before deleting, so the contents survive in the backup.
 */
using System;
using System.Text;
using System.IO;
using Rhino;
using System.Windows.Forms;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("b831b450-2684-46f8-945d-5182d85fdcce")]
    public class ResetUserFolderCommand: Rhino.Commands.Command
    {
        public ResetUserFolderCommand()
        {
        }

        public override string EnglishName
        {
            get {
                return ResourceStrings._ClaySetDefaultUserFolder;
            }
        }

        public override string LocalName
        {
            get { return UiStrings._ClaySetDefaultUserFolder; }
        }

        protected override Rhino.Commands.Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            var result = System.Windows.Forms.MessageBox.Show(UiStrings.Are_you_sure_to_reset_user_folder_, "", MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                // The timestamp is built from the current time's six components through format
                // resource 4181.
                var date = string.Format(StringResources.GetString(4181),
                            DateTime.Now.Year,
                            DateTime.Now.Month,
                            DateTime.Now.Day,
                            DateTime.Now.Hour,
                            DateTime.Now.Minute,
                            DateTime.Now.Second);

                var backupName = StringResources.GetString(4242) + date + StringResources.GetString(4261);

                // The backup path is plain string concatenation onto the data folder path, so
                // where it lands depends on the resource strings.
                var backupPath = MainPlugIn.Instance.DataFolder + backupName;
                Directory.CreateDirectory(backupPath);
                CopyDirectory(MainPlugIn.Instance.DataFolder, backupPath);

                // The delete is recursive; any exception from the copy stops the command before
                // this point.
                Directory.Delete(MainPlugIn.Instance.DataFolder, true);
                System.Windows.Forms.MessageBox.Show(UiStrings.Close_and_open_Rhino_to_set_the_default_files);
            }

            return  Rhino.Commands.Result.Success;
        }

        /// <summary>
        /// Copies depth-first, overwriting files that already exist in the target; CreateDirectory
        /// does nothing when the target already exists.
        /// </summary>
        private static void CopyDirectory(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (var file in Directory.GetFiles(source))
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            foreach (var dir in Directory.GetDirectories(source))
                CopyDirectory(dir, Path.Combine(target, Path.GetFileName(dir)));
        }
    }
}
