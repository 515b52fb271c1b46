// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using Rhino.Geometry;

namespace Rhino.DocObjects.Custom
{
    public abstract class CustomMeshObject : RhinoObject
    {
        protected CustomMeshObject()
        {
        }

        protected CustomMeshObject(Mesh mesh)
        {
            Geometry = mesh;
        }

        protected void SetMesh(Mesh mesh)
        {
            Geometry = mesh;
        }
    }
}
