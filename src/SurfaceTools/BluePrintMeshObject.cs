/*
 * Shows a box-shaped reference object in Rhino with blueprint images on its faces, and keeps those
 * images with the geometry so they survive a save and reload. A new object takes a mesh's bounding
 * box, builds a six-face box from it and makes display materials from the image paths held in
 * BluePrintParameters. When drawn, each face's normal is compared with the camera direction, and
 * only faces within 60 degrees whose image is set are shaded. SaveToGeometry writes each image
 * path and its BMP bytes into the geometry's user dictionary. The loading constructor reads them
 * back, rewriting any image whose file is gone into the plug-in's temp folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Geometry;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Collections;
using Rhino.Render;
using Rhino.DocObjects.Custom;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using Alsatia.Kernel.Objects;

namespace SurfaceTools
{
    /// <summary>
    /// Custom mesh object whose face indices 0 to 5 follow the order faces are added in
    /// BuildBoxMesh, which OnDraw relies on when choosing a material per face.
    /// </summary>
    class BluePrintMeshObject : CustomMeshObject
    {
        private BluePrintParameters m_bluePrintParams;
        private Mesh m_mesh;
        /// <summary>
        /// Set only by the mesh constructor; the default constructor leaves it null.
        /// </summary>
        private readonly Mesh m_loadMesh;
        private Int32 m_runNumber;

        /// <summary>
        /// Three materials serve six faces: side for faces 0 and 2, top for 4 and 5, and front for
        /// both 1 and 3, with the front image on its front side and the back image on its back
        /// side.
        /// </summary>
        private DisplayMaterial m_matFront = new DisplayMaterial();
        private DisplayMaterial m_matTop = new DisplayMaterial();
        private DisplayMaterial m_matSide = new DisplayMaterial();

        public BluePrintMeshObject()
        {
            m_bluePrintParams = new BluePrintParameters();
            m_matFront = new DisplayMaterial();
            m_matTop = new DisplayMaterial();
            m_matSide = new DisplayMaterial();
            // An empty mesh, not null, so GetDisplayMesh returns it as is rather than building a
            // box until Parameters is set.
            m_mesh = new Mesh();
        }

        public BluePrintMeshObject(Mesh bluePrintMesh, bool isLoaded = false)
        {
            m_loadMesh = bluePrintMesh;
            m_matFront = new DisplayMaterial();
            m_matTop = new DisplayMaterial();
            m_matSide = new DisplayMaterial();

            // A fresh mesh only supplies a bounding box and the box is built from it; a loaded
            // mesh is kept as the display mesh and its images come from its user dictionary.
            if (!isLoaded)
            {
                var bluePrintParams = new BluePrintParameters();
                bluePrintParams.BoundingBox = m_loadMesh.GetBoundingBox(true);
                // Assigned through the property so the box mesh and materials are built straight
                // away.
                Parameters = bluePrintParams;
            }
            else
            {
                // Runs while m_bluePrintParams is still null, since this constructor never assigns
                // it, so the parameters are always rebuilt here. It must come before
                // SetMaterialsFromImages, which reads the recovered image paths.
                ReconstituteBluePrint(bluePrintMesh);
                var normals = bluePrintMesh.Normals.ComputeNormals();
                m_mesh = bluePrintMesh;
                SetMaterialsFromImages();
            }
        }

        public BluePrintParameters Parameters
        {

            get { return m_bluePrintParams; }
            // The value must not be null: BuildBoxMesh reads its BoundingBox at once. Order
            // matters, as both the mesh and the materials are built from the new parameters.
            set 
            { 
                m_bluePrintParams = value;
                var bMesh = BuildBoxMesh();
                SetMaterialsFromImages();
            }
        }

        /// <summary>
        /// Always returns true. Each face gets its own four vertices, 24 in all, so corners are not
        /// shared and each face keeps its own normals and texture coordinates. Faces in order: 0
        /// lies on Min.Y, 1 on Max.X, 2 on Max.Y, 3 on Min.X, 4 on Min.Z and 5 on Max.Z.
        /// </summary>
        public bool BuildBoxMesh()
        { 
            var bbox = m_bluePrintParams.BoundingBox;
            
            var pointA = new Point3d(bbox.Min);
            var pointB = new Point3d(bbox.Min.X, bbox.Min.Y, bbox.Max.Z);
            var pointC = new Point3d(bbox.Max.X, bbox.Min.Y, bbox.Max.Z);
            var pointD = new Point3d(bbox.Max.X, bbox.Min.Y, bbox.Min.Z);
            var pointF = new Point3d(bbox.Min.X, bbox.Max.Y, bbox.Min.Z);
            var pointG = new Point3d(bbox.Min.X, bbox.Max.Y, bbox.Max.Z);
            var pointH = new Point3d(bbox.Max.X, bbox.Max.Y, bbox.Max.Z);
            var pointI = new Point3d(bbox.Max.X, bbox.Max.Y, bbox.Min.Z);
           
            var mesh = new Mesh();
            int vertexIdA = mesh.Vertices.Add(pointD);
            int vertexIdB = mesh.Vertices.Add(pointC);
            int vertexIdC = mesh.Vertices.Add(pointB);
            int vertexIdD = mesh.Vertices.Add(pointA);
            mesh.Faces.AddFace(vertexIdA, vertexIdB, vertexIdC, vertexIdD);
            
            int vertexIdAa = mesh.Vertices.Add(pointD);
            int vertexIdBb = mesh.Vertices.Add(pointC);
            int vertexIdCc = mesh.Vertices.Add(pointH);
            int vertexIdDd = mesh.Vertices.Add(pointI);
            int vertexIdE = mesh.Faces.AddFace(vertexIdAa, vertexIdBb, vertexIdCc, vertexIdDd);
            
            int vertexIdAa1 = mesh.Vertices.Add(pointI);
            int vertexIdBb1 = mesh.Vertices.Add(pointH);
            int vertexIdCc1 = mesh.Vertices.Add(pointG);
            int vertexIdDd1 = mesh.Vertices.Add(pointF);
            int vertexIdF = mesh.Faces.AddFace(vertexIdAa1, vertexIdBb1, vertexIdCc1, vertexIdDd1);
            
            int vertexIdAa2 = mesh.Vertices.Add(pointA);
            int vertexIdBb2 = mesh.Vertices.Add(pointB);
            int vertexIdCc2 = mesh.Vertices.Add(pointG);
            int vertexIdDd2 = mesh.Vertices.Add(pointF);
            int vertexIdG = mesh.Faces.AddFace(vertexIdAa2, vertexIdBb2, vertexIdCc2, vertexIdDd2);
            
            int vertexIdAa4 = mesh.Vertices.Add(pointD);
            int vertexIdBb4 = mesh.Vertices.Add(pointI);
            int vertexIdCc4 = mesh.Vertices.Add(pointF);
            int vertexIdDd4 = mesh.Vertices.Add(pointA);
            int vertexIdH = mesh.Faces.AddFace(vertexIdAa4, vertexIdBb4, vertexIdCc4, vertexIdDd4);
            
            int vertexIdAa5 = mesh.Vertices.Add(pointC);
            int vertexIdBb5 = mesh.Vertices.Add(pointH);
            int vertexIdCc5 = mesh.Vertices.Add(pointG);
            int vertexIdDd5 = mesh.Vertices.Add(pointB);
            mesh.Faces.AddFace(vertexIdAa5, vertexIdBb5, vertexIdCc5, vertexIdDd5);
            
            var normals = mesh.Normals.ComputeNormals();

            // Set texture mapping
            mesh.TextureCoordinates.Clear();
            var textureCoordinates = mesh.TextureCoordinates;
            // Box mapping spans the bounding box on the world XY plane with caps on, so the Min.Z
            // and Max.Z faces get coordinates as well as the four walls.
            var textureCoords = textureCoordinates.SetTextureCoordinates(TextureMapping.CreateBoxMapping(Plane.WorldXY, new Interval(m_bluePrintParams.BoundingBox.Min.X, m_bluePrintParams.BoundingBox.Max.X), new Interval(m_bluePrintParams.BoundingBox.Min.Y, m_bluePrintParams.BoundingBox.Max.Y), new Interval(m_bluePrintParams.BoundingBox.Min.Z, m_bluePrintParams.BoundingBox.Max.Z), true));
            // A quarter turn about the world Z axis through the origin, done after the texture
            // coordinates are set so they stay attached to the same vertices.
            var xform = mesh.Transform(Transform.Rotation(RhinoMath.ToRadians(90), Vector3d.ZAxis, Point3d.Origin));

            m_mesh = mesh;
            return true;
        }

        /// <summary>
        /// A material is only replaced when its image path is set; with an empty path the previous
        /// material stays. Top and side materials carry the same image on both sides, so it shows
        /// from inside and outside the box.
        /// </summary>
        private void SetMaterialsFromImages()
        {
            // Materials
            if (!string.IsNullOrEmpty(m_bluePrintParams.ImageFileFront) || !string.IsNullOrEmpty(m_bluePrintParams.ImageFileBack))
            {
                m_matFront = new DisplayMaterial();
                m_matFront.IsTwoSided = true;
                // The front material carries the front image on its front side and the back image
                // on its back side. The back image is loaded whether or not a front image is set.
                if (!string.IsNullOrEmpty(m_bluePrintParams.ImageFileFront))
                    m_matFront.SetBitmapTexture(m_bluePrintParams.ImageFileFront, true);
                m_matFront.SetBitmapTexture(m_bluePrintParams.ImageFileBack, false);
            }

            if (!string.IsNullOrEmpty(m_bluePrintParams.ImageFileTop))
            {
                m_matTop = new DisplayMaterial();
                m_matTop.IsTwoSided = true;
                m_matTop.SetBitmapTexture(m_bluePrintParams.ImageFileTop, true);
                var aa1 = m_matTop.SetBitmapTexture(m_bluePrintParams.ImageFileTop, false);
            }

            if (!string.IsNullOrEmpty(m_bluePrintParams.ImageFileSide))
            {
                m_matSide = new DisplayMaterial();
                m_matSide.IsTwoSided = true;
                m_matSide.SetBitmapTexture(m_bluePrintParams.ImageFileSide, true);
                var aa1 = m_matSide.SetBitmapTexture(m_bluePrintParams.ImageFileSide, false);
            }
        }

        public int RunNumber
        {
            get { return m_runNumber; }
            set { m_runNumber = value; }
        }

        /// <summary>
        /// Singular and plural names Rhino uses when listing objects of this type.
        /// </summary>
        public override string ShortDescription(bool plural)
        {
            return plural ? "Blueprints" : "Blueprint";
        }

        protected override void OnDuplicate(RhinoObject source)
        {
            // Goes through the Parameters setter so the copy builds its own box mesh and
            // materials. The cast throws if the source is not a BluePrintMeshObject.
            this.Parameters = ((BluePrintMeshObject)source).Parameters;
            base.OnDuplicate(source);
        }

        protected override void OnDraw(DrawEventArgs e)
        {
            // Needs at least six faces with face normals, since indices 0 to 5 are read directly.
            if (Geometry is Mesh)
            {
                var targetMesh = (Mesh)Geometry;

                // Get information about which faces are facing towards the camera
                Vector3d cameraDirection = e.Viewport.CameraDirection;
                var normalA = targetMesh.FaceNormals[0];
                var normalB = targetMesh.FaceNormals[1];
                var normalC = targetMesh.FaceNormals[2];
                var normalD = targetMesh.FaceNormals[3];
                var normalE = targetMesh.FaceNormals[4];
                var normalF = targetMesh.FaceNormals[5];
                
                //get result in degrees
                var aa1DegreeA = RhinoMath.ToDegrees(Vector3d.VectorAngle(cameraDirection, normalD));
                var aa1DegreScondaryB = RhinoMath.ToDegrees(Vector3d.VectorAngle(cameraDirection, -normalB));
                var aa1DegreScondaryC = RhinoMath.ToDegrees(Vector3d.VectorAngle(cameraDirection, -normalE));
                var aa1DegreScondaryD = RhinoMath.ToDegrees(Vector3d.VectorAngle(cameraDirection, normalF));
                var aa1DegreScondaryE = RhinoMath.ToDegrees(Vector3d.VectorAngle(cameraDirection, normalA));
                var aa1DegreScondaryF = RhinoMath.ToDegrees(Vector3d.VectorAngle(cameraDirection, -normalC));

                bool faceDrawA = false;
                bool faceDrawB = false;
                bool faceDrawC = false;
                bool faceDrawD = false;
                bool faceDrawE = false;
                bool faceDrawF = false;

                //Draw the faces that are facing towards the camera
                if (aa1DegreeA < 60)
                {
                     faceDrawA = true;
                }
                if (aa1DegreScondaryB < 60)
                {
                    faceDrawB = true;
                }
                if (aa1DegreScondaryC < 60)
                {
                    faceDrawC = true;
                }
                if (aa1DegreScondaryD < 60)
                {
                    faceDrawD = true;
                }
                if (aa1DegreScondaryE < 60)
                {
                   faceDrawE = true;
                }
                if (aa1DegreScondaryF < 60)
                {
                    faceDrawF = true;
                }

                // A face is drawn only if it passes the angle test and its image path is set, so
                // with no images only the base drawing remains.
                if (!string.IsNullOrEmpty(m_bluePrintParams.ImageFileSide))
                {
                    if (faceDrawE == true)
                    {
                        e.Display.DrawMeshShaded(targetMesh, m_matSide, new List<int> { 0 }.ToArray());
                    }

                    if (faceDrawF == true)
                    {
                        e.Display.DrawMeshShaded(targetMesh, m_matSide, new List<int> { 2 }.ToArray());
                    }
                }

                if (!string.IsNullOrEmpty(m_bluePrintParams.ImageFileTop))
                {
                    if (faceDrawC == true)
                    {
                        e.Display.DrawMeshShaded(targetMesh, m_matTop, new List<int> { 4 }.ToArray());
                    }

                    if (faceDrawD == true)
                    {
                        e.Display.DrawMeshShaded(targetMesh, m_matTop, new List<int> { 5 }.ToArray());
                    }
                }

                if (!string.IsNullOrEmpty(m_bluePrintParams.ImageFileFront))
                {
                    if (faceDrawB == true)
                    {
                        e.Display.DrawMeshShaded(targetMesh, m_matFront, new List<int> { 1 }.ToArray());
                    }
                }

                if (!string.IsNullOrEmpty(m_bluePrintParams.ImageFileBack))
                {
                   if (faceDrawA == true)
                    {
                        // The back face uses the front material, whose back side carries the back
                        // image.
                        e.Display.DrawMeshShaded(targetMesh, m_matFront, new List<int> { 3 }.ToArray());
                    }
                }
                // Called after the shaded faces so the base drawing still happens on top of them.
                base.OnDraw(e);
            }
        }

        /// <summary>
        /// Builds the box on first use only when no mesh is held; otherwise returns the current
        /// mesh, which for a loaded object is the loaded mesh itself.
        /// </summary>
        public Mesh GetDisplayMesh()
        {
            if (m_mesh == null) BuildBoxMesh();
            return m_mesh;
        }

        public void SaveToGeometry()
        {
            // Marks the geometry before the images are stored, so the marker is written even if no
            // image file exists.
            Geometry.SetUserString("Prefix", "Save");
            SaveRenderContentToUserDictionary();
        }

        /// <summary>
        /// Each image is stored twice, as its path and as BMP bytes, under keys that
        /// ReconstituteBluePrint reads back. An image is skipped when its file does not exist,
        /// which includes a null or empty path.
        /// </summary>
        private void SaveRenderContentToUserDictionary()
        {
            // Uses the active document, not necessarily the one holding this object; the object
            // stays unlocked afterwards.
            if (IsLocked) // it is locked so unlock it
            {
                var doc = RhinoDoc.ActiveDoc;
                var aa2 = doc.Objects.Unlock(Id,false);
            }

                //Front image
                if (File.Exists(m_bluePrintParams.ImageFileFront))
                {
                    var image = new Bitmap(m_bluePrintParams.ImageFileFront);
                    var aa3 = Geometry.UserDictionary.Set("FrontImagePath", m_bluePrintParams.ImageFileFront);
                    var aa4 = Geometry.UserDictionary.Set("FrontImage", BitmapToByteArray(image));
                }

                //Back image
                if (File.Exists(m_bluePrintParams.ImageFileBack))
                {
                    var image = new Bitmap(m_bluePrintParams.ImageFileBack);
                    var aa5 = Geometry.UserDictionary.Set("BackImagePath", m_bluePrintParams.ImageFileBack);
                    var aa6 = Geometry.UserDictionary.Set("BackImage", BitmapToByteArray(image));
                }

                //Top image
                if (File.Exists(m_bluePrintParams.ImageFileTop))
                {
                    var image = new Bitmap(m_bluePrintParams.ImageFileTop);
                    var aa7 = Geometry.UserDictionary.Set("TopImagePath", m_bluePrintParams.ImageFileTop);
                    var aa8 = Geometry.UserDictionary.Set("TopImage", BitmapToByteArray(image));
                }

                //Side image
                if (File.Exists(m_bluePrintParams.ImageFileSide))
                {
                    var image = new Bitmap(m_bluePrintParams.ImageFileSide);
                    var aa9 = Geometry.UserDictionary.Set("SideImagePath", m_bluePrintParams.ImageFileSide);
                    var aa10 = Geometry.UserDictionary.Set("SideImage", BitmapToByteArray(image));
                }
        }

        /// <summary>
        /// Does nothing if parameters already exist. For each image, a path whose file still exists
        /// is used as is; otherwise the stored bytes are written to a new file and the path points
        /// there. If no bytes were stored, the stale path is kept.
        /// </summary>
        private void ReconstituteBluePrint(Mesh loadedMesh)
        {
            // Get the BluePrint back if is came from user dictionary
            if (m_bluePrintParams == null)
            {
                m_bluePrintParams = new BluePrintParameters();
                m_bluePrintParams.BoundingBox = loadedMesh.GetBoundingBox(true);

                // One GUID per load is shared by all four files, told apart by their suffix; for
                // example the front image becomes the GUID text followed by "front.bmp" in the
                // temp folder.
                var randomName = Guid.NewGuid();

                //Front Image
                object result;
                if (loadedMesh.UserDictionary.TryGetValue("FrontImagePath", out result) && result != null)
                {
                    // A non-string value gives null here, which File.Exists reports as missing, so
                    // the stored bytes are tried next.
                    m_bluePrintParams.ImageFileFront = result as string;
                    if (!File.Exists(m_bluePrintParams.ImageFileFront))
                    {
                        object obj;
                        if (loadedMesh.UserDictionary.TryGetValue("FrontImage", out obj) && obj != null)
                        {
                            // Assumes the stored value is a byte array, as written by
                            // SaveRenderContentToUserDictionary; any other type throws here.
                            var bytes = (byte[])obj;
                            var image = ByteArrayToBitmap(bytes);

                            m_bluePrintParams.ImageFileFront = System.IO.Path.Combine(MainPlugIn.Instance.TempFolder, randomName + "front.bmp");
                            image.Save(m_bluePrintParams.ImageFileFront);
                        }
                    }
                }

                //Back Image
                if (loadedMesh.UserDictionary.TryGetValue("BackImagePath", out result) && result != null)
                {
                    m_bluePrintParams.ImageFileBack = result as string;
                    if (!File.Exists(m_bluePrintParams.ImageFileBack))
                    {
                        object obj;
                        if (loadedMesh.UserDictionary.TryGetValue("BackImage", out obj) && obj != null)
                        {
                            var bytes = (byte[])obj;
                            var image = ByteArrayToBitmap(bytes);

                            m_bluePrintParams.ImageFileBack = System.IO.Path.Combine(MainPlugIn.Instance.TempFolder, randomName + "back.bmp");
                            image.Save(m_bluePrintParams.ImageFileBack);
                        }
                    }
                }

                //Top Image
                if (loadedMesh.UserDictionary.TryGetValue("TopImagePath", out result) && result != null)
                {
                    m_bluePrintParams.ImageFileTop = result as string;
                    if (!File.Exists(m_bluePrintParams.ImageFileTop))
                    {
                        object obj;
                        if (loadedMesh.UserDictionary.TryGetValue("TopImage", out obj) && obj != null)
                        {
                            var bytes = (byte[])obj;
                            var image = ByteArrayToBitmap(bytes);

                            m_bluePrintParams.ImageFileTop = System.IO.Path.Combine(MainPlugIn.Instance.TempFolder, randomName + "top.bmp");
                            image.Save(m_bluePrintParams.ImageFileTop);
                        }
                    }
                }

                //Side Image
                if (loadedMesh.UserDictionary.TryGetValue("SideImagePath", out result) && result != null)
                {
                    m_bluePrintParams.ImageFileSide = result as string;
                    if (!File.Exists(m_bluePrintParams.ImageFileSide))
                    {
                        object obj;
                        if (loadedMesh.UserDictionary.TryGetValue("SideImage", out obj) && obj != null)
                        {
                            var bytes = (byte[])obj;
                            var image = ByteArrayToBitmap(bytes);

                            m_bluePrintParams.ImageFileSide = System.IO.Path.Combine(MainPlugIn.Instance.TempFolder, randomName + "side.bmp");
                            image.Save(m_bluePrintParams.ImageFileSide);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decodes image bytes back into a bitmap. The stream is left open, since GDI+ needs it for
        /// as long as an image read from a stream is in use.
        /// </summary>
        private Bitmap ByteArrayToBitmap(byte[] byteArray)
        {
            var ms = new MemoryStream(byteArray);
            var bmp = (Bitmap)Image.FromStream(ms);
            bmp.Save(new MemoryStream(), ImageFormat.Bmp);
            return bmp;
        }

        /// <summary>
        /// Returns null for a null bitmap; otherwise the whole image encoded as BMP, the format
        /// ByteArrayToBitmap later decodes.
        /// </summary>
        private byte[] BitmapToByteArray(Bitmap theBitmap)   //turn bitmap into a byte array
        {
            byte[] imgdata = null;
            var ms = new MemoryStream();
            if (theBitmap != null)
            {
                theBitmap.Save(ms, ImageFormat.Bmp);
                imgdata = ms.ToArray();
            }
            return imgdata;
        }
    }
}
