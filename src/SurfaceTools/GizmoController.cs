using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Rhino.Geometry;
using Rhino;
using Rhino.DocObjects;
using Rhino.Commands;
using Rhino.Display;
using Alsatia.Kernel;
using Alsatia.Kernel.Geometry;

namespace SurfaceTools
{
    /// <summary>
    /// Singleton class for super gumball. This class respond to selection event and display super gumball at the selection 
    /// page when it is needed.
    /// </summary>
    class GizmoController
    {
        private static GizmoController _instance;

        /// <summary>
        /// Indicate whether the super gumball is currently on.
        /// </summary>
        private bool show;

        /// <summary>
        /// The current active document.
        /// </summary>
        private RhinoDoc doc;
        
        /// <summary>
        /// Indicate that the gumball is currently enabled. 
        /// </summary>
        private bool gumballEnabled;

        /// <summary>
        /// The gumball manipulation.
        /// </summary>
        private GizmoBase _gumball;

        /// <summary>
        /// The location plane at which super gumball is centered. 
        /// </summary>
        private Plane _gumballPlane;

        /// <summary>
        /// The snap history of the gumball.
        /// </summary>
        private List<SurfaceSelection> _snapHistory;

        /// <summary>
        /// Indicate whether the gumball plane is locked.
        /// </summary>
        private Boolean _gumballAlignPlane = false;

        /// <summary>
        /// The mode of the current gumball. The mode is defined in enum @see GumballMode.
        /// </summary>
        private GumballMode _gumballMode;

        /// <summary>
        /// Gets or sets a value indicating whether the gumball plane is locked. Locking is only possible when the gumball 
        /// is not the position gumball; otherwise setting this property unlocks the plane.
        /// </summary>
        /// <value>
        /// true if the gumball plane is locked; otherwise, false.
        /// </value>
        public Boolean LockPlane
        {
            get { return _gumballAlignPlane; }
            set
            {
                // Locking is refused in position mode. When locking, the current gumball plane is
                // captured so ConfigureGumballManipulation reuses it instead of recentring on the
                // selection.
                _gumballAlignPlane = Mode != GumballMode.positionGumball && value;
                if (_gumballAlignPlane && _gumball != null)
                    _gumballPlane = _gumball.GetPlane();
            }
        }

        /// <summary>
        /// Gets a value indicating whether gumball is enabled.
        /// </summary>
        /// <value>
        /// true if gumball is enabled; otherwise, false.
        /// </value>
        public Boolean IsEnabled
        {
            get { return show; }
        }

        /// <summary>
        /// Gets or sets the mode of the current gumball.
        /// </summary>
        /// <value>The mode.</value>
        public GumballMode Mode
        {
            get { return _gumballMode; }
            set { _gumballMode = value; }
        }

