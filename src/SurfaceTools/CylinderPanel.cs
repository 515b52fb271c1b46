/*
 * Hosts a panel that sets up a cylinder in a Rhino document, shows a live preview and, on OK, adds
 * the result as a surface. The numeric fields, the check boxes and the plane, radius and height
 * gizmos all write into the shared _previewSetting. Each change then calls UpdatePreview, which
 * rebuilds _alsatiaSurface through ConeBuilder and regenerates _previewMesh and _previewMeshEdges.
 * While the panel is active, display pipeline handlers draw that mesh and those edges and add the
 * mesh's bounding box. Load has to run first: it creates the display material, sets the plane and
 * starts the conduit and gizmos that ClearParentControls later turns off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Alsatia.Kernel.Geometry;
using Alsatia.Kernel.Geometry.BaseGeometry;

namespace SurfaceTools
{
    /// <summary>
    /// Adds nothing to the document until ClearParentControls runs with enabled true; until then
    /// the cylinder exists only as preview geometry held in the fields below.
    /// </summary>
    public class CylinderPanel : HostPanel
    {
        #region プライベート・フィールド

        /// <summary>
        /// Document whose views, layers, materials, undo records and display precision the panel
        /// uses; fixed at construction.
        /// </summary>
        private readonly RhinoDoc _doc;
        /// <summary>
        /// Changed in place by every field, check box and gizmo handler; it is the single source
        /// that UpdatePreview and the gizmo setup read from.
        /// </summary>
        private readonly CylinderSettings2 _previewSetting;
        /// <summary>
        /// Replaced on each UpdatePreview call; this is the object OK passes to AddSurface.
        /// </summary>
        private AlsatiaSurface _alsatiaSurface = null; // プレビュー用の元となるサブ D 面が保持された AlsatiaSurface オブジェクト。
        /// <summary>
        /// The radius gizmo uses a plane through the construction plane's origin whose normal is
        /// that plane's X axis. The height gizmo measures linearly on the construction plane
        /// itself. Both stay null until Load calls EnableGumGizmo(true).
        /// </summary>
        private PlaneDistanceCallback _radiusGizmo, _heightGizmo;
        /// <summary>
        /// Moves the construction plane; its handler also moves the other two gizmos to the new
        /// origin.
        /// </summary>
        private PlaneGizmo _planeGizmo;
        /// <summary>
        /// Built once in Load from the current layer's render material and used only by the second
        /// display-mode branch of PostDrawObjects.
        /// </summary>
        private DisplayMaterial _displayMaterial;

        /// <summary>プレビューのメッシュ。パラメーターが変更された場合は null</summary>
        private Mesh _previewMesh;

        /// <summary>スムーズ表示かどうか</summary>
        private bool _isSmooth;

        /// <summary>プレビューのメッシュエッジ。パラメーターが変更された場合は null</summary>
        private List<Polyline> _previewMeshEdges = null;

        /// <summary>
        /// Disposed in Dispose when it is not null.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Child controls created and wired to their handlers in InitializeComponent; their display
        /// texts are then overwritten by InitializeTextString.
        /// </summary>
        private LabelX lblDiv2;
        private CheckBoxX cbCap;
        private CheckBoxX cbCreaseBottom;
        private LabelX lblDiv1;
        private LabelX lblHeight;
        private LabelX lblRadius;
        private NumericUpDown nudHeight;
        private NumericUpDown nudRadius;
        private NumericUpDown nudDiv1;
        private NumericUpDown nudDiv2;
        private ButtonX btnHelp;
        private ButtonX btnCancel;
        private ButtonX btnOk;
        private CheckBoxX cbSmooth;

        #endregion プライベート・フィールド

        #region コンストラクタ

        /// <summary>
        /// InitializeComponent must run before InitializeTextString, which writes to the controls
        /// it creates. The radius and height fields then take the document's distance display
        /// precision in place of the two decimal places set during initialisation.
        /// </summary>
        public CylinderPanel(RhinoDoc doc, CylinderSettings2 previewSetting)
        {
            InitializeComponent();
            InitializeTextString();
            _doc = doc;
            _previewSetting = previewSetting;
            nudRadius.DecimalPlaces = _doc.ModelDistanceDisplayPrecision;
            nudHeight.DecimalPlaces = _doc.ModelDistanceDisplayPrecision;
        }

        #endregion コンストラクタ

        #region プライベートメソッド

        // ラベルやチェックボックスの表示文字列を設定する
        private void InitializeTextString()
        {
            // Both division labels share one string.
            lblDiv2.Text = lblDiv1.Text = UiStrings.Div;
            lblRadius.Text = UiStrings.Radius;
            lblHeight.Text = UiStrings.Height;
            cbCap.Text = UiStrings.Cap;
            cbCreaseBottom.Text = UiStrings.Crease_Bottom;
            cbSmooth.Text = UiStrings.Smooth;
        }

        #region イベント受信

        // この UserControl が読み込まれた時
        private void CylinderPanel_Load(object sender, EventArgs e)
        {
            // マテリアル
            var currentMaterialIndex = _doc.Layers.CurrentLayer.RenderMaterialIndex;
            // The index comes from the current layer, whereas the third draw branch uses the
            // document's current material index instead.
            var material = _doc.Materials[currentMaterialIndex];
            _displayMaterial = new DisplayMaterial(material);

            // 構築平面
            _previewSetting.Plane = _doc.Views.ActiveView.ActiveViewport.ConstructionPlane();

            // プレビューを表示する
            ReadSettingsFromControls();
            // The controls are read before this, so the first surface and the gizmo distances set
            // next both come from the initial field values and the construction plane.
            UpdatePreview();
            EnableDisplayConduit(true); // ディスプレイ コンジットを有効にする
            EnableGumGizmo(true); // ギズモによる操作を有効にする
            _doc.Views.Redraw();
        }

        // 半径のテキストボックスにフォーカスが入った時
        private void nudRadius_Enter(object sender, System.EventArgs e)
        {
            // Selects the whole text, so typing replaces the value instead of inserting into it.
            nudRadius.Select(0, nudRadius.Text.Length);
        }

        // 高さのテキストボックスにフォーカスが入った時
        private void nudHeight_Enter(object sender, System.EventArgs e)
        {
            nudHeight.Select(0, nudHeight.Text.Length);
        }

        // 円周分割数のテキストボックスにフォーカスが入った時
        private void nudDiv1_Enter(object sender, System.EventArgs e)
        {
            nudDiv1.Select(0, nudDiv1.Text.Length);
        }

        // 輪切り数のテキストボックスにフォーカスが入った時
        private void nudDiv2_Enter(object sender, System.EventArgs e)
        {
            nudDiv2.Select(0, nudDiv2.Text.Length);
        }

        // 編集を確定または取り消して、親コントロールから外す
        public override void ClearParentControls(bool enabled)
        {
            // Saved before the flag is cleared, because the commit step below still branches on
            // the user's choice.
            var isSmooth = _isSmooth;

            // プレビューを取り消す
            _isSmooth = false;
            // UpdatePreview replaces _alsatiaSurface from _previewSetting, so the surface added
            // below always matches the last values in the fields and gizmos.
            UpdatePreview();

            // プレビューのメッシュを確定する
            if (_previewMesh != null && _alsatiaSurface != null)
            {
                // With enabled false (Cancel) nothing is added; the preview vanishes once the
                // conduit is switched off below.
                if (enabled)
                {
                    // The add sits inside one undo record, so a single undo removes the new
                    // surface. Afterwards the plug-in's document set is put in Light selection
                    // mode and marked as changed.
                    var undoRecordSerialNumber = _doc.BeginUndoRecord(UiStrings.Editing_surface);
                    if (isSmooth)
                    {
                        MainPlugIn.Instance.Documents.AddSurface(_alsatiaSurface, 2);
                    }
                    else
                    {
                        MainPlugIn.Instance.Documents.AddSurface(_alsatiaSurface, 2);
                    }
                    var closeUndoRecordResult = _doc.EndUndoRecord(undoRecordSerialNumber);

                    MainPlugIn.Instance.Documents.SelectionMode = SelectionMode2.Light;
                    MainPlugIn.Instance.Documents.HasChanges = true;
                }
            }

            // ギズモによる操作を無効にする
            EnableGumGizmo(false);

            // ディスプレイ コンジットを無効にする
            EnableDisplayConduit(false);

            // Done last, after the gizmos and the conduit are off; clearing the parent's controls
            // removes this panel from its host.
            if (Parent != null)
            {
                Parent.Controls.Clear();
            }
        }

        // ギズモによる操作を有効または無効にする
        private void EnableGumGizmo(bool enabled)
        {
            if (enabled)
            {
                // Plane(origin, vector) takes the vector as the normal, so this plane is
                // perpendicular to the construction plane's X axis.
                var plane = new Plane(_previewSetting.Plane.Origin, _previewSetting.Plane.XAxis); // 構築平面の X 軸を法線とする平面

                // 作業平面の原点ギズモ
                _planeGizmo = new PlaneGizmo(_previewSetting.Plane);
                // Handlers are attached each time this runs with true; in this class only Load
                // does so.
                _planeGizmo.ValueChanged += OnPlaneGizmoChanged;
                _planeGizmo.IsActive = true;

                // 半径のギズモ
                _radiusGizmo = new PlaneDistanceCallback(plane, PlaneDistanceCallback.MeasureMode.Radius)
                {
                    Distance = _previewSetting.Radius
                };
                _radiusGizmo.ValueChanged += OnRadiusChanged;
                _radiusGizmo.ValueCommitted += OnRadiusCommitted;
                _radiusGizmo.IsActive = true;

                // 高さのギズモ
                _heightGizmo = new PlaneDistanceCallback(_previewSetting.Plane, PlaneDistanceCallback.MeasureMode.Linear)
                {
                    Distance = _previewSetting.Height
                };
                _heightGizmo.ValueChanged += OnHeightChanged;
                _heightGizmo.ValueCommitted += OnHeightCommitted;
                _heightGizmo.IsActive = true;
            }
            else
            {
                // Disabling only deactivates the gizmos, which must already exist, so Load must
                // have run before this branch.
                _planeGizmo.IsActive = false;
                _radiusGizmo.IsActive = false;
                _heightGizmo.IsActive = false;
            }
        }

        // 高さの変更が確定された時
        void OnHeightCommitted(object sender, EventArgs e)
        {
            // Same steps as OnHeightChanged apart from its extra redraw; UpdatePreview already
            // redraws the views.
            _previewSetting.Height = _heightGizmo.Distance;

            // 半径と高さのテキストボックスの表示内容を更新する
            UpdateUpDownEditFromPreviewSetting();

            // プレビューを更新する
            UpdatePreview();
        }

        // 半径の変更が確定された時
        void OnRadiusCommitted(object sender, EventArgs e)
        {
            _previewSetting.Radius = _radiusGizmo.Distance;

            // 半径と高さのテキストボックスの表示内容を更新する
            UpdateUpDownEditFromPreviewSetting();

            // プレビューを更新する
            UpdatePreview();
        }

        // _PreviewSetting を元に、ギズモの距離を更新する
        private void UpdateGizmoFromPreviewSetting()
        {
            // Setting Distance here is how field edits move the gizmos; callers read the fields
            // into the settings first.
            _radiusGizmo.Distance = _previewSetting.Radius;
            _heightGizmo.Distance = _previewSetting.Height;
        }

        // 作業平面が変更された時
        void OnPlaneGizmoChanged(object sender, EventArgs e)
        {
            // 平面が変更された時に設定内容も更新する
            _previewSetting.Plane = _planeGizmo.Plane;

            // 原点以外のギズモの位置も更新する
            _radiusGizmo.SetOrigin(_previewSetting.Plane.Origin);
            _heightGizmo.SetOrigin(_previewSetting.Plane.Origin);

            // プレビューを表示する
            UpdatePreview();

            // 再描画
            _doc.Views.Redraw();
        }

        // 高さを変更された時
        void OnHeightChanged(object sender, EventArgs e)
        {
            _previewSetting.Height = _heightGizmo.Distance;

            // 半径と高さのテキストボックスの表示内容を更新する
            UpdateUpDownEditFromPreviewSetting();

            // プレビューを更新する
            UpdatePreview();
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        // 半径を変更された時
        void OnRadiusChanged(object sender, EventArgs e)
        {
            // Besides the rebuild here, changing the field's Value raises nudRadius_ValueChanged,
            // which can rebuild the preview a second time.
            _previewSetting.Radius = _radiusGizmo.Distance;

            // 半径と高さのテキストボックスの表示内容を更新する
            UpdateUpDownEditFromPreviewSetting();

            // プレビューを更新する
            UpdatePreview();
        }

        // ディスプレイ コンジットを有効または無効にする
        private void EnableDisplayConduit(bool enabled)
        {
            // These are static pipeline events, so every enable needs a matching disable;
            // otherwise the handlers keep drawing this panel's preview after it closes.
            // ClearParentControls does the disable.
            if (enabled)
            {
                // 境界ボックス
                Rhino.Display.DisplayPipeline.CalculateBoundingBox += DisplayPipeline_CalculateBoundingBox;

                // プレビューメッシュ
                Rhino.Display.DisplayPipeline.PostDrawObjects += DisplayPipeline_PostDrawObjects;
                // Zoom extents also count the preview mesh, so zooming to fit frames the cylinder
                // before it is added.
                Rhino.Display.DisplayPipeline.CalculateBoundingBoxZoomExtents += DisplayPipeline_CalculateBoundingBoxZoomExtents;
            }
            else
            {
                // 境界ボックス
                Rhino.Display.DisplayPipeline.CalculateBoundingBox -= DisplayPipeline_CalculateBoundingBox;

                // プレビューメッシュ
                Rhino.Display.DisplayPipeline.PostDrawObjects -= DisplayPipeline_PostDrawObjects;
                Rhino.Display.DisplayPipeline.CalculateBoundingBoxZoomExtents -= DisplayPipeline_CalculateBoundingBoxZoomExtents;
            }
            _doc.Views.Redraw();
        }
        #endregion イベント受信

        #region プレビュー

        // UI を元に、_PreviewSetting を更新する
        private void ReadSettingsFromControls()
        {
            // Rewrites every setting held by the fields and the two check boxes, so the fields
            // decide these values after this call, replacing anything a gizmo wrote earlier. The
            // plane and the smooth flag are left untouched.
            _previewSetting.DivX = Convert.ToInt32(nudDiv1.Value);
            _previewSetting.DivY = Convert.ToInt32(nudDiv2.Value);
            _previewSetting.Radius = Convert.ToDouble(nudRadius.Value);
            _previewSetting.Height = Convert.ToDouble(nudHeight.Value);
            _previewSetting.Cap = cbCap.Checked;
            _previewSetting.Crease = cbCreaseBottom.Checked;
        }

        // _PreviewSetting を元に、_UpDownEdit を更新する
        private void UpdateUpDownEditFromPreviewSetting()
        {
            // Values are clamped into each field's Minimum..Maximum because NumericUpDown throws
            // ArgumentOutOfRangeException for an out-of-range Value. A changed Value raises
            // ValueChanged, so the field's handler reads the clamped value back into
            // _previewSetting and moves the gizmo to it. For example, a radius dragged below
            // Minimum ends up as Minimum in the field, in the settings and on the gizmo.
            nudRadius.Value = Math.Max(nudRadius.Minimum, Math.Min(nudRadius.Maximum, Convert.ToDecimal(_previewSetting.Radius)));
            nudHeight.Value = Math.Max(nudHeight.Minimum, Math.Min(nudHeight.Maximum, Convert.ToDecimal(_previewSetting.Height)));
        }

        // _PreviewSetting を元に、_AlsatiaSurface と _PreviewMesh を更新する
        private void UpdatePreview()
        {
            // A fresh surface is built from the settings on every call. In smooth mode
            // CatmullClark subdivides it into the mesh and edges. Otherwise the surface supplies
            // its own mesh and polylines, and if ConeBuilder returns null, the previous mesh and
            // edges are kept.
            _alsatiaSurface = new ConeBuilder(_previewSetting).GetSurface();

            // プレビューのメッシュを作成する
            if (_isSmooth)
            {
                _previewMesh = CatmullClark.SubdivideToMesh(_alsatiaSurface, 2, out _previewMeshEdges);
            }
            else
            {
                if (_alsatiaSurface != null)
                {
                    _alsatiaSurface.CreateMesh(out _previewMesh, true);
                }
                if (_alsatiaSurface != null)
                {
                    _alsatiaSurface.TryGetPolylines(out _previewMeshEdges);
                }
            }

            _doc.Views.Redraw();
        }

        #region ディスプレイコンジット
        // プレビューメッシュを表示する
        void DisplayPipeline_PostDrawObjects(object sender, DrawEventArgs e)
        {
            // Runs on each redraw of each view while the conduit is on, so the edge colour and the
            // third branch's material track the current layer and current material.
            var displayColor = _doc.Layers.CurrentLayer.Color;
            var displayMaterial = new DisplayMaterial(_doc.Materials[_doc.Materials.CurrentMaterialIndex]);
            var displayModeName = e.Viewport.DisplayMode.EnglishName;
            // The viewport's English display-mode name, compared with two resource strings,
            // selects one of three branches: edges only, a shaded mesh with the Load-time
            // material, or a shaded mesh with the document's current material.
            if (displayModeName == StringResources.GetString(22134))
            {
                if (_previewMeshEdges != null)
                {
                    foreach (var item in _previewMeshEdges)
                    {
                        var edge = item;
                        e.Display.DrawPolyline(edge, displayColor, 1);
                    }
                }
            }
            else if (displayModeName == StringResources.GetString(22117))
            {
                if (_previewMesh != null)
                {
                    // Material captured in Load from the current layer.
                    e.Display.DrawMeshShaded(_previewMesh, _displayMaterial);
                }
                if (_previewMeshEdges != null)
                {
                    foreach (var item in _previewMeshEdges)
                    {
                        var edge = item;
                        e.Display.DrawPolyline(edge, displayColor, 1);
                    }
                }
            }
            else
            {
                if (_previewMesh != null)
                {
                    // Material built on this draw from the document's current material index.
                    e.Display.DrawMeshShaded(_previewMesh, displayMaterial);
                }
                if (_previewMeshEdges != null)
                {
                    foreach (var item in _previewMeshEdges)
                    {
                        var edge = item;
                        e.Display.DrawPolyline(edge, displayColor, 1);
                    }
                }
            }
        }

        /// <summary>
        /// With no preview mesh yet, nothing is added and the zoom extents are unchanged.
        /// </summary>
        void DisplayPipeline_CalculateBoundingBoxZoomExtents(object sender, CalculateBoundingBoxEventArgs e)
        {
            if (_previewMesh != null)
            {
                e.IncludeBoundingBox(_previewMesh.GetBoundingBox(true));
            }
        }

        /// <summary>
        /// Same box as the zoom-extents handler, so redraw clipping includes the preview.
        /// </summary>
        void DisplayPipeline_CalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
        {
            if (_previewMesh != null)
            {
                e.IncludeBoundingBox(_previewMesh.GetBoundingBox(true));
            }
        }

        #endregion ディスプレイコンジット

        #endregion プレビュー

        #region 形状の調整
        // スムーズ表示かどうか変更された時
        private void cbSmooth_CheckedChanged(object sender, EventArgs e)
        {
            // Only the flag changes, but the surface is rebuilt anyway and meshed in the newly
            // chosen mode.
            _isSmooth = cbSmooth.Checked;
            UpdatePreview();
        }
        #endregion 形状の調整

        #region パラメーター
        // 円周分割数を変更された時
        private void nudDiv1_ValueChanged(object sender, System.EventArgs e)
        {
            var divX = (int)nudDiv1.Value;
            // The test matches Control alone; Control combined with Shift or Alt takes the plain
            // path.
            if (ModifierKeys == Keys.Control)
            {
                _previewSetting.DivX = divX;
                _previewSetting.DivY = divX;
                UpdateUpDownEditFromPreviewSetting();
            }
            else
            {
                _previewSetting.DivX = divX;
            }
            ReadSettingsFromControls();
            UpdatePreview();
            // Order matters: settings are read before both the preview and the gizmo refresh,
            // since both draw on them.
            UpdateGizmoFromPreviewSetting();
            _doc.Views.Redraw();
        }

        // 輪切り数の数値が変更された時
        private void nudDiv2_ValueChanged(object sender, System.EventArgs e)
        {
            var divY = (int)nudDiv2.Value;
            if (ModifierKeys == Keys.Control)
            {
                _previewSetting.DivX = divY;
                _previewSetting.DivY = divY;
                UpdateUpDownEditFromPreviewSetting();
            }
            else
            {
                _previewSetting.DivY = divY;
            }
            ReadSettingsFromControls();
            UpdatePreview();
            UpdateGizmoFromPreviewSetting();
            _doc.Views.Redraw();
        }

        // 半径を変更された時
        private void nudRadius_ValueChanged(object sender, System.EventArgs e)
        {
            // Field edits flow from the fields into the settings, then into the preview, then into
            // the gizmo distances.
            ReadSettingsFromControls();
            UpdatePreview();
            UpdateGizmoFromPreviewSetting();
            _doc.Views.Redraw();
        }

        // 高さを変更された時
        private void nudHeight_ValueChanged(object sender, System.EventArgs e)
        {
            ReadSettingsFromControls();
            UpdatePreview();
            UpdateGizmoFromPreviewSetting();
            _doc.Views.Redraw();
        }

        // 「キャップ」が変更された時
        private void cbCap_CheckedChanged(object sender, System.EventArgs e)
        {
            // Crease needs a cap, so removing the cap also clears the crease. Setting Checked
            // fires cbCreaseBottom_CheckedChanged, but that handler only acts when checked, so there is
            // no loop.
            if (!cbCap.Checked)
            {
                cbCreaseBottom.Checked = false;
            }
            ReadSettingsFromControls();
            UpdatePreview();
        }

        // 「キャップ」にフォーカスが渡った時
        private void cbCap_Enter(object sender, EventArgs e)
        {
            cbCap.Focus();
        }

        // 底面の折り目が変更された時
        private void cbCreaseBottom_CheckedChanged(object sender, System.EventArgs e)
        {
            // Turning the crease on forces the cap on. That raises cbCap_CheckedChanged, which
            // rebuilds the preview once before this handler rebuilds it again.
            if (cbCreaseBottom.Checked)
            {
                cbCap.Checked = true;
            }
            ReadSettingsFromControls();
            UpdatePreview();
        }
        #endregion パラメーター

        // 「OK」ボタンがクリックされた
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // OK, and Enter on the OK button, both commit through ClearParentControls(true).
            ClearParentControls(true);
        }

        // 「キャンセル」ボタンがクリックされた
        private void btnCancel_Click(object sender, EventArgs e)
        {
            ClearParentControls(false);
        }

        // 「OK」ボタンにフォーカスが渡った時
        private void btnOk_Enter(object sender, EventArgs e)
        {
            // Checked marks the button that has focus and is cleared again on Leave.
            btnOk.Checked = true;
        }

        // 「OK」ボタンからフォーカスが外れた時
        private void btnOk_Leave(object sender, EventArgs e)
        {
            btnOk.Checked = false;
        }

        // 「OK」ボタン上でキーが押された
        private void btnOk_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Enter キーが押されたら、「OK」ボタンがクリックされたかのように処理する
            if (e.KeyCode == Keys.Enter)
            {
                // Enter commits straight from PreviewKeyDown, without waiting for a Click.
                ClearParentControls(true);
            }
        }

        // 「キャンセル」ボタンにフォーカスが渡った時
        private void btnCancel_Enter(object sender, EventArgs e)
        {
            btnCancel.Checked = true;
        }

        // 「キャンセル」ボタンからフォーカスが外れた時
        private void btnCancel_Leave(object sender, EventArgs e)
        {
            btnCancel.Checked = false;
        }

        // 「キャンセル」ボタン上でキーが押された
        private void btnCancel_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Enter キーが押されたら、「キャンセル」ボタンがクリックされたかのように処理する
            if (e.KeyCode == Keys.Enter)
            {
                ClearParentControls(false);
            }
        }

        // ヘルプボタンにフォーカスが渡った時
        private void btnHelp_Enter(object sender, EventArgs e)
        {
            // The help button has focus cues turned off, so Checked serves as its focus indicator.
            btnHelp.Checked = true;
        }

        // ヘルプボタンからフォーカスが外れた時
        private void btnHelp_Leave(object sender, EventArgs e)
        {
            btnHelp.Checked = false;
        }

        // ヘルプボタンがクリックされた
        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Runs a localized help script named by a resource string.
            LanguageScriptRunner.RunLocalizedScript(StringResources.GetString(33108));
        }

        #endregion プライベートメソッド

        /// <summary>
        /// Turning off the gizmos and removing the pipeline handlers happens in
        /// ClearParentControls, not here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls, sets their layout and ranges, and wires their handlers. Each
        /// numeric field's Value is set before its ValueChanged handler is attached, so no preview
        /// is built here, before the constructor assigns _doc and _previewSetting. Control names
        /// and texts come from resource strings, and InitializeTextString replaces the texts
        /// afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblDiv2 = new DevComponents.DotNetBar.LabelX();
            this.cbCap = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.cbCreaseBottom = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.lblDiv1 = new DevComponents.DotNetBar.LabelX();
            this.lblHeight = new DevComponents.DotNetBar.LabelX();
            this.lblRadius = new DevComponents.DotNetBar.LabelX();
            this.nudHeight = new System.Windows.Forms.NumericUpDown();
            this.nudRadius = new System.Windows.Forms.NumericUpDown();
            this.nudDiv1 = new System.Windows.Forms.NumericUpDown();
            this.nudDiv2 = new System.Windows.Forms.NumericUpDown();
            this.btnHelp = new DevComponents.DotNetBar.ButtonX();
            this.btnCancel = new DevComponents.DotNetBar.ButtonX();
            this.btnOk = new DevComponents.DotNetBar.ButtonX();
            this.cbSmooth = new DevComponents.DotNetBar.Controls.CheckBoxX();
            ((System.ComponentModel.ISupportInitialize)(this.nudHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRadius)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDiv1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDiv2)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDiv2
            // 
            this.lblDiv2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblDiv2.Location = new System.Drawing.Point(119, 32);
            this.lblDiv2.Name = StringResources.GetString(305);
            this.lblDiv2.Size = new System.Drawing.Size(22, 20);
            this.lblDiv2.TabIndex = 45;
            this.lblDiv2.Text = StringResources.GetString(32737);
            // 
            // cbCap
            // 
            this.cbCap.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.cbCap.FocusCuesEnabled = false;
            this.cbCap.Location = new System.Drawing.Point(4, 62);
            this.cbCap.Name = StringResources.GetString(27409);
            this.cbCap.Size = new System.Drawing.Size(75, 23);
            this.cbCap.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cbCap.TabIndex = 10;
            this.cbCap.Text = StringResources.GetString(27432);
            this.cbCap.CheckedChanged += new System.EventHandler(this.cbCap_CheckedChanged);
            this.cbCap.Enter += new System.EventHandler(this.cbCap_Enter);
            // 
            // cbCreaseBottom
            // 
            this.cbCreaseBottom.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.cbCreaseBottom.FocusCuesEnabled = false;
            this.cbCreaseBottom.Location = new System.Drawing.Point(96, 62);
            this.cbCreaseBottom.Name = StringResources.GetString(33117);
            this.cbCreaseBottom.Size = new System.Drawing.Size(100, 23);
            this.cbCreaseBottom.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cbCreaseBottom.TabIndex = 11;
            this.cbCreaseBottom.Text = StringResources.GetString(31765);
            this.cbCreaseBottom.CheckedChanged += new System.EventHandler(this.cbCreaseBottom_CheckedChanged);
            // 
            // lblDiv1
            // 
            this.lblDiv1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblDiv1.Location = new System.Drawing.Point(119, 9);
            this.lblDiv1.Name = StringResources.GetString(30616);
            this.lblDiv1.Size = new System.Drawing.Size(22, 20);
            this.lblDiv1.TabIndex = 43;
            this.lblDiv1.Text = StringResources.GetString(32737);
            // 
            // lblHeight
            // 
            this.lblHeight.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblHeight.Location = new System.Drawing.Point(5, 33);
            this.lblHeight.Name = StringResources.GetString(32898);
            this.lblHeight.Size = new System.Drawing.Size(43, 20);
            this.lblHeight.TabIndex = 41;
            this.lblHeight.Text = StringResources.GetString(27955);
            // 
            // lblRadius
            // 
            this.lblRadius.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblRadius.Location = new System.Drawing.Point(6, 10);
            this.lblRadius.Name = StringResources.GetString(32946);
            this.lblRadius.Size = new System.Drawing.Size(43, 20);
            this.lblRadius.TabIndex = 40;
            this.lblRadius.Text = StringResources.GetString(33146);
            // 
            // nudHeight
            // 
            this.nudHeight.DecimalPlaces = 2;
            this.nudHeight.Location = new System.Drawing.Point(52, 33);
            this.nudHeight.Maximum = new decimal(new int[] { -1304428545, 434162106, 542, 0 });
            this.nudHeight.Minimum = new decimal(new int[] { 1, 0, 0, 131072 });
            this.nudHeight.Name = StringResources.GetString(28079);
            this.nudHeight.Size = new System.Drawing.Size(62, 20);
            this.nudHeight.TabIndex = 2;
            this.nudHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudHeight.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.nudHeight.ValueChanged += new System.EventHandler(this.nudHeight_ValueChanged);
            this.nudHeight.Enter += new System.EventHandler(this.nudHeight_Enter);
            // 
            // nudRadius
            // 
            this.nudRadius.DecimalPlaces = 2;
            this.nudRadius.Location = new System.Drawing.Point(52, 10);
            this.nudRadius.Maximum = new decimal(new int[] { -1304428545, 434162106, 542, 0 });
            this.nudRadius.Minimum = new decimal(new int[] { 1, 0, 0, 131072 });
            this.nudRadius.Name = StringResources.GetString(33006);
            this.nudRadius.Size = new System.Drawing.Size(62, 20);
            this.nudRadius.TabIndex = 1;
            this.nudRadius.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudRadius.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.nudRadius.ValueChanged += new System.EventHandler(this.nudRadius_ValueChanged);
            this.nudRadius.Enter += new System.EventHandler(this.nudRadius_Enter);
            // 
            // nudDiv1
            // 
            this.nudDiv1.Location = new System.Drawing.Point(142, 10);
            this.nudDiv1.Minimum = new decimal(new int[] { 3, 0, 0, 0 });
            this.nudDiv1.Name = StringResources.GetString(26872);
            this.nudDiv1.Size = new System.Drawing.Size(45, 20);
            this.nudDiv1.TabIndex = 3;
            this.nudDiv1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudDiv1.Value = new decimal(new int[] { 8, 0, 0, 0 });
            this.nudDiv1.ValueChanged += new System.EventHandler(this.nudDiv1_ValueChanged);
            this.nudDiv1.Enter += new System.EventHandler(this.nudDiv1_Enter);
            // 
            // nudDiv2
            // 
            this.nudDiv2.Location = new System.Drawing.Point(142, 33);
            this.nudDiv2.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudDiv2.Name = StringResources.GetString(26895);
            this.nudDiv2.Size = new System.Drawing.Size(45, 20);
            this.nudDiv2.TabIndex = 4;
            this.nudDiv2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudDiv2.Value = new decimal(new int[] { 8, 0, 0, 0 });
            this.nudDiv2.ValueChanged += new System.EventHandler(this.nudDiv2_ValueChanged);
            this.nudDiv2.Enter += new System.EventHandler(this.nudDiv2_Enter);
            // 
            // btnHelp
            // 
            this.btnHelp.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnHelp.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnHelp.FocusCuesEnabled = false;
            this.btnHelp.Image = IconResources.ICO_BUTTON_HELP;
            this.btnHelp.Location = new System.Drawing.Point(71, 117);
            this.btnHelp.Name = StringResources.GetString(26283);
            this.btnHelp.Size = new System.Drawing.Size(26, 29);
            this.btnHelp.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnHelp.TabIndex = 8;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            this.btnHelp.Enter += new System.EventHandler(this.btnHelp_Enter);
            this.btnHelp.Leave += new System.EventHandler(this.btnHelp_Leave);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnCancel.FocusCuesEnabled = false;
            this.btnCancel.Image = IconResources.ICO_BUTTON_CANCEL;
            this.btnCancel.Location = new System.Drawing.Point(37, 117);
            this.btnCancel.Name = StringResources.GetString(26306);
            this.btnCancel.Size = new System.Drawing.Size(26, 29);
            this.btnCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.btnCancel.Enter += new System.EventHandler(this.btnCancel_Enter);
            this.btnCancel.Leave += new System.EventHandler(this.btnCancel_Leave);
            this.btnCancel.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.btnCancel_PreviewKeyDown);
            // 
            // btnOk
            // 
            this.btnOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnOk.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnOk.Image = IconResources.ICO_BUTTON_OK;
            this.btnOk.Location = new System.Drawing.Point(3, 117);
            this.btnOk.Name = StringResources.GetString(26333);
            this.btnOk.Size = new System.Drawing.Size(26, 29);
            this.btnOk.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnOk.TabIndex = 5;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            this.btnOk.Enter += new System.EventHandler(this.btnOk_Enter);
            this.btnOk.Leave += new System.EventHandler(this.btnOk_Leave);
            this.btnOk.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.btnOk_PreviewKeyDown);
            // 
            // cbSmooth
            // 
            this.cbSmooth.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.cbSmooth.Location = new System.Drawing.Point(5, 88);
            this.cbSmooth.Name = StringResources.GetString(27536);
            this.cbSmooth.Size = new System.Drawing.Size(100, 23);
            this.cbSmooth.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cbSmooth.TabIndex = 46;
            this.cbSmooth.Text = StringResources.GetString(27565);
            this.cbSmooth.CheckedChanged += new System.EventHandler(this.cbSmooth_CheckedChanged);
            // 
            // CylinderPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.cbSmooth);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblDiv2);
            this.Controls.Add(this.cbCap);
            this.Controls.Add(this.cbCreaseBottom);
            this.Controls.Add(this.lblDiv1);
            this.Controls.Add(this.lblHeight);
            this.Controls.Add(this.lblRadius);
            this.Controls.Add(this.nudHeight);
            this.Controls.Add(this.nudRadius);
            this.Controls.Add(this.nudDiv1);
            this.Controls.Add(this.nudDiv2);
            this.Name = StringResources.GetString(33159);
            this.Size = new System.Drawing.Size(199, 154);
            this.Load += new System.EventHandler(this.CylinderPanel_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRadius)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDiv1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDiv2)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
