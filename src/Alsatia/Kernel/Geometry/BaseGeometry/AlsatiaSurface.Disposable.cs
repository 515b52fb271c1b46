using System;

namespace Alsatia.Kernel.Geometry.BaseGeometry
{
    public partial class AlsatiaSurface : IDisposable
    {
    }
}
