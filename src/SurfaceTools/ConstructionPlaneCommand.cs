/*
 * Lets the user choose a construction plane in one of four ways: clicking one of three shaded
 * squares centred on the world origin, keeping the viewport's current construction plane, drawing
 * a line in a view-aligned plane, or picking a mesh face through MeshPlanePicker. The constructor
 * hooks global display-pipeline events, so the squares are rebuilt and drawn in every view on each
 * frame. The point getter's DynamicDraw hides squares seen nearly edge-on and constrains the
 * cursor to the rest. MouseMove sets hover flags that turn the hovered square yellow and decide
 * which world plane a click picks. Run loops over the prompt, then restores the previous
 * construction plane and gumball mode, unhooks the pipeline events and leaves the answer in Plane.
 */
using System;
using System.Linq;
using System.Text;

using System.Drawing;

using Rhino;
using Rhino.Geometry.Intersect;
using Rhino.Geometry;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.Display;

namespace SurfaceTools
{
    class ConstructionPlaneCommand
    {
        /// <summary>
        /// Shared by Run and every handler; OnDynamicDraw replaces its constraints on each redraw.
        /// </summary>
        private readonly GetPoint getPoint;
        /// <summary>
        /// Each branch of OnMouseMove sets one flag and clears the other two; if the point matches
        /// no square, the last flags stay as they were.
        /// </summary>
        private bool xyHovered, yzHovered, zxHovered;
        private Plane plane;
        /// <summary>
        /// Rebuilt in OnPostDrawObjects on each frame; a null means OnDynamicDraw hid the square
        /// until the next rebuild.
        /// </summary>
        private Mesh xyMesh, yzMesh, zxMesh;
        private readonly DisplayMaterial blueMaterial = new DisplayMaterial(Color.Blue, 0.7);
        private readonly DisplayMaterial redMaterial = new DisplayMaterial(Color.Red, 0.7);
        private readonly DisplayMaterial greenMaterial = new DisplayMaterial(Color.Green, 0.7);
        private readonly DisplayMaterial yellowMaterial = new DisplayMaterial(Color.Yellow, 0.7);
        public ConstructionPlaneCommand()
        {
            plane = Rhino.Geometry.Plane.Unset;
            getPoint = new GetPoint();
            getPoint.SetCommandPrompt(StringResources.GetString(18994));
            getPoint.MouseMove += OnMouseMove;
            getPoint.FullFrameRedrawDuringGet = true;
            getPoint.DynamicDraw += OnDynamicDraw;
            // These are static pipeline events, so the squares appear in all views until Run
            // unhooks them.
            DisplayPipeline.PostDrawObjects += OnPostDrawObjects;
            DisplayPipeline.CalculateBoundingBox += OnCalculateBoundingBox;
        }

        /// <summary>
        /// Adds the squares to the scene bounds so the view does not clip them.
        /// </summary>
        void OnCalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
        {
            if (null != xyMesh)
                e.IncludeBoundingBox(xyMesh.GetBoundingBox(false));
            if (null != yzMesh)
                e.IncludeBoundingBox(yzMesh.GetBoundingBox(false));
            if (null != zxMesh)
                e.IncludeBoundingBox(zxMesh.GetBoundingBox(false));
        }

