namespace SurfaceTools
{
    /// <summary>
    /// Options handed to a SurfaceVertexPicker. The picker reads none of them, so Default is the
    /// only instance its callers use.
    /// </summary>
    internal class PickSettings
    {
        public static readonly PickSettings Default = new PickSettings();
    }
}
