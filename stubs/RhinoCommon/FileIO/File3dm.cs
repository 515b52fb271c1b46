// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
// The plug-in imports Rhino.FileIO but calls nothing in it; this type lets the namespace exist.
namespace Rhino.FileIO
{
    public class File3dm
    {
    }
}
