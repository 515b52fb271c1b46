/*
 * Edits display options held in MainPlugIn.Instance.Documents.Settings: three colours, a merge
 * tolerance, six sizes and a maximum smooth level. It also edits a crash-report flag that is kept
 * apart from those settings and stored through RegistryStore. Construction builds the controls and
 * then swaps their placeholder texts for UiStrings values. Callers move data in and out:
 * LoadSettingsIntoControls fills the controls from Settings, and SaveControlsToSettings copies
 * them back. SaveAndReloadSettings never reads the controls, so edits reach the stored values only
 * if SaveControlsToSettings runs before it.
 */
using DevComponents.DotNetBar.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using DevComponents.DotNetBar;
using DevComponents.Editors;

namespace SurfaceTools
{
    /// <summary>
    /// Keeps no setting state of its own; the controls hold the values between the load and save
    /// calls.
    /// </summary>
    internal class DisplaySettingsPanel : UserControl
    {
        /// <summary>
        /// Released in Dispose only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.LabelX creaseColorLabel;
        private DevComponents.DotNetBar.ColorPickerButton creaseColorPicker;
        private DevComponents.DotNetBar.LabelX vertexSizeLabel;
        /// <summary>
        /// Holds items "1" to "9" in order, so the selected index is VertexSize minus one; the
        /// other five size combo boxes follow the same layout.
        /// </summary>
        private DevComponents.DotNetBar.Controls.ComboBoxEx vertexSizeComboBox;
        private DevComponents.DotNetBar.LabelX vertexSelectedSizeLabel;
        private DevComponents.DotNetBar.Controls.ComboBoxEx vertexSelectedSizeComboBox;
        private DevComponents.DotNetBar.LabelX vertexOverSizeLabel;
        private DevComponents.DotNetBar.Controls.ComboBoxEx vertexOverSizeComboBox;
        private DevComponents.DotNetBar.LabelX edgeSelectedSizeLabel;
        private DevComponents.DotNetBar.Controls.ComboBoxEx edgeSelectedSizeComboBox;
        private DevComponents.DotNetBar.LabelX edgeOverSizeLabel;
        private DevComponents.DotNetBar.Controls.ComboBoxEx edgeOverSizeComboBox;
        private DevComponents.DotNetBar.LabelX edgeSizeLabel;
        private DevComponents.DotNetBar.Controls.ComboBoxEx edgeSizeComboBox;
        /// <summary>
        /// Item fields are declared out of numeric order, but only their order in Items.AddRange
        /// inside InitializeComponent fixes which value each index stands for.
        /// </summary>
        private DevComponents.Editors.ComboItem vertexSizeItem1;
        private DevComponents.Editors.ComboItem vertexSizeItem2;
        private DevComponents.Editors.ComboItem vertexSizeItem3;
        private DevComponents.Editors.ComboItem vertexSizeItem4;
        private DevComponents.DotNetBar.LabelX maxSmoothLevelLabel;
        /// <summary>
        /// Holds items "2" to "9", so index 0 means level 2; the item fields are numbered by their
        /// text, not by their index.
        /// </summary>
        private DevComponents.DotNetBar.Controls.ComboBoxEx maxSmoothLevelComboBox;
        private DevComponents.DotNetBar.LabelX overColorLabel;
        private DevComponents.DotNetBar.ColorPickerButton overColorPicker;
        private DevComponents.Editors.ComboItem vertexSizeItem5;
        private DevComponents.Editors.ComboItem vertexSizeItem6;
        private DevComponents.Editors.ComboItem vertexSizeItem7;
        private DevComponents.Editors.ComboItem vertexSizeItem8;
        private DevComponents.Editors.ComboItem vertexSizeItem9;
        private DevComponents.Editors.ComboItem edgeSelectedSizeItem1;
        private DevComponents.Editors.ComboItem edgeSelectedSizeItem2;
        private DevComponents.Editors.ComboItem edgeSelectedSizeItem3;
        private DevComponents.Editors.ComboItem edgeSelectedSizeItem4;
        private DevComponents.Editors.ComboItem edgeSelectedSizeItem5;
        private DevComponents.Editors.ComboItem edgeSelectedSizeItem6;
        private DevComponents.Editors.ComboItem edgeSelectedSizeItem7;
        private DevComponents.Editors.ComboItem edgeSelectedSizeItem8;
        private DevComponents.Editors.ComboItem edgeSelectedSizeItem9;
        private DevComponents.Editors.ComboItem edgeOverSizeItem1;
        private DevComponents.Editors.ComboItem edgeOverSizeItem2;
        private DevComponents.Editors.ComboItem edgeOverSizeItem3;
        private DevComponents.Editors.ComboItem edgeOverSizeItem4;
        private DevComponents.Editors.ComboItem edgeOverSizeItem5;
        private DevComponents.Editors.ComboItem edgeOverSizeItem6;
        private DevComponents.Editors.ComboItem edgeOverSizeItem7;
        private DevComponents.Editors.ComboItem edgeOverSizeItem8;
        private DevComponents.Editors.ComboItem edgeOverSizeItem9;
        private DevComponents.Editors.ComboItem edgeSizeItem1;
        private DevComponents.Editors.ComboItem edgeSizeItem2;
        private DevComponents.Editors.ComboItem edgeSizeItem3;
        private DevComponents.Editors.ComboItem edgeSizeItem4;
        private DevComponents.Editors.ComboItem edgeSizeItem5;
        private DevComponents.Editors.ComboItem edgeSizeItem6;
        private DevComponents.Editors.ComboItem edgeSizeItem7;
        private DevComponents.Editors.ComboItem edgeSizeItem8;
        private DevComponents.Editors.ComboItem edgeSizeItem9;
        private DevComponents.Editors.ComboItem vertexSelectedSizeItem1;
        private DevComponents.Editors.ComboItem vertexSelectedSizeItem2;
        private DevComponents.Editors.ComboItem vertexSelectedSizeItem3;
        private DevComponents.Editors.ComboItem vertexSelectedSizeItem4;
        private DevComponents.Editors.ComboItem vertexSelectedSizeItem5;
        private DevComponents.Editors.ComboItem vertexSelectedSizeItem6;
        private DevComponents.Editors.ComboItem vertexSelectedSizeItem7;
        private DevComponents.Editors.ComboItem vertexSelectedSizeItem8;
        private DevComponents.Editors.ComboItem vertexSelectedSizeItem9;
        private DevComponents.Editors.ComboItem vertexOverSizeItem1;
        private DevComponents.Editors.ComboItem vertexOverSizeItem2;
        private DevComponents.Editors.ComboItem vertexOverSizeItem3;
        private DevComponents.Editors.ComboItem vertexOverSizeItem4;
        private DevComponents.Editors.ComboItem vertexOverSizeItem5;
        private DevComponents.Editors.ComboItem vertexOverSizeItem6;
        private DevComponents.Editors.ComboItem vertexOverSizeItem7;
        private DevComponents.Editors.ComboItem vertexOverSizeItem8;
        private DevComponents.Editors.ComboItem vertexOverSizeItem9;
        private DevComponents.Editors.ComboItem maxSmoothLevelItem2;
        private DevComponents.Editors.ComboItem maxSmoothLevelItem3;
        private DevComponents.Editors.ComboItem maxSmoothLevelItem4;
        private DevComponents.Editors.ComboItem maxSmoothLevelItem5;
        private DevComponents.Editors.ComboItem maxSmoothLevelItem6;
        private DevComponents.Editors.ComboItem maxSmoothLevelItem7;
        private DevComponents.Editors.ComboItem maxSmoothLevelItem8;
        private DevComponents.Editors.ComboItem maxSmoothLevelItem9;
        /// <summary>
        /// Not part of Settings; its state lives only in the user's RegistryStore value.
        /// </summary>
        private DevComponents.DotNetBar.Controls.CheckBoxX sendCrashReportCheckBox;
        private DevComponents.DotNetBar.ColorPickerButton nakedEdgesColorPicker;
        private DevComponents.DotNetBar.LabelX nakedEdgesLabel;
        /// <summary>
        /// ApplyLocalizedTexts does not set this label, so it keeps the text assigned in
        /// InitializeComponent.
        /// </summary>
        private DevComponents.DotNetBar.LabelX mergeToleranceLabel;
        /// <summary>
        /// Set up to accept 0 to 0.1 in steps of 0.01, starting at 0.01, with free text entry
        /// toggled by F2.
        /// </summary>
        private DevComponents.Editors.DoubleInput mergeToleranceInput;

