// Replacement of the DevComponents DotNetBar control library, written from the plug-in's calls.
using System.ComponentModel;
using System.Drawing;

namespace DevComponents.DotNetBar
{
    public enum eDotNetBarStyle
    {
        Office2007,
        Office2010,
        VS2005,
        Windows7,
        Metro,
        StyleManagerControlled
    }

    public enum eStyle
    {
        Office2010Silver,
        Office2010Blue,
        Metro,
        OfficeMobile2014
    }

    public enum eCornerType
    {
        Square,
        Rounded
    }

    public enum eStyleBorderType
    {
        None,
        Solid
    }

    public enum eBorderType
    {
        None,
        SingleLine
    }

    public enum eStyleTextAlignment
    {
        Near,
        Center,
        Far
    }

    public enum eColorSchemePart
    {
        None,
        PanelBackground,
        PanelBackground2,
        PanelBorder,
        PanelText,
        BarBackground,
        BarBackground2,
        BarDockedBorder,
        ItemText
    }

    /// <summary>Look of an element; kept for the designer, Windows Forms draws the controls plainly.</summary>
    public class ElementStyle
    {
        public string Class { get; set; }

        public eCornerType CornerType { get; set; }

        public int CornerDiameter { get; set; }

        public eColorSchemePart BackColorSchemePart { get; set; }

        public eColorSchemePart BackColor2SchemePart { get; set; }

        public int BackColorGradientAngle { get; set; }

        public eColorSchemePart BorderColorSchemePart { get; set; }

        public eStyleBorderType BorderLeft { get; set; }

        public eStyleBorderType BorderRight { get; set; }

        public eStyleBorderType BorderTop { get; set; }

        public eStyleBorderType BorderBottom { get; set; }

        public int BorderLeftWidth { get; set; }

        public int BorderRightWidth { get; set; }

        public int BorderTopWidth { get; set; }

        public int BorderBottomWidth { get; set; }

        public eColorSchemePart TextColorSchemePart { get; set; }

        public eStyleTextAlignment TextAlignment { get; set; }

        public eStyleTextAlignment TextLineAlignment { get; set; }
    }

    /// <summary>A colour taken from a part of the colour scheme.</summary>
    public class ColorEx
    {
        public eColorSchemePart ColorSchemePart { get; set; }
    }

    /// <summary>Look of a PanelEx.</summary>
    public class ItemStyle
    {
        public StringAlignment Alignment { get; set; }

        public ColorEx BackColor1 { get; } = new ColorEx();

        public ColorEx BackColor2 { get; } = new ColorEx();

        public ColorEx BorderColor { get; } = new ColorEx();

        public ColorEx ForeColor { get; } = new ColorEx();

        public eBorderType Border { get; set; }

        public int GradientAngle { get; set; }
    }

    /// <summary>Chooses the look of the library's controls; the controls keep the plain Windows Forms look.</summary>
    public class StyleManager : Component
    {
        public StyleManager(IContainer container)
        {
            container.Add(this);
        }

        public eStyle ManagerStyle { get; set; }

        public Metro.ColorTables.MetroColorGeneratorParameters MetroColorParameters { get; set; }
    }
}

namespace DevComponents.DotNetBar.Metro.ColorTables
{
    public struct MetroColorGeneratorParameters
    {
        public MetroColorGeneratorParameters(Color canvasColor, Color baseColor)
        {
            CanvasColor = canvasColor;
            BaseColor = baseColor;
        }

        public Color CanvasColor { get; set; }

        public Color BaseColor { get; set; }
    }
}
