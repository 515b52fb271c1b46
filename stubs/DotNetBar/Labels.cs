// Replacement of the DevComponents DotNetBar control library, written from the plug-in's calls.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class LabelX : Label
    {
        private StringAlignment textAlignment = StringAlignment.Near;
        private StringAlignment textLineAlignment = StringAlignment.Center;

        public LabelX()
        {
            UpdateTextAlign();
        }

        public ElementStyle BackgroundStyle { get; } = new ElementStyle();

        /// <summary>
        /// WordWrap is only stored and changes no layout, while DotNetBar's LabelX wraps its text
        /// only when WordWrap is set.
        /// </summary>
        public bool WordWrap { get; set; }

        public StringAlignment TextAlignment
        {
            get { return textAlignment; }
            set
            {
                textAlignment = value;
                UpdateTextAlign();
            }
        }

        public StringAlignment TextLineAlignment
        {
            get { return textLineAlignment; }
            set
            {
                textLineAlignment = value;
                UpdateTextAlign();
            }
        }

        private void UpdateTextAlign()
        {
            // ContentAlignment holds one bit per cell, four bits per row.
            TextAlign = (ContentAlignment)((1 << (int)textAlignment) << (4 * (int)textLineAlignment));
        }
    }
}
