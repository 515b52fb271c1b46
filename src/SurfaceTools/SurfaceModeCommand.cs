/*
 * A Rhino command that switches the active document, and each of its surfaces, to smooth
 * visualization. Each surface is duplicated, and the copy is set to Smooth and paired with the
 * original's Id. The list is staged as replacements and then applied through
 * CommitSmoothedCommand. The command is not undoable and returns Nothing without an active
 * document.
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
	[Rhino.Commands.CommandStyle (Rhino.Commands.Style.NotUndoable)]
	[System.Runtime.InteropServices.Guid ("53bf9b2b-367f-41e6-b7f2-5b2b01f663cd")]
	public class SurfaceModeCommand : Rhino.Commands.Command
	{
		public SurfaceModeCommand ()
		{
			// Each construction overwrites the static field; Instance returns the latest command
			// object.
			instance = this;
		}
		private static SurfaceModeCommand instance;
		public static SurfaceModeCommand Instance
		{
			get{return instance;}
		}
		public override string EnglishName
		{
			get{return StringResources.GetString (3315);}
		}
		protected override Rhino.Commands.Result RunCommand (RhinoDoc doc, RunMode mode)
		{
			if(MainPlugIn.Instance.Documents == null || !MainPlugIn.Instance.Documents.IsActive)
				return Rhino.Commands.Result.Nothing;
			
			List<SurfaceSelection> list = new List<SurfaceSelection>();
			
			// The document-level mode is set before the per-surface copies are made; an empty
			// Surfaces collection still stages an empty list.
			MainPlugIn.Instance.Documents.VisualizationMode = VisualizationMode2.Smooth;
			foreach (Alsatia.Kernel.Geometry.AlsatiaSurfaceObject surface in MainPlugIn.Instance.Documents.Surfaces)
			{
				Alsatia.Kernel.Geometry.AlsatiaSurfaceObject copy = surface.Duplicate(false);
					copy.VisualizationMode = VisualizationMode2.Smooth;
					list.Add(new SurfaceSelection (surface.Id, copy));
			}
			
			MainPlugIn.Instance.Documents.StageReplacements(list);
			
			// Called only after StageReplacements, so the staged copies are in place first.
			CommitSmoothedCommand.ApplySmoothedResultsChecked(doc, mode);
			
			return Rhino.Commands.Result.Success;
		}
	}
}
