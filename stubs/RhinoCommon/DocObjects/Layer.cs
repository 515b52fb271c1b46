// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System.Drawing;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
    public class Layer
    {
        public Layer()
        {
            Color = Color.Black;
            RenderMaterialIndex = -1;
            Index = -1;
        }

        public int Index { get; internal set; }
        public string Name { get; set; }
        public Color Color { get; set; }
        public int RenderMaterialIndex { get; set; }
    }

    public class Material
    {
        public Material()
        {
            Index = -1;
            DiffuseColor = Color.White;
            AmbientColor = Color.Black;
            EmissionColor = Color.Black;
            SpecularColor = Color.White;
        }

        public int Index { get; internal set; }
        public Color DiffuseColor { get; set; }
        public Color AmbientColor { get; set; }
        public Color EmissionColor { get; set; }
        public Color SpecularColor { get; set; }
        public double Shine { get; set; }
        public double Transparency { get; set; }
    }

    public class ConstructionPlane
    {
        public ConstructionPlane()
        {
            Plane = Plane.WorldXY;
            GridSpacing = 1.0;
            GridLineCount = 70;
        }

        public Plane Plane { get; set; }
        public double GridSpacing { get; set; }
        public int GridLineCount { get; set; }
    }
}