        void OnPostDrawObjects(object sender, DrawEventArgs e)
        {
            var frustumBox = e.Viewport.GetFrustumBoundingBox();
            // The squares scale with the visible volume, e.g. a frustum diagonal of 180 gives
            // halfSize 10 and squares 20 units wide.
            double halfSize = frustumBox.Diagonal.Length / 18;
            Rhino.Geometry.Point3d corner1 = new Point3d(halfSize, halfSize, 0);
            Rhino.Geometry.Point3d corner2 = new Point3d(-halfSize, halfSize, 0);
            Rhino.Geometry.Point3d corner3 = new Point3d(-halfSize, -halfSize, 0);
            Rhino.Geometry.Point3d corner4 = new Point3d(halfSize, -halfSize, 0);
            xyMesh = new Mesh();
            xyMesh.Vertices.AddVertices(new[] { corner1, corner2, corner3, corner4 });
            xyMesh.Faces.AddFace(0, 1, 2, 3);
            // A second face with reversed winding lets the square shade from both sides.
            xyMesh.Faces.AddFace(3, 2, 1, 0);
            // YZ and ZX squares are copies of the XY square mapped onto those world planes, so all
            // three cross at the origin.
            yzMesh = xyMesh.DuplicateMesh();
            yzMesh.Transform(Rhino.Geometry.Transform.PlaneToPlane(Plane.WorldXY, Plane.WorldYZ));
            zxMesh = xyMesh.DuplicateMesh();
            zxMesh.Transform(Rhino.Geometry.Transform.PlaneToPlane(Plane.WorldXY, Plane.WorldZX));
            e.Display.DrawMeshShaded(xyMesh, xyHovered ? yellowMaterial : blueMaterial);
            e.Display.DrawMeshShaded(yzMesh, yzHovered ? yellowMaterial : redMaterial);
            e.Display.DrawMeshShaded(zxMesh, zxHovered ? yellowMaterial : greenMaterial);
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

        public void Run()
        {
            GumballMode previousGumballMode = MainPlugIn.Core.ActiveSettings.GumballMode;
            MainPlugIn.Core.ActiveSettings.GumballMode = GumballMode.Disabled;
            // Kept so it can be restored after any of the options has changed it.
            Plane previousPlane = RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.ConstructionPlane();
            bool picking = true;
            while (picking)
            {
                // Options are cleared and re-added on each pass because cancelled sub-picks loop
                // back here; the returned indices are compared with option.Index below.
                getPoint.ClearCommandOptions();
                var positionOption = getPoint.AddOption(StringResources.GetString(19045));
                var pickPlaneOption = getPoint.AddOption(StringResources.GetString(19058));
                var pickFaceOption = getPoint.AddOption(StringResources.GetString(19087));
                var result = getPoint.Get();
                if (result == GetResult.Option)
                {
                    var option = getPoint.Option();
                    int optionIndex = option.Index;
                    if (optionIndex == pickPlaneOption)
                    {
                        // A temporary plane through the origin, normal to the camera direction, so
                        // the line is drawn in a plane that faces the screen.
                        Plane viewPlane = new Plane(Point3d.Origin, RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.CameraDirection);
                        RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.SetConstructionPlane(viewPlane);
                        Line line;
                        if (Result.Success == RhinoGet.GetLine(out line))
                        {
                            // Plane(origin, xDir, yDir) puts the X axis along the camera direction
                            // and the Y axis along the drawn line, so the result contains both.
                            plane = new Plane(line.From, RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.CameraDirection, line.Direction);
                            RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.SetConstructionPlane(plane);
                            picking = false;
                        }
                        else
                        {
                            // On a cancelled line, the previous plane comes back and the loop
                            // prompts again.
                            plane = Plane.Unset;
                            RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.SetConstructionPlane(previousPlane);
                        }
                    }
                    if (optionIndex == positionOption)
                    {
                        plane = RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.ConstructionPlane();
                        picking = false;
                    }
                    if (optionIndex == pickFaceOption)
                    {
                        // If the face pick fails, picking stays true and the options are shown
                        // again.
                        MeshPlanePicker picker = new MeshPlanePicker();
                        bool picked = picker.PickPlane();
                        if (picked)
                        {
                            plane = picker.Plane;
                            picking = false;
                        }
                    }
                }
                else if (result == GetResult.Point)
                {
                    // A click with no square hovered still ends the loop but leaves plane as it
                    // was.
                    if (xyHovered)
                    {
                        plane = Plane.WorldXY;
                    }
                    if (yzHovered)
                    {
                        plane = Plane.WorldYZ;
                    }
                    if (zxHovered)
                    {
                        plane = Plane.WorldZX;
                    }
                    picking = false;
                }
                else
                {
                    // Cancel, and any result other than a point or option, ends the loop without
                    // changing plane.
                    picking = false;
                }
            }
            // The viewport gets its old plane back even after a successful pick, so callers read
            // the chosen plane from Plane.
            RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.SetConstructionPlane(previousPlane);
            MainPlugIn.Core.ActiveSettings.GumballMode = previousGumballMode;
            // Once unhooked, this instance no longer draws its squares, so Run is meant to be
            // called once.
            DisplayPipeline.PostDrawObjects -= OnPostDrawObjects;
            DisplayPipeline.CalculateBoundingBox -= OnCalculateBoundingBox;
        }

        void OnDynamicDraw(object sender, GetPointDrawEventArgs e)
        {
            Rhino.Geometry.Vector3d viewDirection = e.Viewport.CameraTarget - e.Viewport.CameraLocation;
            viewDirection.Unitize();
            var angle = Rhino.Geometry.Vector3d.VectorAngle(new Vector3d(0, 0, 1), viewDirection);
            // An angle between 70 and 110 degrees means the square is within 20 degrees of
            // edge-on; e.g. a front view looking along +Y has 90 degrees to Z, so the XY square is
            // hidden.
            if (((angle > Rhino.RhinoMath.ToRadians(70)) && (angle < Rhino.RhinoMath.ToRadians(110))))
            {
                xyMesh = null;
            }
            angle = Rhino.Geometry.Vector3d.VectorAngle(new Vector3d(1, 0, 0), viewDirection);
            if (((angle > Rhino.RhinoMath.ToRadians(70)) && (angle < Rhino.RhinoMath.ToRadians(110))))
            {
                yzMesh = null;
            }
            angle = Rhino.Geometry.Vector3d.VectorAngle(new Vector3d(0, 1, 0), viewDirection);
            if (((angle > Rhino.RhinoMath.ToRadians(70)) && (angle < Rhino.RhinoMath.ToRadians(110))))
            {
                zxMesh = null;
            }
            // The point is constrained to copies of the visible squares, so the cursor slides only
            // over them and the distance tests in OnMouseMove can match.
            Rhino.Geometry.Mesh constraintMesh = new Mesh();
            getPoint.ClearConstraints();
            if (null != xyMesh)
            {
                constraintMesh.Append(xyMesh.DuplicateMesh());
            }
            if (null != yzMesh)
            {
                constraintMesh.Append(yzMesh.DuplicateMesh());
            }
            if (null != zxMesh)
            {
                constraintMesh.Append(zxMesh.DuplicateMesh());
            }
            bool constrained = getPoint.Constrain(constraintMesh, false);
        }

        void OnMouseMove(object sender, GetPointMouseEventArgs e)
        {
            Rhino.Geometry.Plane worldXY = Plane.WorldXY;
            // XY is tested first, so a point on the X axis, which lies in both XY and ZX, counts
            // as XY.
            if (((worldXY.DistanceTo(e.Point) == 0)))
            {
                xyHovered = true;
                yzHovered = zxHovered = false;
            }
            else if (Plane.WorldYZ.DistanceTo(e.Point) == 0)
            {
                yzHovered = true;
                xyHovered = zxHovered = false;
            }
            else
            {
                Rhino.Geometry.Plane worldZX = Plane.WorldZX;
                if (((worldZX.DistanceTo(e.Point) == 0)))
                {
                    zxHovered = true;
                    xyHovered = yzHovered = false;
                }
            }
        }
    }
}
