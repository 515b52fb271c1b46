// Replacement of the DevComponents DotNetBar control library, written from the plug-in's calls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public enum eButtonColor
    {
        Flat,
        BlueOrb,
        BlueWithBackground,
        Magenta,
        Office2007WithBackground,
        OrangeWithBackground
    }

    public class ButtonX : Button
    {
        private bool isChecked;

        /// <summary>
        /// ColorTable and Style are only stored in this stub; DotNetBar's ButtonX draws with the
        /// colour scheme and style they name.
        /// </summary>
        public eButtonColor ColorTable { get; set; }

        public eDotNetBarStyle Style { get; set; }

        public bool FocusCuesEnabled { get; set; } = true;

        public bool EnableMnemonicWithAltKeyOnly { get; set; }

        /// <summary>A checked button is drawn pressed in.</summary>
        public bool Checked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                Invalidate();
            }
        }

        protected override bool ShowFocusCues
        {
            get { return FocusCuesEnabled && base.ShowFocusCues; }
        }

        protected override bool ProcessMnemonic(char charCode)
        {
            if (EnableMnemonicWithAltKeyOnly && (ModifierKeys & Keys.Alt) == 0)
            {
                return false;
            }

            return base.ProcessMnemonic(charCode);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (isChecked)
            {
                ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Sunken);
            }
        }
    }

    /// <summary>A button showing its selected colour; a click lets the user pick another one.</summary>
    public class ColorPickerButton : ButtonX
    {
        private Color selectedColor = Color.Black;

        public Color SelectedColor
        {
            get { return selectedColor; }
            set
            {
                selectedColor = value;
                Invalidate();
            }
        }

        public Rectangle SelectedColorImageRectangle { get; set; } = new Rectangle(2, 2, 12, 12);

        protected override void OnClick(EventArgs e)
        {
            // In this stub a click opens the standard Windows colour dialog, where DotNetBar's
            // ColorPickerButton shows its own colour drop-down.
            using (var dialog = new ColorDialog { Color = selectedColor })
            {
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                {
                    SelectedColor = dialog.Color;
                }
            }

            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var brush = new SolidBrush(selectedColor))
            {
                e.Graphics.FillRectangle(brush, SelectedColorImageRectangle);
            }
        }
    }
}
