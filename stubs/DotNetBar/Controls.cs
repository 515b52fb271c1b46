// Replacement of the DevComponents DotNetBar control library, written from the plug-in's calls.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public enum eShortcut
    {
        None,
        F2
    }

    public enum eSliderLabelPosition
    {
        Left,
        Right
    }

    public enum eProgressItemType
    {
        Standard,
        Marquee
    }
}

namespace DevComponents.DotNetBar.Controls
{
    public class CheckBoxX : CheckBox
    {
        /// <summary>
        /// This stub stores these styles but never applies them, unlike DotNetBar.
        /// </summary>
        public ElementStyle BackgroundStyle { get; } = new ElementStyle();

        public eDotNetBarStyle Style { get; set; }

        public bool FocusCuesEnabled { get; set; } = true;

        public object CheckValue { get; set; }

        protected override bool ShowFocusCues
        {
            get { return FocusCuesEnabled && base.ShowFocusCues; }
        }
    }

    public class TextBoxX : TextBox
    {
        public ElementStyle Border { get; } = new ElementStyle();

        /// <summary>
        /// This stub stores the watermark but never draws it, while DotNetBar shows it in an empty
        /// box.
        /// </summary>
        public string WatermarkText { get; set; }
    }

    /// <summary>A combo box holding ComboItems; drawn by the control when its DrawMode asks for it.</summary>
    public class ComboBoxEx : ComboBox
    {
        public eDotNetBarStyle Style { get; set; }

        public string WatermarkText { get; set; }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, e.Bounds, e.ForeColor,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            }

            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }

    /// <summary>A track bar; Step is the change of one arrow key.</summary>
    public class Slider : TrackBar
    {
        public ElementStyle BackgroundStyle { get; } = new ElementStyle();

        public eDotNetBarStyle Style { get; set; }

        public eSliderLabelPosition LabelPosition { get; set; }

        public int LabelWidth { get; set; }

        public int Step
        {
            get { return SmallChange; }
            set { SmallChange = value; }
        }
    }

    public class GroupPanel : GroupBox
    {
        public ElementStyle Style { get; } = new ElementStyle();

        public ElementStyle StyleMouseDown { get; } = new ElementStyle();

        public ElementStyle StyleMouseOver { get; } = new ElementStyle();

        public eDotNetBarStyle ColorSchemeStyle { get; set; }

        public Color CanvasColor
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        public Color DisabledBackColor { get; set; }
    }

    public class ProgressBarX : ProgressBar
    {
        public ElementStyle BackgroundStyle { get; } = new ElementStyle();

        /// <summary>
        /// This stub ignores TextVisible, while DotNetBar draws the bar's text when it is true.
        /// </summary>
        public bool TextVisible { get; set; }

        public eProgressItemType ProgressType
        {
            get { return Style == ProgressBarStyle.Marquee ? eProgressItemType.Marquee : eProgressItemType.Standard; }
            set { Style = value == eProgressItemType.Marquee ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous; }
        }
    }
}
