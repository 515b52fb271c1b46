// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System;
using System.Collections.Generic;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Input.Custom;

namespace Rhino.DocObjects
{
    public class RhinoObject : IDisposable
    {
        ObjectAttributes m_attributes = new ObjectAttributes();
        int m_selected;
        Mesh[] m_renderMeshes = new Mesh[0];

        public RhinoDoc Document { get; internal set; }

        public Guid Id
        {
            get { return m_attributes.ObjectId; }
        }

        public GeometryBase Geometry { get; internal set; }

        public ObjectAttributes Attributes
        {
            get { return m_attributes; }
            set
            {
                ObjectAttributes attributes = value.Duplicate();
                attributes.ObjectId = Id;
                attributes.IsDocumentControlled = Document != null;
                m_attributes = attributes;
            }
        }

        public virtual ObjectType ObjectType
        {
            get
            {
                if (Geometry is Mesh)
                {
                    return ObjectType.Mesh;
                }
                if (Geometry is Curve)
                {
                    return ObjectType.Curve;
                }
                if (Geometry is Brep)
                {
                    return ObjectType.Brep;
                }
                if (Geometry is Surface)
                {
                    return ObjectType.Surface;
                }
                return ObjectType.None;
            }
        }

        public bool IsLocked
        {
            get { return m_attributes.Mode == ObjectMode.Locked; }
        }

        public bool IsNormal
        {
            get { return m_attributes.Mode == ObjectMode.Normal; }
        }

        public bool Visible
        {
            get { return m_attributes.Visible && m_attributes.Mode != ObjectMode.Hidden; }
        }

        internal static RhinoObject Create(GeometryBase geometry)
        {
            RhinoObject obj = geometry is Curve ? new CurveObject() : new RhinoObject();
            obj.Geometry = geometry;
            return obj;
        }

        // Only an object shown and unlocked in a document takes a selection.
        public bool IsSelectable()
        {
            return Document != null && IsNormal && m_attributes.Visible;
        }

        /// <summary>0: not selected, 2: selected (persistently, as a script selects).</summary>
        public int Select(bool on)
        {
            int state = on ? (IsSelectable() ? 2 : m_selected) : 0;
            if (state != m_selected)
            {
                m_selected = state;
                OnSelectionChanged();
            }
            return m_selected;
        }

        /// <summary>
        /// checkSubObjects is ignored and no subobject selection is kept, so only 0 or 2 comes
        /// back. RhinoCommon can also report 1 for a plain selection and 3 for selected subobjects.
        /// </summary>
        public int IsSelected(bool checkSubObjects)
        {
            return m_selected;
        }

        public virtual string ShortDescription(bool plural)
        {
            string name = ObjectType.ToString().ToLowerInvariant();
            return plural ? name + "s" : name;
        }

        // Render meshes: a Brep gets them from its faces; the other objects have none.
        public int CreateMeshes(MeshType meshType, MeshingParameters parameters, bool ignoreCustomParameters)
        {
            var brep = Geometry as Brep;
            m_renderMeshes = brep != null ? Mesh.CreateFromBrep(brep, parameters) : new Mesh[0];
            return m_renderMeshes.Length;
        }

        /// <summary>
        /// meshType is ignored, so any type gives the meshes from the last CreateMeshes call.
        /// RhinoCommon keeps render, analysis and preview meshes apart.
        /// </summary>
        public Mesh[] GetMeshes(MeshType meshType)
        {
            return m_renderMeshes;
        }

        // Nothing unmanaged is held.
        public void Dispose()
        {
        }

        // The host's display and picking call these for an object in the document.
        internal void DrawObject(DrawEventArgs e)
        {
            OnDraw(e);
        }

        internal IEnumerable<ObjRef> PickObject(PickContext context)
        {
            var picked = new List<ObjRef>(OnPick(context));
            OnPicked(context, picked);
            return picked;
        }

        internal void AttachToDocument(RhinoDoc doc, ObjectAttributes attributes)
        {
            Document = doc;
            m_attributes = attributes;
            m_attributes.IsDocumentControlled = true;
            OnAddToDocument(doc);
        }

        internal void DetachFromDocument()
        {
            RhinoDoc doc = Document;
            m_selected = 0;
            OnDeleteFromDocument(doc);
            Document = null;
            m_attributes.IsDocumentControlled = false;
        }

        protected virtual void OnTransform(Transform transform)
        {
        }

        protected virtual void OnSpaceMorph(SpaceMorph morph)
        {
        }

        protected virtual void OnDuplicate(RhinoObject source)
        {
        }

        protected virtual void OnAddToDocument(RhinoDoc doc)
        {
        }

        protected virtual void OnDeleteFromDocument(RhinoDoc doc)
        {
        }

        protected virtual void OnDraw(DrawEventArgs e)
        {
        }

        protected virtual void OnSelectionChanged()
        {
        }

        protected virtual IEnumerable<ObjRef> OnPick(PickContext context)
        {
            yield break;
        }

        protected virtual void OnPicked(PickContext context, IEnumerable<ObjRef> pickedItems)
        {
        }
    }

    public class CurveObject : RhinoObject
    {
        public Curve CurveGeometry
        {
            get { return Geometry as Curve; }
        }
    }

    /// <summary>A text dot: a text shown at a point, both kept here rather than as geometry.</summary>
    public class TextDotObject : RhinoObject
    {
        internal TextDotObject(string text, Point3d location)
        {
            Text = text;
            Location = location;
        }

        public string Text { get; private set; }
        public Point3d Location { get; private set; }

        public override ObjectType ObjectType
        {
            get { return ObjectType.TextDot; }
        }
    }
}
