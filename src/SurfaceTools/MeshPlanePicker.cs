/*
 * Lets the user pick a plane on the surface of the scene objects. The constructor merges the
 * meshes exported from the active objects into one scene mesh. On each mouse move, a ray through
 * the cursor is cast against that mesh; the hit face's normal then defines Plane at the hit point,
 * or Plane becomes Unset on a miss. While the point is being picked, a small grid is drawn at the
 * candidate plane, and post-draw adds coloured axes; both are sized in screen pixels. PickPlane
 * runs the prompt and reports whether a point was picked.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.Display;
using System.Drawing;

namespace SurfaceTools
{
    class MeshPlanePicker
    {
        private Plane plane;
        private readonly GetPoint getPoint;
        /// <summary>
        /// Built once in the constructor, so objects added after construction are not hit.
        /// </summary>
        private readonly Mesh sceneMesh;

        public MeshPlanePicker()
        {
            getPoint = new GetPoint();
            getPoint.SetCommandPrompt(StringResources.GetString(18994));
            getPoint.MouseMove += OnMouseMove;
            getPoint.DynamicDraw += OnDynamicDraw;
            getPoint.PostDrawObjects += OnPostDrawObjects;
            sceneMesh = new Mesh();
            for (int index = 0; index < MainPlugIn.Core.ActiveSettings.Objects.Count; index++)
            {
                Mesh mesh;
                // Objects whose export fails or yields null are skipped; an empty scene mesh means
                // every ray misses.
                if (MainPlugIn.Core.ActiveSettings.Objects[index].TryExportMesh(out mesh))
                {
                    if (null != mesh)
                    {
                        sceneMesh.Append(mesh);
                    }
                }
            }
        }

        public Plane Plane
        {
            get
            {
                return plane;
            }
            set
            {
                plane = value;
            }
        }

        void OnPostDrawObjects(object sender, DrawEventArgs e)
        {
            if (plane == Plane.Unset)
            {
                return;
            }
            // Falls back to 1 unit when no usable scale exists; otherwise 100 pixels are converted
            // to world units, e.g. 20 pixels per unit gives 5-unit axes.
            double size = 1.0;
            {
                double scale;
                if (e.Viewport.GetWorldToScreenScale(plane.Origin, out scale))
                {
                    if (scale > RhinoMath.SqrtEpsilon)
                    {
                        size = (100.0 / scale);
                    }
                }
            }
            Point3d xEnd = plane.Origin;
            xEnd.Transform(Rhino.Geometry.Transform.Translation((plane.XAxis * size)));
            Point3d yEnd = plane.Origin;
            yEnd.Transform(Rhino.Geometry.Transform.Translation((plane.YAxis * size)));
            Point3d zEnd = plane.Origin;
            zEnd.Transform(Rhino.Geometry.Transform.Translation((plane.ZAxis * size)));
            Color xColor = Color.Red;
            // X, Y and Z axes are drawn red, green and blue, each as a 3-pixel line with an
            // arrowhead.
            Color yColor = Color.FromArgb(32, 250, 32);
            Color zColor = Color.Blue;
            e.Display.DrawCurve(new LineCurve(plane.Origin, xEnd), xColor, 3);
            e.Display.DrawArrow(new Line(plane.Origin, xEnd), xColor, 20, 1);
            e.Display.DrawLine(new Line(plane.Origin, yEnd), yColor, 3);
            e.Display.DrawArrow(new Line(plane.Origin, yEnd), yColor, 20, 1);
            e.Display.DrawLine(new Line(plane.Origin, zEnd), zColor, 3);
            e.Display.DrawArrow(new Rhino.Geometry.Line(plane.Origin, zEnd), zColor, 20, 1);
        }

        public bool PickPlane()
        {
            var result = getPoint.Get();
            // Plane is not reset here, so on success it holds the value from the last mouse move.
            if (GetResult.Point != result)
            {
                return false;
            }
            return true;
        }

        void OnMouseMove(object sender, GetPointMouseEventArgs e)
        {
            var windowPoint = e.WindowPoint;
            Line frustumLine;
            e.Viewport.GetFrustumLine(windowPoint.X, windowPoint.Y, out frustumLine);
            Ray3d ray = new Ray3d(frustumLine.To, -frustumLine.UnitTangent);
            // MeshRay returns a negative parameter when the ray misses, so only a positive value
            // below counts as a hit.
            var rayParameter = Rhino.Geometry.Intersect.Intersection.MeshRay(sceneMesh, ray);
            Rhino.Geometry.Point3d hitPoint = ray.PointAt(rayParameter);
            if (rayParameter > 0)
            {
                // The face is found by looking for the closest mesh point to the hit within 0.1,
                // and its stored normal becomes the plane's Z axis.
                int faceIndex = sceneMesh.ClosestMeshPoint(hitPoint, 0.1).FaceIndex;
                Rhino.Geometry.Vector3f faceNormal = sceneMesh.FaceNormals[faceIndex];
                plane = new Plane(hitPoint, new Rhino.Geometry.Vector3d(faceNormal));
            }
            else
            {
                plane = Plane.Unset;
            }
        }

        void OnDynamicDraw(object sender, GetPointDrawEventArgs e)
        {
            if (plane == Rhino.Geometry.Plane.Unset)
            {
                return;
            }
            double size = 1.0;
            {
                double scale;
                if (e.Viewport.GetWorldToScreenScale(plane.Origin, out scale))
                {
                    if (scale > RhinoMath.SqrtEpsilon)
                    {
                        // The grid spans about 50 pixels with 10 lines at a tenth of that size,
                        // e.g. 10 pixels per unit gives size 5 and spacing 0.5.
                        size = (50.0 / scale);
                    }
                }
            }
            Rhino.DocObjects.ConstructionPlane constructionPlane = new ConstructionPlane
            {
                Plane = plane,
                GridSpacing = size / 10.0,

                GridLineCount = 10
            };
            e.Display.DrawConstructionPlane(constructionPlane);
        }
    }
}
