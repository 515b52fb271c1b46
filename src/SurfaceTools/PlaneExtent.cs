/*
 * Measures a planar curve's width and height within its plane, returning them as an X/Y pair, or
 * null for non-planar curves.
 */
using System.Windows.Forms;
using System.Windows;

using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Geometry;

using DevComponents.DotNetBar;

namespace SurfaceTools
{  
	public class PlaneExtent
	{
		double width;

		double height;

		public PlaneExtent(double width, double height)
		{
			this.X = width;
			this.Y = height;
		}

		public double X
		{
			get 
			{
				return this.width;
			}
			set 
			{
				this.width = value;
			}
		}

		public double Y
		{
			get 
			{
				return this.height;
			}
			set 
			{
				this.height = value;
			}
		}

		public static PlaneExtent MeasureCurve(RhinoDoc doc, Curve curve)
		{
			Plane curvePlane;
			// A curve without a plane yields null, so callers must check the result.
			if (!curve.TryGetPlane(out curvePlane))
			{
				return null;
			}
			Plane constructionPlane = doc.Views.ActiveView.ActiveViewport.ConstructionPlane();
			Vector3d normal = curvePlane.Normal;
			// IsParallelTo returns -1 when the curve's normal points opposite the active
			// construction plane's Z axis, and the construction plane is then measured in instead.
			if (normal.IsParallelTo(constructionPlane.ZAxis, doc.ModelAngleToleranceRadians) == -1)
			{
				curvePlane = doc.Views.ActiveView.ActiveViewport.ConstructionPlane();
			}
			BoundingBox box = curve.GetBoundingBox(curvePlane);
			Point3d min = box.Min;
			Point3d max = box.Max;
			// Each size is the box length along one axis: min (1,2,0) and max (4,6,0) give X 3 and
			// Y 4.
			double sizeX = min.DistanceTo(new Point3d(max.X, min.Y, min.Z));
			double sizeY = min.DistanceTo(new Point3d(min.X, max.Y, min.Z));
			return new PlaneExtent(sizeX, sizeY);
		}
	}
}
