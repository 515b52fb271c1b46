// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System;
using System.Collections.Generic;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;

namespace Rhino
{
    public class DocumentOpenEventArgs : EventArgs
    {
        internal DocumentOpenEventArgs(RhinoDoc doc, string fileName, bool merge)
        {
            Document = doc;
            FileName = fileName;
            Merge = merge;
        }

        public RhinoDoc Document { get; private set; }
        public string FileName { get; private set; }
        public bool Merge { get; private set; }
    }

    public class DocumentSaveEventArgs : EventArgs
    {
        internal DocumentSaveEventArgs(RhinoDoc doc, string fileName)
        {
            Document = doc;
            FileName = fileName;
        }

        public RhinoDoc Document { get; private set; }
        public string FileName { get; private set; }
    }

    public class RhinoDoc
    {
        static RhinoDoc s_activeDoc;

        // Undo records as plain bookkeeping: the serial numbers of the records begun and not yet ended.
        readonly List<uint> m_openRecords = new List<uint>();
        uint m_undoSerialNumber;

        RhinoDoc()
        {
            ModelAbsoluteTolerance = 0.001;
            ModelAngleToleranceRadians = Math.PI / 180.0;
            ModelDistanceDisplayPrecision = 3;
            Objects = new ObjectTable(this);
            Layers = new LayerTable();
            Materials = new MaterialTable();
            Views = new ViewTable();
        }

        public static event EventHandler<DocumentOpenEventArgs> BeginOpenDocument;
        public static event EventHandler<DocumentOpenEventArgs> EndOpenDocument;
        public static event EventHandler<DocumentSaveEventArgs> BeginSaveDocument;

        /// <summary>The document the host works on; a new one is made on the first read when none is set.</summary>
        public static RhinoDoc ActiveDoc
        {
            get { return s_activeDoc ?? (s_activeDoc = new RhinoDoc()); }
            set { s_activeDoc = value; }
        }

        public double ModelAbsoluteTolerance { get; set; }
        public double ModelAngleToleranceRadians { get; set; }
        public int ModelDistanceDisplayPrecision { get; set; }

        public ObjectTable Objects { get; private set; }
        public LayerTable Layers { get; private set; }
        public MaterialTable Materials { get; private set; }
        public ViewTable Views { get; private set; }

        public ObjectAttributes CreateDefaultAttributes()
        {
            return new ObjectAttributes { LayerIndex = Layers.CurrentLayerIndex };
        }

        public uint BeginUndoRecord(string description)
        {
            m_openRecords.Add(++m_undoSerialNumber);
            return m_undoSerialNumber;
        }

        public bool EndUndoRecord(uint undoRecordSerialNumber)
        {
            return m_openRecords.Remove(undoRecordSerialNumber);
        }

        /// <summary>The host raises these around opening a file into the document (merge: into the open model).</summary>
        public void RaiseBeginOpenDocument(string fileName, bool merge)
        {
            BeginOpenDocument?.Invoke(this, new DocumentOpenEventArgs(this, fileName, merge));
        }

        public void RaiseEndOpenDocument(string fileName, bool merge)
        {
            EndOpenDocument?.Invoke(this, new DocumentOpenEventArgs(this, fileName, merge));
        }

        /// <summary>The host raises this before it saves the document.</summary>
        public void RaiseBeginSaveDocument(string fileName)
        {
            BeginSaveDocument?.Invoke(this, new DocumentSaveEventArgs(this, fileName));
        }
    }
}