        #region Constructors

        /// <summary>
        /// Leaves every value control at its designer default; a caller must call
        /// LoadSettingsIntoControls to show the real settings.
        /// </summary>
        public DisplaySettingsPanel()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it writes to controls that method creates.
            ApplyLocalizedTexts();
        }

        #endregion

        /// <summary>
        /// Replaces the placeholder texts set in InitializeComponent for ten labels and the check
        /// box.
        /// </summary>
        private void ApplyLocalizedTexts()
        {
            vertexSizeLabel.Text = UiStrings.Vertex_Size;
            vertexSelectedSizeLabel.Text = UiStrings.Vertex_Selected_Size;
            vertexOverSizeLabel.Text = UiStrings.Vertex_Over_Size;
            edgeSizeLabel.Text = UiStrings.Edge_Size;
            edgeOverSizeLabel.Text = UiStrings.Edge_Over_Size;
            edgeSelectedSizeLabel.Text = UiStrings.Edge_Selected_Size;
            maxSmoothLevelLabel.Text = UiStrings.Max_Smooth_Level;
            overColorLabel.Text = UiStrings.Over;
            creaseColorLabel.Text = UiStrings.Crease;
            nakedEdgesLabel.Text = UiStrings.Naked_Edges;
            sendCrashReportCheckBox.Text = UiStrings.Send_Crash_Report_Automatically;
        }

        /// <summary>
        /// Wired to Load in InitializeComponent, so it runs when the control first loads rather
        /// than in the constructor.
        /// </summary>
        private void DisplaySettingsPanel_Load(object sender, EventArgs e)
        {
            // A missing value makes the comparison below false, as any text other than "1" does.
            string value = RegistryStore.ReadUserValue(@"SendCrashReport");
            // Only "1" checks the box; anything else leaves it at its default unchecked state.
            if (value == @"1")
            {
                sendCrashReportCheckBox.Checked = true;
            }
        }

        /// <summary>
        /// Maps each stored size to a list index by subtracting the first item's value. For
        /// example, VertexSize 3 gives index 2, which is item "3", and MaxSmoothLevel 4 gives index
        /// 2, which is item "4". Sizes 1 to 9 and levels 2 to 9 are the values that land on an
        /// item.
        /// </summary>
        public void LoadSettingsIntoControls()
        {
            overColorPicker.SelectedColor = MainPlugIn.Instance.Documents.Settings.ColorOver;
            creaseColorPicker.SelectedColor = MainPlugIn.Instance.Documents.Settings.ColorCrease;
            nakedEdgesColorPicker.SelectedColor = MainPlugIn.Instance.Documents.Settings.ColorBoundary;
            // The value is copied as is; the input's 0 to 0.1 range comes from its designer setup.
            mergeToleranceInput.Value = MainPlugIn.Instance.Documents.Settings.MergeTolerance;
            vertexSizeComboBox.SelectedIndex = MainPlugIn.Instance.Documents.Settings.VertexSize - 1;
            vertexOverSizeComboBox.SelectedIndex = MainPlugIn.Instance.Documents.Settings.VertexOverSize - 1;
            vertexSelectedSizeComboBox.SelectedIndex = MainPlugIn.Instance.Documents.Settings.VertexSelectedSize - 1;
            edgeSizeComboBox.SelectedIndex = MainPlugIn.Instance.Documents.Settings.EdgeSize - 1;
            edgeOverSizeComboBox.SelectedIndex = MainPlugIn.Instance.Documents.Settings.EdgeOverSize - 1;
            edgeSelectedSizeComboBox.SelectedIndex = MainPlugIn.Instance.Documents.Settings.EdgeSelectedSize - 1;
            // The offset is 2, not 1, because this list starts at "2".
            maxSmoothLevelComboBox.SelectedIndex = MainPlugIn.Instance.Documents.Settings.MaxSmoothLevel - 2;
        }

