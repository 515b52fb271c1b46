/*
 * A one-row bar for a selection set, with edit, play and delete buttons and a name box. The
 * control keeps an integer id that is fixed at construction. Clicks and text edits are passed on
 * to the owner through four events. Each event pushes this control as sender and null as the event
 * args, so handlers can identify the bar through SelectionId. The play and delete images follow
 * the empty-set flag, but only when UpdateButtonImages runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Rhino;
using Rhino.UI;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Display;
using Rhino.Geometry;

namespace SurfaceTools
{
    internal partial class SelectionBarControl : UserControl
    {
        /// <summary>
        /// Read-only after construction, so the owner can use it as a stable key for this bar.
        /// </summary>
        readonly int selectionId;
        private EventHandler OnDelButtonClick;
        private EventHandler OnPlayButtonClick;
        private EventHandler OnEditButtonClick;
        private EventHandler OnNameTextChanged;
        bool m_isEmptySet;

        /// <summary>
        /// Custom accessors store subscribers in private delegates. The click handlers below invoke
        /// these delegates directly.
        /// </summary>
        public event EventHandler ExtraClicked
        {
            add { OnEditButtonClick += value; }
            remove { OnEditButtonClick -= value; }
        }
        public event EventHandler PlayClicked
        {
            add { OnPlayButtonClick += value; }
            remove { OnPlayButtonClick -= value; }
        }
        public event EventHandler DeleteClicked
        {
            add { OnDelButtonClick += value; }
            remove { OnDelButtonClick -= value; }
        }
        public event EventHandler NameChanged
        {
            add { OnNameTextChanged += value; }
            remove { OnNameTextChanged -= value; }
        }
        /// <summary>
        /// m_isEmptySet starts true, so the OFF play and delete images show until IsEmptySet is set
        /// to false.
        /// </summary>
        public SelectionBarControl(int nID)
        {
            InitializeComponent();
            selectionId = nID;
            m_isEmptySet = true;

        }
        /// <summary>
        /// Write-only; setting it does not repaint. Call UpdateButtonImages, or let a visibility
        /// change do so, to show the new state.
        /// </summary>
        public bool IsEmptySet
        {
            set { m_isEmptySet = value; }
        }
        public int SelectionId
        {
            get { return selectionId;}
        }
        public string NameText 
        {
            get { return txtExpName.Text; }
            set { txtExpName.Text = value;}
        }
        /// <summary>
        /// Passes null rather than EventArgs.Empty, so subscribers must not read the args.
        /// </summary>
        private void toolStripButton_DelExp_Click(object sender, EventArgs e)
        { 
            if(OnDelButtonClick != null)
                OnDelButtonClick(this, null);
 
        }

        private void toolStripButton_Play_Click(object sender, EventArgs e)
        {
            
            if (OnPlayButtonClick != null)
                OnPlayButtonClick(this, null);
 
        }

        private void toolStripButton_Edit_Click(object sender, EventArgs e)
        {
            if (OnEditButtonClick != null)
                OnEditButtonClick(this, null);
             

        }
        public void UpdateButtonImages()
        {
            // An empty set shows the OFF images for play and delete. The edit image is never
            // changed here.
            if (m_isEmptySet)
            {
                toolStripButton_Play.Image = IconResources.ICO_CG_SELECT_SET_PLAY_OFF;
                toolStripButton_DelExp.Image = IconResources.ICO_CG_SELECT_SET_DELETE_OFF;
               
            }
            else
            {
                toolStripButton_Play.Image = IconResources.ICO_CG_SELECT_SET_PLAY;
                toolStripButton_DelExp.Image = IconResources.ICO_CG_SELECT_SET_DELETE;
               

            }
 
        }


        private void txtExpName_TextChanged(object sender, EventArgs e)
        {
            if (OnNameTextChanged != null)
            {
                OnNameTextChanged(this, null);
            }
        }

        /// <summary>
        /// Visibility changes are the only place shown that refreshes the images, so a bar that is
        /// shown again picks up the latest IsEmptySet value.
        /// </summary>
        private void SelectionBarControl_VisibleChanged(object sender, EventArgs e)
        {
            UpdateButtonImages();
        }

        private void SelectionBarControl_Load(object sender, EventArgs e)
        {
        }

    }
}
