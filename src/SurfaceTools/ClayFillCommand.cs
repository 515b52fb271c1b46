/*
 * Joins surfaces with JoinSurfaceCommand and commits the result through
 * ApplySmoothedResultsChecked. If the Clay panel is showing a host panel, the command instead
 * clears that panel, clears the selection and ends with Nothing without joining.
 */
using System;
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
	[System.Runtime.InteropServices.Guid("9A217FAA-125F-4205-B958-6C034906883A")]
	public class ClayFillCommand : Rhino.Commands.Command
	{
		public override string EnglishName
		{
			get
			{
				return ResourceStrings._ClayFill;
			}
		}

		public override string LocalName
		{
			get
			{
				return UiStrings._ClayFill;
			}
		}

		protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
		{
			if (!MainPlugIn.Instance.Licensing.IsAllowed())
			{
				MainPlugIn.Instance.Licensing.ShowRestriction();
				return Rhino.Commands.Result.Success;
			}
			ClayPanel clayPanel = ClayPanel.GetInstance();
			if (clayPanel == null)
			{
				return Rhino.Commands.Result.Nothing;
			}
			// Only the first child control is examined, and having any control at all sends the
			// command down the dismiss path.
			if (clayPanel.Controls.Count > 0)
			{
				HostPanel hostPanel = (HostPanel)clayPanel.Controls[0];
				if (hostPanel != null)
				{
					hostPanel.ClearParentControls(false);
				}
				MainPlugIn.Instance.Documents.ClearSelection();
				return Rhino.Commands.Result.Nothing;
			}
			// The join runs before the commit; the commit's result is not returned, and Success is
			// reported.
			JoinSurfaceCommand joinSurfaceCommand = new JoinSurfaceCommand(doc);
			joinSurfaceCommand.Run();
			CommitSmoothedCommand.ApplySmoothedResultsChecked(doc, mode);
			return Rhino.Commands.Result.Success;
		}
	}
}