        /// <summary>
        /// Reverses the index mapping used by LoadSettingsIntoControls, so a load followed by a
        /// save leaves in-range values unchanged. For example, index 4 saves size 5. With no
        /// selection (index -1), a size saves as 0 and the smooth level as 1. The combo boxes are
        /// DropDownList, so typed values cannot occur.
        /// </summary>
        public void SaveControlsToSettings()
        {
            MainPlugIn.Instance.Documents.Settings.ColorOver = overColorPicker.SelectedColor;
            MainPlugIn.Instance.Documents.Settings.ColorCrease = creaseColorPicker.SelectedColor;
            MainPlugIn.Instance.Documents.Settings.ColorBoundary = nakedEdgesColorPicker.SelectedColor;
            MainPlugIn.Instance.Documents.Settings.MergeTolerance = mergeToleranceInput.Value;
            MainPlugIn.Instance.Documents.Settings.VertexSize = vertexSizeComboBox.SelectedIndex + 1;
            MainPlugIn.Instance.Documents.Settings.VertexOverSize = vertexOverSizeComboBox.SelectedIndex + 1;
            MainPlugIn.Instance.Documents.Settings.VertexSelectedSize = vertexSelectedSizeComboBox.SelectedIndex + 1;
            MainPlugIn.Instance.Documents.Settings.EdgeSize = edgeSizeComboBox.SelectedIndex + 1;
            MainPlugIn.Instance.Documents.Settings.EdgeOverSize = edgeOverSizeComboBox.SelectedIndex + 1;
            MainPlugIn.Instance.Documents.Settings.EdgeSelectedSize = edgeSelectedSizeComboBox.SelectedIndex + 1;
            // Adds 2 to mirror the minus 2 in LoadSettingsIntoControls; index 7 gives level 9.
            MainPlugIn.Instance.Documents.Settings.MaxSmoothLevel = maxSmoothLevelComboBox.SelectedIndex + 2;
        }

        /// <summary>
        /// Persists whatever Settings holds now, then refreshes the controls from Settings.
        /// </summary>
        public void SaveAndReloadSettings()
        {
            MainPlugIn.Instance.Documents.Settings.SaveStoredValues();
            // Reloading after the save makes the controls show exactly what Settings holds once
            // SaveStoredValues returns.
            LoadSettingsIntoControls();
        }

