/*
 * A Rhino command that switches the active document, and every surface in it, to box
 * visualization. Each surface is duplicated and the copy is given the new mode. Each copy is
 * paired with its original's Id and staged as a replacement. CommitSmoothedCommand then applies
 * the staged list. The command is marked not undoable and returns Nothing when no document is
 * active.
 */
using System; using System.Text; using System.IO; using System.Reflection; using System.Runtime.CompilerServices; using System.Diagnostics; using System.Globalization; using System.Security.Cryptography; using System.Collections; using System.Configuration; using System.Resources;
using System.Collections.Generic;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Alsatia.Kernel.Geometry;
using Alsatia.Kernel;
using Rhino.DocObjects;
namespace SurfaceTools
{
	[System.Runtime.InteropServices.Guid ("9293cb43-bd9d-4095-867c-326ef089adc7")]
	[Rhino.Commands.CommandStyle (Rhino.Commands.Style.NotUndoable)]
	public class SecondarySurfaceModeCommand : Rhino.Commands.Command
	{
		public SecondarySurfaceModeCommand ()
		{
			// Each construction overwrites the static field, so Instance returns the most recently
			// created command.
			instance = this;
		}
		private static SecondarySurfaceModeCommand instance;
		public static SecondarySurfaceModeCommand Instance
		{
			get{return instance;}
		}
		public override string EnglishName
		{
			get{return StringResources.GetString (3342);}
		}
		protected override Rhino.Commands.Result RunCommand (RhinoDoc doc, RunMode mode)
		{
			// Bails out with Nothing, not failure, so no mode change or staging happens without an
			// active document.
			if(MainPlugIn.Instance.Documents == null || !MainPlugIn.Instance.Documents.IsActive)
				return Rhino.Commands.Result.Nothing;
			
			List<SurfaceSelection> list = new List<SurfaceSelection>();
			
			MainPlugIn.Instance.Documents.VisualizationMode = VisualizationMode2.Box;
			foreach (Alsatia.Kernel.Geometry.AlsatiaSurfaceObject surface in MainPlugIn.Instance.Documents.Surfaces)
			{
				// Originals are left untouched; only the copies get the new mode, and each copy is
				// keyed by its original's Id for StageReplacements.
				Alsatia.Kernel.Geometry.AlsatiaSurfaceObject copy = surface.Duplicate(false);
					copy.VisualizationMode = VisualizationMode2.Box;
					list.Add(new SurfaceSelection (surface.Id, copy));
			}
			
			MainPlugIn.Instance.Documents.StageReplacements(list);
			// Runs after StageReplacements, so the full list is already staged when it is called.
			CommitSmoothedCommand.ApplySmoothedResultsChecked(doc, mode);
			return Rhino.Commands.Result.Success;
		}
	}
}
