// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System;
using System.Drawing;
using Rhino.Display;

namespace Rhino.DocObjects
{
    public class ObjectAttributes
    {
        DisplayModeDescription m_displayModeOverride;

        public ObjectAttributes()
        {
            Visible = true;
            WireDensity = 1;
            MaterialIndex = -1;
            ObjectColor = Color.Black;
        }

        public Guid ObjectId { get; set; }
        public int LayerIndex { get; set; }
        public bool Visible { get; set; }
        public ObjectMode Mode { get; set; }
        public int WireDensity { get; set; }
        public Color ObjectColor { get; set; }
        public ObjectColorSource ColorSource { get; set; }
        public int MaterialIndex { get; set; }

        // Attributes of an object in a document are owned by that object.
        public bool IsDocumentControlled { get; internal set; }

        public ObjectAttributes Duplicate()
        {
            var copy = (ObjectAttributes)MemberwiseClone();
            copy.IsDocumentControlled = false;
            return copy;
        }

        /// <summary>
        /// Only the layer colour source is resolved here. The material and parent sources fall back
        /// to ObjectColor, whereas RhinoCommon takes the material's colour for ColorFromMaterial.
        /// </summary>
        public Color DrawColor(RhinoDoc document)
        {
            if (ColorSource == ObjectColorSource.ColorFromLayer && document != null)
            {
                return document.Layers[LayerIndex].Color;
            }
            return ObjectColor;
        }

        public bool SetDisplayModeOverride(DisplayModeDescription mode)
        {
            if (mode == null)
            {
                return false;
            }
            m_displayModeOverride = mode;
            return true;
        }
    }
}
