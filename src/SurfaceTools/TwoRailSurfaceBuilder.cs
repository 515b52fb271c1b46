/*
 * Runs a two-rail sweep as soon as it is built and, on success, turns the first brep face into an
 * AlsatiaSurface gridded along the curve and across the profile. Failure is visible only as a null
 * Surface, because the constructor discards Validate's result.
 */
using System;
using System.Linq;
using Rhino;
using Rhino.Geometry;
using Alsatia.Kernel.Geometry.BaseGeometry;

 
namespace SurfaceTools
{
    internal class TwoRailSurfaceBuilder
    {
        readonly RailSweepSettings m_data;
        AlsatiaSurface m_surface;
        public TwoRailSurfaceBuilder(RailSweepSettings data)
        {
            // With a missing rail the object keeps null data and no surface.
            if (data.Rail1 == null || data.Rail2 == null)
                return;
            m_data = data;
            Validate();            
        }

        public AlsatiaSurface Surface     {get { return m_surface; }   }

        private bool Validate()
        {
            try
            {
                var sweep = new SweepTwoRail();

                // A closed first rail makes the sweep closed.
                sweep.ClosedSweep = m_data.Rail1.IsClosed;
                sweep.MaintainHeight = m_data.MaintainHeight;
                if (m_data.Curves == null || m_data.Curves.Count < 1)
                {
                    return false;
                }
                Curve rail1, rail2;
                rail1 = m_data.Rail1;
                rail2 = m_data.Rail2;

                var surfacebreps = sweep.PerformSweep(rail1, rail2, m_data.Curves);

                if (surfacebreps == null || surfacebreps.Length<1)
                {
                    return false;
                }
                if (surfacebreps.Count()>0)
                {
                    var nbSurface = surfacebreps[0].Faces[0].ToNurbsSurface();
                    if (nbSurface!=null)
                    {
                        AlsatiaSurface.CreateFromSurfaceGrid(nbSurface, m_data.DivSegmentAlongCurve,m_data.DivSegmentsProfile, out m_surface);
                    }
                }
                // If no surface was made, this call throws, and the catch turns that into false.
                if (m_data.FlipSurface)
                {
                    m_surface.FlipAllFacesNormal();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
