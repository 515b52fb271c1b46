/*
 * Runs a side panel that previews bridging the selected border loops of a source surface, and
 * optionally a target surface, on a working copy, then merges everything on commit. OnLoad records
 * each surface's selected indices, ResetWorkingCopy rebuilds the copy from them, and Reset calls
 * BridgeSelectedLoops to produce the rings of border vertices. The point picks (SetPoints), the
 * division count and the optional guide curve (UpdateCurveChange) each rebuild the copy from the
 * untouched originals and then reapply their edits. While the panel is open, the display hooks
 * hide both originals and draw the working copy in their place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Input;
using Rhino.Input.Custom;
using Alsatia.Kernel.Geometry;

namespace SurfaceTools
{
	/// <summary>
	/// Side panel that previews a join between one or two surfaces on a working copy and merges
	/// them on commit. The source and target objects are never edited here; every preview edit goes
	/// to m_alsatiaSurfaceObject.
	/// </summary>
	public class SurfaceDivisionPanel2 : HostPanel
	{
		#region Attributes
		/// <summary>
		/// Readonly originals; the target is optional, and every branch that uses it checks it for
		/// null first.
		/// </summary>
		private readonly AlsatiaSurfaceObject m_surfaceObjectSource;
		private readonly AlsatiaSurfaceObject m_surfaceObjectTarget;
		/// <summary>
		/// Working copy that receives all preview edits; ResetWorkingCopy replaces it with a fresh
		/// duplicate each time.
		/// </summary>
		private AlsatiaSurfaceObject m_alsatiaSurfaceObject;
		/// <summary>
		/// Curve picked for curve change; null while curve change is off, and reversed in place by
		/// the flip option.
		/// </summary>
		private Curve m_curve4Coons;  

		/// <summary>
		/// Frames are filled in pairs by UpdateCurveChange, one on the picked curve and one on its
		/// straight chord, and entry i pairs with ring i of m_coonsBorder.
		/// </summary>
		Plane[] m_curveFrames; //Curve change 
		Plane[] m_chordFrames;

		// Init
		private int m_srcPtId = -1;
		/// <summary>
		/// -1 means "not picked". Reset and BridgeSelectedLoops take the four ids by ref, and
		/// SetPoints sets all four back to -1 if any pick is cancelled.
		/// </summary>
		private int m_srcPtDirectionId = -1;
		// Final
		private int m_tgtPtId = -1;
		private int m_tgtPtDirectionId = -1;
		/// <summary>
		/// Output of BridgeSelectedLoops: one list of working-copy vertex indices per ring, and
		/// each is moved as a group by UpdateCurveChange.
		/// </summary>
		List<List<int>> m_coonsBorder;
		int m_sectionNumber;

		/// <summary>
		/// Indices that are selected on the working copy once the target has been appended;
		/// BridgeSelectedLoops and GetBorderAndCorner take them as input.
		/// </summary>
		List<int> m_alsatiaSurObj_GeneratrixPtsIndex;
		List<int> m_alsatiaSurObj_CoonsContour_Source;
		List<int> m_alsatiaSurObj_CoonsContour_Target;
		/// <summary>
		/// Non-null only while GetReferencePoint waits for a pick, so ClearParentControls and
		/// OnCommitClick can tell that a pick is still running.
		/// </summary>
		GetPoint m_gp;

		bool m_bIsSelectingPt;
		Plane m_coonsDefPlane;  //Default Plane for Coons Contour

		private ButtonX buttonX1;
		private ButtonX btnCancel;
		private ButtonX btnCommit;
		private ButtonX btnResetPoint;
		private LabelX numDivisions;
		private CheckBoxX checkBoxX1;
		private StyleManager styleManager1;
		private NumericUpDown numericUpDown_parDivision;
		private CheckBoxX checkBoxX2;
		#endregion

		#region Constructor

		IContainer components = null;

		/// <summary>
		/// Constructor Method
		/// </summary>
		/// <param name="surfaceObjectSource">The default source surface object</param>
		/// <param name="surfaceObjectTarget">The Default target surface object</param>
		public SurfaceDivisionPanel2(AlsatiaSurfaceObject surfaceObjectSource, AlsatiaSurfaceObject surfaceObjectTarget = null)
		{
			// Controls must exist before ApplyUiStrings overwrites the designer texts.
			InitializeComponent();

			ApplyUiStrings();

			m_surfaceObjectSource = surfaceObjectSource;
			m_surfaceObjectTarget = surfaceObjectTarget;

			m_srcPtId = m_srcPtDirectionId = m_tgtPtId = m_tgtPtDirectionId = -1;
		}

		private void ApplyUiStrings()
		{
			numDivisions.Text = UiStrings.Divisions;
			checkBoxX2.Text = UiStrings.Flip_Curve;
			checkBoxX1.Text = UiStrings.Use_a_curve;
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Cancel operation
		/// if isCommit = true commit
		/// </summary>
		public override void ClearParentControls(bool isCommit)
		{
			// Sends Escape to end the pending point pick before the panel is torn down.
			if (null != m_gp)
			{
				RhinoApp.SendKeystrokes("_ESCAPE ", true);
			}

			if (isCommit)
			{
				//使撤销操作正确
				uint undoRecord = RhinoDoc.ActiveDoc.BeginUndoRecord("对象在 Surface 编辑的操作");

				// The merge runs inside one undo record with redraw off, so a single undo reverts
				// it and the viewport repaints once at the end.
				RhinoDoc.ActiveDoc.Views.RedrawEnabled = false;
				List<AlsatiaSurfaceObject> listSurfaceObject = new List<AlsatiaSurfaceObject>
				{
					m_surfaceObjectSource
				};

				if (null != m_surfaceObjectTarget)
				{
					listSurfaceObject.Add(m_surfaceObjectTarget);
				}

				// Hands both originals and the edited copy to PrepareMerge before MergeSurfaces
				// runs as a scripted command.
				MainPlugIn.Instance.Documents.PrepareMerge(listSurfaceObject, m_alsatiaSurfaceObject);

				MergeSurfacesCommand.MergeSurfaces(RhinoDoc.ActiveDoc, RunMode.Scripted);

				RhinoDoc.ActiveDoc.Objects.UnselectAll();

				RhinoDoc.ActiveDoc.EndUndoRecord(undoRecord);
				RhinoDoc.ActiveDoc.Views.RedrawEnabled = true;
				RhinoDoc.ActiveDoc.Views.Redraw();
			}
            // Handlers are removed before the working copy is disposed, so no later draw or
            // bounding-box pass reaches the disposed object.
            DisplayPipeline.CalculateBoundingBox  -= OnCalculateBoundingBox;
            DisplayPipeline.CalculateBoundingBoxZoomExtents -= OnCalculateBoundingBox;
            DisplayPipeline.PreDrawObject -= preDrawSurfaceObj;

            m_alsatiaSurfaceObject.Dispose();

            // 复位显示；
            GizmoController.GetInstance().SetEnabled(true);
			
			if (this.Parent != null)
			{
				this.Parent.Controls.Clear();
			}

            // Disposes this panel after its parent's controls are cleared.
            Dispose(true);
		}

		override protected void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component
		
		/// <summary>
		/// Init something
		/// </summary>
		private void OnLoad(object sender, EventArgs e)
		{
			// 隐藏显示；
			GizmoController.GetInstance().SetEnabled(false);

			// Both contour lists must be filled before ResetWorkingCopy copies them and before
			// the document selection is cleared below.
			m_alsatiaSurObj_CoonsContour_Source = new List<int>(m_surfaceObjectSource.GetSelectedItemIndices());

			if (null != m_surfaceObjectTarget)
			{
				// Without a target this list stays null, and ResetWorkingCopy reads it only when a
				// target exists.
				m_alsatiaSurObj_CoonsContour_Target = new List<int>(m_surfaceObjectTarget.GetSelectedItemIndices());
			}

			ResetWorkingCopy();

			m_sectionNumber = 1;

			MainPlugIn.Instance.Documents.ClearSelection();

			Reset();

			// Reset closes and disposes the panel if bridging throws, so the rest of setup must
			// not run on a disposed panel.
			if (IsDisposed)
			{
				return;
			}

			m_alsatiaSurfaceObject.SetSelection(new List<int>());

			DisplayPipeline.CalculateBoundingBox += OnCalculateBoundingBox;
			DisplayPipeline.CalculateBoundingBoxZoomExtents += OnCalculateBoundingBox;
			DisplayPipeline.PreDrawObject += preDrawSurfaceObj;
		}

		private void preDrawSurfaceObj(object sender, DrawObjectEventArgs e)
		{
			// The working mesh is drawn in place of the source, and the target is only hidden,
			// because the working copy already contains the appended target surface.
			if (e.RhinoObject.Id == m_surfaceObjectSource.Id)
			{
				e.DrawObject = false;

				m_alsatiaSurfaceObject.DrawMesh(e.Display);
			}

			if (null != m_surfaceObjectTarget)
			{
				if (m_surfaceObjectTarget.Id == e.RhinoObject.Id)
				{ 
					e.DrawObject = false;
				}
			}
		}

		private void OnCalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
		{
			if (null != m_alsatiaSurfaceObject)
			{
				// Zoom-extents and clipping then cover the preview, which may lie outside the
				// hidden originals.
				e.IncludeBoundingBox(m_alsatiaSurfaceObject.BoundingBox);
			}
		}

		private void Reset()
		{
			try
			{
				// The four ids go in by ref; when all are -1 the choice is left to
				// BridgeSelectedLoops.
				m_alsatiaSurfaceObject.BridgeSelectedLoops(
					out m_coonsBorder,
					m_alsatiaSurObj_GeneratrixPtsIndex,
					ref m_srcPtId, ref m_srcPtDirectionId,
					ref m_tgtPtId, ref m_tgtPtDirectionId,
					out m_coonsDefPlane,
					m_sectionNumber);
			}
			catch (Exception ex)
			{
				// A failed bridge shows the message and closes the panel without merging.
				RecentCommandsTracker.ShowPanel("S_S_F:" + ex.Message);

				ClearParentControls(false);
			}
		}

		private void OnCommitClick(object sender, System.EventArgs e)
		{
			// Ignores Commit while a point pick is still running.
			if (m_gp != null)
			{
				return;
			}

			ClearParentControls(true);
		}

		private void OnCancelClick(object sender, System.EventArgs e)
		{
            ClearParentControls(false);
		}

		private void OnResetPointBtnClicked(object sender, System.EventArgs e)
		{
			// Ignores the button while an earlier SetPoints call is still picking.
			if (m_bIsSelectingPt)
			{
				return;
			}

			// Rebuilds from the originals first, so the picks are made on an unmoved surface.
			ResetWorkingCopy();

			MainPlugIn.Instance.Documents.ClearSelection();
			m_alsatiaSurfaceObject.SetSelection(new List<int>());

			m_srcPtId = m_srcPtDirectionId = m_tgtPtId = m_tgtPtDirectionId = -1;

			// Interactive; afterwards the four ids hold either all four picks or -1 everywhere.
			SetPoints();

			m_coonsBorder = null;

			RhinoDoc.ActiveDoc.Views.RedrawEnabled = false;

			Reset();

			// ResetWorkingCopy threw away the curve-driven moves, so they are applied again.
			if (this.checkBoxX1.Checked)
			{
				UpdateCurveChange();
			}

			RhinoDoc.ActiveDoc.Views.RedrawEnabled = true;
			RhinoDoc.ActiveDoc.Views.Redraw();
		}

		private void SetPoints()
		{
			m_bIsSelectingPt = true;

			MainPlugIn.Instance.Documents.NeedPreview = false;

			List<int> ptbordersrc;
			List<int> ptbordertgt;

			// Only the second output is used: one list of border indices for each loop.
			m_alsatiaSurfaceObject.PrimitiveSurface.GetBorderAndCorner(
				out _,
				out List<List<int>> dirList,
				new List<int>(m_alsatiaSurObj_GeneratrixPtsIndex));

			// Exactly two loops are required, one to pick on for the source point and one for the
			// target point; otherwise nothing is picked and the ids stay -1.
			if (dirList.Count != 2)
			{
				MainPlugIn.Instance.Documents.NeedPreview = true;
				m_bIsSelectingPt = false;
				return;
			}
			// Candidates are limited to each loop's own border vertices.
			ptbordersrc = m_alsatiaSurfaceObject.ResolveSelection(SelectionMode2.Edge2, SelectionMode2.Maximum, dirList[0], false);
			ptbordertgt = m_alsatiaSurfaceObject.ResolveSelection(SelectionMode2.Edge2, SelectionMode2.Maximum, dirList[1], false);

			// Get source point
			m_srcPtId = GetReferencePoint(UiStrings.Select_first_point, ptbordersrc);

			// case quit
			if (m_srcPtId == -1)
			{
				MainPlugIn.Instance.Documents.NeedPreview = true;
				m_srcPtId = m_srcPtDirectionId = m_tgtPtId = m_tgtPtDirectionId = -1;
				m_bIsSelectingPt = false;
				return;
			}

			//取得在边界上的点
			List<int> borderConnectedPtsId = new List<int>(m_alsatiaSurfaceObject.PrimitiveSurface.Vertices.ConnectedVertexs[m_srcPtId]);

			//排除点
			ptbordersrc.RemoveAll(ptid => ptid == m_srcPtId || !borderConnectedPtsId.Contains(ptid));

			// Direction candidates are border vertices on the same loop that are directly
			// connected to the picked point, excluding the point itself.
			m_srcPtDirectionId = GetReferencePoint(UiStrings.Select_first_direction, ptbordersrc);

			// case quit
			if (m_srcPtDirectionId == -1)
			{
				MainPlugIn.Instance.Documents.NeedPreview = true;
				m_srcPtId = m_srcPtDirectionId = m_tgtPtId = m_tgtPtDirectionId = -1;
				m_bIsSelectingPt = false;
				return;
			}

			// case quit
			m_tgtPtId = GetReferencePoint(UiStrings.Select_second_point, ptbordertgt);

			if (m_tgtPtId == -1)
			{
				MainPlugIn.Instance.Documents.NeedPreview = true;
				m_srcPtId = m_srcPtDirectionId = m_tgtPtId = m_tgtPtDirectionId = -1;
				m_bIsSelectingPt = false;
				return;
			}

			//取得在边界上的点
			borderConnectedPtsId = new List<int>(m_alsatiaSurfaceObject.PrimitiveSurface.Vertices.ConnectedVertexs[m_tgtPtId]);

			// 排除点
			ptbordertgt.RemoveAll(ptid => ptid == m_tgtPtId || !borderConnectedPtsId.Contains(ptid));

			m_tgtPtDirectionId = GetReferencePoint(UiStrings.Select_second_direction, ptbordertgt);

			// case quit
			if (m_tgtPtDirectionId == -1) // case quit
			{
				// Cancelling the last pick also clears the three earlier ones, so a partial set of
				// picks is never kept.
				m_srcPtId = m_srcPtDirectionId = m_tgtPtId = m_tgtPtDirectionId = -1;
			}

			// Preview is turned back on, on every path out of this method.
			MainPlugIn.Instance.Documents.NeedPreview = true;

			m_bIsSelectingPt = false;
		}

		private int GetReferencePoint(string strHint, List<int> listOfPoints)
		{
			// An empty or null candidate list counts as a cancel.
			RhinoApp.ReleaseMouseCapture();
			if (listOfPoints == null || listOfPoints.Count == 0)
			{
				return -1;
			}

            // OnDynamicDraw reads this list, so it must be set before Get starts.
            m_listOfPoints = listOfPoints;
			m_gp = new GetPoint();
			m_gp.DynamicDraw += OnDynamicDraw;
			m_gp.ClearSnapPoints();
			// Point object snap, plus one snap point per candidate, makes a click land exactly on
			// a candidate's coordinates, which the dictionary lookup needs.
			Rhino.ApplicationSettings.ModelAidSettings.Osnap = true;
			Rhino.ApplicationSettings.ModelAidSettings.OsnapModes = Rhino.ApplicationSettings.OsnapModes.Point;

			// 记录坐标点和索引的对应关系
			Dictionary<Point3d, int> pts2Ptsid = new Dictionary<Point3d, int>();

			// 添加外框点
			foreach (int ptid in listOfPoints)
			{
				// Add throws if two candidates share exactly the same coordinates.
				pts2Ptsid.Add(m_alsatiaSurfaceObject.Vertexs[ptid], ptid);
				m_gp.AddSnapPoint(m_alsatiaSurfaceObject.Vertexs[ptid]);
			}

			// 选择点
			bool done = false;

			int resId = -1;

			// Keeps prompting until a click matches a candidate exactly or the user cancels; any
			// other result simply prompts again.
			while (!done)
			{
				m_gp.SetCommandPrompt(strHint);
				GetResult result0 = m_gp.Get();

				if (result0 == GetResult.Point)
				{
					Point3d ptSelected = m_gp.Point();

					if (pts2Ptsid.ContainsKey(ptSelected))
					{
						done = true;
						resId = pts2Ptsid[ptSelected];
					}
				}
				else if (result0 == GetResult.Cancel)
				{
					m_gp = null;
					done = true;
					resId = -1;
				}
			}

			m_gp = null;
			return resId;
		}

		private List<int> m_listOfPoints;
		private void OnDynamicDraw(object sender, GetPointDrawEventArgs e)
		{
            // The picks made so far are red, and the source direction is an arrow from the source
            // point toward its direction point.
            if (m_srcPtId != -1)
            {
                Point3d pt = m_alsatiaSurfaceObject.Vertexs[m_srcPtId];
                e.Display.DrawPoint(pt, System.Drawing.Color.Red);
            }

            if (m_tgtPtId != -1)
            {
                Point3d pt = m_alsatiaSurfaceObject.Vertexs[m_tgtPtId];
                e.Display.DrawPoint(pt, System.Drawing.Color.Red);
            }

            if (m_srcPtDirectionId != -1)
            {
                Point3d pt = m_alsatiaSurfaceObject.Vertexs[m_srcPtDirectionId];

                Vector3d vec = pt - m_alsatiaSurfaceObject.Vertexs[m_srcPtId];

                vec.Unitize();

                e.Display.DrawDirectionArrow(m_alsatiaSurfaceObject.Vertexs[m_srcPtId], vec, Color.Azure);
            }

            // Highlights the candidate under the cursor in yellow and draws the rest in grey.
            foreach (Point3d pt in m_listOfPoints.Select(ptid => m_alsatiaSurfaceObject.Vertexs[ptid]))
            {
                if (e.CurrentPoint == pt)
                {
                    e.Display.DrawPoint(pt, System.Drawing.Color.Yellow);
                }
                else
                {
                    e.Display.DrawPoint(pt, System.Drawing.Color.Gainsboro);
                }
            }
        }

		#region Curve Change

		private void ResetWorkingCopy()
		{
			if (null != m_surfaceObjectSource)
			{
				// Duplicates from the original each time, so earlier curve moves are discarded.
				m_alsatiaSurfaceObject = m_surfaceObjectSource.Duplicate(false);

				m_alsatiaSurfaceObject.SetSelection(new List<int>(m_alsatiaSurObj_CoonsContour_Source));

				if (null != m_surfaceObjectTarget)
				{
					// The target's surface and contour indices are appended to the copy; the
					// resulting selection then covers both loops.
					m_alsatiaSurfaceObject.AppendSurface(
						m_surfaceObjectTarget.PrimitiveSurface, new List<int>(m_alsatiaSurObj_CoonsContour_Target));
				}

				m_alsatiaSurObj_GeneratrixPtsIndex = m_alsatiaSurfaceObject.GetSelectedItemIndices();

				// The selection is recorded and then cleared, so the indices live only in
				// m_alsatiaSurObj_GeneratrixPtsIndex.
				m_alsatiaSurfaceObject.ClearSelection();
			}
			else
			{
				ClearParentControls(false);
			}
		}

		private void CheckedChanged(object sender, System.EventArgs e)         // For Curve change
		{
			RhinoDoc.ActiveDoc.Views.RedrawEnabled = false;

			if (this.checkBoxX1.Checked)
			{
				this.checkBoxX2.Enabled = true;

				Rhino.DocObjects.ObjRef objref;          
				Rhino.Commands.Result rc = Rhino.Input.RhinoGet.GetOneObject(UiStrings.Select_a_Curve, false, ObjectType.Curve, out objref);

				// A cancelled pick or an object with no curve unchecks the box without rerunning
				// this handler.
				if (rc == Rhino.Commands.Result.Cancel)
				{
					UnBindCurveChange();
				}
				else
				{
					Curve curve = objref.Curve();

					if (null == curve)
					{
						UnBindCurveChange();
					}
					else
					{
						if (numericUpDown_parDivision.Value == 1) //Section Number是1
						{
							// 一般曲线转TN curve，分段后同时赋值
							numericUpDown_parDivision.ValueChanged -= OnParDivisionsChanged;
							NurbsCurve NurbCurve = curve.ToNurbsCurve();
							// The section count becomes the curve's knot count, capped at the
							// control maximum; e.g. six knots give 6 sections.
							m_sectionNumber = Math.Min(NurbCurve.Knots.Count, (int)numericUpDown_parDivision.Maximum);
							numericUpDown_parDivision.Value = m_sectionNumber;
							numericUpDown_parDivision.ValueChanged += OnParDivisionsChanged;

							ResetWorkingCopy();
							Reset();
						}

						m_curve4Coons = curve;
						UpdateCurveChange();
					}
				}
			}
			else  // Do not use a curve
			{
				m_curve4Coons = null;

				this.checkBoxX2.Enabled = false;

				// Unchecking removes the curve moves by rebuilding the copy and bridging again.
				ResetWorkingCopy();
				Reset();
			}

			RhinoDoc.ActiveDoc.Views.RedrawEnabled = true;
			RhinoDoc.ActiveDoc.Views.Redraw();
		}

		private void UpdateCurveChange()
		{
			if (m_curve4Coons == null)
			{
				UnBindCurveChange();
				return;
			}

			// The generatrix is a NURBS copy of the picked curve, and the guide is the straight
			// chord between the curve's end points.
			Curve generatrixCurve = new NurbsCurve(m_curve4Coons.ToNurbsCurve());
			Point3d startPointOnCurve = generatrixCurve.PointAt(generatrixCurve.Domain.Min);
			Point3d endPointOnCurve = generatrixCurve.PointAt(generatrixCurve.Domain.Max);

			LineCurve guideCurve = new LineCurve(startPointOnCurve, endPointOnCurve);

			// With includeEnds false, DivideByCount returns only the interior parameters, so 4
			// sections give 3 frames on each curve.
			double[] generatrixParameters = generatrixCurve.DivideByCount(m_sectionNumber, false);
			double[] guideParameters = guideCurve.DivideByCount(m_sectionNumber, false);

			m_curveFrames = generatrixCurve.GetPerpendicularFrames(generatrixParameters);
			m_chordFrames = guideCurve.GetPerpendicularFrames(guideParameters);

			if (m_curveFrames == null || m_chordFrames == null)
			{
				return;
			}

			if (m_curveFrames != null && m_chordFrames != null)
			{
				// Ring i is read against frame i, so there must be no more rings than frames.
				for (int i = 0, j = m_coonsBorder.Count; i < j; i++)
				{
					Plane chordFrame = m_chordFrames[i];
					Plane curveFrame = m_curveFrames[i];
					Vector3d vec1 = chordFrame.XAxis;
					Vector3d vec2 = curveFrame.XAxis;
					// Turns the curve frame about its origin until its X axis matches the chord
					// frame's X axis, then a half turn about that axis reverses its Y and Z axes.
					Transform xform1 = Transform.Rotation(vec2, vec1, curveFrame.Origin);
					curveFrame.Transform(xform1);

					Transform xform2 = Transform.Rotation(Math.PI, curveFrame.XAxis, curveFrame.Origin);
					curveFrame.Transform(xform2);

					m_curveFrames[i] = curveFrame;
					m_chordFrames[i] = chordFrame;

					// Maps ring i from its chord frame onto the matching curve frame, which
					// carries the ring from the straight chord onto the curve.
					Transform xform = Rhino.Geometry.Transform.PlaneToPlane(chordFrame, curveFrame);
					m_alsatiaSurfaceObject.PrimitiveSurface.TransformVertices(m_coonsBorder[i], xform);
				}
				// Runs once, after all rings have moved.
				m_alsatiaSurfaceObject.RefreshMesh(true);
			}
			else
			{
				UnBindCurveChange();
			}
		}

		private void UnBindCurveChange()
		{
			// Uncheck curveCoonsCheckBox
			this.checkBoxX1.CheckedChanged -= CheckedChanged;
			this.checkBoxX1.Checked = false;
			this.checkBoxX2.Enabled = false;
			// Rebind curveCoonsCheckBox
			this.checkBoxX1.CheckedChanged += CheckedChanged;
		}

		private void OnParDivisionsChanged(object sender, EventArgs e) 
		{
			// Any change rebuilds from the originals and bridges again with the existing picks,
			// then reapplies the curve if curve change is on.
			m_sectionNumber = (int)numericUpDown_parDivision.Value;

			RhinoDoc.ActiveDoc.Views.RedrawEnabled = false;

			ResetWorkingCopy();

			// Recalculate the Coons border and planes for curve changing
			m_alsatiaSurfaceObject.BridgeSelectedLoops(
					out m_coonsBorder,
					new List<int>(m_alsatiaSurObj_GeneratrixPtsIndex),
					ref m_srcPtId, ref m_srcPtDirectionId, ref m_tgtPtId, ref m_tgtPtDirectionId,
                    out m_coonsDefPlane,
					(int)numericUpDown_parDivision.Value);

			if (null != m_curve4Coons)
			{
				if (this.checkBoxX1.Checked)
				{
					UpdateCurveChange();
				}
			}

			RhinoDoc.ActiveDoc.Views.RedrawEnabled = true;
			RhinoDoc.ActiveDoc.Views.Redraw();
		}

		private void OnFlipCurveCheckedChanged(object sender, EventArgs e)
		{
			if (null == m_curve4Coons)
			{
				return;
			}

			RhinoDoc.ActiveDoc.Views.RedrawEnabled = false;

			// Reversing swaps the curve's start and end, so each ring maps to the frame at the
			// opposite end, and a second toggle restores the first direction.
			m_curve4Coons.Reverse();

			ResetWorkingCopy();
			Reset();

			UpdateCurveChange();

			RhinoDoc.ActiveDoc.Views.RedrawEnabled = true;
			RhinoDoc.ActiveDoc.Views.Redraw();
		}

		#endregion

		#endregion

		#region Designer

		/// <summary>
		/// Flip starts disabled and is enabled only while a curve is in use; the division count
		/// starts at 1, which is also its minimum.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SurfaceDivisionPanel2));
			this.styleManager1 = new DevComponents.DotNetBar.StyleManager(this.components);
			this.checkBoxX2 = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.numericUpDown_parDivision = new System.Windows.Forms.NumericUpDown();
			this.checkBoxX1 = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.numDivisions = new DevComponents.DotNetBar.LabelX();
			this.btnResetPoint = new DevComponents.DotNetBar.ButtonX();
			this.buttonX1 = new DevComponents.DotNetBar.ButtonX();
			this.btnCancel = new DevComponents.DotNetBar.ButtonX();
			this.btnCommit = new DevComponents.DotNetBar.ButtonX();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_parDivision)).BeginInit();
			this.SuspendLayout();
			// 
			// styleManager1
			// 
			this.styleManager1.ManagerStyle = DevComponents.DotNetBar.eStyle.Office2010Silver;
			this.styleManager1.MetroColorParameters = new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(System.Drawing.Color.White, System.Drawing.Color.FromArgb(237, 142, 0));
			// 
			// checkBoxX2
			// 
			this.checkBoxX2.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.checkBoxX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.checkBoxX2.Enabled = false;
			this.checkBoxX2.Location = new System.Drawing.Point(3, 64);
			this.checkBoxX2.Name = StringResources.GetString(31176);
			this.checkBoxX2.Size = new System.Drawing.Size(249, 23);
			this.checkBoxX2.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.checkBoxX2.TabIndex = 71;
			this.checkBoxX2.Text = StringResources.GetString(31201);
			this.checkBoxX2.CheckedChanged += new System.EventHandler(this.OnFlipCurveCheckedChanged);
			// 
			// numericUpDown_parDivision
			// 
			this.numericUpDown_parDivision.Location = new System.Drawing.Point(118, 6);
			this.numericUpDown_parDivision.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericUpDown_parDivision.Name = StringResources.GetString(31222);
			this.numericUpDown_parDivision.Size = new System.Drawing.Size(67, 20);
			this.numericUpDown_parDivision.TabIndex = 70;
			this.numericUpDown_parDivision.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericUpDown_parDivision.ValueChanged += new System.EventHandler(this.OnParDivisionsChanged);
			// 
			// checkBoxX1
			// 
			this.checkBoxX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.checkBoxX1.Location = new System.Drawing.Point(3, 35);
			this.checkBoxX1.Name = StringResources.GetString(31251);
			this.checkBoxX1.Size = new System.Drawing.Size(249, 23);
			this.checkBoxX1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.checkBoxX1.TabIndex = 69;
			this.checkBoxX1.Text = StringResources.GetString(31270);
			this.checkBoxX1.CheckedChanged += new System.EventHandler(this.CheckedChanged);
			// 
			// numDivisions
			// 
			this.numDivisions.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.numDivisions.Location = new System.Drawing.Point(3, 6);
			this.numDivisions.Name = StringResources.GetString(305);
			this.numDivisions.Size = new System.Drawing.Size(109, 23);
			this.numDivisions.TabIndex = 68;
			this.numDivisions.Text = StringResources.GetString(26561);
			// 
			// btnResetPoint
			// 
			this.btnResetPoint.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnResetPoint.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.btnResetPoint.Location = new System.Drawing.Point(3, 93);
			this.btnResetPoint.Name = StringResources.GetString(31293);
			this.btnResetPoint.Size = new System.Drawing.Size(109, 23);
			this.btnResetPoint.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.btnResetPoint.TabIndex = 65;
			this.btnResetPoint.Text = StringResources.GetString(31316);
			this.btnResetPoint.Click += new System.EventHandler(this.OnResetPointBtnClicked);
			// 
			// buttonX1
			// 
			this.buttonX1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonX1.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
			this.buttonX1.FocusCuesEnabled = false;
			this.buttonX1.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.GetString(26918))));
			this.buttonX1.Location = new System.Drawing.Point(63, 131);
			this.buttonX1.Name = StringResources.GetString(26283);
			this.buttonX1.Size = new System.Drawing.Size(30, 30);
			this.buttonX1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.buttonX1.TabIndex = 64;
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
			this.btnCancel.FocusCuesEnabled = false;
			this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.GetString(26953))));
			this.btnCancel.Location = new System.Drawing.Point(33, 131);
			this.btnCancel.Name = StringResources.GetString(26306);
			this.btnCancel.Size = new System.Drawing.Size(30, 30);
			this.btnCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.btnCancel.TabIndex = 63;
			this.btnCancel.Click += new System.EventHandler(this.OnCancelClick);
			// 
			// btnCommit
			// 
			this.btnCommit.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnCommit.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
			this.btnCommit.FocusCuesEnabled = false;
			this.btnCommit.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.GetString(26992))));
			this.btnCommit.Location = new System.Drawing.Point(3, 131);
			this.btnCommit.Name = StringResources.GetString(26333);
			this.btnCommit.Size = new System.Drawing.Size(30, 30);
			this.btnCommit.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.btnCommit.TabIndex = 62;
			this.btnCommit.Click += new System.EventHandler(this.OnCommitClick);
			// 
			// SurfaceDivisionPanel2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.checkBoxX2);
			this.Controls.Add(this.numericUpDown_parDivision);
			this.Controls.Add(this.checkBoxX1);
			this.Controls.Add(this.numDivisions);
			this.Controls.Add(this.btnResetPoint);
			this.Controls.Add(this.buttonX1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnCommit);
			this.Name = StringResources.GetString(31327);
			this.Size = new System.Drawing.Size(255, 160);
			this.Load += new System.EventHandler(this.OnLoad);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_parDivision)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
