// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Rhino.Commands;

namespace Rhino.PlugIns
{
    public enum LoadReturnCode
    {
        Success = 1,
        ErrorShowDialog = 0,
        ErrorNoDialog = -1
    }

    public enum PlugInLoadTime
    {
        Disabled = 0,
        AtStartup = 1,
        WhenNeeded = 2
    }

    public enum ValidateResult
    {
        ErrorShowMessage = 0,
        ErrorHideMessage = 1,
        Success = 2
    }

    public enum LicenseBuildType
    {
        Unspecified = 0,
        Release = 100,
        Evaluation = 200,
        Beta = 300
    }

    public delegate ValidateResult ValidateProductKeyDelegate(string productKey, out LicenseData licenseData);

    public class LicenseData
    {
        public string ProductLicense { get; set; }
        public string SerialNumber { get; set; }
        public string LicenseTitle { get; set; }
        public LicenseBuildType BuildType { get; set; }
        public int LicenseCount { get; set; }
        public DateTime? DateToExpire { get; set; }
        public Icon ProductIcon { get; set; }
    }

    public abstract class PlugIn
    {
        readonly List<Command> m_commands = new List<Command>();

        public string Version
        {
            get { return GetType().Assembly.GetName().Version.ToString(); }
        }

        public virtual PlugInLoadTime LoadTime
        {
            get { return PlugInLoadTime.WhenNeeded; }
        }

        protected virtual LoadReturnCode OnLoad(ref string errorMessage)
        {
            return LoadReturnCode.Success;
        }

        protected virtual void OnShutdown()
        {
        }

        protected virtual void OptionsDialogPages(List<Rhino.UI.OptionsDialogPage> pages)
        {
        }

        // The host's licence system is not stood in for: no product key is asked for or validated.
        protected bool GetLicense(LicenseBuildType productBuildType, ValidateProductKeyDelegate validateProductKeyDelegate)
        {
            return false;
        }

        /// <summary>
        /// The host's loader: constructs the assembly's PlugIn class and one instance of each Command class in it,
        /// registered for RhinoApp.RunScript, then calls OnLoad. Returns null (commands unregistered, the message
        /// written) when OnLoad fails.
        /// </summary>
        public static PlugIn LoadPlugIn(Assembly assembly)
        {
            Type plugInType = null;
            var commandTypes = new List<Type>();
            foreach (Type type in assembly.GetTypes())
            {
                if (type.IsAbstract || type.ContainsGenericParameters)
                {
                    continue;
                }
                if (typeof(PlugIn).IsAssignableFrom(type))
                {
                    plugInType = type;
                }
                else if (typeof(Command).IsAssignableFrom(type))
                {
                    commandTypes.Add(type);
                }
            }
            if (plugInType == null)
            {
                throw new InvalidOperationException("No PlugIn class in " + assembly.FullName);
            }

            var plugIn = (PlugIn)Activator.CreateInstance(plugInType, true);
            foreach (Type type in commandTypes)
            {
                var command = (Command)Activator.CreateInstance(type, true);
                plugIn.m_commands.Add(command);
                RhinoApp.RegisterCommand(command);
            }

            string message = null;
            // Either failure code writes the message to the command line here, whereas the host
            // shows it in a dialog only for ErrorShowDialog.
            if (plugIn.OnLoad(ref message) != LoadReturnCode.Success)
            {
                foreach (Command command in plugIn.m_commands)
                {
                    RhinoApp.UnregisterCommand(command);
                }
                RhinoApp.WriteLine(message);
                return null;
            }
            return plugIn;
        }

        /// <summary>The host calls this when it closes.</summary>
        public void Shutdown()
        {
            OnShutdown();
        }
    }
}
