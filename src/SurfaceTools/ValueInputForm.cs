using System;
using System.Globalization;
using System.Windows.Forms;

namespace SurfaceTools
{
    /// <summary>
    /// Small modeless box for typing a handle's value, read by the owner once the form has closed.
    /// Enter closes it; Escape puts the starting value back and closes it.
    /// </summary>
    internal class ValueInputForm : Form
    {
        private readonly double startValue;
        private readonly TextBox valueTextBox;

        public ValueInputForm(double value)
        {
            startValue = value;
            valueTextBox = new TextBox();
            valueTextBox.Dock = DockStyle.Fill;
            valueTextBox.Text = value.ToString(CultureInfo.CurrentCulture);
            valueTextBox.KeyDown += OnValueKeyDown;
            Controls.Add(valueTextBox);
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(80, valueTextBox.PreferredHeight);
        }

        /// <summary>
        /// The typed number, or the starting value while the text is not a number.
        /// </summary>
        public double Value
        {
            get
            {
                double typed;
                if (double.TryParse(valueTextBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out typed))
                    return typed;
                return startValue;
            }
        }

        private void OnValueKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                valueTextBox.Text = startValue.ToString(CultureInfo.CurrentCulture);
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
            {
                e.SuppressKeyPress = true;
                Close();
            }
        }
    }
}
