/*
 * Extrudes selected edges or faces of the plug-in's surface objects, depending on the current
 * selection mode. The Clay panel is opened first; if it already shows an extrude or crease panel,
 * that panel is cleared and the command ends. In edge mode, selected edges are extruded on
 * duplicates, which are staged with StageReplacements and committed through ApplySmoothedResults.
 * In any other mode, the mode becomes Face2 and the first partly selected surface is checked with
 * FindFaceRegions and IsExtrudable. A settings panel for that surface is then added to the Clay
 * panel.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;

namespace SurfaceTools
{
	[Rhino.Commands.CommandStyle(Rhino.Commands.Style.ScriptRunner)]
	[System.Runtime.InteropServices.Guid("9EFC4E70-0F22-457A-A1E2-DC3F53B8D7DA")]
	public class ClayExtrudeCommand : Rhino.Commands.Command
	{
		public override string EnglishName
		{
			get
			{
				return ResourceStrings._ClayExtrude;
			}
		}

		public override string LocalName
		{
			get
			{
				return UiStrings._ClayExtrudeFaces;
			}
		}

		protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
		{
			if (!MainPlugIn.Instance.Licensing.IsAllowed())
			{
				MainPlugIn.Instance.Licensing.ShowRestriction();
				return Rhino.Commands.Result.Success;
			}
			// The panel is opened by an id read from a string resource before its instance is
			// fetched; a null instance ends the command with Nothing.
			Rhino.UI.Panels.OpenPanel(new System.Guid(StringResources.GetString(3536)));
			ClayPanel clayPanel = ClayPanel.GetInstance();
			if (clayPanel == null)
			{
				return Rhino.Commands.Result.Nothing;
			}
			bool needsReset = false;
			// Only the first child control of the Clay panel is examined.
			if (clayPanel.Controls.Count > 0)
			{
				HostPanel hostPanel = (HostPanel)clayPanel.Controls[0];
				if (hostPanel != null)
				{
					SurfaceExtrudePanel surfaceExtrudePanel;
					// If an extrude or crease panel is already showing, it is cleared with true
					// and the command returns Success, so running the command again dismisses it
					// instead of starting a new extrusion.
					if ((surfaceExtrudePanel = (hostPanel as SurfaceExtrudePanel)) != null)
					{
						surfaceExtrudePanel.ClearParentControls(true);
						return Rhino.Commands.Result.Success;
					}
					CreaseSettingsPanel creaseSettingsPanel;
					if ((creaseSettingsPanel = (hostPanel as CreaseSettingsPanel)) != null)
					{
						creaseSettingsPanel.ClearParentControls(true);
						return Rhino.Commands.Result.Success;
					}
					needsReset = true;
				}
				else
				{
					needsReset = true;
				}
			}
			// Any other host panel is cleared with false before the selection is handled.
			if (needsReset)
			{
				HostPanel hostPanel2 = (HostPanel)clayPanel.Controls[0];
				if (hostPanel2 != null)
				{
					hostPanel2.ClearParentControls(false);
				}
			}
			if (MainPlugIn.Instance.Documents.SelectionMode2 == SelectionMode2.Edge2)
			{
				List<Alsatia.Kernel.Geometry.AlsatiaSurfaceObject> surfaces = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
				if (surfaces.Count == 0)
				{
					GizmoController.GetInstance().SetEnabled(false);
					MainPlugIn.Instance.Documents.IsPicking = true;
					Rhino.DocObjects.ObjRef[] objRefs;
					Rhino.Commands.Result getResult = Rhino.Input.RhinoGet.GetMultipleObjects(UiStrings.Select_an_edge_or_group_of_edges, true, ObjectType.None, out objRefs);
					if (getResult == Rhino.Commands.Result.Cancel)
					{
						MainPlugIn.Instance.Documents.IsPicking = false;
						GizmoController.GetInstance().SetEnabled(true);
						return Rhino.Commands.Result.Nothing;
					}
					MainPlugIn.Instance.Documents.IsPicking = false;
					GizmoController.GetInstance().SetEnabled(true);
					surfaces = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
					if (surfaces.Count == 0)
					{
						return Rhino.Commands.Result.Nothing;
					}
				}
				// Only partly selected surfaces are edited: each is duplicated, its selected edges
				// are extruded on the copy, and the returned indices are stored as
				// SelectedIndices. Wholly selected objects are skipped.
				List<SurfaceSelection> selections = new List<SurfaceSelection>();
				using (List<Alsatia.Kernel.Geometry.AlsatiaSurfaceObject>.Enumerator enumerator = surfaces.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						Alsatia.Kernel.Geometry.AlsatiaSurfaceObject alsatiaSurfaceObject = enumerator.Current;
						if (!alsatiaSurfaceObject.IsWholeSelected)
						{
							SurfaceSelection surfaceSelection = new SurfaceSelection(alsatiaSurfaceObject.Id, alsatiaSurfaceObject.Duplicate(true));
							surfaceSelection.SelectedIndices = surfaceSelection.surface.ExtrudeSelectedEdges();
							selections.Add(surfaceSelection);
						}
					}
				}
				// The copies are staged first and then committed by ApplySmoothedResults; the
				// commit works from what StageReplacements recorded.
				MainPlugIn.Instance.Documents.StageReplacements(selections);
				CommitSmoothedCommand.ApplySmoothedResults(doc, mode);
			}
			else
			{
				// Every mode other than Edge2, the default included, is forced to Face2 here.
				MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Face2;
				bool anySelected = false;
				// This scan only records whether any surface object has a selected item; it keeps
				// going past the first match.
				using (List<Alsatia.Kernel.Geometry.AlsatiaSurfaceObject>.Enumerator enumerator2 = MainPlugIn.Instance.Documents.SurfaceObjects.GetEnumerator())
				{
					while (enumerator2.MoveNext())
					{
						Alsatia.Kernel.Geometry.AlsatiaSurfaceObject alsatiaSurfaceObject2 = enumerator2.Current;
						if (alsatiaSurfaceObject2.IsSelected(true) > 0)
						{
							anySelected = true;
						}
					}
				}
				if (!anySelected)
				{
					GizmoController.GetInstance().SetEnabled(false);
					MainPlugIn.Instance.Documents.IsPicking = true;
					Rhino.DocObjects.ObjRef[] objRefs2;
					// Unlike the edge branch, the picking flags are restored before the result is
					// checked, and any result other than a cancel falls through to a second scan
					// of the selection.
					Rhino.Commands.Result getResult2 = Rhino.Input.RhinoGet.GetMultipleObjects(UiStrings.Select_a_face_or_a_group_of_faces, true, ObjectType.None, out objRefs2);
					MainPlugIn.Instance.Documents.IsPicking = false;
					GizmoController.GetInstance().SetEnabled(true);
					if (getResult2 == Rhino.Commands.Result.Cancel)
					{
						return Rhino.Commands.Result.Nothing;
					}
				}
				using (List<Alsatia.Kernel.Geometry.AlsatiaSurfaceObject>.Enumerator enumerator3 = MainPlugIn.Instance.Documents.SurfaceObjects.GetEnumerator())
				{
					while (enumerator3.MoveNext())
					{
						Alsatia.Kernel.Geometry.AlsatiaSurfaceObject alsatiaSurfaceObject3 = enumerator3.Current;
						if (alsatiaSurfaceObject3.IsSelected(true) > 0)
						{
							anySelected = true;
						}
					}
				}
				// If nothing is selected even after picking, the command ends with Failure rather
				// than Nothing.
				if (!anySelected)
				{
					MainPlugIn.Instance.Documents.IsPicking = false;
					GizmoController.GetInstance().SetEnabled(true);
					return Rhino.Commands.Result.Failure;
				}
				MainPlugIn.Instance.Documents.IsPicking = false;
				GizmoController.GetInstance().SetEnabled(true);
				WallSettings wallSettings = new WallSettings();
				Alsatia.Kernel.Geometry.AlsatiaSurfaceObject targetSurface = new Alsatia.Kernel.Geometry.AlsatiaSurfaceObject();
				int selectedIndex = -1;
				int index = 0;
				// Finds the first selected surface that is not wholly selected and records its
				// position in SurfaceObjects. For example, if the selected objects are whole,
				// partial, partial, index 1 is chosen. If every selected surface is whole,
				// selectedIndex stays -1 and the command ends with Nothing.
				foreach (Alsatia.Kernel.Geometry.AlsatiaSurfaceObject alsatiaSurfaceObject5 in MainPlugIn.Instance.Documents.SurfaceObjects)
				{
					if (alsatiaSurfaceObject5.IsSelected(true) > 0)
					{
						if (!alsatiaSurfaceObject5.IsWholeSelected)
						{
							selectedIndex = index;
							targetSurface = alsatiaSurfaceObject5;
							break;
						}
					}
					index++;
				}
				if (selectedIndex == -1)
				{
					return Rhino.Commands.Result.Nothing;
				}
				// The surface's selected item indices are grouped into regions with their
				// boundaries, and IsExtrudable uses those boundaries to decide whether the command
				// goes on.
				MainPlugIn.Instance.Documents.SurfaceObjects[selectedIndex].PrimitiveSurface.FindFaceRegions(out System.Collections.Generic.List<System.Collections.Generic.List<int>> regions, out System.Collections.Generic.List<System.Collections.Generic.List<int>> boundaries, new System.Collections.Generic.List<int>(MainPlugIn.Instance.Documents.SurfaceObjects[selectedIndex].GetSelectedItemIndices()));
				bool valid = MainPlugIn.Instance.Documents.SurfaceObjects[selectedIndex].PrimitiveSurface.IsExtrudable(boundaries);
				if (!valid)
				{
					return Rhino.Commands.Result.Failure;
				}
				// Zero or one region gives type 1 and the SurfaceExtrudePanel; two or more regions
				// give type 2 and the CreaseSettingsPanel. For example, a selection that splits
				// into two regions opens the crease panel.
				int type = (regions.Count <= 1) ? 1 : 2;
				ClayPanel clayPanel2 = ClayPanel.GetInstance();
				if (clayPanel2 == null)
				{
					return Rhino.Commands.Result.Failure;
				}
				// Any host panel still present is cleared with true before the new settings panel
				// is added.
				if (clayPanel2.Controls.Count > 0)
				{
					HostPanel hostPanel3 = (HostPanel)clayPanel2.Controls[0];
					if (hostPanel3 != null)
					{
						hostPanel3.ClearParentControls(true);
					}
				}
				if (type == 1)
				{
					// The panel receives the document, a fresh WallSettings and the chosen
					// surface, which is the document's own object rather than a duplicate.
					SurfaceExtrudePanel control = new SurfaceExtrudePanel(doc, wallSettings, targetSurface);
					clayPanel.Controls.Add(control);
				}
				else
				{
					CreaseSettingsPanel control2 = new CreaseSettingsPanel(doc, wallSettings, targetSurface);
					clayPanel.Controls.Add(control2);
				}
			}
			return Rhino.Commands.Result.Success;
		}
	}
}
