/*
 * Shows one row per selection set of the plug-in's documents and rebuilds every row whenever the
 * set list changes. RebuildRows disposes the old rows and makes sure a set manager and at least
 * one set exist. It then stacks one SelectionBarControl per set, using the row's list index as its
 * SelectionId. Each row's events play, store, rename or delete the set at that index, and the
 * handlers that change the list or the selection rebuild afterwards so row indices match list
 * positions again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("3e67b3e1-591e-4428-9dcb-66b309dd6450")]
    public class ItemListControl : System.Windows.Forms.UserControl
    {

        /// <summary>
        /// Every constructor call overwrites this, so GetInstance returns the most recently built
        /// control, or null before any has been built.
        /// </summary>
        private static ItemListControl s_instance;
        // Required designer variable.
        private System.ComponentModel.Container components = null;

        public ItemListControl()
        {

            s_instance = this;

            // Build UI controls
            InitializeComponent();

            if (MainPlugIn.Instance.Documents != null)
            {
                // Seeds an empty list with one new set so the panel starts with a row to store
                // into. RebuildRows repeats this check because sets can be deleted later.
                if (MainPlugIn.Instance.Documents.SetManager.GetSelectionSets().Count == 0)
                {
                    MainPlugIn.Instance.Documents.SetManager.GetSelectionSets().Add(new SelectionSet(MainPlugIn.Instance.Documents.SetManager.GetNextSetName(), MainPlugIn.Instance.Documents.SelectionMode2));
                }
            }
        }

        public static ItemListControl GetInstance()
        {
            return s_instance;
        }


        private void Tree_Load(object sender, EventArgs e)
        {
            this.BackColor = Rhino.ApplicationSettings.AppearanceSettings.GetPaintColor(Rhino.ApplicationSettings.PaintColor.NormalEnd);

            this.BackColor = Rhino.ApplicationSettings.AppearanceSettings.GetPaintColor(Rhino.ApplicationSettings.PaintColor.NormalEnd);
            RebuildRows();
        }

        public void RebuildRows()
        {

            if (MainPlugIn.Instance.Documents == null)
                return;

            // A missing manager is replaced here so the set list calls below have something to
            // work on.
            if (MainPlugIn.Instance.Documents.SetManager == null)
                MainPlugIn.Instance.Documents.SetManager = new SelectionSetManager();

            
            if (MainPlugIn.Instance.Documents.SetManager.GetSelectionSets().Count == 0)
            {
                MainPlugIn.Instance.Documents.SetManager.GetSelectionSets().Add(new SelectionSet(MainPlugIn.Instance.Documents.SetManager.GetNextSetName(), MainPlugIn.Instance.Documents.SelectionMode2));
            }


            // The children are copied to an array before Clear because Clear only detaches them.
            // Each detached row is then disposed so its handle and event wiring are released.
            Control[] oldRows = new Control[this.Controls.Count];
            this.Controls.CopyTo(oldRows, 0);
            this.Controls.Clear();
            foreach (Control oldRow in oldRows)
                oldRow.Dispose();

            for (int i = 0; i < MainPlugIn.Instance.Documents.SetManager.GetSelectionSets().Count; ++i)
            {
                // The loop index serves as SelectionId, the set's position in the list. It stays
                // valid only until the list changes, which is why the delete and store handlers
                // rebuild.
                SelectionBarControl element = new SelectionBarControl(i);

                // Rows are 24 pixels apart, so the third set (i = 2) sits at y = 48.
                element.Location = new System.Drawing.Point(0, i * 24);
                element.NameChanged += new System.EventHandler(this.element_modify);
                element.DeleteClicked += new System.EventHandler(this.element_delete);
                element.ExtraClicked += new System.EventHandler(this.element_store);
                element.PlayClicked += new System.EventHandler(this.element_play);

                element.NameText = (MainPlugIn.Instance.Documents.SetManager.GetSelectionSets())[i].Name;
                element.Width = this.Width;
                element.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
                // A set with no entries in FaceIndexMap is flagged as empty so UpdateButtonImages
                // can draw that row differently.
                element.IsEmptySet = ((MainPlugIn.Instance.Documents.SetManager.GetSelectionSets())[i].FaceIndexMap.Count == 0);
                
                element.UpdateButtonImages();
                
                this.Controls.Add(element);
            }
            

        }

        private void element_play(object sender, EventArgs e)
        {
            SelectionBarControl row = (SelectionBarControl)sender;

            MainPlugIn.Instance.Documents.ApplySelectionSet(MainPlugIn.Instance.Documents.SetManager.GetSelectionSets()[row.SelectionId]);

            this.RebuildRows();
        }

        private void element_store(object sender, EventArgs e)
        {
            SelectionBarControl row = (SelectionBarControl)sender;

            SelectionSet current_selection = MainPlugIn.Instance.Documents.GetCurrentSelection();

            // A null or empty current selection falls through to the message box instead of
            // overwriting the row's set.
            if (current_selection != null && !current_selection.IsEmpty())
            {
                MainPlugIn.Instance.Documents.SetManager.GetSelectionSets()[row.SelectionId] = MainPlugIn.Instance.Documents.GetCurrentSelection();

                // If the last set now has faces, for example after storing into the trailing empty
                // row, a fresh empty set is appended. That keeps a spare row for the next
                // selection.
                if (MainPlugIn.Instance.Documents.SetManager.GetSelectionSets()[MainPlugIn.Instance.Documents.SetManager.GetSelectionSets().Count - 1].FaceIndexMap.Count > 0)
                {
                    MainPlugIn.Instance.Documents.SetManager.GetSelectionSets().Add(new SelectionSet(MainPlugIn.Instance.Documents.SetManager.GetNextSetName(), MainPlugIn.Instance.Documents.SelectionMode2));
                }

                this.RebuildRows();
                return;
            }

            // Both the message and its caption come from string resources.
            MessageBox.Show(StringResources.GetString(34421), StringResources.GetString(3509), MessageBoxButtons.OK);
        }


        private void element_modify(object sender, EventArgs e)
        {
            SelectionBarControl row = (SelectionBarControl)sender;

            SelectionSet elem = MainPlugIn.Instance.Documents.SetManager.GetSelectionSets()[row.SelectionId];

            // The renamed set is written back to the same slot, and no rebuild follows because the
            // row already shows the new text.
            elem.Name = row.NameText;
            
            MainPlugIn.Instance.Documents.SetManager.GetSelectionSets()[row.SelectionId] = elem;
        }

        private void element_delete(object sender, EventArgs e)
        {
            SelectionBarControl row = (SelectionBarControl)sender;
            // Removing a set shifts every later set down one index, so the rebuild reassigns
            // SelectionIds. Deleting the only set leaves the list empty until RebuildRows adds a
            // new one.
            MainPlugIn.Instance.Documents.SetManager.GetSelectionSets().RemoveAt(row.SelectionId);
            this.RebuildRows();
            
        }

        void RebuildOnHover(object sender, EventArgs e)
        {
            // Rebuilding on mouse hover picks up set changes made outside this control.
            this.RebuildRows();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            styleManager = new DevComponents.DotNetBar.StyleManager(components);
                      

            this.SuspendLayout();
           
           

           // 
            // styleManager
            // 
            this.styleManager.ManagerStyle = DevComponents.DotNetBar.eStyle.Office2010Silver;
            this.styleManager.MetroColorParameters = new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(System.Drawing.Color.White, System.Drawing.Color.FromArgb(237, 142, 0));
            

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            
            this.DoubleBuffered = true;
            this.Name = "Tree";
            this.Size = new System.Drawing.Size(200, 150);
            this.Load += new System.EventHandler(this.Tree_Load);
            this.MouseHover += new System.EventHandler(this.RebuildOnHover);
            this.ResumeLayout(false);
        }
        private DevComponents.DotNetBar.StyleManager styleManager;
        #endregion



    }
}
