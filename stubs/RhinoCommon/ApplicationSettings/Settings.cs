// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System;
using System.Drawing;
using System.Globalization;

namespace Rhino.ApplicationSettings
{
    public enum PaintColor
    {
        NormalStart = 0,
        NormalEnd = 1,
        NormalBorder = 2,
        HotStart = 3,
        HotEnd = 4,
        HotBorder = 5,
        PressedStart = 6,
        PressedEnd = 7,
        PressedBorder = 8,
        TextEnabled = 9,
        TextDisabled = 10
    }

    [Flags]
    public enum OsnapModes
    {
        None = 0,
        Near = 2,
        Focus = 8,
        Center = 0x20,
        Vertex = 0x40,
        Knot = 0x80,
        Quadrant = 0x200,
        Midpoint = 0x800,
        Intersection = 0x2000,
        End = 0x20000,
        Perpendicular = 0x80000,
        Tangent = 0x200000,
        Point = 0x8000000
    }

    public static class AppearanceSettings
    {
        static AppearanceSettings()
        {
            SelectedObjectColor = Color.Yellow;
        }

        public static Color SelectedObjectColor { get; set; }

        // The Windows language id of the running culture.
        public static int LanguageIdentifier
        {
            // Rhino itself gives the language chosen for its own interface, which need not match
            // the thread's UI culture used here.
            get { return CultureInfo.CurrentUICulture.LCID; }
        }

        // The host paints its panels in the system's colours.
        public static Color GetPaintColor(PaintColor whichColor)
        {
            switch (whichColor)
            {
                case PaintColor.TextEnabled:
                    return SystemColors.ControlText;
                case PaintColor.TextDisabled:
                    return SystemColors.GrayText;
                case PaintColor.HotStart:
                case PaintColor.HotEnd:
                case PaintColor.PressedStart:
                case PaintColor.PressedEnd:
                    return SystemColors.Highlight;
                case PaintColor.NormalBorder:
                case PaintColor.HotBorder:
                case PaintColor.PressedBorder:
                    return SystemColors.ControlDark;
                default:
                    return SystemColors.Control;
            }
        }
    }

    public static class ModelAidSettings
    {
        static ModelAidSettings()
        {
            OrthoAngle = 90.0;
            AutoGumballEnabled = true;
        }

        /// <summary>
        /// These settings are only stored and change no picking, while in Rhino setting Ortho or
        /// Osnap turns those modelling aids on or off.
        /// </summary>
        public static bool Ortho { get; set; }
        public static double OrthoAngle { get; set; }
        public static bool Osnap { get; set; }
        public static OsnapModes OsnapModes { get; set; }
        public static bool AutoGumballEnabled { get; set; }
    }
}
