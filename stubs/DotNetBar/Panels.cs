// Replacement of the DevComponents DotNetBar control library, written from the plug-in's calls.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Rendering;

namespace DevComponents.DotNetBar
{
    public class PanelEx : Panel
    {
        /// <summary>
        /// Style is only stored: this PanelEx paints as a plain Panel, while DotNetBar's PanelEx
        /// draws its background, border and text colours from Style.
        /// </summary>
        public ItemStyle Style { get; } = new ItemStyle();

        public eDotNetBarStyle ColorSchemeStyle { get; set; }

        public Color CanvasColor
        {
            get { return BackColor; }
            set { BackColor = value; }
        }
    }

    /// <summary>An item shown by a control (a tab, a box of the tab strip).</summary>
    public class BaseItem
    {
        public string Name { get; set; }

        public string Text { get; set; }
    }

    public class SubItemsCollection : Collection<BaseItem>
    {
        internal event EventHandler Changed;

        public void AddRange(BaseItem[] items)
        {
            foreach (BaseItem item in items)
            {
                Add(item);
            }
        }

        protected override void InsertItem(int index, BaseItem item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The close and menu boxes at the end of a tab strip.</summary>
    public class ControlBoxItem : BaseItem
    {
        public BaseItem CloseBox { get; } = new BaseItem();

        public BaseItem MenuBox { get; } = new BaseItem();

        public SubItemsCollection SubItems { get; } = new SubItemsCollection();
    }

    /// <summary>A tab; its attached panel shows while it is selected.</summary>
    public class SuperTabItem : BaseItem
    {
        public Control AttachedControl { get; set; }

        public bool GlobalItem { get; set; }
    }

    public class SuperTabControlPanel : Panel
    {
        public SuperTabItem TabItem { get; set; }
    }

    /// <summary>A strip of tabs over the panel of the selected tab; a click on a tab selects it.</summary>
    public class SuperTabControl : Control, ISupportInitialize
    {
        private int selectedTabIndex = -1;
        private bool initializing;

        public SuperTabControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            Tabs.Changed += (sender, e) => UpdateTabs();
        }

        public SubItemsCollection Tabs { get; } = new SubItemsCollection();

        /// <summary>
        /// The close and menu boxes of ControlBox are never drawn or hit-tested here, while
        /// DotNetBar's SuperTabControl shows them at the end of the tab strip.
        /// </summary>
        public ControlBoxItem ControlBox { get; } = new ControlBoxItem();

        /// <summary>
        /// ReorderTabsEnabled is only stored, so tabs here cannot be dragged to a new place, as
        /// DotNetBar's SuperTabControl lets the user do when it is set.
        /// </summary>
        public bool ReorderTabsEnabled { get; set; }

        public Font TabFont { get; set; } = Control.DefaultFont;

        public Font SelectedTabFont { get; set; } = Control.DefaultFont;

        public int SelectedTabIndex
        {
            get { return selectedTabIndex; }
            set
            {
                selectedTabIndex = value;
                UpdateTabs();
            }
        }

        public override Rectangle DisplayRectangle
        {
            get
            {
                int strip = TabStripRenderer.StripHeight(TabFont);
                return new Rectangle(0, strip, Width, Math.Max(0, Height - strip));
            }
        }

        public void BeginInit()
        {
            initializing = true;
        }

        public void EndInit()
        {
            initializing = false;
            UpdateTabs();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            UpdateTabs();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TabStripRenderer.Draw(e.Graphics, this, TabTexts(), selectedTabIndex, TabFont, SelectedTabFont);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            int index = TabStripRenderer.HitTest(TabTexts(), TabFont, e.Location);
            if (index >= 0)
            {
                SelectedTabIndex = index;
            }
        }

        private string[] TabTexts()
        {
            var texts = new string[Tabs.Count];
            for (int i = 0; i < texts.Length; i++)
            {
                texts[i] = Tabs[i].Text ?? string.Empty;
            }

            return texts;
        }

        private void UpdateTabs()
        {
            if (initializing)
            {
                return;
            }

            for (int i = 0; i < Tabs.Count; i++)
            {
                Control panel = (Tabs[i] as SuperTabItem)?.AttachedControl;
                if (panel != null)
                {
                    panel.Visible = i == selectedTabIndex;
                }
            }

            Invalidate();
        }
    }
}

namespace DevComponents.DotNetBar.Rendering
{
    /// <summary>Lays out and draws the tab strip of a SuperTabControl.</summary>
    internal static class TabStripRenderer
    {
        private const int Padding = 8;

        public static int StripHeight(Font font)
        {
            return font.Height + Padding;
        }

        public static Rectangle[] Layout(string[] texts, Font font)
        {
            var bounds = new Rectangle[texts.Length];
            int x = 0;
            int height = StripHeight(font);
            for (int i = 0; i < texts.Length; i++)
            {
                int width = TextRenderer.MeasureText(texts[i], font).Width + 2 * Padding;
                bounds[i] = new Rectangle(x, 0, width, height);
                x += width;
            }

            return bounds;
        }

        public static int HitTest(string[] texts, Font font, Point point)
        {
            Rectangle[] bounds = Layout(texts, font);
            for (int i = 0; i < bounds.Length; i++)
            {
                if (bounds[i].Contains(point))
                {
                    return i;
                }
            }

            return -1;
        }

        public static void Draw(Graphics graphics, Control control, string[] texts, int selected, Font font, Font selectedFont)
        {
            Rectangle[] bounds = Layout(texts, font);
            int height = StripHeight(font);
            graphics.DrawLine(SystemPens.ControlDark, 0, height - 1, control.Width, height - 1);
            for (int i = 0; i < bounds.Length; i++)
            {
                Rectangle tab = bounds[i];
                if (i == selected)
                {
                    graphics.FillRectangle(SystemBrushes.Window, tab);
                }

                graphics.DrawRectangle(SystemPens.ControlDark, tab.X, tab.Y, tab.Width - 1, tab.Height - 1);
                TextRenderer.DrawText(graphics, texts[i], i == selected ? selectedFont : font, tab, control.ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }
    }
}
