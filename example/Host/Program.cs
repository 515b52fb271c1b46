// The start: does the CAD host's part and no more. It creates the document and a main window,
// loads SurfaceTools.dll through the host stand-in's plug-in loader, then runs the commands typed
// on its arguments (one command line each) or, without arguments, on standard input line by line.
// "Options" opens the host's options: the pages that the plug-in gives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.PlugIns;
using Rhino.UI;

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
                var reader = new Thread(() => ReadCommands(args, window, doc, plugIn)) { IsBackground = true };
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

        static void ReadCommands(string[] args, Form window, RhinoDoc doc, PlugIn plugIn)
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
                if (string.Equals(line, "Options", StringComparison.OrdinalIgnoreCase))
                {
                    window.Invoke(new Action(() => ShowOptions(window, plugIn)));
                    continue;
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

        // As the host's options command: the plug-in's pages and their child pages in one form,
        // whose OK calls each page's apply. The host asks the plug-in through its protected
        // OptionsDialogPages override.
        static void ShowOptions(Form window, PlugIn plugIn)
        {
            var pages = new List<OptionsDialogPage>();
            typeof(PlugIn).GetMethod("OptionsDialogPages", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(plugIn, new object[] { pages });
            for (int i = 0; i < pages.Count; i++)
            {
                pages.AddRange(pages[i].Children);
            }
            var tabs = new TabControl { Dock = DockStyle.Fill };
            foreach (OptionsDialogPage page in pages)
            {
                var tab = new TabPage(page.EnglishPageTitle);
                page.PageControl.Dock = DockStyle.Fill;
                tab.Controls.Add(page.PageControl);
                tabs.TabPages.Add(tab);
            }
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom };
            var form = new Form { Text = "Options", Width = 640, Height = 480, AcceptButton = ok };
            ok.Click += delegate
            {
                pages.ForEach(page => page.OnApply());
                form.Close();
            };
            form.Controls.Add(tabs);
            form.Controls.Add(ok);
            form.Show(window);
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
