/*
 * Runs the plug-in's lifetime inside Rhino. At load it sets the UI culture, checks licensing from
 * keys stored in the registry, prepares a per-user data folder with an emptied file cache,
 * subscribes to command, undo/redo and document open/save events, queries an update server and
 * registers the dockable panels. One ObjectSelectionSet, held in the documents field, is the
 * shared state. The document handlers create or replace it on open, turn tagged meshes into
 * BluePrintMeshObject instances, and write both back to geometry before a save. Handlers that can
 * run before any set exists return early by testing the field, not the Documents property, which
 * creates a set on first access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Net;
using System.IO;

using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using Rhino;
using Rhino.DocObjects;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Rhino.Commands;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Rendering;

namespace SurfaceTools
{
    ///<summary>
    /// <para>Every RhinoCommon .rhp assembly must have one and only one PlugIn-derived
    /// class. DO NOT create instances of this class yourself. It is the
    /// responsibility of Rhino to create an instance of this class.</para>
    ///</summary>
    public class MainPlugIn : Rhino.PlugIns.PlugIn
    {
        /// <summary>
        /// Set in the constructor; Instance and Core both return it, so it is null until Rhino
        /// constructs the plug-in.
        /// </summary>
        static MainPlugIn s_instance;
        /// <summary>
        /// Set by CheckForUpdates. hasUpdate is true only when the server reports a version greater
        /// than the loaded assembly's. serverReachable becomes true once the server returns a
        /// non-empty body, even if that body is then rejected as malformed.
        /// </summary>
        public bool hasUpdate;
        public bool serverReachable;

        /// <summary>
        /// The document the selection set belongs to. Documents fills it lazily, and
        /// OnEndOpenDocument replaces it on a non-merge open.
        /// </summary>
        RhinoDoc activeDoc;

        LicenseManager licenseManager;

        public LicenseManager Licensing
        {
            get { return licenseManager; }
        }

        private ObjectSelectionSet documents;
        /// <summary>
        /// Created on first access against the active document, so reading this property never
        /// returns null. Handlers that must not create a set test the documents field instead.
        /// </summary>
        public ObjectSelectionSet Documents
        {
            get
            {
                if (activeDoc == null)
                {
                    activeDoc = RhinoDoc.ActiveDoc;
                }
                return documents ?? (documents = new ObjectSelectionSet(activeDoc));
            }
        }

        /// <summary>
        /// Documents under the name that the gumball, the pickers and some panels use.
        /// </summary>
        public ObjectSelectionSet ActiveSettings
        {
            get { return Documents; }
        }

        /// <summary>
        /// Both folders stay null until OnLoad assigns them. TempFolder is the FileCache subfolder
        /// of DataFolder, and its files are deleted at each load.
        /// </summary>
        private string tempFolder;
        public string TempFolder
        {
            get { return tempFolder; }
        }

        /// <summary>
        /// Both stay empty unless CheckForUpdates finds a newer server version; then they hold the
        /// two semicolon-separated fields of the server reply.
        /// </summary>
        private string downloadUrl;
        private string latestVersion;
        public string LatestVersion
        {
            get { return latestVersion; }
        }
        public string DownloadUrl
        {
            get { return downloadUrl; }
        }

        private string dataFolder;
        public string DataFolder
        {
            get { return dataFolder; }
        }


        public static MainPlugIn Instance
        {
            get { return s_instance; }
        }

        public static MainPlugIn Core
        {
            get { return s_instance; }
        }


        /// <summary>
        /// Ids of objects already in the document when a merge starts. OnBeginOpenDocument records
        /// them so the merge branch of OnEndOpenDocument can tell which objects arrived with the
        /// import.
        /// </summary>
        List<Guid> existingObjectIds;

        ///<summary>Constructs a new instance.</summary>
        public MainPlugIn()
        {
            // The culture is set before anything else, so culture-dependent lookups made later on
            // this thread see Rhino's interface language.
            SetUICulture();
            s_instance = this;
        }

        public override Rhino.PlugIns.PlugInLoadTime LoadTime
        {
            // WhenNeeded lets Rhino defer loading until a command or feature of the plug-in is
            // used.
            get { return Rhino.PlugIns.PlugInLoadTime.WhenNeeded; }
        }
        private void ShowWelcomeForm()
        {
            // The form is shown unless the user registry value ProductName4 equals the fixed
            // display-mode string; the update dialog in OnLoad uses the same gate.
            if (RegistryStore.ReadUserValue("ProductName4") != "Alsatia Display Mode")
            {
                WelcomeForm infoForm = new WelcomeForm();
                if (!infoForm.Visible)
                {
                    infoForm.Show(RhinoApp.MainWindow());
                }
            }
        }
        ///<summary><para>Called when the plug-in is being loaded.</para>
        ///<para>If you override this method you MUST call
        ///base.OnLoad(ref errorMessage) to ensure proper plug-in operation.</para>
        ///</summary>
        ///<param name="message">If plug-in fails to load, set error message text here.</param>
        protected override Rhino.PlugIns.LoadReturnCode OnLoad(ref string message)
        {
            // Subscribed first so that OnRhinoInitialized can place the panel and toolbar after
            // Rhino's startup completes.
            RhinoApp.Initialized += new EventHandler(OnRhinoInitialized);

            hasUpdate = false;

            // The manager must exist before CheckLicense runs, because Rhino's GetLicense may call
            // ValidateProductKey, which initializes it through Licensing.
            licenseManager = new LicenseManager();
            bool licenseOk = CheckLicense();

            RhinoApp.WriteLine(UiStrings.Welcome_to_Alsatia__0__, s_instance.Version.ToString(CultureInfo.InvariantCulture));
            // Only evaluation licenses print a remaining-day count. An invalid license prints one
            // message for each of the three listed states and nothing for any other state.
            if (licenseManager.IsLicenseValid())
            {
                if (licenseManager.IsEvaluation())
                {
                    RhinoApp.WriteLine(UiStrings.Your_evaluation_license_is_valid___0__days_remaining, licenseManager.GetDaysLeft());
                }
            }
            else
            {
                LicenseManager.LicenseState errorCode = licenseManager.State;
                switch (errorCode)
                {
                    case LicenseManager.LicenseState.LicenseExpired:
                    RhinoApp.WriteLine(UiStrings.Alsatia_license_is_expired_);
                    break;

                    case LicenseManager.LicenseState.LicenseInvalidProductKey:
                    RhinoApp.WriteLine(UiStrings.Alsatia_license_is_invalid_);
                    break;

                    case LicenseManager.LicenseState.LicenseNeedsToBeActivated:
                    RhinoApp.WriteLine(UiStrings.Alsatia_license_needs_to_be_activated_);
                    break;
                }
            }

            dataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Alsatia");
            if (!Directory.Exists(dataFolder))
            {
                Directory.CreateDirectory(dataFolder);
            }
            tempFolder = Path.Combine(dataFolder, @"FileCache");
            if (!Directory.Exists(tempFolder))
            {
                Directory.CreateDirectory(tempFolder);
            }
            else
            {
                // Only files at the top level are removed. A file that cannot be deleted prints a
                // message, and the loop moves on to the next one.
                string[] files = Directory.GetFiles(tempFolder);
                foreach (string file in files)
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (Exception)
                    {
                        RhinoApp.WriteLine(UiStrings.Alsatia__I_can_not_delete_the_temporal_files);
                    }
                }
            }

            Command.BeginCommand += new EventHandler<CommandEventArgs>(OnBeginCommand);
            Command.UndoRedo += new EventHandler<UndoRedoEventArgs>(OnUndoRedo);

            RhinoDoc.BeginSaveDocument += new EventHandler<DocumentSaveEventArgs>(OnBeginSaveDocument);
            RhinoDoc.EndOpenDocument += new EventHandler<DocumentOpenEventArgs>(OnEndOpenDocument);
            RhinoDoc.BeginOpenDocument += new EventHandler<DocumentOpenEventArgs>(OnBeginOpenDocument);

            try
            {
                CheckForUpdates();
                // The two fields are set together only when a newer version was found, so either
                // one being non-empty means an update is pending.
                if ((!String.IsNullOrEmpty(latestVersion)) || (!String.IsNullOrEmpty(downloadUrl)))
                {
                    if (RegistryStore.ReadUserValue("ProductName4") != "Alsatia Display Mode")
                    {
                        UpdateDialog infoForm = new UpdateDialog(latestVersion, downloadUrl);
                        infoForm.Show(RhinoApp.MainWindow());
                    }
                }
            }
            catch (Exception ex)
            {
                // CheckForUpdates traps its own exceptions, so this catch covers failures in
                // reading the registry or in building and showing the dialog.
                RecentCommandsTracker.ShowPanel("Error checking the new version:\n" + ex.Message);
            }

            // The results are not kept here. The gizmo singleton is initialized, and a gumball
            // toolbar has its overlay switched on.
            GizmoController.GetInstance();
            new GumballToolbar().OverlayEnabled = true;

            // OnLoad registers three panels: the main panel, and two panels titled in the form
            // name: feature, for distance analysis and for selection sets.
            Rhino.UI.Panels.RegisterPanel(Instance, typeof(ClayPanel), UiStrings.Alsatia, IconResources.Alsatia_icon);

            var title = string.Format("{0}: {1}", UiStrings.Alsatia, UiStrings.Analyse_Distances);
            Rhino.UI.Panels.RegisterPanel(Instance, typeof(ThemedPanel), title, IconResources.Alsatia_Analyze);

            title = string.Format("{0}: {1}", UiStrings.Alsatia, UiStrings.Selection_Sets);
            Rhino.UI.Panels.RegisterPanel(Instance, typeof(ItemListControl), title, IconResources.Alsatia_Sets);

            ShowWelcomeForm();

            return base.OnLoad(ref message);
        }

        private void OnRhinoInitialized(object sender, EventArgs e)
        {
            // If the panel with this fixed id is not visible, ClayPanel is registered again under
            // the title Tools, and that panel is opened as a sibling in the given tab group.
            Guid DockBarId = new Guid("BE9DA078-E5BD-4300-BE92-6F0A45FBFE7F");
            if (!Rhino.UI.Panels.IsPanelVisible(DockBarId))
            {
                Guid tabGroup = new Guid(0x3610bf83, 0x047d, 0x4f7f, 0x93, 0xfd, 0x16, 0x3e, 0xa3, 0x05, 0xb4, 0x93);
                Rhino.UI.Panels.RegisterPanel(Instance, typeof(ClayPanel), "Tools", IconResources.Alsatia_icon);
                Rhino.UI.Panels.OpenPanelAsSibling(DockBarId, tabGroup);
            }

            string pluginPath = Assembly.GetExecutingAssembly().Location;
            pluginPath = Path.GetDirectoryName(pluginPath);

            string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // This is Rhino's per-user toolbar folder under the roaming application data path; it
            // is created if missing.
            string destinationLocation = appDataPath + @"\McNeel\Rhinoceros\ToolbarFiles\";
            if (!Directory.Exists(destinationLocation))
            {
                Directory.CreateDirectory(destinationLocation);
            }

            string destinationFile = Path.Combine(destinationLocation, "Tools.rui");
            string SourceFile = Path.Combine(pluginPath, "Alsatia.rui", "Tools.rui");
            // The toolbar file is copied only when no copy exists yet, so an existing file at the
            // destination is never overwritten. The copy is opened only if Rhino has not already
            // loaded that path.
            if (!File.Exists(destinationFile))
            {
                if (File.Exists(SourceFile))
                {
                    File.Copy(SourceFile, destinationFile, true);
                    var found = RhinoApp.ToolbarFiles.FindByPath(destinationFile);
                    if (found == null)
                        RhinoApp.ToolbarFiles.Open(destinationFile);
                }
            }
        }

        private void OnBeginOpenDocument(object sender, DocumentOpenEventArgs e)
        {
            // Only merges record ids. A plain open replaces the document and is handled entirely
            // in OnEndOpenDocument.
            if (e.Merge)
            {
                if (existingObjectIds == null)
                {
                    existingObjectIds = new List<Guid>();
                }

                foreach (RhinoObject obj in e.Document.Objects)
                {
                    existingObjectIds.Add(obj.Id);
                }
            }
        }

        protected override void OptionsDialogPages(List<Rhino.UI.OptionsDialogPage> pages)
        {
            // Adds one top-level options page, with the licensing page as its child.
            OptionsPage objPage_Alsatia = new OptionsPage();
            LicensingOptionsPage objEditBasicOptionsPage = new LicensingOptionsPage();
            objPage_Alsatia.Children.Add(objEditBasicOptionsPage);
            pages.Add(objPage_Alsatia);
        }

        private static void SetUICulture()
        {
            // Maps Rhino's language identifier, a Windows LCID, to a .NET culture. Both 1034 and
            // 3082 are Spanish (Spain), the traditional and modern sort, and any unlisted id falls
            // back to en-US. Only the current thread's UI culture changes.
            int id = Rhino.ApplicationSettings.AppearanceSettings.LanguageIdentifier;

            switch (id)
            {
                case 1029:
                System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("cs-CZ");
                break;
                case 1031:
                System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("de-DE");
                break;
                case 1034:
                System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("es-ES");
                break;
                case 3082:
                System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("es-ES");
                break;
                case 1036:
                System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("fr-FR");
                break;
                case 1040:
                System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("it-IT");
                break;
                case 1041:
                System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("ja-JP");
                break;
                case 1042:
                System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("ko-KR");
                break;
                case 2052:
                System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("zh-Hans");
                break;
                case 1028:
                System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("zh-Hant");
                break;
                default:
                System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
                break;
            }
        }

        private void OnBeginCommand(object sender, CommandEventArgs e)
        {
            // Testing the field avoids creating a set just to answer this check; nothing runs
            // unless a set exists and is in editing mode.
            if (documents == null)
                return;

            if (!Documents.IsEditing)
                return;

            // When Undo starts, the selected surfaces are deleted in scripted mode and the
            // selection is cleared, so both happen before Rhino performs the undo.
            if (e.CommandEnglishName == "Undo")
            {
                if (Instance.Documents.GetSelectedSurfaces(RhinoDoc.ActiveDoc).Count > 0)
                {
                    DeleteCommand.DeleteSelected(RhinoDoc.ActiveDoc, RunMode.Scripted);
                    Instance.Documents.ClearSelection();
                }
            }
        }

        private void OnUndoRedo(object sender, UndoRedoEventArgs e)
        {
            if (documents == null)
                return;

            // After an undo or a redo finishes during editing, the HostPanel at index 0 of the
            // ClayPanel clears its parent controls. An empty ClayPanel is skipped.
            if (documents.IsEditing)
            {
                if (e.IsEndUndo)
                {
                    ClayPanel clayPanel = ClayPanel.GetInstance();
                    if (clayPanel.Controls.Count > 0)
                    {
                        HostPanel ctrl = (HostPanel)clayPanel.Controls[0];
                        ctrl.ClearParentControls(false);
                    }
                }
                if (e.IsEndRedo)
                {
                    ClayPanel clayPanel = ClayPanel.GetInstance();
                    if (clayPanel.Controls.Count > 0)
                    {
                        HostPanel ctrl = (HostPanel)clayPanel.Controls[0];
                        ctrl.ClearParentControls(false);
                    }
                }
            }
        }

        private void OnBeginSaveDocument(object sender, DocumentSaveEventArgs e)
        {
            if (documents == null)
                return;

            // Just before the file is saved, the selection set and every BluePrintMeshObject among
            // the document's meshes are written back to geometry. A missing set or document skips
            // all of this.
            if (RhinoDoc.ActiveDoc == null)
                return;

            documents.SaveToGeometry(); // double copy removed before save the model

            IEnumerable<RhinoObject> objs = RhinoDoc.ActiveDoc.Objects.GetObjectList(ObjectType.Mesh);
            foreach (var obj in objs)
            {
                // Only meshes that are BluePrintMeshObject instances take this step; plain meshes
                // are left untouched.
                BluePrintMeshObject used_clay_mesh = obj as BluePrintMeshObject;
                if (used_clay_mesh != null)
                {
                    used_clay_mesh.SaveToGeometry(); // double copy removed before save the model
                }
            }
        }

        private void OnEndOpenDocument(object sender, DocumentOpenEventArgs e)
        {
            // A non-merge open starts a fresh selection set for the new document. A merge only
            // adds newly imported tagged meshes to the existing set.
            if (!e.Merge)
            {
                if (documents != null)
                {
                    // Before the outgoing set is replaced, its display mode is toggled and the
                    // selection-set panel is rebuilt.
                    documents.ToggleClayDisplayMode();

                    ItemListControl namedSelPanel = ItemListControl.GetInstance();
                    if (namedSelPanel != null)
                    {
                        namedSelPanel.RebuildRows();
                    }
                }

                activeDoc = e.Document;

                // One selection set per document
                documents = new ObjectSelectionSet(e.Document);

                // Extra check, make as false as some times this is not reseted
                if (documents != null)
                {
                    if (documents.IsEditing)
                    {
                        documents.IsEditing = false;
                    }
                }

                if (activeDoc == null)
                    return;

                // Each mesh tagged with the user string value UsedMesh is replaced by a
                // BluePrintMeshObject built from the same mesh, drawn in the Render display mode
                // with wire density 0. The ids of the originals are collected for deletion.
                IEnumerable<RhinoObject> objs = activeDoc.Objects.GetObjectList(ObjectType.Mesh);
                List<Guid> usedClayObjsList = new List<Guid>();
                foreach (var obj in objs)
                {
                    // The cast cannot fail on type, because GetObjectList was asked for meshes
                    // only.
                    Mesh m = (Mesh)obj.Geometry;
                    if (m != null)
                    {
                        if (m.GetUserString("Alsatia") == "UsedMesh")
                        {
                            usedClayObjsList.Add(obj.Id);

                            ObjectAttributes atts = activeDoc.CreateDefaultAttributes();
                            if (atts != null)
                            {
                                bool bres = atts.SetDisplayModeOverride(DisplayModeDescription.FindByName("Render"));
                                atts.WireDensity = 0;
                            }

                            BluePrintMeshObject usedClayMesh = new BluePrintMeshObject(m, true);
                            activeDoc.Objects.AddRhinoObject(usedClayMesh, usedClayMesh.GetDisplayMesh());
                            bool modified = activeDoc.Objects.ModifyAttributes(usedClayMesh.Id, atts, true);
                        }
                    }
                }

                // The originals are deleted only after the loop, so the document's mesh list does
                // not change while it is being enumerated. The true argument makes each deletion
                // quiet.
                while (usedClayObjsList.Count > 0)
                {
                    activeDoc.Objects.Delete(usedClayObjsList[0], true);
                    usedClayObjsList.RemoveAt(0);
                }
            }
            else
            {
                if (documents != null)
                {
                    // This runs only when the set is enabled. Objects whose ids were recorded
                    // before the merge are skipped, and imported meshes tagged UsedMesh or
                    // Duplicated are added to the set along with their ids.
                    if (documents.Enabled)
                    {
                        foreach (var obj in e.Document.Objects)
                        {
                            if (!existingObjectIds.Contains(obj.Id))
                            {
                                Mesh m = obj.Geometry as Mesh;
                                if (m != null)
                                {
                                    if (m.GetUserString("Alsatia") == "UsedMesh" || m.GetUserString("Alsatia") == "Duplicated")
                                    {
                                        // new object added
                                        Instance.Documents.AddMergedMesh(m, obj.Id);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        protected override void OnShutdown()
        {
            // The selection set's stored settings are saved at shutdown. Reading Documents here
            // creates a set if none exists yet.
            if (Documents != null)
            {
                Instance.Documents.Settings.SaveStoredValues();
            }
            base.OnShutdown();
        }

        private void CheckForUpdates()
        {
            try
            {
                TimeoutWebClient myWebClient;
                string download;

                // Every result field is reset first, so a failure at any later step leaves the
                // plug-in reporting no update.
                serverReachable = false;

                hasUpdate = false;
                latestVersion = string.Empty;
                downloadUrl = string.Empty;

                // A reachability request runs first. If it fails, the server is treated as
                // unavailable and no download is attempted.
                bool pingUrl = PingUrl(@"http://www.updates.example");
                if (!pingUrl)
                {
                    RhinoApp.WriteLine(UiStrings.Alsatia + " - " + UiStrings.Is_not_possible_to_connect_to_IXVANOR_Server_);
                    return;
                }

                // The system default proxy is attached to the client only when that proxy carries
                // credentials.
                var proxy = WebRequest.DefaultWebProxy;
                Uri uri = proxy.GetProxy(new Uri("http://www.updates.example"));

                myWebClient = new TimeoutWebClient(4000);
                if (proxy.Credentials != null)
                {
                    myWebClient.Proxy = proxy;
                }
                // Downloads to string
                download = myWebClient.DownloadString(@"http://www.updates.example");

                if (string.IsNullOrEmpty(download))
                    return;

                serverReachable = true;

                // The reply must be exactly two fields separated by a semicolon: a version, and a
                // second field kept as the download address. For example, a;b;c has three parts,
                // so the method returns with no update while serverReachable is already true.
                string[] splittedData = download.Split(new char[] { ';' });
                if (splittedData.Length != 2)
                    return;

                string server_version = splittedData[0];
                string description = splittedData[1];

                if (string.IsNullOrEmpty(server_version) || string.IsNullOrEmpty(description))
                {
                    RhinoApp.WriteLine(UiStrings.Alsatia + " - " + UiStrings.You_have_installed_the_latest_version__Enjoy_);
                    return;
                }

                string plugin_version = s_instance.Version.ToString(CultureInfo.InvariantCulture);

                // System.Version compares the versions numerically. A server reply of 1.10.0
                // against a plug-in at 1.9.2 gives 1.10.0 > 1.9.2, so an update is flagged. A
                // version string that does not parse throws, and the catch below reports the
                // server as unreachable.
                System.Version serverVer = new System.Version(server_version);
                System.Version pluginVer = new System.Version(plugin_version);
                bool bres = serverVer > pluginVer;
                if (!bres)
                {
                    RhinoApp.WriteLine(UiStrings.Alsatia + " - " + UiStrings.You_have_installed_the_latest_version__Enjoy_);
                    return;
                }

                hasUpdate = true;
                latestVersion = splittedData[0];
                downloadUrl = splittedData[1];
            }
            catch (Exception)
            {
                RhinoApp.WriteLine(UiStrings.Alsatia + " - " + UiStrings.Is_not_possible_to_connect_to_IXVANOR_Server_);
            }
        }

        private bool PingUrl(string url)
        {
            try
            {
                // Any status other than 200 OK, a timeout after 5000 ms, or any exception yields
                // false. Default network credentials are sent with the request.
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Timeout = 5000;
                request.Credentials = CredentialCache.DefaultNetworkCredentials;
                var response = (HttpWebResponse)request.GetResponse();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Rhino's GetLicense calls this with the entered key. The key must be non-empty and must
        /// split on semicolons into exactly four fields. The first three go to Licensing.Initialize
        /// as product name, global key and license key, and the fourth is not read here. The
        /// license is recorded as a single-seat release license with no expiry date.
        /// </summary>
        Rhino.PlugIns.ValidateResult ValidateProductKey(string productKey, out Rhino.PlugIns.LicenseData licenseData)
        {
            licenseData = new Rhino.PlugIns.LicenseData();

            if (String.IsNullOrEmpty(productKey))
                return Rhino.PlugIns.ValidateResult.ErrorShowMessage;

            string[] splitted = productKey.Split(new char[] { ';' });
            if (splitted.Length != 4)
                return Rhino.PlugIns.ValidateResult.ErrorShowMessage;

            licenseData.ProductLicense = productKey;
            licenseData.SerialNumber = GetSerialNumber(productKey);

            licenseData.LicenseTitle = "Alsatia Full Commercial License";
            licenseData.BuildType = Rhino.PlugIns.LicenseBuildType.Release;
            licenseData.LicenseCount = 1;
            licenseData.DateToExpire = null;
            licenseData.ProductIcon = IconResources.Alsatia_icon;

            string productName = splitted[0];
            string qlmGlobalKey = splitted[1];
            string qlmLicenseKey = splitted[2];

            Licensing.Initialize(productName, qlmGlobalKey, qlmLicenseKey);

            return Rhino.PlugIns.ValidateResult.Success;
        }

        /// <summary>
        /// A null or empty key is returned unchanged. Otherwise the first 15 characters are copied,
        /// so the key must be at least that long.
        /// </summary>
        private static string GetSerialNumber(string productKey)
        {
            if (String.IsNullOrEmpty(productKey))
            {
                return productKey;
            }

            List<char> characters = new List<char>(productKey);
            char[] charArray = new char[15];
            for (int i = 0; i < 15; i++)
            {
                charArray[i] = characters[i];
            }
            return new String(charArray);
        }

        /// <summary>
        /// Keys are read from both the user and the machine registry, and missing values become
        /// empty strings so the comparisons never see null. Rhino's license flow runs if the user
        /// key matches the first fixed marker, or if the machine key matches it while the user key
        /// does not match the second marker.
        /// </summary>
        private bool CheckLicense()
        {
            string key1 = RegistryStore.ReadUserValue("ProductKey4");
            string key2 = RegistryStore.ReadMachineValue("ProductKey4");

            if (string.IsNullOrEmpty(key1))
            {
                key1 = string.Empty;
            }
            if (String.IsNullOrEmpty(key2))
            {
                key2 = string.Empty;
            }

            bool getLicenseData = false;
            if (key1 == @"xxxxxxxxxx")
            {
                getLicenseData = true;
            }
            if (key2 == @"xxxxxxxxxx")
            {
                if (key1 != @"xxxxxxxxxq")
                {
                    getLicenseData = true;
                }
            }

            if (getLicenseData)
            {
                bool licensed = GetLicense(Rhino.PlugIns.LicenseBuildType.Release, new Rhino.PlugIns.ValidateProductKeyDelegate(ValidateProductKey));
            }
            return true;
        }
    }
}
