// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
// A display material keeps its colours, shine, transparency and texture files; a display
// bitmap keeps its image. Nothing is drawn with them.
using System;
using System.Drawing;
using System.IO;

namespace Rhino.Display
{
    public class DisplayMaterial
    {
        private string frontTexture;
        private string backTexture;

        public DisplayMaterial()
        {
            Diffuse = Color.White;
            Specular = Color.White;
            Ambient = Color.Black;
            Emission = Color.Black;
        }

        public DisplayMaterial(Color diffuse)
            : this()
        {
            Diffuse = diffuse;
        }

        public DisplayMaterial(Color diffuse, double transparency)
            : this(diffuse)
        {
            Transparency = transparency;
        }

        public DisplayMaterial(Color diffuse, Color specular, Color ambient, Color emission, double shine, double transparency)
        {
            Diffuse = diffuse;
            Specular = specular;
            Ambient = ambient;
            Emission = emission;
            Shine = shine;
            Transparency = transparency;
        }

        public DisplayMaterial(DocObjects.Material material)
            : this()
        {
            if (material == null)
                return;
            Diffuse = material.DiffuseColor;
            Specular = material.SpecularColor;
            Ambient = material.AmbientColor;
            Emission = material.EmissionColor;
            Shine = material.Shine;
            Transparency = material.Transparency;
        }

        public Color Diffuse { get; set; }
        public Color Specular { get; set; }
        public Color Ambient { get; set; }
        public Color Emission { get; set; }
        public double Shine { get; set; }
        public double Transparency { get; set; }
        public bool IsTwoSided { get; set; }

        /// <summary>
        /// Sets the image of the front or back side; false when the file does not exist.
        /// </summary>
        public bool SetBitmapTexture(string filename, bool front)
        {
            if (string.IsNullOrEmpty(filename) || !File.Exists(filename))
                return false;
            if (front)
                frontTexture = filename;
            else
                backTexture = filename;
            return true;
        }
    }

    public class DisplayBitmap
    {
        public DisplayBitmap(Bitmap bitmap)
        {
            Bitmap = bitmap == null ? null : new Bitmap(bitmap);
        }

        internal Bitmap Bitmap { get; private set; }
    }
}
