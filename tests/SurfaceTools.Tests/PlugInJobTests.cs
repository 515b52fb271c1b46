/*
 * Tests for how the plug-in behaves inside the host: startup, document open and save, loading
 * saved data, its commands, the options page and the distance panel. Startup and document opening
 * run through InFreshHost, which loads the plug-in into a new AppDomain and brings the results
 * back as strings. The other tests share one MainPlugIn obtained from LoadedPlugIn, along with the
 * gizmo singleton and the open forms. Because of that sharing, each test restores the settings,
 * fields or console it changes, usually in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Alsatia.Kernel.Geometry;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using Xunit;

namespace SurfaceTools.Tests
{
    /// <summary>
    /// xUnit does not run tests of the same collection in parallel, so tests that share the
    /// plug-in, the gizmo, Console.Out and the open forms never overlap.
    /// </summary>
    [Collection("PlugIn")]
    public class PlugInJobTests
    {
        // The start's load path, run in a domain of its own so that it loads the plug-in afresh
        // whatever the other tests have loaded.
        public class HostLoad : MarshalByRefObject
        {
            /// <summary>
            /// Results come back as strings, in the order asserted by the caller, because only
            /// serializable values cross back out of the domain.
            /// </summary>
            public string[] Load()
            {
                var form = new Form();
                RhinoApp.SetMainWindow(form);
                var plugIn = Rhino.PlugIns.PlugIn.LoadPlugIn(typeof(MainPlugIn).Assembly) as MainPlugIn;
                RhinoApp.RaiseInitialized();
                // RunScript must return true for a command the plug-in registers and false for an
                // unknown name.
                bool ran = RhinoApp.RunScript("HidePanelCommand", false);
                bool unknown = RhinoApp.RunScript("NoSuchCommand", false);
                // The toolbar's rotate, scale and move buttons, clicked before and after a redraw.
                int left = form.ClientSize.Width / 2 - 200;
                // Invokes the form's protected OnMouseMove and then OnMouseDown by reflection, at
                // (left + x, 25), and reports the gizmo mode as an int. For example, a form 1000
                // wide gives left = 300, so click(50) presses at x = 350.
                Func<int, string> click = x =>
                {
                    foreach (string name in new[] { "OnMouseMove", "OnMouseDown" })
                    {
                        typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { new MouseEventArgs(MouseButtons.Left, 1, left + x, 25, 0) });
                    }
                    return ((int)GizmoController.GetInstance().Mode).ToString();
                };
                // This click comes before any redraw and is expected to leave the mode at Move;
                // the same click after Redraw is expected to give Rotate.
                string before = click(50);
                RhinoDoc.ActiveDoc.Views.Redraw();
                return new[]
                {
                    (plugIn != null && plugIn == MainPlugIn.Instance).ToString(),
                    ran.ToString(),
                    unknown.ToString(),
                    Directory.Exists(plugIn.TempFolder).ToString(),
                    plugIn.serverReachable.ToString(),
                    Application.OpenForms.OfType<WelcomeForm>().Count().ToString(),
                    string.Join(" ", before, click(50), click(85), click(15)),
                };
            }

            // A file's mesh saved from a blueprint, opened as the host opens a document.
            public string[] OpenSavedBluePrint()
            {
                Rhino.PlugIns.PlugIn.LoadPlugIn(typeof(MainPlugIn).Assembly);
                RhinoDoc doc = RhinoDoc.ActiveDoc;
                var seed = new Mesh();
                seed.Vertices.Add(new Point3d(0, 0, 0));
                seed.Vertices.Add(new Point3d(4, 2, 3));
                // The display mesh of a blueprint built from two corner points, tagged with the
                // user string that marks a saved blueprint mesh.
                Mesh saved = new BluePrintMeshObject(seed).GetDisplayMesh().DuplicateMesh();
                saved.SetUserString("Alsatia", "UsedMesh");
                Guid id = doc.Objects.Add(saved, null);
                // Raising the open events is expected to replace the plain mesh with a blueprint
                // object and to remove the original object, so Find returns null.
                doc.RaiseBeginOpenDocument("saved.3dm", false);
                doc.RaiseEndOpenDocument("saved.3dm", false);
                var blueprints = doc.Objects.OfType<BluePrintMeshObject>().ToList();
                // Starting a save is expected to set the blueprint's "Prefix" user string, which
                // the caller reads back as "Save".
                doc.RaiseBeginSaveDocument("saved.3dm");
                return new[]
                {
                    saved.GetBoundingBox(true).ToString(),
                    (doc.Objects.Find(id) == null).ToString(),
                    blueprints.Count.ToString(),
                    blueprints.Select(b => b.GetDisplayMesh().GetBoundingBox(true).ToString()).FirstOrDefault(),
                    (MainPlugIn.Instance.Documents.GetActiveDocument() == doc).ToString(),
                    blueprints.Select(b => b.Geometry.GetUserString("Prefix")).FirstOrDefault(),
                };
            }
        }

        private static string[] InFreshHost(Func<HostLoad, string[]> run)
        {
            // CodeBase is a URI, so it is converted to a local path before the folder is taken.
            // Using that folder as ApplicationBase lets the new domain resolve the test and
            // plug-in assemblies.
            string folder = Path.GetDirectoryName(new Uri(typeof(HostLoad).Assembly.CodeBase).LocalPath);
            AppDomain domain = AppDomain.CreateDomain("Host", null, new AppDomainSetup { ApplicationBase = folder });
            try
            {
                // CreateInstanceAndUnwrap returns a proxy, so run executes Load or
                // OpenSavedBluePrint inside the new domain.
                return run((HostLoad)domain.CreateInstanceAndUnwrap(typeof(HostLoad).Assembly.FullName, typeof(HostLoad).FullName));
            }
            finally
            {
                // Unloading in finally drops that domain's plug-in even when run throws.
                AppDomain.Unload(domain);
            }
        }

        private static MainPlugIn LoadedPlugIn()
        {
            // Loads the plug-in only when there is no instance yet or its Licensing is still null;
            // otherwise the instance left by earlier tests is reused.
            if (MainPlugIn.Instance == null || MainPlugIn.Instance.Licensing == null)
            {
                Rhino.PlugIns.PlugIn.LoadPlugIn(typeof(MainPlugIn).Assembly);
            }
            return MainPlugIn.Instance;
        }

        [Fact]
        public void HostLoadsThePlugInRegistersItsCommandsAndStartsTheToolbar()
        {
            string[] result = InFreshHost(host => host.Load());

            string modes = string.Join(" ", new[] { GumballMode.Move, GumballMode.Rotate, GumballMode.Scale, GumballMode.Move }.Select(m => (int)m));
            // The expected values are, in order: the plug-in instance matches, the known command
            // ran, the unknown one did not, the temp folder exists, the server is unreachable, one
            // welcome form is open, and the clicked modes.
            Assert.Equal(new[] { "True", "True", "False", "True", "False", "1", modes }, result);
        }

        [Fact]
        public void OpeningADocumentTurnsSavedBluePrintMeshesBackIntoBluePrintsThatSavingMarks()
        {
            string[] result = InFreshHost(host => host.OpenSavedBluePrint());

            // Index 0 holds the saved mesh's bounding box, and the restored blueprint's display
            // box must equal it.
            Assert.Equal(new[] { result[0], "True", "1", result[0], "True", "Save" }, result);
        }

        [Fact]
        public void ASavedBluePrintWhoseImageFileIsGoneIsRestoredFromItsSavedBytes()
        {
            LoadedPlugIn();
            byte[] bytes;
            using (var image = new System.Drawing.Bitmap(2, 2))
            using (var stream = new MemoryStream())
            {
                // A 2 × 2 bitmap with one red pixel gives bytes that are recognisable once they
                // are written back to disk.
                image.SetPixel(1, 0, System.Drawing.Color.Red);
                image.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
                bytes = stream.ToArray();
            }
            var seed = new Mesh();
            seed.Vertices.Add(new Point3d(0, 0, 0));
            seed.Vertices.Add(new Point3d(4, 2, 3));
            Mesh saved = new BluePrintMeshObject(seed).GetDisplayMesh().DuplicateMesh();
            // The Guid in the name makes the stored image path one that does not exist, so the
            // object has to fall back to the saved bytes.
            saved.UserDictionary.Set("FrontImagePath", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + "-gone.bmp"));
            saved.UserDictionary.Set("FrontImage", bytes);

            string file = new BluePrintMeshObject(saved, true).Parameters.ImageFileFront;

            // The returned file must decode to the same pixel; using disposes the bitmap and
            // releases the file.
            using (var restored = new System.Drawing.Bitmap(file))
            {
                Assert.Equal(System.Drawing.Color.Red.ToArgb(), restored.GetPixel(1, 0).ToArgb());
            }
        }

        // Stands for a type that a saved surface does not hold; deserializing it sets payloadRan.
        [Serializable]
        private class HarmlessPayload
        {
            [OnDeserialized]
            private void Ran(StreamingContext context)
            {
                // The static flag records whether the runtime ever completed deserializing this
                // type.
                payloadRan = true;
            }
        }

        private static bool payloadRan;

        [Fact]
        public void AFilesMeshLoadsItsSavedSurfaceButNoOtherTypeFromItsSurfaceBytes()
        {
            LoadedPlugIn();
            // A file's quad mesh whose user data holds the given object as SerializeSurface stores a surface.
            Func<object, AlsatiaSurfaceObject> open = saved =>
            {
                // BinaryFormatter writes the given object as the "surface" bytes on a unit quad,
                // next to the other user data the loader reads.
                var bytes = new MemoryStream();
                new BinaryFormatter().Serialize(bytes, saved);
                var mesh = new Mesh();
                mesh.Vertices.Add(new Point3d(0, 0, 0));
                mesh.Vertices.Add(new Point3d(1, 0, 0));
                mesh.Vertices.Add(new Point3d(1, 1, 0));
                mesh.Vertices.Add(new Point3d(0, 1, 0));
                mesh.Faces.AddFace(0, 1, 2, 3);
                mesh.SetUserString("mesh_type", "m5");
                mesh.UserDictionary.Set("surface", bytes.ToArray());
                mesh.UserDictionary.Set("smooth_level", 1);
                return new AlsatiaSurfaceObject(mesh, SelectionMode2.Face2, VisualizationMode2.Object);
            };
            var box = KernelTests.Box(1);

            var loaded = open(box).PrimitiveSurface;
            // The payload type must be refused before its deserialization callback can run.
            var refused = open(new HarmlessPayload()).PrimitiveSurface;

            Assert.Equal(new[] { box.Vertices.Count, box.Faces.Count }, new[] { loaded.Vertices.Count, loaded.Faces.Count });
            Assert.False(payloadRan);
            // The refused load falls back to the mesh's own geometry: 4 vertices and 1 quad.
            Assert.Equal(new[] { 4, 1 }, new[] { refused.Vertices.Count, refused.Faces.Count });
        }

        [Fact]
        public void HideAndShowPanelCommandsTurnTheGizmoOffAndOn()
        {
            LoadedPlugIn();
            GizmoController gizmo = GizmoController.GetInstance();

            // Each command must run, and the gizmo's IsEnabled must follow it.
            Assert.True(RhinoApp.RunScript("HidePanelCommand", false));
            Assert.False(gizmo.IsEnabled);
            Assert.True(RhinoApp.RunScript("ShowPanelCommand", false));
            Assert.True(gizmo.IsEnabled);
        }

        [Fact]
        public void LaunchToolCommandsSetTheGizmoMode()
        {
            LoadedPlugIn();
            GizmoController gizmo = GizmoController.GetInstance();
            var modes = new Dictionary<string, GumballMode>
            {
                { "LaunchFirstToolCommand", GumballMode.FirstTool },
                { "LaunchSecondToolCommand", GumballMode.SecondTool },
                { "LaunchThirdToolCommand", GumballMode.ThirdTool },
                { "Clear", GumballMode.Clear },
            };
            foreach (var mode in modes)
            {
                // Each command must set the gizmo mode listed beside it.
                Assert.True(RhinoApp.RunScript(mode.Key, false));
                Assert.Equal(mode.Value, gizmo.Mode);
            }
        }

        [Fact]
        public void AboutLicenceAndCrashReportCommandsOpenOneWindowEach()
        {
            LoadedPlugIn();
            var commands = new Dictionary<string, Type>
            {
                { "SurfaceCommand", typeof(AboutForm) },
                { "LicenseCommand", typeof(ActivationForm) },
                { "CrashReportCommand", typeof(CrashReportForm) },
            };
            foreach (var command in commands)
            {
                List<Form> before = Application.OpenForms.Cast<Form>().ToList();
                Assert.True(RhinoApp.RunScript(command.Key, false));
                // Each command runs twice, yet exactly one new form is expected, so a second run
                // must not open another window.
                Assert.True(RhinoApp.RunScript(command.Key, false));
                List<Form> opened = Application.OpenForms.Cast<Form>().Except(before).ToList();
                // The new forms are closed before asserting, so a failed assert does not leave
                // them open for later tests.
                opened.ForEach(form => form.Close());

                Assert.Equal(command.Value, Assert.Single(opened).GetType());
            }
        }

        [Fact]
        public void UpdateCommandOpensTheUpdateDialogOnlyForANewVersionFromTheServer()
        {
            MainPlugIn plugIn = LoadedPlugIn();
            List<UpdateDialog> before = Application.OpenForms.OfType<UpdateDialog>().ToList();
            Assert.True(RhinoApp.RunScript("UpdateCommand", false));
            // While the server is unreachable, the command must not open an update dialog.
            Assert.Empty(Application.OpenForms.OfType<UpdateDialog>().Except(before));

            // Offline it asks whether to visit the site; the word typed after the command answers.
            TextWriter console = Console.Out;
            var written = new StringWriter();
            // Console output is captured so that the answer can be read back. Restoring
            // Console.Out in finally keeps other tests writing to the real console.
            Console.SetOut(written);
            try
            {
                Assert.True(RhinoApp.RunScript("UpdateCommand No", false));
            }
            finally
            {
                Console.SetOut(console);
            }
            // The last line written must be the answer "No".
            Assert.Equal("No", written.ToString().Trim().Split('\n').Last().Trim());

            // What CheckForUpdates keeps when the server names a newer version.
            FieldInfo version = typeof(MainPlugIn).GetField("latestVersion", BindingFlags.NonPublic | BindingFlags.Instance);
            FieldInfo url = typeof(MainPlugIn).GetField("downloadUrl", BindingFlags.NonPublic | BindingFlags.Instance);
            // Setting the private fields by reflection stands in for a server reply naming version
            // 9.9. They are cleared in finally so that later tests see the plug-in offline again.
            plugIn.serverReachable = true;
            version.SetValue(plugIn, "9.9");
            url.SetValue(plugIn, "http://updates.example/9.9");
            try
            {
                Assert.True(RhinoApp.RunScript("UpdateCommand", false));
            }
            finally
            {
                plugIn.serverReachable = false;
                version.SetValue(plugIn, string.Empty);
                url.SetValue(plugIn, string.Empty);
            }
            List<UpdateDialog> opened = Application.OpenForms.OfType<UpdateDialog>().Except(before).ToList();
            opened.ForEach(dialog => dialog.Close());

            // Only this run, with a newer version known, may open an update dialog.
            Assert.Single(opened);
        }

        [Fact]
        public void OptionsPageShowsTheDisplaySettingsAndItsApplyWritesThemBack()
        {
            MainPlugIn plugIn = LoadedPlugIn();
            Alsatia.Kernel.Settings settings = plugIn.Documents.Settings;
            try
            {
                settings.VertexSize = 4;
                settings.EdgeOverSize = 2;
                settings.MaxSmoothLevel = 4;
                settings.MergeTolerance = 0.05;
                var pages = new List<Rhino.UI.OptionsDialogPage>();
                // OptionsDialogPages is non-public, so it is invoked by reflection to collect the
                // pages.
                typeof(MainPlugIn).GetMethod("OptionsDialogPages", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(plugIn, new object[] { pages });
                var panel = (DisplaySettingsPanel)Assert.Single(pages).PageControl;
                // Resetting after the panel is built and then calling OnApply must write back the
                // values the panel showed, 4, 2, 4 and 0.05.
                settings.ResetToDefaults();
                Assert.True(pages[0].OnApply());

                Assert.IsType<LicensingOptionsPage>(Assert.Single(pages[0].Children));
                Assert.Equal(new object[] { 4, 2, 4, 0.05 }, new object[] { settings.VertexSize, settings.EdgeOverSize, settings.MaxSmoothLevel, settings.MergeTolerance });
            }
            finally
            {
                // Defaults are restored whatever happens, because the settings object belongs to
                // the shared plug-in.
                settings.ResetToDefaults();
            }
        }

        [Fact]
        public void AnalyseDistancesPanelDrawsLinesOnlyFromCurvePointsWithinRangeOfTheMeshUntilOk()
        {
            LoadedPlugIn();
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            var mesh = new Mesh();
            mesh.Vertices.Add(new Point3d(-10, -10, 0));
            mesh.Vertices.Add(new Point3d(10, -10, 0));
            mesh.Vertices.Add(new Point3d(10, 10, 0));
            mesh.Vertices.Add(new Point3d(-10, 10, 0));
            // A 20 × 20 square at z = 0. One line lies 3 above it and one lies 50 above it, both
            // running from x = −5 to x = 5.
            mesh.Faces.AddFace(0, 1, 2, 3);
            var ids = new List<Guid>
            {
                doc.Objects.Add(mesh, null),
                doc.Objects.Add(new LineCurve(new Line(new Point3d(-5, 0, 3), new Point3d(5, 0, 3))), null),
                doc.Objects.Add(new LineCurve(new Line(new Point3d(-5, 0, 50), new Point3d(5, 0, 50))), null),
            };
            // What ClayAnalyzeDistances does behind the licence check: the registered panel hosts a
            // DistancePanel, whose buttons pick the curves and the meshes from typed ids.
            Rhino.UI.Panels.OpenPanel(typeof(ThemedPanel).GUID);
            var editor = new DistancePanel(doc);
            ThemedPanel.GetInstance().Controls.Add(editor);
            Action<string, IEnumerable<Guid>> click = (button, typed) =>
            {
                // The ids are queued in RhinoApp's private input queue by reflection; each button
                // handler is then invoked as if clicked, with a null sender, and reads the queued
                // ids.
                var input = (Queue<string>)typeof(RhinoApp).GetField("s_input", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                typed.ToList().ForEach(id => input.Enqueue(id.ToString()));
                typeof(DistancePanel).GetMethod(button, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { null, EventArgs.Empty });
            };
            click("SelectCurvesButton_Click", ids.Skip(1));
            click("SelectGeometryButton_Click", ids.Take(1));
            BoundingBox drawn = BoundingBox.Empty, lines;
            EventHandler<CalculateBoundingBoxEventArgs> bounds = (s, e) => drawn = e.BoundingBox;
            // The handler records the display bounding box of each redraw, so the drawn lines can
            // be measured.
            DisplayPipeline.CalculateBoundingBox += bounds;
            try
            {
                doc.Views.Redraw();
                lines = drawn;
                // Ok is clicked before the handler is removed, so a redraw it causes still updates
                // drawn.
                click("OkButton_Click", new Guid[0]);
            }
            finally
            {
                DisplayPipeline.CalculateBoundingBox -= bounds;
                ids.ForEach(id => doc.Objects.Delete(id, true));
            }

            // Lines are drawn down from the z = 3 line to the mesh, spanning (−5, 0, 0) to (5, 0,
            // 3). The line at z = 50 adds nothing, or the maximum would reach z = 50.
            Assert.Equal(0, lines.Min.DistanceTo(new Point3d(-5, 0, 0)), 6);
            Assert.Equal(0, lines.Max.DistanceTo(new Point3d(5, 0, 3)), 6);
            // After Ok the box the redraw reports is no longer valid, and the panel's controls
            // must be empty.
            Assert.False(drawn.IsValid);
            Assert.Empty(ThemedPanel.GetInstance().Controls);
        }
    }
}
