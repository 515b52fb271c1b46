using System.Drawing;
using Rhino.Geometry;

namespace SurfaceTools
{
    /// <summary>
    /// One line of DistanceOverlay: from the closest mesh point to the curve point, with the
    /// colour of its length.
    /// </summary>
    internal struct DistanceLine
    {
        public Line Line;
        public Color Color;
    }
}
