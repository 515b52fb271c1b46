/*
 * Converts Alsatia surfaces into native Rhino Breps with a modal progress dialog for each surface,
 * and separately places circles along a picked polyline. ClayToNurbsCommand.RunCommand turns edit
 * mode on if it is off, forces the Light selection mode and collects the surfaces. It then shows
 * one ConversionProgressForm per surface; the form runs SubdivisionBrepBuilder.ConvertToBreps on a
 * BackgroundWorker, follows the builder's static Progress event, and closes when the worker ends.
 * The command adds the cleaned-up Breps, offers to delete the originals, and restores the
 * selection and edit modes. PolylineCirclesCommand adds radius-5 circles on planes at the
 * polyline's ends and bisecting each interior corner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Collections;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;

using Alsatia.Kernel.Geometry;
using Line = Rhino.Geometry.Line;
using System.Drawing;
using DevComponents.DotNetBar.Controls;
using System.Threading;
using System.ComponentModel;

namespace SurfaceTools
{
    /// <summary>
    /// Modal dialog that converts one Alsatia surface off the UI thread. The caller reads
    /// ResultBreps and IsCancelled after ShowDialog returns.
    /// </summary>
    public class ConversionProgressForm:Form
    {
        #region Private Fields

        private readonly AlsatiaSurfaceObject _AlsatiaObject;
        private RhinoDoc _Doc;
        /// <summary>
        /// 1-based position and total count of the surface being converted; they are used only to
        /// build the window title.
        /// </summary>
        private readonly int _Current;
        private readonly int _Total;
        private delegate void SetProgressDelegate(int value);
        /// <summary>
        /// Running sum of the Step values the builder reports; dividing it by FaceCount gives the
        /// percentage.
        /// </summary>
        private double _TotalProgress;
        private BackgroundWorker _WorkerThread;
        private CancellationTokenSource _cancellationTokenSource;
        private IContainer components = null;
        private ProgressBarX progressBar1;
        private Panel panel1;

        #endregion Private Fields

        #region Public Fields

        /// <summary>
        /// Assigned only when ConvertToBreps returns, so it stays null if the worker never reaches
        /// that assignment; the command checks for null.
        /// </summary>
        public Brep[] ResultBreps;
        public bool IsCancelled;

        #endregion Public Fields

        #region Public Constructors

        /// <summary>
        /// Only stores its inputs; conversion starts later, in the Load handler.
        /// </summary>
        public ConversionProgressForm(RhinoDoc doc, AlsatiaSurfaceObject alsatiaObject, int current, int total)
        {
            InitializeComponent();
            this._AlsatiaObject = alsatiaObject;
            this._Doc = doc;
            this._Current = current;
            this._Total = total;
            this._TotalProgress = 0d;
        }

        #endregion Public Constructors

        #region Private Methods

        /// <summary>
        /// The handler subscribes to the static Progress event before RunWorkerAsync so early face
        /// events are not missed. Because the event is static, the completion handler must
        /// unsubscribe it, or a closed form would keep receiving progress from later conversions.
        /// </summary>
        private void ClayConvertToNurbsProgress_Load(object sender, EventArgs e)
        {
            // For surface 2 of 3, the format string receives 2 and 3. With a single surface, the
            // designer title is kept.
            if (this._Total > 1) {
                this.Text = string.Format(UiStrings.Alsatia + "- " + UiStrings.Converting__0__of__1_, _Current, _Total);

            }
            _WorkerThread = new BackgroundWorker();
            _WorkerThread.DoWork += _WorkerThread_DoWork;
            _WorkerThread.RunWorkerCompleted += _WorkerThread_RunWorkerCompleted;
            progressBar1.Enabled = true;
            SubdivisionBrepBuilder.Progress += SubdivisionBrepBuilder_Progress;
            _WorkerThread.WorkerReportsProgress = true;
            _WorkerThread.RunWorkerAsync();
        }

        /// <summary>
        /// Progress events arrive on the worker thread, so this re-invokes itself on the UI thread.
        /// Values outside Minimum..Maximum are dropped instead of being assigned.
        /// </summary>
        private void _SetValue(int value)
        {
            if (this.progressBar1.InvokeRequired) {
                SetProgressDelegate d = new SetProgressDelegate(_SetValue);
                Invoke(d, new object[] { value });
            } else {
                if (value <= progressBar1.Maximum && value >= progressBar1.Minimum) {
                    progressBar1.Value = value;
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread after DoWork finishes, even after a cancel. Close ends ShowDialog
        /// and hands control back to the command's loop.
        /// </summary>
        private void _WorkerThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SubdivisionBrepBuilder.Progress -= SubdivisionBrepBuilder_Progress;
            Close();
        }

        /// <summary>
        /// Runs on a thread-pool thread; the token source is created here and passed to the
        /// builder.
        /// </summary>
        private void _WorkerThread_DoWork(object sender, DoWorkEventArgs e)
        {
            _cancellationTokenSource = new CancellationTokenSource();
            ResultBreps = SubdivisionBrepBuilder.ConvertToBreps(_AlsatiaObject.PrimitiveSurface, _cancellationTokenSource);
        }

        /// <summary>
        /// Clicking the progress bar is the cancel gesture. IsCancelled makes the command ignore
        /// any result, and the token asks the builder to stop; the worker still completes and
        /// closes the form.
        /// </summary>
        private void ClayConvertToNurbsProgress_Click(object sender, EventArgs e)
        {
            IsCancelled = true;
            _cancellationTokenSource.Cancel();
        }

        /// <summary>
        /// Example: with FaceCount 40 and steps summing to 10, (int)(10 / 40 * 100) = 25. _SetValue
        /// is called only when this integer percentage differs from the bar's current value.
        /// </summary>
        private void SubdivisionBrepBuilder_Progress(object sender, EventArgs e)
        {
            FaceProcessedEventArgs args = (FaceProcessedEventArgs)e;
            _TotalProgress += args.Step;
            double faceCount = args.FaceCount;
            int value = (int)(_TotalProgress / faceCount * 100d);
            if (progressBar1.Value != value) {
                _SetValue(value);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion Private Methods

        #region Windows Form Designer generated code

        /// <summary>
        /// The progress bar sits in a padded panel docked to the top. The bar's Click event is
        /// wired to the cancel handler and the form's Load event to the handler that starts the
        /// worker. Names and texts come from StringResources by index.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConversionProgressForm));
            this.progressBar1 = new ProgressBarX();
            this.panel1 = new Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.progressBar1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.progressBar1.Location = new System.Drawing.Point(5, 6);
            this.progressBar1.Name = StringResources.GetString(3961);
            this.progressBar1.Size = new System.Drawing.Size(379, 23);
            this.progressBar1.TabIndex = 2;
            this.progressBar1.Text = StringResources.GetString(3990);
            this.progressBar1.TextVisible = true;
            this.progressBar1.Click += new EventHandler(this.ClayConvertToNurbsProgress_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.progressBar1);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = StringResources.GetString(4021);
            this.panel1.Padding = new Padding(5);
            this.panel1.Size = new System.Drawing.Size(392, 35);
            this.panel1.TabIndex = 3;
            // 
            // ConversionProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(392, 38);
            this.Controls.Add(this.panel1);
            this.Icon = (Icon)resources.GetObject(StringResources.GetString(429));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringResources.GetString(4034);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = StringResources.GetString(4063);
            this.Load += new EventHandler(this.ClayConvertToNurbsProgress_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
    /// <summary>
    /// Command that asks for a curve and draws circles along it when the curve is a polyline.
    /// </summary>
    [System.Runtime.InteropServices.Guid("97d75c91-0932-44c1-b8e1-d7b7c1f27763")]
    public class PolylineCirclesCommand : Command
    {
        #region Private Fields

        private RhinoDoc Doc;

        #endregion Private Fields

        #region Public Constructors

        public PolylineCirclesCommand()
        {
            // Rhino only creates one instance of each command class defined in a
            // plug-in, so it is safe to store a refence in a static property.
            Instance = this;
        }

        #endregion Public Constructors

        #region Public Properties

        ///<summary>The only instance of this command.</summary>
        public static PolylineCirclesCommand Instance { get; private set; }

        #endregion Public Properties

        #region Public Methods

        public override string EnglishName
        {
            get { return "InteriorEdgeVertexnormalsCmd"; }
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Returns Failure when nothing is picked or the curve is not a polyline; otherwise returns
        /// Success without checking the result of the circle helper.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            
            Doc = doc;
            ObjRef objRef;
            // The return value of GetOneObject is not checked; only a null objRef stops the
            // command.
            RhinoGet.GetOneObject("Select edge of a surface", false, ObjectType.Curve, out objRef);
            if (objRef == null)
                return Result.Failure;

            Polyline polyline;
            bool gotPolyline = objRef.Curve().TryGetPolyline(out polyline);
            if (!gotPolyline)
                return Result.Failure;
            GetCandidatePointsOnPolyline(polyline);
            
            return Result.Success;

        }
        /// <summary>
        /// Builds n+1 planes for n segments: one normal to the first segment at the start, one
        /// bisecting each interior vertex, and one normal to the last segment at the end. A
        /// 3-segment polyline gives 4 circles, a single segment gives 2, and an empty polyline
        /// gives none. Always returns true.
        /// </summary>
        private bool GetCandidatePointsOnPolyline(Polyline polyline)
        {
            List<Plane> result = new List<Plane>();
            // The count is taken once, but GetSegments is called again for each segment that is
            // accessed.
            int segmentsCount = polyline.GetSegments().Length;
            for (int i = 0; i < segmentsCount; i++) {
                Line segment = polyline.GetSegments()[i];
                Vector3d tanSegment = segment.Direction;
                tanSegment.Unitize();
                Plane planeFrom = new Plane(segment.From, tanSegment);
                Plane planeTo = new Plane(segment.To, tanSegment);
                if (i == 0) {
                    result.Add(planeFrom);
                }
                if (i + 1 < segmentsCount) {
                    Line nextSegment = polyline.GetSegments()[i + 1];
                    Vector3d tanNextSegment = nextSegment.Direction;

                    // The cross product is perpendicular to both directions and serves as the
                    // rotation axis. Rotating the first tangent by half the angle between the
                    // segments about the shared vertex gives the direction halfway between them,
                    // so the plane bisects the corner; a 90-degree turn rotates by 45 degrees. The
                    // next segment's tangent needs no unitizing here, because neither the angle
                    // nor the axis direction depends on its length.
                    var normal = Vector3d.CrossProduct(tanSegment, tanNextSegment);

                    var angle = Vector3d.VectorAngle(tanSegment, tanNextSegment);
                    var sectingVector = new Vector3d(tanSegment);
                    sectingVector.Transform(Transform.Rotation(angle / 2.0, normal, segment.To));
                    Plane section = new Plane(segment.To, sectingVector);

                    result.Add(section);
                }
                if(i + 1 == segmentsCount) {
                    result.Add(planeTo);
                }
             }
            foreach (var item in result) {
                // Each circle has radius 5 in document units, is centred on the plane origin and
                // lies in that plane; the returned id is unused.
                var id = Doc.Objects.AddCircle(new Circle(item, 5));
            }
            Doc.Views.Redraw();
            return true;

        }

        #endregion Protected Methods
    }
    /// <summary>
    /// The ScriptRunner style lets RunCommand call RhinoApp.RunScript to toggle edit mode.
    /// </summary>
    [System.Runtime.InteropServices.Guid("cfbc6f95-4517-432b-bf20-0dbf82adeed6")]
    [CommandStyle(Style.ScriptRunner)]
    public class ClayToNurbsCommand:Command
    {
        #region Public Constructors

        public ClayToNurbsCommand()
        {
        }

        #endregion Public Constructors

        #region Public Properties

        ///<summary>The command name as it appears on the Rhino command line.</summary>
        public override string EnglishName
        {
            get { return ResourceStrings.ClayToNurbs; }
        }

        public override string LocalName
        {
            get
            {
                return UiStrings.ClayToNurbs;
            }
        }
        #endregion Public Properties

        #region Protected Methods

        /// <summary>
        /// Convert Alsatia surfaces to Native Nurbs surfaces
        /// </summary>
        /// <param name="doc">current rhino document</param>
        /// <param name="mode">Mode</param>
        /// <returns>Result</returns>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            //start the edit mode if not yet
            bool changed = false;
            // The same script turns edit mode on here and off again later. The changed flag
            // ensures it is re-run only on exit paths where this command turned the mode on.
            if (!MainPlugIn.Instance.Documents.IsEditModeOn)
            {
                changed = true;
                RhinoApp.RunScript(ResourceStrings._ClayEdit, false);
            }

            //Collect ids of the converted sucessfully alsatia surfaces
            List<Guid> convertedIds = new List<Guid>();

            #region Prepare work data
            // The saved mode is restored on both the early return and the normal end.
            SelectionMode2 currentMode = MainPlugIn.Instance.Documents.SelectionMode2;

            MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Light;
            List<AlsatiaSurfaceObject> alsatiaSurfaces = new List<AlsatiaSurfaceObject>();

            //either select one surface or multiple surfaces.
            ObjRef[] rh_AlsatiaObs;
            // A single selected surface is used as is, without the IsSelected filter; otherwise
            // the filtered selection is collected and, if empty, the user is prompted.
            if (MainPlugIn.Instance.Documents.SelectedSurfaceObjs.Count == 1)
            {
                alsatiaSurfaces.Add(MainPlugIn.Instance.Documents.SelectedSurfaceObjs[0]);
            }
            else
            {
                ConvertSelectedAlsatiaSurfacesToList(ref alsatiaSurfaces);
                if (alsatiaSurfaces.Count == 0)
                {
                    // The picked objects are not read from rh_AlsatiaObs; the list is rebuilt from
                    // the plug-in's selected surfaces after the prompt.
                    RhinoGet.GetMultipleObjects(UiStrings.Select_the_Alsatia_surfaces_to_convert_to_Nurbs, true, ObjectType.None, out rh_AlsatiaObs);
                    ConvertSelectedAlsatiaSurfacesToList(ref alsatiaSurfaces);
                    if (alsatiaSurfaces.Count == 0) {
                        MainPlugIn.Instance.Documents.SelectionMode2 = currentMode;
                        if (changed)
                        {
                            RhinoApp.RunScript(ResourceStrings._ClayEdit, false);
                        }
                        return Result.Nothing;
                    }
                }
            }
            #endregion Prepare work data

            int current = 1;
            int converted = 0;
            var list = new List<Guid>();

            // Each surface gets its own modal dialog; current is 1-based and feeds the dialog
            // title.
            foreach (AlsatiaSurfaceObject item in alsatiaSurfaces)
            {
                ConversionProgressForm progress = new ConversionProgressForm(doc, item, current, alsatiaSurfaces.Count);
                DialogResult dialogResult = progress.ShowDialog();
                // Each Brep is processed with MergeCoplanarFaces at zero tolerance, then
                // Standardize and Compact, before it is added to the current layer.
                if (!progress.IsCancelled && progress.ResultBreps != null)
                {
                    ObjectAttributes attr = new ObjectAttributes();
                    attr.WireDensity = -1;
                    attr.LayerIndex = doc.Layers.CurrentLayerIndex;
                    bool failure = false;
                    foreach (Brep brep in progress.ResultBreps) {
                        brep.MergeCoplanarFaces(0d);
                        brep.Standardize();
                        brep.Compact();
                        Guid id = doc.Objects.AddBrep(brep, attr);
                        if (id == Guid.Empty)
                            failure = true;
                        else
                            list.Add(id);
                    }
                    // An original is queued for deletion only if every one of its Breps was added.
                    // converted still counts a surface with a failed add: with 3 Breps and one
                    // failed add, converted grows but the original stays.
                    if (!failure) {
                        convertedIds.Add(item.Id);
                    }
                    converted++;
                }
                current++;
            }

            RhinoApp.WriteLine(UiStrings.N__of__1__Alsatia_surfaces_have_been_converted, converted, alsatiaSurfaces.Count);
            // The prompt appears once at least one Brep was added. Yes deletes only the originals
            // in convertedIds, quietly; the returned count is unused.
            if (list.Count > 0) {
                DialogResult result = MessageBox.Show(UiStrings.Do_you_want_to_DELETE_original_, UiStrings.Alsatia, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes) {
                    int i = doc.Objects.Delete(convertedIds, true);
                }
            }
            MainPlugIn.Instance.Documents.SelectionMode2 = currentMode;
            //turn off edit mode
            if (changed)
            {
                RhinoApp.RunScript(ResourceStrings._ClayEdit, false);
            }

            return Result.Success;
        }

        /// <summary>
        /// Gets the selected alsatia surfaces.
        /// </summary>
        /// <param name="alsatiaSurfaces">Selected alsatia surface list.</param>
        private void ConvertSelectedAlsatiaSurfacesToList(ref List<AlsatiaSurfaceObject> alsatiaSurfaces)
        {
            // temp refers to the caller's list, so AddRange appends to it without clearing it.
            // Only surfaces whose IsSelected(true) result is positive are added.
            List<AlsatiaSurfaceObject> temp = alsatiaSurfaces;
            temp.AddRange(MainPlugIn.Instance.Documents.SelectedSurfaceObjs.Where(o => o.IsSelected(true) > 0));
        }

        #endregion Protected Methods
    }
}
