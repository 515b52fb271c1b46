// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
// The plug-in imports Rhino.Runtime but calls nothing in it; this type lets the namespace exist.
namespace Rhino.Runtime
{
    public static class HostUtils
    {
    }
}