        /// <summary>
        /// Gets the singleton instance of GizmoController.
        /// </summary>
        /// <returns>The instance of GizmoController.</returns>
        public static GizmoController GetInstance()
        {
            // Created lazily on first call. Selection events only reach the controller once
            // something has called this.
            return _instance ?? (_instance = new GizmoController());
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="GizmoController"/> class.
        /// </summary>
        private GizmoController()
        {
            show = true;
            gumballEnabled = false;
            _gumballAlignPlane = false;
            _gumballMode = GumballMode.positionGumball;
            // The handler is static and reaches state through GetInstance. The subscription lasts
            // for the process, since nothing here removes it.
            AlsatiaSurfaceObject.SelectionChanged += SurfaceObjectChangedEventHandler;
            doc = RhinoDoc.ActiveDoc;
        }

        /// <summary>
        /// Handles changes to selected surface objects and display super gumball at the selection 
        /// position if some objects are selected.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private static void SurfaceObjectChangedEventHandler(Object sender, EventArgs e)
        {
            // While hidden, selection changes are ignored entirely and no gumball is created or
            // removed.
            if (!GizmoController.GetInstance().show)
                return;

            List<AlsatiaSurfaceObject> selected = MainPlugIn.Core.ActiveSettings.GetSelected();
            if (selected.Count == 0)
            {
                // With an empty selection and no gumball, there is nothing to tear down.
                if (!GizmoController.GetInstance().gumballEnabled)
                    return;

                DisposeGumballManipulation();
            }
            else
            {
                // The first non-empty selection builds the gumball. Later ones only move the
                // existing one.
                if (!GizmoController.GetInstance().gumballEnabled)
                {
                    GizmoController.GetInstance().gumballEnabled = true;

                    GizmoController.GetInstance().ConfigureGumballManipulation(selected
                        );
                }
                else
                {
                    GizmoController.GetInstance().ActivateGumballManipulation(selected
                        );
                }
            }
        }

        /// <summary>
        /// Dispose the super gumball manipulation.
        /// </summary>
        private static void DisposeGumballManipulation()
        {
            // The flag is cleared so the next non-empty selection rebuilds the gumball from
            // scratch.
            GizmoController.GetInstance().gumballEnabled = false;

            // Handlers are detached before disposal so the disposed gumball's drag events no
            // longer reach this controller.
            GizmoController.GetInstance().RemoveGumballEventHandler();

            if (GizmoController.GetInstance()._gumball != null)
            {
                GizmoController.GetInstance()._gumball.IsActive = false;
                GizmoController.GetInstance()._gumball.Dispose();
            }

            GizmoController.GetInstance()._gumball = null;
        }

        /// <summary>
        /// The average of the objects' selection centers. Objects reporting an Unset center do not
        /// pull the average; with none left it is the origin. For example, centers (0,0,0) and
        /// (2,4,0) give (1,2,0).
        /// </summary>
        private static Point3d AverageSelectionCenter(List<AlsatiaSurfaceObject> surfaceObjects)
        {
            Point3d center = new Point3d();
            int count = 0;

            foreach (AlsatiaSurfaceObject surfaceObject in surfaceObjects)
            {
                Point3d pt = surfaceObject.GetSelectionCenter();
                if (pt != Point3d.Unset)
                {
                    center += pt;
                    count++;
                }
            }

            if (count > 0)
                center /= count;
            return center;
        }

        /// <summary>
        /// Activates the gumball manipulation.
        /// </summary>
        /// <param name="selected">The selected surface objects over which gumball operates.</param>
        private void ActivateGumballManipulation(List<AlsatiaSurfaceObject> selected)
        {
            if (show && _gumballMode != GumballMode.gumballModeNone && _gumball != null && selected.Count > 0)
            {
                // With the plane locked, the gumball stays where it is, except in position mode.
                if (LockPlane)
                {
                    if (_gumballMode != GumballMode.positionGumball)
                        return;
                }

                // The plane always faces world Z. Only its origin follows the selection.
                Plane plane = new Plane(AverageSelectionCenter(selected), new Vector3d(0.0, 0.0, 1.0));

                _gumball.SetPlane(plane);

                if (_gumballMode == GumballMode.positionGumball)
                {
                    // The normal is averaged over every selected object and is not unitized. For
                    // example, (0,0,1) and (1,0,0) give (0.5,0,0.5).
                    Vector3d normal = selected.Aggregate(new Vector3d(),
                                                         (sum, surfaceObject) =>
                                                         sum +
                                                         surfaceObject.GetSelectionVector());

                    normal /= selected.Count;
                    ((GumballTool) _gumball).SetNormal(normal);
                }
                // The redraw goes to the first object's document. The list is non-empty here,
                // because an empty selection is turned away above.
                selected[0].Document.Views.Redraw();
            }
        }

        /// <summary>
        /// Configures the gumball manipulation. If the suitable selection exists, a new gumball is created according to 
        /// current gumball mode and the gumball is attached to the selection.
        /// </summary>
        /// <param name="alsatiaSurfaceObjects">The selection over which gumball manipulation acts.</param>
        private void ConfigureGumballManipulation(List<AlsatiaSurfaceObject> alsatiaSurfaceObjects)
        {
            if (alsatiaSurfaceObjects == null)
            {
                throw new ArgumentNullException(StringResources.GetString(3371));
            }

            if (Mode == GumballMode.gumballModeNone)
                return;

            // Rhino's own automatic gumball is switched off so it does not appear alongside this
            // one.
            Rhino.ApplicationSettings.ModelAidSettings.AutoGumballEnabled = false;

            Plane plane;
            if (LockPlane && _gumballPlane.IsValid)
            {
                plane = _gumballPlane;
            }
            else
            {
                plane = new Plane(AverageSelectionCenter(alsatiaSurfaceObjects), new Vector3d(0.0, 0.0, 1.0));
            }

            // translationGumball maps to GumballScaleConduit. BeginManipulationEventHandler also
            // sets OnScale for that mode.
            switch (Mode)
            {
                case GumballMode.positionGumball:
                    Vector3d normal = alsatiaSurfaceObjects.Aggregate(new Vector3d(),
                                                                     (sum, surfaceObject) =>
                                                                     sum +
                                                                     surfaceObject.
                                                                         GetSelectionVector());
                    normal /= alsatiaSurfaceObjects.Count;

                    _gumball = new GumballTool(plane);
                    ((GumballTool) _gumball).SetNormal(normal);
                    AddGumballEventHandler();
                    break;
                case GumballMode.rotationGumball:
                    _gumball = new ConstrainedGumballTool(plane);
                    AddGumballEventHandler();
                    break;
                case GumballMode.translationGumball:
                    _gumball = new GumballScaleConduit(plane);
                    AddGumballEventHandler();
                    break;
                default:
                    _gumball = null;
                    RemoveGumballEventHandler();
                    break;
            }

            _gumball.IsActive = true;
        }

        /// <summary>
        /// Adds the event handlers for the gumball.
        /// </summary>
        private void AddGumballEventHandler()
        {
            // Each handler is wired to the drag event listed here, not the one its name suggests:
            // DragChanged snapshots, DragCompleted applies the transform, DragStarted commits.
            // RemoveGumballEventHandler must undo exactly these pairs.
            _gumball.DragChanged += BeginManipulationEventHandler;
            _gumball.DragCompleted += ContinueManipulationEventHandler;
            _gumball.DragStarted += EndManipulationEventHandler;
        }

        /// <summary>
        /// Removes the event handler for the gumball.
        /// </summary>
        private void RemoveGumballEventHandler()
        {
            if (_gumball != null)
            {
                _gumball.DragChanged -= BeginManipulationEventHandler;
                _gumball.DragCompleted -= ContinueManipulationEventHandler;
                _gumball.DragStarted -= EndManipulationEventHandler;
            }
        }

        /// <summary>
        /// Handles the beginning of a manipulation of the _gumball.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void BeginManipulationEventHandler(object sender, EventArgs e)
        {
            // The list is created once and reused. EndManipulationEventHandler clears it instead
            // of replacing it.
            if (_snapHistory == null)
            {
                _snapHistory = new List<SurfaceSelection>();
            }

            List<AlsatiaSurfaceObject> surfaceObjects = MainPlugIn.Core.ActiveSettings.GetSelected();

            if (surfaceObjects.Count == 0)
                return;
            else
                doc = surfaceObjects[0].Document;

            foreach (AlsatiaSurfaceObject surfaceObject in surfaceObjects)
            {
                // Each history entry pairs the original object's Id with a duplicate. Transforms
                // go to the duplicate, and DrawObjectHandler draws it in place of the original.
                AlsatiaSurfaceObject duplicate = surfaceObject.Duplicate(true);
                SurfaceSelection alsatiaObjRef = new SurfaceSelection(surfaceObject.Id, duplicate);
                // The indices are copied into a new list so later selection changes on the
                // original do not alter the snapshot.
                alsatiaObjRef.SelectedIndices = new List<int>(surfaceObject.GetSelectedItemIndices());

                SurfaceSelection objRef = alsatiaObjRef;
                _snapHistory.Add(objRef);

                if (Mode == GumballMode.translationGumball)
                {
                    // OnScale is set only in translation mode and is reset in
                    // EndManipulationEventHandler.
                    objRef.surface.OnScale = true;
                }
            }
            // The display handlers stay attached for the whole drag and are removed after the
            // commit.
            AddDisplayEventHandler();
        }

        /// <summary>
        /// Handles the continuation of a manipulation of the _gumball.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ContinueManipulationEventHandler(object sender, EventArgs e)
        {
            if (_snapHistory == null || _snapHistory.Count == 0)
                return;

            // An invalid transform leaves the duplicates untouched for this event.
            Transform transform = _gumball.GetTransform();

            if (!transform.IsValid)
                return;

            foreach (SurfaceSelection alsatiaObjRef in _snapHistory)
            {
                // Only the duplicates move. The document objects are unchanged until the end
                // handler commits.
                alsatiaObjRef.surface.TransformSelection(transform);
            }
            doc.Views.Redraw();
        }

        /// <summary>
        /// Handles the end of a manipulation of the _gumball.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void EndManipulationEventHandler(object sender, EventArgs e)
        {
            if (_snapHistory == null || _snapHistory.Count == 0)
                return;

            // OnScale and the cached data are reset on every duplicate before the selection is
            // written back.
            foreach (SurfaceSelection alsatiaObjRef in _snapHistory)
            {
                if (alsatiaObjRef.surface.OnScale)
                {
                    alsatiaObjRef.surface.OnScale = false;
                }

                alsatiaObjRef.surface.ClearCache();
            }

            doc.Views.Redraw();

            // The selection is rebuilt from the snapshot entries before the script runs, so the
            // script acts on the manipulated items. The final false turns echo off.
            MainPlugIn.Core.ActiveSettings.StageReplacements(_snapHistory);
            RhinoApp.RunScript(StringResources.GetString(3402), StringResources.GetString(3447), false);
            doc.Views.Redraw();
            // The display handlers are removed only after the last redraw, so the duplicates keep
            // replacing the originals on screen until the commit has run.
            RemoveDisplayEventHandler();

            // The list is emptied so the next drag starts with a fresh snapshot.
            _snapHistory.Clear();
        }

        /// <summary>
        /// Adds the event handlers to respond to drawing objects.
        /// </summary>
        private void AddDisplayEventHandler()
        {
            DisplayPipeline.PreDrawObject += DrawObjectHandler;
            DisplayPipeline.CalculateBoundingBox += CalculateBoundingBoxHandler;
            DisplayPipeline.CalculateBoundingBoxZoomExtents += CalculateBoundingBoxHandler;
        }

        /// <summary>
        /// Handles the drawing an object event of the RhinoObject. It is only the surface objects related with gumball 
        /// manipulation need to be processed that will be redraw.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DrawObjectEventArgs"/> instance containing the event data.</param>
        private void DrawObjectHandler(object sender, DrawObjectEventArgs e)
        {
            // Every drawn object is checked against every history entry. A match suppresses
            // Rhino's own drawing and draws the duplicate's mesh instead.
            foreach (SurfaceSelection alsatiaObjRef in _snapHistory)
            {
                if (e.RhinoObject.Id == alsatiaObjRef.Id)
                {
                    e.DrawObject = false;
                    alsatiaObjRef.surface.DrawMesh(e.Display);
                }
            }
        }

        /// <summary>
        /// Removes the event handlers to respond to drawing objects.
        /// </summary>
        private void RemoveDisplayEventHandler()
        {
            DisplayPipeline.PreDrawObject -= DrawObjectHandler;
            DisplayPipeline.CalculateBoundingBox -= CalculateBoundingBoxHandler;
            DisplayPipeline.CalculateBoundingBoxZoomExtents -= CalculateBoundingBoxHandler;
        }

        /// <summary>
        /// Handles the CalculateBoundingBox event to include the bounding boxes of the related surface objects.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CalculateBoundingBoxEventArgs"/> instance containing the event data.</param>
        private void CalculateBoundingBoxHandler(object sender, CalculateBoundingBoxEventArgs e)
        {
            // The duplicates' boxes are included so clipping and zoom extents cover geometry moved
            // away from the originals.
            foreach (SurfaceSelection alsatiaObjRef in _snapHistory)
            {
                e.IncludeBoundingBox(alsatiaObjRef.surface.BoundingBox);
            }
        }

        /// <summary>
        /// Set whether gumball manipulation enabled.
        /// </summary>
        /// <param name="enable">boolean value to set whether gumball manipulation enabled.</param>
        public void SetEnabled(bool enable)
        {
            // show is set first because SurfaceObjectChangedEventHandler checks it.
            show = enable;
            if (!enable)
            {
                DisposeGumballManipulation();
            }
            else
            {
                // Replaying the selection handler shows the gumball for the current selection
                // without waiting for a selection change.
                SurfaceObjectChangedEventHandler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Configures the gumball according to the given mode and the given Rhino document. If the gumball is not 
        /// available or not enabled, only the mode and the document are stored.
        /// </summary>
        /// <param name="mode">mode of the gumball that will be created.</param>
        /// <param name="_doc">document to response to.</param>
        public void SetModeForDocument(GumballMode mode, RhinoDoc _doc)
        {
            // When unavailable or hidden, only the mode and document are stored. Position mode
            // also drops any lock, because locking is not allowed there.
            if (!MainPlugIn.Core.ActiveSettings.GumballAvailable || !show)
            {
                Mode = mode;

                if (Mode == GumballMode.positionGumball)
                {
                    if (LockPlane)
                    {
                        LockPlane = false;
                    }
                }
                doc = _doc;
                return;
            }

            // The selection is read from RhinoDoc.ActiveDoc, not from _doc.
            List<AlsatiaSurfaceObject> surfaceObjects = MainPlugIn.Core.ActiveSettings.GetSelectedSurfaces(RhinoDoc.ActiveDoc);
            if (surfaceObjects.Count == 0)
            {
                Mode = mode;
                doc = _doc;
                return;
            }

            doc = _doc;

            // A gumball is built first if none exists, so that its plane can seed the replacement
            // below.
            if (_gumball == null)
            {
                Mode = mode;
                ConfigureGumballManipulation(surfaceObjects);
            }

            Plane plane = Plane.Unset;
            if (Mode != GumballMode.gumballModeNone)
                plane = _gumball.GetPlane();

            // This falls back to the average of the selection centers, facing world Z.
            if (plane == Plane.Unset)
            {
                plane = new Plane(AverageSelectionCenter(surfaceObjects), new Vector3d(0.0, 0.0, 1.0));
            }

            //dispose old gumball
            DisposeGumballManipulation();

            // The switch uses the mode parameter. Mode still holds the previous value until the
            // end of this method.
            switch (mode)
            {
                case GumballMode.positionGumball:
                    gumballEnabled = true;
                    Vector3d normal = new Vector3d();
                    int count = 0;
                    foreach (AlsatiaSurfaceObject surfaceObject in surfaceObjects)
                    {
                        Vector3d vector = surfaceObject.GetSelectionVector();
                        // Unset vectors are skipped. For example, (0,0,1), Unset and (0,0,3) give
                        // (0,0,2).
                        if (vector != Vector3d.Unset)
                        {
                            normal += vector;
                            count++;
                        }
                    }
                    normal /= count;

                    _gumball = new GumballTool(plane);
                    ((GumballTool)_gumball).SetNormal(normal);

                    show = true;
                    AddGumballEventHandler();
                    _gumball.IsActive = true;
                    break;
                case GumballMode.rotationGumball:
                    gumballEnabled = true;
                    show = true;

                    _gumball = new ConstrainedGumballTool(plane);
                    AddGumballEventHandler();
                    _gumball.IsActive = true;
                    show = true;
                    break;
                case GumballMode.translationGumball:
                    gumballEnabled = true;
                    show = true;
                    _gumball = new GumballScaleConduit(plane);
                    AddGumballEventHandler();
                    _gumball.IsActive = true;
                    break;
 
                case GumballMode.gumballModeNone:
                    break;
            }

            // Mode is assigned last, after the new gumball is built.
            Mode = mode;
        }

        /// <summary>
        /// Sets the mode of the gumball.
        /// </summary>
        /// <param name="mode">The mode.</param>
        public void SetMode(GumballMode mode)
        {
            if (!MainPlugIn.Core.ActiveSettings.GumballAvailable || !show)
            {
                Mode = mode;
                return;
            }

            // The plug-in's active document is used rather than RhinoDoc.ActiveDoc.
            RhinoDoc _doc = MainPlugIn.Core.ActiveSettings.GetActiveDocument();

            this.doc = _doc;
            SetModeForDocument(mode, _doc);
        }

        /// <summary>
        /// Sets the plane of the gumball.
        /// </summary>
        /// <param name="plane">The plane.</param>
        internal void SetGizmoPlane(Plane plane)
        {
            // Without a gumball this is a no-op, and no redraw happens.
            if (_gumball != null)
            {
                _gumball.SetPlane(plane);
                doc.Views.Redraw();
            }
        }

        /// <summary>
        /// Sets the center of the manipulation gumball.
        /// </summary>
        /// <param name="newCenter">The new center point.</param>
        public void SetGizmoPivot(Point3d newCenter)
        {
            if (_gumball != null)
            {
                // Unlike SetGizmoPlane, this does not redraw the views.
                _gumball.MoveOrigin(newCenter);
            }
        }

        /// <summary>
        /// Updates the gumball according to the selection in the Rhino document. 
        /// </summary>
        /// <param name="_doc">document to response to.</param>
        public void RefreshFromDocument(RhinoDoc _doc)
        {
            // Nothing happens until a gumball exists. Creating one is left to the selection
            // handler or to SetModeForDocument.
            if (_gumball == null)
                return;

            ActivateGumballManipulation(MainPlugIn.Core.ActiveSettings.GetSelectedSurfaces(_doc));
        }
    }
}
