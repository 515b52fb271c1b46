// Replacement of the DevComponents DotNetBar control library, written from the plug-in's calls.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Validator
{
    public enum eHighlightColor
    {
        None,
        Red
    }

    /// <summary>Checks a control's text against ValidationExpression.</summary>
    public class RegularExpressionValidator
    {
        public string ValidationExpression { get; set; } = string.Empty;

        public string ErrorMessage { get; set; }

        public eHighlightColor HighlightColor { get; set; }

        internal bool Validate(Control control)
        {
            return Regex.IsMatch(control.Text ?? string.Empty, ValidationExpression);
        }
    }

    /// <summary>Marks failed controls by colouring their background.</summary>
    public class Highlighter : Component
    {
        private readonly Dictionary<Control, Color> originalColors = new Dictionary<Control, Color>();

        public Control ContainerControl { get; set; }

        public string LicenseKey { get; set; }

        internal void SetHighlight(Control control, eHighlightColor color)
        {
            if (color == eHighlightColor.Red)
            {
                if (!originalColors.ContainsKey(control))
                {
                    originalColors[control] = control.BackColor;
                }

                // Red marks the control by turning its BackColor to MistyRose, while DotNetBar's
                // Highlighter draws a coloured border around the control instead.
                control.BackColor = Color.MistyRose;
            }
            else if (originalColors.TryGetValue(control, out Color original))
            {
                control.BackColor = original;
                originalColors.Remove(control);
            }
        }
    }

    /// <summary>Runs each control's validator when the control validates, and reports a failure
    /// through the error provider and the highlighter.</summary>
    public class SuperValidator : Component
    {
        private readonly Dictionary<Control, RegularExpressionValidator> validators =
            new Dictionary<Control, RegularExpressionValidator>();

        public Control ContainerControl { get; set; }

        public ErrorProvider ErrorProvider { get; set; }

        public Highlighter Highlighter { get; set; }

        public string LicenseKey { get; set; }

        public void SetValidator1(Control control, RegularExpressionValidator validator)
        {
            if (!validators.ContainsKey(control))
            {
                control.Validating += OnControlValidating;
            }

            validators[control] = validator;
        }

        private void OnControlValidating(object sender, CancelEventArgs e)
        {
            var control = (Control)sender;
            RegularExpressionValidator validator = validators[control];
            bool valid = validator.Validate(control);
            ErrorProvider?.SetError(control, valid ? string.Empty : validator.ErrorMessage);
            Highlighter?.SetHighlight(control, valid ? eHighlightColor.None : validator.HighlightColor);
        }
    }
}
