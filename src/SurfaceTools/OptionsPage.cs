namespace SurfaceTools
{
    using System.Windows.Forms;
    using Rhino.UI;

    /// <summary>
    /// The plug-in's page in the host's options dialog. It shows the display settings, and
    /// MainPlugIn adds the licensing page as its child.
    /// </summary>
    internal class OptionsPage : OptionsDialogPage
    {
        private readonly DisplaySettingsPanel settingsPanel = new DisplaySettingsPanel();

        public OptionsPage() : base(UiStrings.Alsatia)
        {
            this.settingsPanel.LoadSettingsIntoControls();
        }

        public override Control PageControl => this.settingsPanel;

        /// <summary>
        /// The host's OK: the controls go into the settings, which are then stored and read back.
        /// </summary>
        public override bool OnApply()
        {
            this.settingsPanel.SaveControlsToSettings();
            this.settingsPanel.SaveAndReloadSettings();
            return true;
        }
    }
}
