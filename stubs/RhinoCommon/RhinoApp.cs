// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Rhino.Commands;

namespace Rhino
{
    public static class RhinoApp
    {
        static readonly List<Command> s_commands = new List<Command>();
        static Queue<string> s_input = new Queue<string>();
        static int s_running;
        static Form s_mainWindow;
        static readonly ToolbarFileCollection s_toolbarFiles = new ToolbarFileCollection();

        public static event EventHandler Initialized;

        public static ToolbarFileCollection ToolbarFiles
        {
            get { return s_toolbarFiles; }
        }

        // The host's main window, set by the host before it loads a plug-in.
        internal static Form MainForm
        {
            get { return s_mainWindow; }
        }

        public static void SetMainWindow(Form mainWindow)
        {
            s_mainWindow = mainWindow;
        }

        public static IWin32Window MainWindow()
        {
            return s_mainWindow;
        }

        /// <summary>Raised by the host once it and its plug-ins are loaded.</summary>
        public static void RaiseInitialized()
        {
            Initialized?.Invoke(null, EventArgs.Empty);
        }

        public static void SetFocusToMainWindow()
        {
            if (s_mainWindow != null)
            {
                s_mainWindow.Focus();
            }
        }

        public static bool ReleaseMouseCapture()
        {
            if (s_mainWindow == null || !s_mainWindow.Capture)
            {
                return false;
            }
            s_mainWindow.Capture = false;
            return true;
        }

        public static void Write(string format, params object[] args)
        {
            Console.Write(Format(format, args));
        }

        public static void WriteLine(string message)
        {
            Console.WriteLine(message);
        }

        public static void WriteLine(string format, params object[] args)
        {
            Console.WriteLine(Format(format, args));
        }

        static string Format(string format, object[] args)
        {
            if (format == null)
            {
                return string.Empty;
            }
            return args == null || args.Length == 0 ? format : string.Format(CultureInfo.CurrentCulture, format, args);
        }

        internal static void RegisterCommand(Command command)
        {
            s_commands.Add(command);
        }

        internal static void UnregisterCommand(Command command)
        {
            s_commands.Remove(command);
        }

        // A script word names a command with optional "_", "-" and "!" prefixes.
        static Command FindCommand(string word)
        {
            string name = word.TrimStart('!', '_', '-');
            foreach (Command command in s_commands)
            {
                if (string.Equals(command.EnglishName, name, StringComparison.OrdinalIgnoreCase))
                {
                    return command;
                }
            }
            // Matching the command's class name is particular to this stub; the host looks
            // commands up by their English or local names.
            foreach (Command command in s_commands)
            {
                if (string.Equals(command.GetType().Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return command;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs the command named by the script's first word; the other words are queued as the command line's
        /// input. False when the script is empty or names no registered command.
        /// </summary>
        public static bool RunScript(string script, bool echo)
        {
            return RunScript(script, script, echo);
        }

        public static bool RunScript(string script, string mruDisplayString, bool echo)
        {
            string[] words = (script ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return false;
            }
            // Only the first word can name a command: later command names in the script reach that
            // command as input, whereas a host script runs them one after another.
            Command command = FindCommand(words[0]);
            if (command == null)
            {
                WriteLine("Unknown command: " + words[0]);
                return false;
            }
            if (echo)
            {
                WriteLine("Command: " + command.CommandName);
            }

            Queue<string> outer = s_input;
            s_input = new Queue<string>();
            for (int i = 1; i < words.Length; i++)
            {
                s_input.Enqueue(words[i]);
            }
            s_running++;
            try
            {
                // The "-" and "!" prefixes are only stripped, so commands always run interactive
                // here; in the host "-" runs a command scripted, without dialogs, and "!" first
                // cancels the running command.
                command.Run(RhinoDoc.ActiveDoc, RunMode.Interactive, mruDisplayString);
            }
            finally
            {
                s_running--;
                s_input = outer;
            }
            return true;
        }

        /// <summary>Keystrokes typed into a running command's input; with no command running they go nowhere.</summary>
        public static void SendKeystrokes(string characters, bool appendReturn)
        {
            // appendReturn is ignored, and keystrokes sent with no command running are dropped,
            // whereas the host types them into its command line.
            if (s_running == 0)
            {
                return;
            }
            foreach (string word in (characters ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
            {
                s_input.Enqueue(word);
            }
        }

        /// <summary>
        /// The next word typed at the command line, without a leading "_"; null when none is left or the word is
        /// Enter (take the default); Escape reads as Cancel.
        /// </summary>
        internal static string NextInput()
        {
            if (s_input.Count == 0)
            {
                return null;
            }
            string word = s_input.Dequeue().TrimStart('_');
            if (string.Equals(word, "Enter", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            if (string.Equals(word, "Escape", StringComparison.OrdinalIgnoreCase))
            {
                return "Cancel";
            }
            return word;
        }
    }

    public class ToolbarFile
    {
        internal ToolbarFile(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }

    public class ToolbarFileCollection
    {
        readonly List<ToolbarFile> m_files = new List<ToolbarFile>();

        public ToolbarFile FindByPath(string path)
        {
            string full = System.IO.Path.GetFullPath(path);
            return m_files.Find(f => string.Equals(f.Path, full, StringComparison.OrdinalIgnoreCase));
        }

        public ToolbarFile Open(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            ToolbarFile file = FindByPath(path);
            if (file == null)
            {
                file = new ToolbarFile(System.IO.Path.GetFullPath(path));
                m_files.Add(file);
            }
            return file;
        }
    }
}
