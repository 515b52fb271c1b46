namespace SurfaceTools
{
    /// <summary>
    /// One row of SurfaceSettingsPanel's preset table: a diameter label, a size label and the
    /// scale factor that the pair selects.
    /// </summary>
    internal struct PresetEntry
    {
        public string Diameter;
        public string Size;
        public double ScaleFactor;
    }
}
