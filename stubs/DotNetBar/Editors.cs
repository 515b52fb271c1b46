// Replacement of the DevComponents DotNetBar control library, written from the plug-in's calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace DevComponents.Editors
{
    /// <summary>An item of a ComboBoxEx, shown by its text.</summary>
    public class ComboItem : Component
    {
        public string Text { get; set; }

        public StringAlignment TextAlignment { get; set; }

        public StringAlignment TextLineAlignment { get; set; }

        public override string ToString()
        {
            return Text ?? string.Empty;
        }
    }

    /// <summary>The key that switches an input to free text entry.</summary>
    public class InputButtonSettings
    {
        public bool Checked { get; set; }

        public eShortcut Shortcut { get; set; }
    }

    /// <summary>A numeric up-down holding a double within MinValue and MaxValue.</summary>
    public class DoubleInput : NumericUpDown
    {
        public DoubleInput()
        {
            DecimalPlaces = 2;
        }

        public ElementStyle BackgroundStyle { get; } = new ElementStyle();

        public InputButtonSettings ButtonFreeText { get; } = new InputButtonSettings();

        public bool FreeTextEntryMode { get; set; }

        public bool ShowUpDown { get; set; } = true;

        public new double Value
        {
            get { return (double)base.Value; }
            set { base.Value = Math.Max(Minimum, Math.Min(Maximum, (decimal)value)); }
        }

        public double MinValue
        {
            get { return (double)Minimum; }
            set { Minimum = (decimal)value; }
        }

        public double MaxValue
        {
            get { return (double)Maximum; }
            set { Maximum = (decimal)value; }
        }

        /// <summary>The step of the arrows; the shown decimals follow it.</summary>
        public new double Increment
        {
            get { return (double)base.Increment; }
            set
            {
                base.Increment = (decimal)value;
                if (value > 0)
                {
                    DecimalPlaces = Math.Max(0, (int)Math.Ceiling(-Math.Log10(value)));
                }
            }
        }
    }
}
