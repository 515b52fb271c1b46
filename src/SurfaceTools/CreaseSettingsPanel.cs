using Alsatia.Kernel.Geometry;
using Rhino;

namespace SurfaceTools
{
    /// <summary>
    /// The extrude panel that ClayExtrudeCommand opens when the selected faces form two or more
    /// regions. SurfaceExtrudePanel already extrudes every selected face, with the crease options,
    /// so this is that panel under the name the command gives that case.
    /// </summary>
    public class CreaseSettingsPanel : SurfaceExtrudePanel
    {
        public CreaseSettingsPanel(RhinoDoc document, WallSettings settings, AlsatiaSurfaceObject surfaceToRemove)
            : base(document, settings, surfaceToRemove)
        {
        }
    }
}
