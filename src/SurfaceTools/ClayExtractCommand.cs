/*
 * Copies the selected faces of the plug-in's surface objects into new document objects. The
 * command moves to face selection mode and, if nothing is selected, asks the user to pick. It
 * passes the selected surfaces to ExtractSelectedFaces, then adds each returned object to the
 * Rhino document and selects it.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.UI;

namespace SurfaceTools
{
	[System.Runtime.InteropServices.Guid("7D1C9333-35C1-4D0C-B3CE-18DA282FCF48")]
	public class ClayExtractCommand : Rhino.Commands.Command
	{
		public override string EnglishName
		{
			get
			{
				return ResourceStrings._ClayExtract;
			}
		}

		public override string LocalName
		{
			get
			{
				return UiStrings._ClayExtract;
			}
		}

		protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
		{
			// An unlicensed run shows the restriction notice, reports Success and does nothing
			// else.
			if (!MainPlugIn.Instance.Licensing.IsAllowed())
			{
				MainPlugIn.Instance.Licensing.ShowRestriction();
				return Rhino.Commands.Result.Success;
			}
			// The default selection mode is left alone; any mode other than Face2 is switched to
			// Face2 before the selection is read.
			if (MainPlugIn.Instance.Documents.SelectionMode2 != default(SelectionMode2) && MainPlugIn.Instance.Documents.SelectionMode2 != SelectionMode2.Face2)
			{
				MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Face2;
			}
			List<Alsatia.Kernel.Geometry.AlsatiaSurfaceObject> surfaces = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
			if (surfaces == null || surfaces.Count == 0)
			{
				// The gizmo is disabled and IsPicking is set only while the user picks; both the
				// cancel path and the normal path restore them before continuing.
				GizmoController.GetInstance().SetEnabled(false);
				MainPlugIn.Instance.Documents.IsPicking = true;
				Rhino.DocObjects.ObjRef[] objRefs;
				// The returned references are not used; the picked faces are read back from the
				// document state through GetSelectedSurfaces below.
				Rhino.Commands.Result getResult = Rhino.Input.RhinoGet.GetMultipleObjects(UiStrings.Select_a_face_or_group_of_faces, true, ObjectType.None, out objRefs);
				if (getResult == Rhino.Commands.Result.Cancel)
				{
					MainPlugIn.Instance.Documents.IsPicking = false;
					GizmoController.GetInstance().SetEnabled(true);
					return Rhino.Commands.Result.Nothing;
				}
				GizmoController.GetInstance().SetEnabled(true);
				MainPlugIn.Instance.Documents.IsPicking = false;
				surfaces = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
				// An empty pick ends the command with Nothing, and no objects are added.
				if (surfaces.Count == 0)
				{
					return Rhino.Commands.Result.Nothing;
				}
			}
			List<Alsatia.Kernel.Geometry.AlsatiaSurfaceObject> extracted = MainPlugIn.Instance.Documents.ExtractSelectedFaces(surfaces);
			using (List<Alsatia.Kernel.Geometry.AlsatiaSurfaceObject>.Enumerator enumerator = extracted.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Alsatia.Kernel.Geometry.AlsatiaSurfaceObject alsatiaSurfaceObject = enumerator.Current;
					// Each extracted object is added with its own Basic attributes and then
					// selected, so the new objects form the selection.
					doc.Objects.AddRhinoObject(alsatiaSurfaceObject, alsatiaSurfaceObject.Basic);
					alsatiaSurfaceObject.Select(true);
				}
			}
			return Rhino.Commands.Result.Success;
		}
	}
}
