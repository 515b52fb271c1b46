// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System.Collections.Generic;

namespace Rhino.DocObjects.Tables
{
    public class LayerTable
    {
        readonly List<Layer> m_layers = new List<Layer>();

        internal LayerTable()
        {
            Add(new Layer { Name = "Default" });
        }

        // An index out of range reads the current layer.
        public Layer this[int index]
        {
            get { return index >= 0 && index < m_layers.Count ? m_layers[index] : CurrentLayer; }
        }

        public int CurrentLayerIndex { get; private set; }

        public Layer CurrentLayer
        {
            get { return m_layers[CurrentLayerIndex]; }
        }

        public int Add(Layer layer)
        {
            layer.Index = m_layers.Count;
            m_layers.Add(layer);
            return layer.Index;
        }
    }

    public class MaterialTable
    {
        readonly Material m_default = new Material();

        internal MaterialTable()
        {
            CurrentMaterialIndex = -1;
        }

        // The plug-in adds no material, so every index reads the default one.
        public Material this[int index]
        {
            get { return m_default; }
        }

        public int CurrentMaterialIndex { get; set; }
    }
}
