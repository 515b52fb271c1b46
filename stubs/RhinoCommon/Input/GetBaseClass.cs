// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
// A get reads the words typed at the host's command line (RhinoApp.NextInput): an option's
// name (or "Name=Value"), "Cancel", an empty line for the default, or what the get asks for.
using System;
using System.Collections.Generic;
using System.Globalization;
using Rhino.UI;

namespace Rhino.Input
{
    public enum GetResult
    {
        NoResult = 0,
        Cancel = 1,
        Nothing = 2,
        Option = 3,
        Number = 4,
        Point = 7,
        Object = 12,
        String = 13,
        CustomMessage = 14
    }
}

namespace Rhino.Input.Custom
{
    public class CommandLineOption
    {
        internal CommandLineOption(int index, string englishName, string localName)
        {
            Index = index;
            EnglishName = englishName ?? string.Empty;
            LocalName = localName ?? EnglishName;
        }

        public int Index { get; private set; }
        public string EnglishName { get; private set; }
        public string LocalName { get; private set; }
        internal OptionToggle Toggle { get; set; }
        internal OptionDouble Double { get; set; }

        internal bool IsNamed(string name)
        {
            return name.Length > 0
                && (string.Equals(name, EnglishName, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(name, LocalName, StringComparison.OrdinalIgnoreCase));
        }

        public override string ToString()
        {
            if (Toggle != null)
                return LocalName + "=" + (Toggle.CurrentValue ? Toggle.OnValue : Toggle.OffValue);
            if (Double != null)
                return LocalName + "=" + Double.CurrentValue.ToString(CultureInfo.InvariantCulture);
            return LocalName;
        }
    }

    public class OptionToggle
    {
        public OptionToggle(bool initialValue, string offValue, string onValue)
        {
            CurrentValue = initialValue;
            OffValue = offValue ?? string.Empty;
            OnValue = onValue ?? string.Empty;
        }

        public bool CurrentValue { get; set; }
        internal string OffValue { get; private set; }
        internal string OnValue { get; private set; }
    }

    public class OptionDouble
    {
        public OptionDouble(double initialValue)
        {
            CurrentValue = initialValue;
        }

        public double CurrentValue { get; set; }
    }

    public abstract class GetBaseClass : IDisposable
    {
        private static readonly Queue<object> customMessages = new Queue<object>();

        private readonly List<CommandLineOption> options = new List<CommandLineOption>();
        private string prompt = string.Empty;
        private bool acceptNothing;
        private bool acceptCustomMessage;
        private CommandLineOption option;
        private object customMessage;
        private GetResult result = GetResult.NoResult;

        /// <summary>
        /// Posts a message that the running get (or the next one) that accepts custom messages
        /// returns as GetResult.CustomMessage.
        /// </summary>
        public static void PostCustomMessage(object messageData)
        {
            customMessages.Enqueue(messageData);
        }

        public void SetCommandPrompt(string prompt)
        {
            this.prompt = prompt ?? string.Empty;
        }

        public void AcceptNothing(bool enable)
        {
            acceptNothing = enable;
        }

        public void AcceptCustomMessage(bool enable)
        {
            acceptCustomMessage = enable;
        }

        public int AddOption(string englishOption)
        {
            return Add(new CommandLineOption(options.Count + 1, englishOption, null));
        }

        public int AddOption(LocalizeStringPair optionName)
        {
            return Add(new CommandLineOption(options.Count + 1, optionName.English, optionName.Local));
        }

        public int AddOptionToggle(string englishName, ref OptionToggle toggleValue)
        {
            return Add(new CommandLineOption(options.Count + 1, englishName, null) { Toggle = toggleValue });
        }

        public int AddOptionDouble(string englishName, ref OptionDouble numberValue)
        {
            return Add(new CommandLineOption(options.Count + 1, englishName, null) { Double = numberValue });
        }

        private int Add(CommandLineOption commandOption)
        {
            options.Add(commandOption);
            return commandOption.Index;
        }

