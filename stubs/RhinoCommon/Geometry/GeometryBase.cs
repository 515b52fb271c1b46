// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry
{
    /// <summary>
    /// Managed-only imitation of the geometry base classes: IsValid always gives true and Dispose
    /// does nothing here, whereas in RhinoCommon both refer to the native object behind the
    /// wrapper.
    /// </summary>
    [Serializable]
    public abstract class CommonObject : IDisposable
    {
        public virtual bool IsValid => true;

        public bool IsDocumentControlled { get; internal set; }

        public void Dispose()
        {
        }
    }

    [Serializable]
    public abstract class GeometryBase : CommonObject
    {
        private Dictionary<string, string> m_userStrings = new Dictionary<string, string>();
        private global::Rhino.Collections.ArchivableDictionary m_userDictionary = new global::Rhino.Collections.ArchivableDictionary();

        public global::Rhino.Collections.ArchivableDictionary UserDictionary => m_userDictionary;

        public bool SetUserString(string key, string value)
        {
            if (key == null)
                return false;
            if (value == null)
                m_userStrings.Remove(key);
            else
                m_userStrings[key] = value;
            return true;
        }

        public string GetUserString(string key)
        {
            string value;
            return key != null && m_userStrings.TryGetValue(key, out value) ? value : null;
        }

        public GeometryBase Duplicate()
        {
            var copy = (GeometryBase)MemberwiseClone();
            copy.CopyFrom(this);
            return copy;
        }

        // Copies the data of a shallow clone so that the copy owns its own containers.
        protected virtual void CopyFrom(GeometryBase source)
        {
            m_userStrings = new Dictionary<string, string>(source.m_userStrings);
            m_userDictionary = source.m_userDictionary.Clone();
            IsDocumentControlled = false;
        }

        public abstract bool Transform(Transform xform);

        public bool Translate(Vector3d translationVector)
        {
            return Transform(Geometry.Transform.Translation(translationVector));
        }

        public bool Scale(double scaleFactor)
        {
            return Transform(Geometry.Transform.Scale(Point3d.Origin, scaleFactor));
        }

        public abstract BoundingBox GetBoundingBox(bool accurate);

        public BoundingBox GetBoundingBox(Transform xform)
        {
            var copy = Duplicate();
            copy.Transform(xform);
            return copy.GetBoundingBox(true);
        }

        public BoundingBox GetBoundingBox(Plane plane)
        {
            return GetBoundingBox(Geometry.Transform.ChangeBasis(plane, Plane.WorldXY));
        }
    }
}
