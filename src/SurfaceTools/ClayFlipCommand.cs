/*
 * Flips the selected faces of the plug-in's surface objects. The command forces face selection
 * mode, disables the gizmo for the whole run and asks the user to pick if nothing is selected.
 * Each selected surface is duplicated and its faces are flipped on the copy. The copies are staged
 * with StageReplacements and committed through ApplySmoothedResultsChecked, and then the gizmo is
 * enabled again.
 */
using System.Collections.Generic;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;

namespace SurfaceTools
{
	[System.Runtime.InteropServices.Guid("73EC647A-26AF-408C-852E-73B14F922E99")]
	public class ClayFlipCommand : Rhino.Commands.Command
	{
		public override string EnglishName
		{
			get
			{
				return ResourceStrings._ClayFlip;
			}
		}

		public override string LocalName
		{
			get
			{
				return UiStrings._ClayFlip;
			}
		}

		protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
		{
			if (!MainPlugIn.Instance.Licensing.IsAllowed())
			{
				MainPlugIn.Instance.Licensing.ShowRestriction();
				return Rhino.Commands.Result.Success;
			}
			if (MainPlugIn.Instance.Documents.SelectionMode2 != SelectionMode2.Face2)
			{
				MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Face2;
			}
			// The gizmo stays disabled from here on; each of the three returns below re-enables
			// it.
			GizmoController.GetInstance().SetEnabled(false);
			List<Alsatia.Kernel.Geometry.AlsatiaSurfaceObject> surfaces = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
			if (surfaces.Count == 0)
			{
				MainPlugIn.Instance.Documents.IsPicking = true;
				Rhino.DocObjects.ObjRef[] objRefs;
				Rhino.Commands.Result getResult = Rhino.Input.RhinoGet.GetMultipleObjects(UiStrings.Select_the_faces_to_flip_and_press_Enter, true, ObjectType.None, out objRefs);
				MainPlugIn.Instance.Documents.IsPicking = false;
				// A Nothing result is handled the same way as a cancel, and both return Cancel.
				if (getResult == Rhino.Commands.Result.Nothing || getResult == Rhino.Commands.Result.Cancel)
				{
					GizmoController.GetInstance().SetEnabled(true);
					return Rhino.Commands.Result.Cancel;
				}
			}
			// The selection is read again on both paths, so a preselection and a fresh pick go
			// through the same empty check.
			surfaces = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
			if (surfaces.Count == 0)
			{
				GizmoController.GetInstance().SetEnabled(true);
				return Rhino.Commands.Result.Nothing;
			}
			List<SurfaceSelection> selections = new List<SurfaceSelection>();
			using (List<Alsatia.Kernel.Geometry.AlsatiaSurfaceObject>.Enumerator enumerator = surfaces.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Alsatia.Kernel.Geometry.AlsatiaSurfaceObject alsatiaSurfaceObject = enumerator.Current;
					// The selected faces are turned over on each duplicate, not on the document
					// object. The edited copies are handed to StageReplacements for the commit, and
					// whole-selected objects are included.
					SurfaceSelection surfaceSelection = new SurfaceSelection(alsatiaSurfaceObject.Id, alsatiaSurfaceObject.Duplicate(true));
					selections.Add(surfaceSelection);
					surfaceSelection.surface.FlipSelectedFaces();
				}
			}
			// Staging must come before the commit, because the commit applies whatever
			// StageReplacements recorded.
			MainPlugIn.Instance.Documents.StageReplacements(selections);
			// The commit's result is kept in a local, but the command reports Success whatever it
			// is.
			Rhino.Commands.Result result = CommitSmoothedCommand.ApplySmoothedResultsChecked(doc, mode);
			GizmoController.GetInstance().SetEnabled(true);
			return Rhino.Commands.Result.Success;
		}
	}
}
