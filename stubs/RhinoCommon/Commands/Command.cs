// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Rhino.Commands
{
    public enum Result
    {
        Success = 0,
        Cancel = 1,
        Nothing = 2,
        Failure = 3
    }

    public enum RunMode
    {
        Interactive = 0,
        Scripted = 1
    }

    [Flags]
    public enum Style
    {
        None = 0,
        Hidden = 1,
        ScriptRunner = 2,
        DoNotRepeat = 8,
        NotUndoable = 16
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CommandStyleAttribute : Attribute
    {
        public CommandStyleAttribute(Style styles)
        {
            Styles = styles;
        }

        public Style Styles { get; private set; }
    }

    public class CommandEventArgs : EventArgs
    {
        internal CommandEventArgs(string englishName, Result result)
        {
            CommandEnglishName = englishName;
            CommandResult = result;
        }

        public string CommandEnglishName { get; private set; }
        public Result CommandResult { get; private set; }
    }

    // The stand-in keeps no undo history, so it raises no UndoRedo.
    public class UndoRedoEventArgs : EventArgs
    {
        public bool IsEndUndo { get; private set; }
        public bool IsEndRedo { get; private set; }
    }

    public class MostRecentCommandDescription
    {
        public string DisplayString { get; set; }
        public string Macro { get; set; }
    }

    public abstract class Command
    {
        const int MostRecentLimit = 50;
        static readonly List<MostRecentCommandDescription> s_recent = new List<MostRecentCommandDescription>();

        public static event EventHandler<CommandEventArgs> BeginCommand;
        public static event EventHandler<CommandEventArgs> EndCommand;
        public static event EventHandler<UndoRedoEventArgs> UndoRedo;

        public static Guid LastCommandId { get; private set; }

        public virtual Guid Id
        {
            get
            {
                var attrs = GetType().GetCustomAttributes(typeof(GuidAttribute), false);
                return attrs.Length > 0 ? new Guid(((GuidAttribute)attrs[0]).Value) : GetType().GUID;
            }
        }

        public abstract string EnglishName { get; }

        public virtual string LocalName
        {
            get { return EnglishName; }
        }

        // The name the command line matches: EnglishName, else the class name.
        internal string CommandName
        {
            get
            {
                string name = EnglishName;
                return string.IsNullOrEmpty(name) ? GetType().Name : name;
            }
        }

        protected abstract Result RunCommand(RhinoDoc doc, RunMode mode);

        protected virtual void OnHelp()
        {
        }

        // Runs the command as the host does: BeginCommand, an undo record unless the command is NotUndoable,
        // then the command is remembered as the last and most recent one, and EndCommand tells its result.
        internal Result Run(RhinoDoc doc, RunMode mode, string macro)
        {
            BeginCommand?.Invoke(this, new CommandEventArgs(CommandName, Result.Nothing));
            var styles = (CommandStyleAttribute)Attribute.GetCustomAttribute(GetType(), typeof(CommandStyleAttribute));
            bool undoable = styles == null || (styles.Styles & Style.NotUndoable) == 0;
            uint record = undoable ? doc.BeginUndoRecord(CommandName) : 0;
            Result result;
            try
            {
                result = RunCommand(doc, mode);
            }
            finally
            {
                if (undoable)
                {
                    doc.EndUndoRecord(record);
                }
            }
            LastCommandId = Id;
            s_recent.Insert(0, new MostRecentCommandDescription { DisplayString = CommandName, Macro = macro });
            if (s_recent.Count > MostRecentLimit)
            {
                s_recent.RemoveAt(s_recent.Count - 1);
            }
            EndCommand?.Invoke(this, new CommandEventArgs(CommandName, result));
            return result;
        }

        public static MostRecentCommandDescription[] GetMostRecentCommands()
        {
            return s_recent.ToArray();
        }
    }
}
