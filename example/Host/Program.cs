// The start: does the CAD host's part and no more. It creates the document and a main window,
// loads SurfaceTools.dll through the host stand-in's plug-in loader, then runs the commands typed
// on its arguments (one command line each) or, without arguments, on standard input line by line.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.PlugIns;

namespace Host
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            var window = new Form { Text = "SurfaceTools host", Width = 1024, Height = 768 };
            RhinoApp.SetMainWindow(window);
            PlugIn plugIn = null;
            window.Shown += delegate
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SurfaceTools.dll");
                plugIn = PlugIn.LoadPlugIn(Assembly.LoadFrom(path));
                RhinoApp.RaiseInitialized();
                var reader = new Thread(() => ReadCommands(args, window, doc)) { IsBackground = true };
                reader.Start();
            };
            window.FormClosed += delegate
            {
                if (plugIn != null)
                {
                    plugIn.Shutdown();
                }
            };
            Application.Run(window);
            return 0;
        }

        static void ReadCommands(string[] args, Form window, RhinoDoc doc)
        {
            TextReader input = args.Length > 0 ? new StringReader(string.Join("\n", args)) : Console.In;
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                if (string.Equals(line, "Exit", StringComparison.OrdinalIgnoreCase))
                {
                    break;
                }
                window.Invoke(new Action(() =>
                {
                    // As the host's command line does, a command's failure is reported and the next line runs.
                    try
                    {
                        RhinoApp.RunScript(line, true);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Command failed: " + ex.Message);
                    }
                    PrintObjects(doc);
                }));
            }
            window.Invoke(new Action(window.Close));
        }

        static void PrintObjects(RhinoDoc doc)
        {
            foreach (RhinoObject obj in doc.Objects)
            {
                var mesh = obj.Geometry as Mesh;
                if (mesh != null)
                {
                    Console.WriteLine("{0} {1} vertices={2} faces={3}", obj.GetType().Name, obj.Id, mesh.Vertices.Count, mesh.Faces.Count);
                }
                else
                {
                    Console.WriteLine("{0} {1}", obj.GetType().Name, obj.Id);
                }
            }
        }
    }
}
