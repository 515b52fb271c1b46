// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rhino.DocObjects.Custom;
using Rhino.Geometry;

namespace Rhino.DocObjects.Tables
{
    /// <summary>The document's objects, in the order they were added; a replacement takes the old one's place.</summary>
    public class ObjectTable : IEnumerable<RhinoObject>
    {
        readonly RhinoDoc m_doc;
        readonly List<RhinoObject> m_objects = new List<RhinoObject>();

        internal ObjectTable(RhinoDoc doc)
        {
            m_doc = doc;
        }

        public int Count
        {
            get { return m_objects.Count; }
        }

        public RhinoObject Find(Guid objectId)
        {
            return m_objects.Find(o => o.Id == objectId);
        }

        // The object gets a copy of the attributes, with a new id when theirs is unset or taken.
        void Insert(RhinoObject obj, ObjectAttributes attributes)
        {
            ObjectAttributes copy = attributes != null ? attributes.Duplicate() : m_doc.CreateDefaultAttributes();
            if (copy.ObjectId == Guid.Empty || Find(copy.ObjectId) != null)
            {
                copy.ObjectId = Guid.NewGuid();
            }
            m_objects.Add(obj);
            obj.AttachToDocument(m_doc, copy);
        }

        public Guid Add(GeometryBase geometry, ObjectAttributes attributes)
        {
            if (geometry == null)
            {
                return Guid.Empty;
            }
            RhinoObject obj = RhinoObject.Create(geometry.Duplicate());
            Insert(obj, attributes);
            return obj.Id;
        }

        public Guid AddBrep(Brep brep, ObjectAttributes attributes)
        {
            return Add(brep, attributes);
        }

        public Guid AddCircle(Circle circle)
        {
            return Add(circle.ToNurbsCurve(), null);
        }

        public Guid AddTextDot(string text, Point3d location)
        {
            var dot = new TextDotObject(text, location);
            Insert(dot, null);
            return dot.Id;
        }

        public void AddRhinoObject(CustomMeshObject meshObject, Mesh mesh)
        {
            meshObject.Geometry = mesh;
            Insert(meshObject, meshObject.Attributes);
        }

        public bool Replace(ObjRef objref, RhinoObject newObject)
        {
            int index = m_objects.FindIndex(o => o.Id == objref.ObjectId);
            if (index < 0 || newObject == null)
            {
                return false;
            }
            RhinoObject old = m_objects[index];
            ObjectAttributes attributes = old.Attributes.Duplicate();
            old.DetachFromDocument();
            m_objects[index] = newObject;
            newObject.AttachToDocument(m_doc, attributes);
            return true;
        }

        public bool Delete(Guid objectId, bool quiet)
        {
            RhinoObject obj = Find(objectId);
            if (obj == null)
            {
                return false;
            }
            m_objects.Remove(obj);
            obj.DetachFromDocument();
            return true;
        }

        public int Delete(IEnumerable<Guid> objectIds, bool quiet)
        {
            return objectIds.Count(id => Delete(id, quiet));
        }

        public int UnselectAll()
        {
            int count = 0;
            foreach (RhinoObject obj in m_objects.ToArray())
            {
                if (obj.IsSelected(false) != 0)
                {
                    obj.Select(false);
                    count++;
                }
            }
            return count;
        }

        public IEnumerable<RhinoObject> GetObjectList(ObjectType typeFilter)
        {
            return m_objects.Where(o => (o.ObjectType & typeFilter) != 0).ToList();
        }

        bool SetMode(Guid objectId, ObjectMode from, ObjectMode to)
        {
            RhinoObject obj = Find(objectId);
            if (obj == null || obj.Attributes.Mode != from)
            {
                return false;
            }
            obj.Select(false);
            obj.Attributes.Mode = to;
            return true;
        }

        /// <summary>
        /// ignoreLayerMode is ignored because layers play no part in these mode changes. In
        /// RhinoCommon it lets the change go through for an object on a locked or hidden layer.
        /// </summary>
        public bool Hide(Guid objectId, bool ignoreLayerMode)
        {
            return SetMode(objectId, ObjectMode.Normal, ObjectMode.Hidden);
        }

        public bool Show(Guid objectId, bool ignoreLayerMode)
        {
            return SetMode(objectId, ObjectMode.Hidden, ObjectMode.Normal);
        }

        public bool Unlock(Guid objectId, bool ignoreLayerMode)
        {
            return SetMode(objectId, ObjectMode.Locked, ObjectMode.Normal);
        }

        public bool ModifyAttributes(RhinoObject obj, ObjectAttributes newAttributes, bool quiet)
        {
            if (obj == null || obj.Document != m_doc || newAttributes == null)
            {
                return false;
            }
            obj.Attributes = newAttributes;
            return true;
        }

        public bool ModifyAttributes(Guid objectId, ObjectAttributes newAttributes, bool quiet)
        {
            return ModifyAttributes(Find(objectId), newAttributes, quiet);
        }

        public IEnumerator<RhinoObject> GetEnumerator()
        {
            return m_objects.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