        public void ClearCommandOptions()
        {
            options.Clear();
        }

        public CommandLineOption Option()
        {
            return result == GetResult.Option ? option : null;
        }

        public int OptionIndex()
        {
            return result == GetResult.Option && option != null ? option.Index : -1;
        }

        public object CustomMessage()
        {
            return customMessage;
        }

        public void Dispose()
        {
            options.Clear();
        }

        /// <summary>
        /// Reads words until one gives a result: a posted custom message, Cancel, an option, or
        /// what parse accepts. An empty line or the end of the input gives onEmpty().
        /// </summary>
        internal GetResult Read(Func<string, GetResult?> parse, Func<GetResult> onEmpty)
        {
            option = null;
            if (acceptCustomMessage && customMessages.Count > 0)
            {
                customMessage = customMessages.Dequeue();
                return result = GetResult.CustomMessage;
            }
            WritePrompt();
            for (; ; )
            {
                string word = RhinoApp.NextInput();
                if (string.IsNullOrWhiteSpace(word))
                    return result = onEmpty();
                word = word.Trim();
                if (string.Equals(word, "Cancel", StringComparison.OrdinalIgnoreCase))
                    return result = GetResult.Cancel;
                if (ReadOption(word))
                    return result = GetResult.Option;
                GetResult? parsed = parse(word);
                if (parsed.HasValue)
                    return result = parsed.Value;
                RhinoApp.WriteLine("Unknown input: " + word);
            }
        }

        private bool ReadOption(string word)
        {
            int equals = word.IndexOf('=');
            string name = equals < 0 ? word : word.Substring(0, equals);
            string value = equals < 0 ? null : word.Substring(equals + 1);
            CommandLineOption found = options.Find(o => o.IsNamed(name));
            if (found == null)
                return false;
            if (found.Toggle != null)
            {
                OptionToggle toggle = found.Toggle;
                if (value == null)
                    toggle.CurrentValue = !toggle.CurrentValue;
                else if (string.Equals(value, toggle.OnValue, StringComparison.OrdinalIgnoreCase))
                    toggle.CurrentValue = true;
                else if (string.Equals(value, toggle.OffValue, StringComparison.OrdinalIgnoreCase))
                    toggle.CurrentValue = false;
                else if (bool.TryParse(value, out bool flag))
                    toggle.CurrentValue = flag;
            }
            else if (found.Double != null)
            {
                // "Name" alone takes the value from the next word.
                if (value == null)
                    value = RhinoApp.NextInput();
                if (TryParseNumber(value, out double number))
                    found.Double.CurrentValue = number;
            }
            option = found;
            return true;
        }

        private void WritePrompt()
        {
            var text = prompt;
            if (options.Count > 0)
                text += " ( " + string.Join(" ", options) + " )";
            RhinoApp.WriteLine(text + ":");
        }

        /// <summary>
        /// "x,y,z" in world coordinates, or "x,y" on the viewport's construction plane.
        /// </summary>
        internal static bool TryParsePoint(string word, Display.RhinoViewport viewport, out Geometry.Point3d point)
        {
            point = Geometry.Point3d.Unset;
            string[] parts = word.Split(',');
            if (parts.Length < 2 || parts.Length > 3)
                return false;
            var xyz = new double[3];
            for (int i = 0; i < parts.Length; i++)
            {
                if (!TryParseNumber(parts[i], out xyz[i]))
                    return false;
            }
            // Three numbers are taken here as world coordinates, whatever the construction plane,
            // while Rhino's command line reads typed x,y,z relative to the active construction
            // plane unless the coordinates start with w.
            point = parts.Length == 3
                ? new Geometry.Point3d(xyz[0], xyz[1], xyz[2])
                : viewport.ConstructionPlane().PointAt(xyz[0], xyz[1]);
            return true;
        }

        internal static bool TryParseNumber(string word, out double number)
        {
            return double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        }
    }
}
