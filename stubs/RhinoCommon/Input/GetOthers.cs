// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
// GetNumber, GetOption, GetString and GetObject read the next words typed at the host's
// command line (see GetBaseClass). GetObject takes object ids, or points picked at.
using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.Input.Custom
{
    public class GetNumber : GetBaseClass
    {
        private double number = RhinoMath.UnsetValue;
        private double defaultNumber = RhinoMath.UnsetValue;

        public void SetDefaultNumber(double defaultNumber)
        {
            this.defaultNumber = defaultNumber;
        }

        public double Number()
        {
            return number;
        }

        public GetResult Get()
        {
            return Read(
                word =>
                {
                    if (!TryParseNumber(word, out double value))
                        return null;
                    number = value;
                    return GetResult.Number;
                },
                () =>
                {
                    if (defaultNumber == RhinoMath.UnsetValue)
                        return GetResult.Nothing;
                    number = defaultNumber;
                    return GetResult.Number;
                });
        }
    }

    public class GetOption : GetBaseClass
    {
        public GetResult Get()
        {
            return Read(word => null, () => GetResult.Nothing);
        }
    }

    public class GetString : GetBaseClass
    {
        private string text = string.Empty;

        public string StringResult()
        {
            return text;
        }

        public GetResult Get()
        {
            return Read(
                word =>
                {
                    text = word;
                    return GetResult.String;
                },
                () => GetResult.Nothing);
        }
    }

    public class GetObject : GetBaseClass
    {
        // Half the side of a point pick's square, in pixels.
        private const int PickRadius = 3;

        private readonly List<ObjRef> objects = new List<ObjRef>();

        public ObjectType GeometryFilter { get; set; }

        public ObjRef Object(int index)
        {
            return objects[index];
        }

        public ObjRef[] Objects()
        {
            return objects.ToArray();
        }

        public GetResult Get()
        {
            return GetMultiple(1, 1);
        }

        /// <summary>
        /// Reads object ids until maximumNumber objects (0: no limit) or an empty word. The
        /// objects found are selected, as a pick selects them.
        /// </summary>
        public GetResult GetMultiple(int minimumNumber, int maximumNumber)
        {
            objects.Clear();
            for (; ; )
            {
                GetResult got = Read(AddObject, () => GetResult.Nothing);
                if (got == GetResult.Object && (maximumNumber <= 0 || objects.Count < maximumNumber))
                    continue;
                if (got == GetResult.Nothing && objects.Count > 0)
                    return objects.Count >= minimumNumber ? GetResult.Object : GetResult.Nothing;
                return got;
            }
        }

        private GetResult? AddObject(string word)
        {
            if (!Guid.TryParse(word, out Guid id))
                return PickAt(word);
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            RhinoObject found = doc == null ? null : doc.Objects.Find(id);
            if (found == null)
                return null;
            if (GeometryFilter != ObjectType.None && (found.ObjectType & GeometryFilter) == 0)
                return null;
            if (objects.Exists(o => o.ObjectId == id))
                return GetResult.Object;
            found.Select(true);
            objects.Add(new ObjRef(found));
            return GetResult.Object;
        }

        /// <summary>
        /// A point "x,y,z" is a click there: each object that answers the point pick (a custom
        /// object's OnPick) gives its references and is selected.
        /// </summary>
        private GetResult? PickAt(string word)
        {
            RhinoView view = RhinoView.Active;
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            if (doc == null || !TryParsePoint(word, view.ActiveViewport, out Point3d at))
                return null;
            Point2d client = view.ActiveViewport.WorldToClient(at);
            var region = new Rectangle((int)Math.Round(client.X) - PickRadius, (int)Math.Round(client.Y) - PickRadius, 2 * PickRadius + 1, 2 * PickRadius + 1);
            var context = new PickContext(view, PickStyle.PointPick, region);
            int count = objects.Count;
            foreach (RhinoObject obj in new List<RhinoObject>(doc.Objects))
            {
                if (!obj.IsSelectable())
                    continue;
                if (GeometryFilter != ObjectType.None && (obj.ObjectType & GeometryFilter) == 0)
                    continue;
                var picked = new List<ObjRef>(obj.PickObject(context));
                if (picked.Count == 0)
                    continue;
                obj.Select(true);
                objects.AddRange(picked);
            }
            return objects.Count > count ? GetResult.Object : (GetResult?)null;
        }
    }
}
