// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
// A registered panel type is created once, when first opened, and docked in the host's
// main window; its id is the type's GUID.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Rhino.PlugIns;

namespace Rhino.UI
{
    public static class Panels
    {
        private static readonly Dictionary<Guid, Type> registered = new Dictionary<Guid, Type>();
        private static readonly Dictionary<Guid, Control> created = new Dictionary<Guid, Control>();
        private static readonly HashSet<Guid> open = new HashSet<Guid>();

        public static void RegisterPanel(PlugIn plugin, Type panelType, string caption, Icon icon)
        {
            registered[panelType.GUID] = panelType;
        }

        public static void OpenPanel(Guid panelId)
        {
            Control panel = GetOrCreate(panelId);
            if (panel == null)
                return;
            Form main = RhinoApp.MainForm;
            if (panel.Parent == null && main != null)
            {
                panel.Dock = DockStyle.Right;
                main.Controls.Add(panel);
            }
            Show(panelId, panel);
        }

        /// <summary>
        /// Opens the panel in the same place as an open sibling, else as OpenPanel does.
        /// </summary>
        public static void OpenPanelAsSibling(Guid panelId, Guid siblingPanelId)
        {
            Control sibling;
            if (!open.Contains(siblingPanelId) || !created.TryGetValue(siblingPanelId, out sibling) || sibling.Parent == null)
            {
                OpenPanel(panelId);
                return;
            }
            Control panel = GetOrCreate(panelId);
            if (panel == null)
                return;
            if (panel.Parent != sibling.Parent)
            {
                panel.Dock = sibling.Dock;
                sibling.Parent.Controls.Add(panel);
            }
            Show(panelId, panel);
        }

        public static bool IsPanelVisible(Guid panelId)
        {
            return open.Contains(panelId);
        }

        private static Control GetOrCreate(Guid panelId)
        {
            Control panel;
            if (created.TryGetValue(panelId, out panel))
                return panel;
            Type type;
            if (!registered.TryGetValue(panelId, out type))
                return null;
            panel = (Control)Activator.CreateInstance(type);
            created[panelId] = panel;
            return panel;
        }

        private static void Show(Guid panelId, Control panel)
        {
            panel.Visible = true;
            panel.BringToFront();
            open.Add(panelId);
        }
    }
}
