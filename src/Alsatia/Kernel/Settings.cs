/*
 * Keeps the plug-in's display and editing preferences (highlight colours, vertex and edge sizes,
 * smoothing levels and merge tolerance) and stores them as text values through RegistryStore. The
 * constructor either reloads them with deserialize or falls back to ResetToDefaults, which writes
 * the defaults straight back out. Setting ColorOver, and every load or reset, rebuilds the two
 * cached DisplayMaterial objects, so OverMaterial and SelectedMaterial are ready after
 * construction. Colours go to storage as ARGB integers and numbers use the invariant culture, so
 * values read back the same under any regional format.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing;
using Rhino;
using Rhino.DocObjects;
using Rhino.Display;
using ApplicationSettings = Rhino.ApplicationSettings;
using SurfaceTools;

namespace Alsatia.Kernel
{
    /// <summary>
    /// The two DisplayMaterial fields are marked NonSerialized, so after serialization they exist
    /// only once updateDisplayMaterials runs again.
    /// </summary>
    [Serializable]
    public class Settings
    {
        #region Constructors

        /// <summary>
        /// Leaves colours as Color.Empty, sizes and levels at zero and both materials null, because
        /// no load or reset runs here.
        /// </summary>
        private Settings() { }

        public Settings(bool useFixedFileLocation)
        {
            try
            {
                // This file is only tested for existence; every value is read through
                // RegistryStore, not from this path.
                string path = System.IO.Path.Combine(MainPlugIn.Instance.DataFolder, StringResources.GetString(51520));

                // With useFixedFileLocation false, or no file present, stored values are ignored
                // and overwritten with defaults.
                if (useFixedFileLocation && File.Exists(path))
                {
                    // updateDisplayMaterials is still needed after a successful load, because if
                    // the ColorOver value failed to parse its setter never ran and the materials
                    // would stay null.
                    if (!deserialize())
                        ResetToDefaults();
                    else
                        updateDisplayMaterials();
                }
                else
                    ResetToDefaults();
            }
            catch
            {
                // Any exception, including one from the data folder or resource lookup, ends in a
                // full reset and save.
                ResetToDefaults();
            }
        }

        #endregion

        #region Public Interface

        public Color ColorCrease { get; set; }
        public Color ColorBoundary { get; set; }

        /// <summary>
        /// The setter rebuilds both materials on each assignment, so OverMaterial always reflects
        /// the current colour.
        /// </summary>
        public Color ColorOver 
        { 
            get { return _mColorOver; } 
            set 
            {
                _mColorOver = value;
                updateDisplayMaterials();
            } 
        }

        public int VertexSize { get; set; }

        public int VertexSelectedSize { get; set; }

        public int VertexOverSize { get; set; }

        public int EdgeSize { get; set; }

        public int EdgeSelectedSize { get; set; }

        public int EdgeOverSize { get; set; }

        public int MaxSmoothLevel { get; set; }

        public double MergeTolerance { get; set; }

        public int PreviewSmoothingLevel { get; set; }

        /// <summary>
        /// Exposes the cached instance rather than a copy, so callers see the object rebuilt on the
        /// next colour change or reset.
        /// </summary>
        public DisplayMaterial OverMaterial
        {
            get { return overmaterial; }
        }

        public DisplayMaterial SelectedMaterial
        {
            get { return selectedmaterial; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Assigning ColorOver already rebuilds the materials once; the final call rebuilds them
        /// again after every value is in place.
        /// </summary>
        public void ResetToDefaults()
        {
            ColorOver = Color.ForestGreen;
            ColorCrease = Color.DarkBlue;
            ColorBoundary = Color.DarkOrange;
            VertexSize = 3;
            VertexOverSize = 5;
            VertexSelectedSize = 5;
            EdgeSize = 1;
            EdgeOverSize = 3;
            EdgeSelectedSize = 3;
            MaxSmoothLevel = 5;
            PreviewSmoothingLevel = 2;
            MergeTolerance = 0.01;

            // Defaults are persisted immediately, so the next deserialize finds a non-empty first
            // value and loads them.
            SaveStoredValues();
            updateDisplayMaterials();
        }

        /// <summary>
        /// Writes each value as an invariant-culture string under a resource-supplied key;
        /// deserialize reads the same keys back.
        /// </summary>
        public void SaveStoredValues()
        {
            string path = StringResources.GetString(51188);
            // ForestGreen, for example, is stored as "-14513374", which is 0xFF228B22 read as a
            // signed int, and parses back to the same opaque colour.
            RegistryStore.WriteUserValue(path, ColorOver.ToArgb().ToString(System.Globalization.CultureInfo.InvariantCulture));
            RegistryStore.WriteUserValue(StringResources.GetString(51207), ColorCrease.ToArgb().ToString(System.Globalization.CultureInfo.InvariantCulture));
            
            //Color boundary
            path = StringResources.GetString(51230);
            RegistryStore.WriteUserValue(path, ColorBoundary.ToArgb().ToString(System.Globalization.CultureInfo.InvariantCulture));

            //Vertex size
            path = StringResources.GetString(51257);
            RegistryStore.WriteUserValue(path, VertexSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
            RegistryStore.WriteUserValue(StringResources.GetString(51278), VertexOverSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
            path = StringResources.GetString(51307);
            RegistryStore.WriteUserValue(path, VertexSelectedSize.ToString(System.Globalization.CultureInfo.InvariantCulture));

            path = StringResources.GetString(51257);
            RegistryStore.WriteUserValue(path, VertexSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
            RegistryStore.WriteUserValue(StringResources.GetString(51278), VertexOverSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
            RegistryStore.WriteUserValue(StringResources.GetString(51307), VertexSelectedSize.ToString(System.Globalization.CultureInfo.InvariantCulture));

            RegistryStore.WriteUserValue(StringResources.GetString(51344), MaxSmoothLevel.ToString(System.Globalization.CultureInfo.InvariantCulture));
            RegistryStore.WriteUserValue(StringResources.GetString(51373), PreviewSmoothingLevel.ToString(System.Globalization.CultureInfo.InvariantCulture));
            RegistryStore.WriteUserValue(StringResources.GetString(51416), MergeTolerance.ToString(System.Globalization.CultureInfo.InvariantCulture));

            //Edge size
            RegistryStore.WriteUserValue(StringResources.GetString(51445), EdgeSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
            RegistryStore.WriteUserValue(StringResources.GetString(51462), EdgeOverSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
            RegistryStore.WriteUserValue(StringResources.GetString(51487), EdgeSelectedSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Returns false only when the stored over-colour text is empty; after that, each value
        /// that fails to parse is skipped and its property keeps whatever it held before.
        /// </summary>
        private bool deserialize()
        {
            string s = RegistryStore.ReadUserValue(StringResources.GetString(51188));

            // An empty first value is treated as meaning nothing was saved, so the caller resets
            // to defaults.
            if (s == String.Empty)
                return false;

            int argb;
            bool success = Int32.TryParse(s, out argb);
            // On success the ColorOver setter also rebuilds the display materials.
            if (success)
                ColorOver = Color.FromArgb(argb);
            
            s = RegistryStore.ReadUserValue(StringResources.GetString(51207));
            int argb2;
            success = Int32.TryParse(s, out argb2);
            if (success)
                ColorCrease = Color.FromArgb(argb2);
            
            s = RegistryStore.ReadUserValue(StringResources.GetString(51230));
            int argb3;
            success = Int32.TryParse(s, out argb3);
            if (success)
                ColorBoundary = Color.FromArgb(argb3);

            s = RegistryStore.ReadUserValue(StringResources.GetString(51257));
            int size1;
            success = Int32.TryParse(s, out size1);
            if (success)
                VertexSize = size1;

            s = RegistryStore.ReadUserValue(StringResources.GetString(51307));
            int size2;
            success = Int32.TryParse(s, out size2);
            if (success)
                VertexSelectedSize = size2;

            s = RegistryStore.ReadUserValue(StringResources.GetString(51344));
            int level;
            success = Int32.TryParse(s, out level);
            if (success)
                MaxSmoothLevel = level;

            s = RegistryStore.ReadUserValue(StringResources.GetString(51373));
            int level2;
            success = Int32.TryParse(s, out level2);
            if (success)
                PreviewSmoothingLevel = level2;

            s = RegistryStore.ReadUserValue(StringResources.GetString(51278));
            int size3;
            success = Int32.TryParse(s, out size3);
            if (success)
                VertexOverSize = size3;

            s = RegistryStore.ReadUserValue(StringResources.GetString(51445));
            int size4;
            if (Int32.TryParse(s, out size4))
                EdgeSize = size4;

            s = RegistryStore.ReadUserValue(StringResources.GetString(51462));
            int size5;
            if (Int32.TryParse(s, out size5))
                EdgeOverSize = size5;

            s = RegistryStore.ReadUserValue(StringResources.GetString(51487));
            int size6;
            if (Int32.TryParse(s, out size6))
                EdgeSelectedSize = size6;

            s = RegistryStore.ReadUserValue(StringResources.GetString(51416));
            double tolerance;
            // Parsing with the invariant culture matches SaveStoredValues, so "0.01" reads as 0.01
            // even where the user's culture uses a comma as decimal separator.
            success = Double.TryParse(s, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out tolerance);
            if (success)
                MergeTolerance = tolerance;

            // Reached even if every parse after the first check failed; in the constructor those
            // properties then stay at zero or Color.Empty.
            return true;
        }

        /// <summary>
        /// Both materials are recreated rather than edited, so references handed out earlier keep
        /// their old colours.
        /// </summary>
        private void updateDisplayMaterials()
        {
            overmaterial = new DisplayMaterial()
            {
                Ambient = ColorOver,
                Diffuse = ColorOver,
                Specular = Color.White,
                Emission = ColorOver,
                Shine = 0.5
            };

            // Rhino's selected-object colour is read only here, so a later change to that
            // application setting shows up only after the next rebuild.
            selectedmaterial = new DisplayMaterial()
            {
                Ambient = ApplicationSettings.AppearanceSettings.SelectedObjectColor,
                Diffuse = ApplicationSettings.AppearanceSettings.SelectedObjectColor,
                Specular = Color.White,
                Emission = ApplicationSettings.AppearanceSettings.SelectedObjectColor,
                Shine = 0.5
            };
        }

        #endregion
        
        #region Private Fields

        private Color _mColorOver;
        /// <summary>
        /// Excluded from serialization; updateDisplayMaterials recreates both materials from
        /// ColorOver and Rhino's appearance settings.
        /// </summary>
        [NonSerialized] private DisplayMaterial overmaterial;
        [NonSerialized] private DisplayMaterial selectedmaterial;

        #endregion
    }
}
