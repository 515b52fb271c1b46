// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
    public class ObjRef
    {
        readonly RhinoObject m_object;

        public ObjRef(Guid id)
        {
            ObjectId = id;
        }

        public ObjRef(RhinoObject rhinoObject)
        {
            m_object = rhinoObject;
            ObjectId = rhinoObject.Id;
        }

        public Guid ObjectId { get; private set; }

        // The object now under the id: a replaced object reads as its replacement.
        public RhinoObject Object()
        {
            RhinoDoc doc = m_object != null && m_object.Document != null ? m_object.Document : RhinoDoc.ActiveDoc;
            RhinoObject found = doc.Objects.Find(ObjectId);
            return found ?? m_object;
        }

        public GeometryBase Geometry()
        {
            RhinoObject obj = Object();
            return obj != null ? obj.Geometry : null;
        }

        public Mesh Mesh()
        {
            return Geometry() as Mesh;
        }

        public Curve Curve()
        {
            return Geometry() as Curve;
        }

        public Brep Brep()
        {
            return Geometry() as Brep;
        }
    }
}
