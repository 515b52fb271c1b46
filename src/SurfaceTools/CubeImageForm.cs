/*
 * Lets the user pick images for the front, top, side and back faces of a box, shows each as a
 * preview on its button, and on accept adds a BluePrintMeshObject to the active Rhino document.
 * The shared m_parameters object gathers the chosen file paths across button clicks and receives
 * the box's bounding box only at accept time. The Top and Side picks also record pixel dimensions
 * into three size fields, which set the box's proportions when all three are known. Accept and
 * Exit both go through ClearParentControls, which removes the panel from its parent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino;
using Alsatia.Kernel.Objects;
using Alsatia.Kernel;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using ComboBox = System.Windows.Forms.ComboBox;
using TextBox = System.Windows.Forms.TextBox;

namespace SurfaceTools
{
    public partial class CubeImageForm : HostPanel
    {
        #region Private Members

        /// <summary>
        /// The same instance is kept for the form's lifetime and assigned to every mesh added on
        /// accept, so file paths and the bounding box carry over between accepts.
        /// </summary>
        private readonly BluePrintParameters m_parameters;
        /// <summary>
        /// Pre-incremented on each accept, so the first added object gets run number 1.
        /// </summary>
        private int m_numRuns = 0;
        private readonly RhinoDoc m_doc;
        private System.ComponentModel.IContainer components;
        private ButtonX _btnShowBack;
        private ButtonX _btnShowFront;
        private ButtonX _btnShowTop;
        private ButtonX _btnShowSide;
        private ButtonX _btnHelp;
        private ButtonX _btnExit;
        private ButtonX _btnAccept;
        private StyleManager styleManager;
        /// <summary>
        /// int.MinValue means "no image picked yet" for these three pixel sizes.
        /// </summary>
        private int _wSizeFront = int.MinValue;
        private int _wSizeTop = int.MinValue;
        private int _wSizeSide = int.MinValue;

        #endregion /Private Members

        public CubeImageForm(RhinoDoc doc)
        {
            // Must run before TranslateForm, which sets text on buttons that this call creates.
            InitializeComponent();
            TranslateForm();
            m_doc = doc;
            m_parameters = new BluePrintParameters();
        }

        private void TranslateForm()
        {
            _btnShowBack.Text = UiStrings.Back;
            _btnShowFront.Text = UiStrings.Front;
            _btnShowTop.Text = UiStrings.Top;
            _btnShowSide.Text = UiStrings.Side;
        }

        /// <summary>
        /// With visible true, builds a box on the active construction plane and adds a mesh object
        /// for it before the panel is removed. Example: front 400, top 200, side 100 gives max 400,
        /// factors 1, 0.5 and 0.25, and intervals ±10, ±5 and ±2.5. If any size is unset, the
        /// result is a 20-unit cube.
        /// </summary>
        public override void ClearParentControls(bool visible)
        {
            if (visible)
            {
                var mesh = new BluePrintMeshObject();
                var factorX = 1.0;
                var factorY = 1.0;
                var factorZ = 1.0;
                // All three sizes need both a Top and a Side pick, since only the Top click sets
                // _wSizeFront and only the Side click sets _wSizeSide.
                if (_wSizeFront != int.MinValue && _wSizeTop != int.MinValue && _wSizeSide != int.MinValue)
                {
                    int maxVal = int.MinValue;
                    if (_wSizeFront > maxVal)
                        maxVal = _wSizeFront;
                    if (_wSizeTop > maxVal)
                        maxVal = _wSizeTop;
                    if (_wSizeSide > maxVal)
                        maxVal = _wSizeSide;
                    factorX = (double)_wSizeFront / (double)maxVal;
                    factorY = (double)_wSizeTop / (double)maxVal;
                    factorZ = (double)_wSizeSide / (double)maxVal;
                }
                // The intervals run along the plane's X, Y and Z axes, centred on its origin.
                Rhino.Geometry.Box maxBox = new Rhino.Geometry.Box(
                             m_doc.Views.ActiveView.ActiveViewport.ConstructionPlane(),
                             new Rhino.Geometry.Interval(-10 * factorX, 10 * factorX),
                             new Rhino.Geometry.Interval(-10 * factorY, 10 * factorY),
                             new Rhino.Geometry.Interval(-10 * factorZ, 10 * factorZ)
                );

                m_parameters.BoundingBox = maxBox.BoundingBox;

                mesh.Parameters = m_parameters;
                ObjectAttributes originalAttributes = m_doc.CreateDefaultAttributes();

                // The attributes are filled in here but only take effect through the
                // ModifyAttributes call after the object has been added.
                bool setModeSuccess = originalAttributes.SetDisplayModeOverride(DisplayModeDescription.FindByName("Shaded"));
                originalAttributes.WireDensity = 0;
                mesh.RunNumber = ++m_numRuns;


                m_doc.Objects.AddRhinoObject(mesh, mesh.GetDisplayMesh());

                bool modifySuccess = m_doc.Objects.ModifyAttributes(mesh, originalAttributes, true);

                m_doc.Views.Redraw();
            }
            // Runs for both accept and exit, so the panel is removed whichever button was pressed.
            if (Parent != null)
                Parent.Controls.Clear();
        }

        private void SerializPanel_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Scales by the longer side so that side matches its target, keeping the aspect ratio.
        /// Example: 800x400 with target 55 gives factor 0.06875 and 55x27, since 27.5 is truncated.
        /// For 300x600 the height is used instead, giving 27x55.
        /// </summary>
        private Bitmap ResizeBitmap(Bitmap source, int targetWidth, int useHeight)
        {
            double factor;
            int sourceWidth = source.Width;
            int srcHeight = source.Height;
            if (sourceWidth > srcHeight)
                factor = (double)targetWidth / (double)sourceWidth;
            else
                factor = (double)useHeight / (double)srcHeight;

            return new Bitmap(source, new Size((int)(sourceWidth * factor), (int)(srcHeight * factor)));
        }

        private void _btnAccept_Click(object sender, EventArgs e)
        {
            ClearParentControls(true);
        }

        /// <summary>
        /// Returns an empty string on cancel, which every caller treats as "do nothing".
        /// FilterIndex is 1-based, so 2 preselects the second filter entry.
        /// </summary>
        private string TextureFileDialog()
        {
            var openFileDialog = new OpenFileDialog
                                     {
                                         Filter = UiStrings.ImagesFilesFilter,
                                         FilterIndex = 2,
                                         RestoreDirectory = true
                                     };

            if (openFileDialog.ShowDialog() == DialogResult.OK)
                return openFileDialog.FileName;

            //default
            return string.Empty;

        }


        /// <summary>
        /// The width goes to _wSizeTop and the height to _wSizeSide.
        /// </summary>
        private void _btnShowSide_Click(object sender, EventArgs e)
        {
            string searchedTexture = this.TextureFileDialog();
            if (!string.IsNullOrEmpty(searchedTexture))
            {
                m_parameters.ImageFileSide = searchedTexture;
                Bitmap texture_image = new Bitmap(searchedTexture);
                _btnShowSide.Image = ResizeBitmap(texture_image, 55, 55);
                _wSizeTop = texture_image.Width;
                _wSizeSide = texture_image.Height;
                _btnShowSide.Text = string.Empty;
            }
        }

        /// <summary>
        /// The width goes to _wSizeFront and the height to _wSizeTop. The Side click also writes
        /// _wSizeTop, so whichever of the two was picked last decides that value.
        /// </summary>
        private void _btnShowTop_Click(object sender, EventArgs e)
        {
            string searchedTexture = this.TextureFileDialog();
            if (!string.IsNullOrEmpty(searchedTexture))
            {
                m_parameters.ImageFileTop = searchedTexture;
                Bitmap texture_image = new Bitmap(searchedTexture);
                _btnShowTop.Image = ResizeBitmap(texture_image, 55, 55);
                _wSizeFront = texture_image.Width;
                _wSizeTop = texture_image.Height;
                _btnShowTop.Text = string.Empty;
            }
        }

        /// <summary>
        /// Back and Front picks store only the path and a preview; they never affect the box's
        /// proportions.
        /// </summary>
        private void _btnShowBack_Click(object sender, EventArgs e)
        {
            string searchedTexture = this.TextureFileDialog();
            if (!string.IsNullOrEmpty(searchedTexture))
            {
                m_parameters.ImageFileBack = searchedTexture;
                Bitmap texture_image = new Bitmap(searchedTexture);
                _btnShowBack.Image = ResizeBitmap(texture_image, 55, 55);
                _btnShowBack.Text = string.Empty;
            }
        }

        private void _btnShowFront_Click(object sender, EventArgs e)
        {
            string searchedTexture = this.TextureFileDialog();
            if (!string.IsNullOrEmpty(searchedTexture))
            {
                m_parameters.ImageFileFront = searchedTexture;
                Bitmap texture_image = new Bitmap(searchedTexture);
                _btnShowFront.Image = ResizeBitmap(texture_image, 55, 55);
                _btnShowFront.Text = string.Empty;
            }
        }

        /// <summary>
        /// Passing false removes the panel without adding any object.
        /// </summary>
        private void _btnExit_Click(object sender, EventArgs e)
        {
            ClearParentControls(false);
        }

        /// <summary>
        /// Runs a localized help script chosen by its string-resource id.
        /// </summary>
        private void _btnHelp_Click(object sender, EventArgs e)
        {
            LanguageScriptRunner.RunLocalizedScript(StringResources.GetString(27652));
        }

        /// <summary>
        /// Disposing the container also releases the StyleManager that was created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