        /// <summary>
        /// Wired to CheckedChanged in InitializeComponent.
        /// </summary>
        private void sendCrashReportCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Written immediately and independently of Settings.SaveStoredValues, as "1" or "0",
            // the only values the Load handler distinguishes.
            RegistryStore.WriteUserValue(@"SendCrashReport", sendCrashReportCheckBox.Checked ? @"1" : @"0");
        }

        #region Methods

        /// <summary>
        /// Components are released only on the disposing path; base.Dispose also disposes the child
        /// controls added in InitializeComponent.
        /// </summary>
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

        /// <summary>
        /// Creates every control, sets its position and style, and loads the picker images and the
        /// background image from this type's resources. It fills the combo boxes in the item order
        /// that the index mappings rely on. It adds the controls to Controls and wires the Load and
        /// CheckedChanged handlers. BeginInit and EndInit bracket the numeric input's setup, and
        /// SuspendLayout defers layout until the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisplaySettingsPanel));
            this.nakedEdgesColorPicker = new DevComponents.DotNetBar.ColorPickerButton();
            this.nakedEdgesLabel = new DevComponents.DotNetBar.LabelX();
            this.sendCrashReportCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.maxSmoothLevelLabel = new DevComponents.DotNetBar.LabelX();
            this.maxSmoothLevelComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.maxSmoothLevelItem2 = new DevComponents.Editors.ComboItem();
            this.maxSmoothLevelItem3 = new DevComponents.Editors.ComboItem();
            this.maxSmoothLevelItem4 = new DevComponents.Editors.ComboItem();
            this.maxSmoothLevelItem5 = new DevComponents.Editors.ComboItem();
            this.maxSmoothLevelItem6 = new DevComponents.Editors.ComboItem();
            this.maxSmoothLevelItem7 = new DevComponents.Editors.ComboItem();
            this.maxSmoothLevelItem8 = new DevComponents.Editors.ComboItem();
            this.maxSmoothLevelItem9 = new DevComponents.Editors.ComboItem();
            this.overColorLabel = new DevComponents.DotNetBar.LabelX();
            this.overColorPicker = new DevComponents.DotNetBar.ColorPickerButton();
            this.edgeSelectedSizeLabel = new DevComponents.DotNetBar.LabelX();
            this.edgeSelectedSizeComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.edgeSelectedSizeItem1 = new DevComponents.Editors.ComboItem();
            this.edgeSelectedSizeItem2 = new DevComponents.Editors.ComboItem();
            this.edgeSelectedSizeItem3 = new DevComponents.Editors.ComboItem();
            this.edgeSelectedSizeItem4 = new DevComponents.Editors.ComboItem();
            this.edgeSelectedSizeItem5 = new DevComponents.Editors.ComboItem();
            this.edgeSelectedSizeItem6 = new DevComponents.Editors.ComboItem();
            this.edgeSelectedSizeItem7 = new DevComponents.Editors.ComboItem();
            this.edgeSelectedSizeItem8 = new DevComponents.Editors.ComboItem();
            this.edgeSelectedSizeItem9 = new DevComponents.Editors.ComboItem();
            this.edgeOverSizeLabel = new DevComponents.DotNetBar.LabelX();
            this.edgeOverSizeComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.edgeOverSizeItem1 = new DevComponents.Editors.ComboItem();
            this.edgeOverSizeItem2 = new DevComponents.Editors.ComboItem();
            this.edgeOverSizeItem3 = new DevComponents.Editors.ComboItem();
            this.edgeOverSizeItem4 = new DevComponents.Editors.ComboItem();
            this.edgeOverSizeItem5 = new DevComponents.Editors.ComboItem();
            this.edgeOverSizeItem6 = new DevComponents.Editors.ComboItem();
            this.edgeOverSizeItem7 = new DevComponents.Editors.ComboItem();
            this.edgeOverSizeItem8 = new DevComponents.Editors.ComboItem();
            this.edgeOverSizeItem9 = new DevComponents.Editors.ComboItem();
            this.edgeSizeLabel = new DevComponents.DotNetBar.LabelX();
            this.edgeSizeComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.edgeSizeItem1 = new DevComponents.Editors.ComboItem();
            this.edgeSizeItem2 = new DevComponents.Editors.ComboItem();
            this.edgeSizeItem3 = new DevComponents.Editors.ComboItem();
            this.edgeSizeItem4 = new DevComponents.Editors.ComboItem();
            this.edgeSizeItem5 = new DevComponents.Editors.ComboItem();
            this.edgeSizeItem6 = new DevComponents.Editors.ComboItem();
            this.edgeSizeItem7 = new DevComponents.Editors.ComboItem();
            this.edgeSizeItem8 = new DevComponents.Editors.ComboItem();
            this.edgeSizeItem9 = new DevComponents.Editors.ComboItem();
            this.vertexSelectedSizeLabel = new DevComponents.DotNetBar.LabelX();
            this.vertexSelectedSizeComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.vertexSelectedSizeItem1 = new DevComponents.Editors.ComboItem();
            this.vertexSelectedSizeItem2 = new DevComponents.Editors.ComboItem();
            this.vertexSelectedSizeItem3 = new DevComponents.Editors.ComboItem();
            this.vertexSelectedSizeItem4 = new DevComponents.Editors.ComboItem();
            this.vertexSelectedSizeItem5 = new DevComponents.Editors.ComboItem();
            this.vertexSelectedSizeItem6 = new DevComponents.Editors.ComboItem();
            this.vertexSelectedSizeItem7 = new DevComponents.Editors.ComboItem();
            this.vertexSelectedSizeItem8 = new DevComponents.Editors.ComboItem();
            this.vertexSelectedSizeItem9 = new DevComponents.Editors.ComboItem();
            this.vertexOverSizeLabel = new DevComponents.DotNetBar.LabelX();
            this.vertexOverSizeComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.vertexOverSizeItem1 = new DevComponents.Editors.ComboItem();
            this.vertexOverSizeItem2 = new DevComponents.Editors.ComboItem();
            this.vertexOverSizeItem3 = new DevComponents.Editors.ComboItem();
            this.vertexOverSizeItem4 = new DevComponents.Editors.ComboItem();
            this.vertexOverSizeItem5 = new DevComponents.Editors.ComboItem();
            this.vertexOverSizeItem6 = new DevComponents.Editors.ComboItem();
            this.vertexOverSizeItem7 = new DevComponents.Editors.ComboItem();
            this.vertexOverSizeItem8 = new DevComponents.Editors.ComboItem();
            this.vertexOverSizeItem9 = new DevComponents.Editors.ComboItem();
            this.vertexSizeLabel = new DevComponents.DotNetBar.LabelX();
            this.vertexSizeComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.vertexSizeItem1 = new DevComponents.Editors.ComboItem();
            this.vertexSizeItem2 = new DevComponents.Editors.ComboItem();
            this.vertexSizeItem3 = new DevComponents.Editors.ComboItem();
            this.vertexSizeItem4 = new DevComponents.Editors.ComboItem();
            this.vertexSizeItem5 = new DevComponents.Editors.ComboItem();
            this.vertexSizeItem6 = new DevComponents.Editors.ComboItem();
            this.vertexSizeItem7 = new DevComponents.Editors.ComboItem();
            this.vertexSizeItem8 = new DevComponents.Editors.ComboItem();
            this.vertexSizeItem9 = new DevComponents.Editors.ComboItem();
            this.creaseColorLabel = new DevComponents.DotNetBar.LabelX();
            this.creaseColorPicker = new DevComponents.DotNetBar.ColorPickerButton();
            this.mergeToleranceLabel = new DevComponents.DotNetBar.LabelX();
            this.mergeToleranceInput = new DevComponents.Editors.DoubleInput();
            ((System.ComponentModel.ISupportInitialize)(this.mergeToleranceInput)).BeginInit();
            this.SuspendLayout();
            // 
            // nakedEdgesColorPicker
            // 
            this.nakedEdgesColorPicker.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.nakedEdgesColorPicker.BackColor = System.Drawing.Color.Transparent;
            this.nakedEdgesColorPicker.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.nakedEdgesColorPicker.Image = ((System.Drawing.Image)(resources.GetObject("button3.Image")));
            this.nakedEdgesColorPicker.Location = new System.Drawing.Point(215, 289);
            this.nakedEdgesColorPicker.Name = "nakedEdgesColorPicker";
            this.nakedEdgesColorPicker.SelectedColorImageRectangle = new System.Drawing.Rectangle(2, 2, 12, 12);
            this.nakedEdgesColorPicker.Size = new System.Drawing.Size(37, 18);
            this.nakedEdgesColorPicker.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.nakedEdgesColorPicker.TabIndex = 53;
            // 
            // nakedEdgesLabel
            // 
            this.nakedEdgesLabel.BackColor = System.Drawing.Color.Transparent;
            this.nakedEdgesLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.nakedEdgesLabel.Location = new System.Drawing.Point(22, 289);
            this.nakedEdgesLabel.Name = "nakedEdgesLabel";
            this.nakedEdgesLabel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.nakedEdgesLabel.Size = new System.Drawing.Size(187, 18);
            this.nakedEdgesLabel.TabIndex = 52;
            this.nakedEdgesLabel.Text = "Naked_Edges";
            this.nakedEdgesLabel.WordWrap = true;
            // 
            // sendCrashReportCheckBox
            // 
            this.sendCrashReportCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.sendCrashReportCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.sendCrashReportCheckBox.Location = new System.Drawing.Point(22, 313);
            this.sendCrashReportCheckBox.Name = "sendCrashReportCheckBox";
            this.sendCrashReportCheckBox.Size = new System.Drawing.Size(206, 23);
            this.sendCrashReportCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.sendCrashReportCheckBox.TabIndex = 51;
            this.sendCrashReportCheckBox.Text = "Send_Crash_Report_Automatically";
            this.sendCrashReportCheckBox.CheckedChanged += new System.EventHandler(this.sendCrashReportCheckBox_CheckedChanged);
            // 
            // maxSmoothLevelLabel
            // 
            this.maxSmoothLevelLabel.BackColor = System.Drawing.Color.Transparent;
            this.maxSmoothLevelLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.maxSmoothLevelLabel.Location = new System.Drawing.Point(22, 175);
            this.maxSmoothLevelLabel.Name = "maxSmoothLevelLabel";
            this.maxSmoothLevelLabel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.maxSmoothLevelLabel.Size = new System.Drawing.Size(187, 16);
            this.maxSmoothLevelLabel.TabIndex = 43;
            this.maxSmoothLevelLabel.Text = "Max_Smooth_Level";
            this.maxSmoothLevelLabel.WordWrap = true;
            // 
            // maxSmoothLevelComboBox
            // 
            this.maxSmoothLevelComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.maxSmoothLevelComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.maxSmoothLevelComboBox.FormattingEnabled = true;
            this.maxSmoothLevelComboBox.ItemHeight = 14;
            this.maxSmoothLevelComboBox.Items.AddRange(new object[] {
            this.maxSmoothLevelItem2,
            this.maxSmoothLevelItem3,
            this.maxSmoothLevelItem4,
            this.maxSmoothLevelItem5,
            this.maxSmoothLevelItem6,
            this.maxSmoothLevelItem7,
            this.maxSmoothLevelItem8,
            this.maxSmoothLevelItem9});
            this.maxSmoothLevelComboBox.Location = new System.Drawing.Point(215, 171);
            this.maxSmoothLevelComboBox.Name = "maxSmoothLevelComboBox";
            this.maxSmoothLevelComboBox.Size = new System.Drawing.Size(47, 20);
            this.maxSmoothLevelComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.maxSmoothLevelComboBox.TabIndex = 42;
            // 
            // maxSmoothLevelItem2
            // 
            this.maxSmoothLevelItem2.Text = "2";
            this.maxSmoothLevelItem2.TextAlignment = System.Drawing.StringAlignment.Center;
            this.maxSmoothLevelItem2.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // maxSmoothLevelItem3
            // 
            this.maxSmoothLevelItem3.Text = "3";
            this.maxSmoothLevelItem3.TextAlignment = System.Drawing.StringAlignment.Center;
            this.maxSmoothLevelItem3.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // maxSmoothLevelItem4
            // 
            this.maxSmoothLevelItem4.Text = "4";
            this.maxSmoothLevelItem4.TextAlignment = System.Drawing.StringAlignment.Center;
            this.maxSmoothLevelItem4.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // maxSmoothLevelItem5
            // 
            this.maxSmoothLevelItem5.Text = "5";
            this.maxSmoothLevelItem5.TextAlignment = System.Drawing.StringAlignment.Center;
            this.maxSmoothLevelItem5.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // maxSmoothLevelItem6
            // 
            this.maxSmoothLevelItem6.Text = "6";
            this.maxSmoothLevelItem6.TextAlignment = System.Drawing.StringAlignment.Center;
            this.maxSmoothLevelItem6.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // maxSmoothLevelItem7
            // 
            this.maxSmoothLevelItem7.Text = "7";
            this.maxSmoothLevelItem7.TextAlignment = System.Drawing.StringAlignment.Center;
            this.maxSmoothLevelItem7.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // maxSmoothLevelItem8
            // 
            this.maxSmoothLevelItem8.Text = "8";
            this.maxSmoothLevelItem8.TextAlignment = System.Drawing.StringAlignment.Center;
            this.maxSmoothLevelItem8.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // maxSmoothLevelItem9
            // 
            this.maxSmoothLevelItem9.Text = "9";
            this.maxSmoothLevelItem9.TextAlignment = System.Drawing.StringAlignment.Center;
            this.maxSmoothLevelItem9.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // overColorLabel
            // 
            this.overColorLabel.BackColor = System.Drawing.Color.Transparent;
            this.overColorLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.overColorLabel.Location = new System.Drawing.Point(22, 239);
            this.overColorLabel.Name = "overColorLabel";
            this.overColorLabel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.overColorLabel.Size = new System.Drawing.Size(187, 18);
            this.overColorLabel.TabIndex = 41;
            this.overColorLabel.Text = "Edge_Selected_Color";
            this.overColorLabel.WordWrap = true;
            // 
            // overColorPicker
            // 
            this.overColorPicker.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.overColorPicker.BackColor = System.Drawing.Color.Transparent;
            this.overColorPicker.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.overColorPicker.Image = ((System.Drawing.Image)(resources.GetObject("c8f7fA173c4G4996G9CC8Gfaa82b278de7.Image")));
            this.overColorPicker.Location = new System.Drawing.Point(215, 239);
            this.overColorPicker.Name = "overColorPicker";
            this.overColorPicker.SelectedColorImageRectangle = new System.Drawing.Rectangle(2, 2, 12, 12);
            this.overColorPicker.Size = new System.Drawing.Size(37, 18);
            this.overColorPicker.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.overColorPicker.TabIndex = 40;
            // 
            // edgeSelectedSizeLabel
            // 
            this.edgeSelectedSizeLabel.BackColor = System.Drawing.Color.Transparent;
            this.edgeSelectedSizeLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.edgeSelectedSizeLabel.Location = new System.Drawing.Point(22, 138);
            this.edgeSelectedSizeLabel.Name = "edgeSelectedSizeLabel";
            this.edgeSelectedSizeLabel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.edgeSelectedSizeLabel.Size = new System.Drawing.Size(187, 16);
            this.edgeSelectedSizeLabel.TabIndex = 37;
            this.edgeSelectedSizeLabel.Text = "Edge_Selected_Size";
            this.edgeSelectedSizeLabel.WordWrap = true;
            // 
            // edgeSelectedSizeComboBox
            // 
            this.edgeSelectedSizeComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.edgeSelectedSizeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.edgeSelectedSizeComboBox.FormattingEnabled = true;
            this.edgeSelectedSizeComboBox.ItemHeight = 14;
            this.edgeSelectedSizeComboBox.Items.AddRange(new object[] {
            this.edgeSelectedSizeItem1,
            this.edgeSelectedSizeItem2,
            this.edgeSelectedSizeItem3,
            this.edgeSelectedSizeItem4,
            this.edgeSelectedSizeItem5,
            this.edgeSelectedSizeItem6,
            this.edgeSelectedSizeItem7,
            this.edgeSelectedSizeItem8,
            this.edgeSelectedSizeItem9});
            this.edgeSelectedSizeComboBox.Location = new System.Drawing.Point(215, 134);
            this.edgeSelectedSizeComboBox.Name = "edgeSelectedSizeComboBox";
            this.edgeSelectedSizeComboBox.Size = new System.Drawing.Size(47, 20);
            this.edgeSelectedSizeComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.edgeSelectedSizeComboBox.TabIndex = 36;
            // 
            // edgeSelectedSizeItem1
            // 
            this.edgeSelectedSizeItem1.Text = "1";
            this.edgeSelectedSizeItem1.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeSelectedSizeItem1.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // edgeSelectedSizeItem2
            // 
            this.edgeSelectedSizeItem2.Text = "2";
            this.edgeSelectedSizeItem2.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeSelectedSizeItem2.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // edgeSelectedSizeItem3
            // 
            this.edgeSelectedSizeItem3.Text = "3";
            this.edgeSelectedSizeItem3.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeSelectedSizeItem3.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // edgeSelectedSizeItem4
            // 
            this.edgeSelectedSizeItem4.Text = "4";
            this.edgeSelectedSizeItem4.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeSelectedSizeItem4.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // edgeSelectedSizeItem5
            // 
            this.edgeSelectedSizeItem5.Text = "5";
            this.edgeSelectedSizeItem5.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeSelectedSizeItem5.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // edgeSelectedSizeItem6
            // 
            this.edgeSelectedSizeItem6.Text = "6";
            this.edgeSelectedSizeItem6.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeSelectedSizeItem6.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // edgeSelectedSizeItem7
            // 
            this.edgeSelectedSizeItem7.Text = "7";
            this.edgeSelectedSizeItem7.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeSelectedSizeItem7.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // edgeSelectedSizeItem8
            // 
            this.edgeSelectedSizeItem8.Text = "8";
            this.edgeSelectedSizeItem8.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeSelectedSizeItem8.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // edgeSelectedSizeItem9
            // 
            this.edgeSelectedSizeItem9.Text = "9";
            this.edgeSelectedSizeItem9.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeSelectedSizeItem9.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // edgeOverSizeLabel
            // 
            this.edgeOverSizeLabel.BackColor = System.Drawing.Color.Transparent;
            this.edgeOverSizeLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.edgeOverSizeLabel.Location = new System.Drawing.Point(22, 116);
            this.edgeOverSizeLabel.Name = "edgeOverSizeLabel";
            this.edgeOverSizeLabel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.edgeOverSizeLabel.Size = new System.Drawing.Size(187, 16);
            this.edgeOverSizeLabel.TabIndex = 35;
            this.edgeOverSizeLabel.Text = "Edge_Over_Size";
            this.edgeOverSizeLabel.WordWrap = true;
            // 
            // edgeOverSizeComboBox
            // 
            this.edgeOverSizeComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.edgeOverSizeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.edgeOverSizeComboBox.FormattingEnabled = true;
            this.edgeOverSizeComboBox.ItemHeight = 14;
            this.edgeOverSizeComboBox.Items.AddRange(new object[] {
            this.edgeOverSizeItem1,
            this.edgeOverSizeItem2,
            this.edgeOverSizeItem3,
            this.edgeOverSizeItem4,
            this.edgeOverSizeItem5,
            this.edgeOverSizeItem6,
            this.edgeOverSizeItem7,
            this.edgeOverSizeItem8,
            this.edgeOverSizeItem9});
            this.edgeOverSizeComboBox.Location = new System.Drawing.Point(215, 112);
            this.edgeOverSizeComboBox.Name = "edgeOverSizeComboBox";
            this.edgeOverSizeComboBox.Size = new System.Drawing.Size(47, 20);
            this.edgeOverSizeComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.edgeOverSizeComboBox.TabIndex = 34;
            // 
            // edgeOverSizeItem1
            // 
            this.edgeOverSizeItem1.Text = "1";
            this.edgeOverSizeItem1.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeOverSizeItem1.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // edgeOverSizeItem2
            // 
            this.edgeOverSizeItem2.Text = "2";
            this.edgeOverSizeItem2.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeOverSizeItem2.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // edgeOverSizeItem3
            // 
            this.edgeOverSizeItem3.Text = "3";
            this.edgeOverSizeItem3.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeOverSizeItem3.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // edgeOverSizeItem4
            // 
            this.edgeOverSizeItem4.Text = "4";
            this.edgeOverSizeItem4.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeOverSizeItem4.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // edgeOverSizeItem5
            // 
            this.edgeOverSizeItem5.Text = "5";
            this.edgeOverSizeItem5.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeOverSizeItem5.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // edgeOverSizeItem6
            // 
            this.edgeOverSizeItem6.Text = "6";
            this.edgeOverSizeItem6.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeOverSizeItem6.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // edgeOverSizeItem7
            // 
            this.edgeOverSizeItem7.Text = "7";
            this.edgeOverSizeItem7.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeOverSizeItem7.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // edgeOverSizeItem8
            // 
            this.edgeOverSizeItem8.Text = "8";
            this.edgeOverSizeItem8.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeOverSizeItem8.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // edgeOverSizeItem9
            // 
            this.edgeOverSizeItem9.Text = "9";
            this.edgeOverSizeItem9.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeOverSizeItem9.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // edgeSizeLabel
            // 
            this.edgeSizeLabel.BackColor = System.Drawing.Color.Transparent;
            this.edgeSizeLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.edgeSizeLabel.Location = new System.Drawing.Point(22, 94);
            this.edgeSizeLabel.Name = "edgeSizeLabel";
            this.edgeSizeLabel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.edgeSizeLabel.Size = new System.Drawing.Size(187, 16);
            this.edgeSizeLabel.TabIndex = 33;
            this.edgeSizeLabel.Text = "Edge_Size";
            this.edgeSizeLabel.WordWrap = true;
            // 
            // edgeSizeComboBox
            // 
            this.edgeSizeComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.edgeSizeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.edgeSizeComboBox.FormattingEnabled = true;
            this.edgeSizeComboBox.ItemHeight = 14;
            this.edgeSizeComboBox.Items.AddRange(new object[] {
            this.edgeSizeItem1,
            this.edgeSizeItem2,
            this.edgeSizeItem3,
            this.edgeSizeItem4,
            this.edgeSizeItem5,
            this.edgeSizeItem6,
            this.edgeSizeItem7,
            this.edgeSizeItem8,
            this.edgeSizeItem9});
            this.edgeSizeComboBox.Location = new System.Drawing.Point(215, 90);
            this.edgeSizeComboBox.Name = "edgeSizeComboBox";
            this.edgeSizeComboBox.Size = new System.Drawing.Size(47, 20);
            this.edgeSizeComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.edgeSizeComboBox.TabIndex = 32;
            // 
            // edgeSizeItem1
            // 
            this.edgeSizeItem1.Text = "1";
            this.edgeSizeItem1.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeSizeItem1.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // edgeSizeItem2
            // 
            this.edgeSizeItem2.Text = "2";
            this.edgeSizeItem2.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeSizeItem2.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // edgeSizeItem3
            // 
            this.edgeSizeItem3.Text = "3";
            this.edgeSizeItem3.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeSizeItem3.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // edgeSizeItem4
            // 
            this.edgeSizeItem4.Text = "4";
            this.edgeSizeItem4.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeSizeItem4.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // edgeSizeItem5
            // 
            this.edgeSizeItem5.Text = "5";
            this.edgeSizeItem5.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeSizeItem5.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // edgeSizeItem6
            // 
            this.edgeSizeItem6.Text = "6";
            this.edgeSizeItem6.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeSizeItem6.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // edgeSizeItem7
            // 
            this.edgeSizeItem7.Text = "7";
            this.edgeSizeItem7.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeSizeItem7.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // edgeSizeItem8
            // 
            this.edgeSizeItem8.Text = "8";
            this.edgeSizeItem8.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeSizeItem8.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // edgeSizeItem9
            // 
            this.edgeSizeItem9.Text = "9";
            this.edgeSizeItem9.TextAlignment = System.Drawing.StringAlignment.Center;
            this.edgeSizeItem9.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexSelectedSizeLabel
            // 
            this.vertexSelectedSizeLabel.BackColor = System.Drawing.Color.Transparent;
            this.vertexSelectedSizeLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.vertexSelectedSizeLabel.Location = new System.Drawing.Point(22, 57);
            this.vertexSelectedSizeLabel.Name = "vertexSelectedSizeLabel";
            this.vertexSelectedSizeLabel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.vertexSelectedSizeLabel.Size = new System.Drawing.Size(187, 16);
            this.vertexSelectedSizeLabel.TabIndex = 31;
            this.vertexSelectedSizeLabel.Text = "Vertex_Selected_Size";
            this.vertexSelectedSizeLabel.WordWrap = true;
            // 
            // vertexSelectedSizeComboBox
            // 
            this.vertexSelectedSizeComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vertexSelectedSizeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vertexSelectedSizeComboBox.FormattingEnabled = true;
            this.vertexSelectedSizeComboBox.ItemHeight = 14;
            this.vertexSelectedSizeComboBox.Items.AddRange(new object[] {
            this.vertexSelectedSizeItem1,
            this.vertexSelectedSizeItem2,
            this.vertexSelectedSizeItem3,
            this.vertexSelectedSizeItem4,
            this.vertexSelectedSizeItem5,
            this.vertexSelectedSizeItem6,
            this.vertexSelectedSizeItem7,
            this.vertexSelectedSizeItem8,
            this.vertexSelectedSizeItem9});
            this.vertexSelectedSizeComboBox.Location = new System.Drawing.Point(215, 53);
            this.vertexSelectedSizeComboBox.Name = "vertexSelectedSizeComboBox";
            this.vertexSelectedSizeComboBox.Size = new System.Drawing.Size(47, 20);
            this.vertexSelectedSizeComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.vertexSelectedSizeComboBox.TabIndex = 30;
            // 
            // vertexSelectedSizeItem1
            // 
            this.vertexSelectedSizeItem1.Text = "1";
            this.vertexSelectedSizeItem1.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexSelectedSizeItem1.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexSelectedSizeItem2
            // 
            this.vertexSelectedSizeItem2.Text = "2";
            this.vertexSelectedSizeItem2.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexSelectedSizeItem2.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexSelectedSizeItem3
            // 
            this.vertexSelectedSizeItem3.Text = "3";
            this.vertexSelectedSizeItem3.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexSelectedSizeItem3.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexSelectedSizeItem4
            // 
            this.vertexSelectedSizeItem4.Text = "4";
            this.vertexSelectedSizeItem4.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexSelectedSizeItem4.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexSelectedSizeItem5
            // 
            this.vertexSelectedSizeItem5.Text = "5";
            this.vertexSelectedSizeItem5.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexSelectedSizeItem5.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexSelectedSizeItem6
            // 
            this.vertexSelectedSizeItem6.Text = "6";
            this.vertexSelectedSizeItem6.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexSelectedSizeItem6.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexSelectedSizeItem7
            // 
            this.vertexSelectedSizeItem7.Text = "7";
            this.vertexSelectedSizeItem7.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexSelectedSizeItem7.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexSelectedSizeItem8
            // 
            this.vertexSelectedSizeItem8.Text = "8";
            this.vertexSelectedSizeItem8.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexSelectedSizeItem8.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexSelectedSizeItem9
            // 
            this.vertexSelectedSizeItem9.Text = "9";
            this.vertexSelectedSizeItem9.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexSelectedSizeItem9.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexOverSizeLabel
            // 
            this.vertexOverSizeLabel.BackColor = System.Drawing.Color.Transparent;
            this.vertexOverSizeLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.vertexOverSizeLabel.Location = new System.Drawing.Point(22, 35);
            this.vertexOverSizeLabel.Name = "vertexOverSizeLabel";
            this.vertexOverSizeLabel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.vertexOverSizeLabel.Size = new System.Drawing.Size(187, 16);
            this.vertexOverSizeLabel.TabIndex = 29;
            this.vertexOverSizeLabel.Text = "Vertex_Over_Size";
            this.vertexOverSizeLabel.WordWrap = true;
            // 
            // vertexOverSizeComboBox
            // 
            this.vertexOverSizeComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vertexOverSizeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vertexOverSizeComboBox.FormattingEnabled = true;
            this.vertexOverSizeComboBox.ItemHeight = 14;
            this.vertexOverSizeComboBox.Items.AddRange(new object[] {
            this.vertexOverSizeItem1,
            this.vertexOverSizeItem2,
            this.vertexOverSizeItem3,
            this.vertexOverSizeItem4,
            this.vertexOverSizeItem5,
            this.vertexOverSizeItem6,
            this.vertexOverSizeItem7,
            this.vertexOverSizeItem8,
            this.vertexOverSizeItem9});
            this.vertexOverSizeComboBox.Location = new System.Drawing.Point(215, 31);
            this.vertexOverSizeComboBox.Name = "vertexOverSizeComboBox";
            this.vertexOverSizeComboBox.Size = new System.Drawing.Size(47, 20);
            this.vertexOverSizeComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.vertexOverSizeComboBox.TabIndex = 28;
            // 
            // vertexOverSizeItem1
            // 
            this.vertexOverSizeItem1.Text = "1";
            this.vertexOverSizeItem1.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexOverSizeItem1.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexOverSizeItem2
            // 
            this.vertexOverSizeItem2.Text = "2";
            this.vertexOverSizeItem2.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexOverSizeItem2.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexOverSizeItem3
            // 
            this.vertexOverSizeItem3.Text = "3";
            this.vertexOverSizeItem3.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexOverSizeItem3.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexOverSizeItem4
            // 
            this.vertexOverSizeItem4.Text = "4";
            this.vertexOverSizeItem4.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexOverSizeItem4.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexOverSizeItem5
            // 
            this.vertexOverSizeItem5.Text = "5";
            this.vertexOverSizeItem5.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexOverSizeItem5.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexOverSizeItem6
            // 
            this.vertexOverSizeItem6.Text = "6";
            this.vertexOverSizeItem6.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexOverSizeItem6.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexOverSizeItem7
            // 
            this.vertexOverSizeItem7.Text = "7";
            this.vertexOverSizeItem7.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexOverSizeItem7.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexOverSizeItem8
            // 
            this.vertexOverSizeItem8.Text = "8";
            this.vertexOverSizeItem8.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexOverSizeItem8.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexOverSizeItem9
            // 
            this.vertexOverSizeItem9.Text = "9";
            this.vertexOverSizeItem9.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexOverSizeItem9.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexSizeLabel
            // 
            this.vertexSizeLabel.BackColor = System.Drawing.Color.Transparent;
            this.vertexSizeLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.vertexSizeLabel.Location = new System.Drawing.Point(22, 13);
            this.vertexSizeLabel.Name = "vertexSizeLabel";
            this.vertexSizeLabel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.vertexSizeLabel.Size = new System.Drawing.Size(187, 16);
            this.vertexSizeLabel.TabIndex = 27;
            this.vertexSizeLabel.Text = "Vertex_Size";
            this.vertexSizeLabel.WordWrap = true;
            // 
            // vertexSizeComboBox
            // 
            this.vertexSizeComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vertexSizeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vertexSizeComboBox.FormattingEnabled = true;
            this.vertexSizeComboBox.ItemHeight = 14;
            this.vertexSizeComboBox.Items.AddRange(new object[] {
            this.vertexSizeItem1,
            this.vertexSizeItem2,
            this.vertexSizeItem3,
            this.vertexSizeItem4,
            this.vertexSizeItem5,
            this.vertexSizeItem6,
            this.vertexSizeItem7,
            this.vertexSizeItem8,
            this.vertexSizeItem9});
            this.vertexSizeComboBox.Location = new System.Drawing.Point(215, 9);
            this.vertexSizeComboBox.Name = "vertexSizeComboBox";
            this.vertexSizeComboBox.Size = new System.Drawing.Size(47, 20);
            this.vertexSizeComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.vertexSizeComboBox.TabIndex = 26;
            // 
            // vertexSizeItem1
            // 
            this.vertexSizeItem1.Text = "1";
            this.vertexSizeItem1.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexSizeItem1.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexSizeItem2
            // 
            this.vertexSizeItem2.Text = "2";
            this.vertexSizeItem2.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexSizeItem2.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexSizeItem3
            // 
            this.vertexSizeItem3.Text = "3";
            this.vertexSizeItem3.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexSizeItem3.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexSizeItem4
            // 
            this.vertexSizeItem4.Text = "4";
            this.vertexSizeItem4.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexSizeItem4.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexSizeItem5
            // 
            this.vertexSizeItem5.Text = "5";
            this.vertexSizeItem5.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexSizeItem5.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexSizeItem6
            // 
            this.vertexSizeItem6.Text = "6";
            this.vertexSizeItem6.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexSizeItem6.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexSizeItem7
            // 
            this.vertexSizeItem7.Text = "7";
            this.vertexSizeItem7.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexSizeItem7.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexSizeItem8
            // 
            this.vertexSizeItem8.Text = "8";
            this.vertexSizeItem8.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexSizeItem8.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vertexSizeItem9
            // 
            this.vertexSizeItem9.Text = "9";
            this.vertexSizeItem9.TextAlignment = System.Drawing.StringAlignment.Center;
            this.vertexSizeItem9.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // creaseColorLabel
            // 
            this.creaseColorLabel.BackColor = System.Drawing.Color.Transparent;
            this.creaseColorLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.creaseColorLabel.Location = new System.Drawing.Point(22, 263);
            this.creaseColorLabel.Name = "creaseColorLabel";
            this.creaseColorLabel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.creaseColorLabel.Size = new System.Drawing.Size(187, 19);
            this.creaseColorLabel.TabIndex = 25;
            this.creaseColorLabel.Text = "Crease_Color";
            this.creaseColorLabel.WordWrap = true;
            // 
            // creaseColorPicker
            // 
            this.creaseColorPicker.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.creaseColorPicker.BackColor = System.Drawing.Color.Transparent;
            this.creaseColorPicker.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.creaseColorPicker.Image = ((System.Drawing.Image)(resources.GetObject("c13ea84ce9745420720664048de5be47b.Image")));
            this.creaseColorPicker.Location = new System.Drawing.Point(215, 264);
            this.creaseColorPicker.Name = "creaseColorPicker";
            this.creaseColorPicker.SelectedColorImageRectangle = new System.Drawing.Rectangle(2, 2, 12, 12);
            this.creaseColorPicker.Size = new System.Drawing.Size(37, 18);
            this.creaseColorPicker.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.creaseColorPicker.TabIndex = 24;
            // 
            // mergeToleranceLabel
            // 
            this.mergeToleranceLabel.BackColor = System.Drawing.Color.Transparent;
            this.mergeToleranceLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mergeToleranceLabel.Location = new System.Drawing.Point(22, 210);
            this.mergeToleranceLabel.Name = "mergeToleranceLabel";
            this.mergeToleranceLabel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.mergeToleranceLabel.Size = new System.Drawing.Size(187, 16);
            this.mergeToleranceLabel.TabIndex = 55;
            this.mergeToleranceLabel.Text = "نقطه قابل ادغام";
            this.mergeToleranceLabel.WordWrap = true;
            // 
            // mergeToleranceInput
            // 
            this.mergeToleranceInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.mergeToleranceInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mergeToleranceInput.ButtonFreeText.Checked = true;
            this.mergeToleranceInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.mergeToleranceInput.FreeTextEntryMode = true;
            this.mergeToleranceInput.Increment = 0.01D;
            this.mergeToleranceInput.Location = new System.Drawing.Point(213, 206);
            this.mergeToleranceInput.MaxValue = 0.1D;
            this.mergeToleranceInput.MinValue = 0D;
            this.mergeToleranceInput.Name = "mergeToleranceInput";
            this.mergeToleranceInput.ShowUpDown = true;
            this.mergeToleranceInput.Size = new System.Drawing.Size(49, 20);
            this.mergeToleranceInput.TabIndex = 56;
            this.mergeToleranceInput.Value = 0.01D;
            // 
            // DisplaySettingsPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.mergeToleranceInput);
            this.Controls.Add(this.mergeToleranceLabel);
            this.Controls.Add(this.nakedEdgesColorPicker);
            this.Controls.Add(this.nakedEdgesLabel);
            this.Controls.Add(this.maxSmoothLevelComboBox);
            this.Controls.Add(this.sendCrashReportCheckBox);
            this.Controls.Add(this.overColorLabel);
            this.Controls.Add(this.vertexSizeComboBox);
            this.Controls.Add(this.overColorPicker);
            this.Controls.Add(this.vertexSizeLabel);
            this.Controls.Add(this.creaseColorLabel);
            this.Controls.Add(this.creaseColorPicker);
            this.Controls.Add(this.vertexOverSizeComboBox);
            this.Controls.Add(this.vertexOverSizeLabel);
            this.Controls.Add(this.maxSmoothLevelLabel);
            this.Controls.Add(this.vertexSelectedSizeComboBox);
            this.Controls.Add(this.vertexSelectedSizeLabel);
            this.Controls.Add(this.edgeSizeComboBox);
            this.Controls.Add(this.edgeSizeLabel);
            this.Controls.Add(this.edgeSelectedSizeLabel);
            this.Controls.Add(this.edgeOverSizeComboBox);
            this.Controls.Add(this.edgeSelectedSizeComboBox);
            this.Controls.Add(this.edgeOverSizeLabel);
            this.Name = "DisplaySettingsPanel";
            this.Size = new System.Drawing.Size(280, 340);
            this.Load += new System.EventHandler(this.DisplaySettingsPanel_Load);
            ((System.ComponentModel.ISupportInitialize)(this.mergeToleranceInput)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
