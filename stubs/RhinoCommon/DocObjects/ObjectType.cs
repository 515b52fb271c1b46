// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System;

namespace Rhino.DocObjects
{
    [Flags]
    public enum ObjectType : uint
    {
        None = 0,
        Point = 1,
        PointSet = 2,
        Curve = 4,
        Surface = 8,
        Brep = 0x10,
        Mesh = 0x20,
        TextDot = 0x2000,
        AnyObject = 0xFFFFFFFF
    }

    public enum ObjectColorSource
    {
        ColorFromLayer = 0,
        ColorFromObject = 1,
        ColorFromMaterial = 2,
        ColorFromParent = 3
    }

    public enum ObjectMode
    {
        Normal = 0,
        Hidden = 1,
        Locked = 2
    }
}
