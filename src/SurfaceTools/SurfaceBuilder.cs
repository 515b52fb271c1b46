/*
 * Sweeps a CurveGrid's profile curves along its base curve with the active document's tolerances.
 * The first face of the first resulting brep becomes an AlsatiaSurface gridded by Rows and
 * Columns. BuildSurface must run before Surface or Breps hold anything.
 */
using System;
using System.Linq;
using Rhino;
using Rhino.Geometry;
using Alsatia.Kernel.Geometry.BaseGeometry;

 
namespace SurfaceTools
{
    public class SurfaceBuilder
    {
        CurveGrid m_data;
        Brep[] m_brep;
        AlsatiaSurface m_surface;
        public SurfaceBuilder(CurveGrid data)
        {
            m_data = data;
        }

        public AlsatiaSurface Surface
        {
            get { return m_surface; }
        }

        public Brep[] Breps
        {
            get { return m_brep; }
        }

        public bool BuildSurface()
        {
            // Returns false only for missing or empty profiles. True is returned even when the
            // sweep yields no brep or the face conversion fails, leaving Surface null.
            if (m_data.Curves ==null || m_data.Curves.Count <1)
                return false;

            var sweep = new SweepOneRail();
            sweep.AngleToleranceRadians = RhinoDoc.ActiveDoc.ModelAngleToleranceRadians;
            sweep.ClosedSweep = false;
            sweep.SweepTolerance = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
            // Sets the sweep's frame to road-like framing.
            sweep.SetToRoadlikeTop();

            var sweepBrep = sweep.PerformSweep(m_data.BaseCurve, m_data.Curves);

            m_brep = sweepBrep;

            if (m_brep.Any())
            {
                var nbSurface = m_brep[0].Faces[0].ToNurbsSurface();
                if (nbSurface!=null)
                {
                    AlsatiaSurface.CreateFromSurfaceGrid(nbSurface, m_data.Rows, m_data.Columns, out m_surface);
                }                
            }
            return true;
        }
    }
}
