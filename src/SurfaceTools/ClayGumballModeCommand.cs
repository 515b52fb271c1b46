/*
 * Asks the user to choose a gumball mode from four options and applies it to the current document
 * through GizmoController.SetModeForDocument.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;

namespace SurfaceTools
{
	[System.Runtime.InteropServices.Guid("12DC4887-3B27-437D-A6CB-5DA8739CE55F")]
	[Rhino.Commands.CommandStyle(Rhino.Commands.Style.DoNotRepeat | Rhino.Commands.Style.NotUndoable)]
	public class ClayGumballModeCommand : Rhino.Commands.Command
	{
		public override string EnglishName
		{
			get
			{
				return ResourceStrings._ClayGumballMode;
			}
		}

		public override string LocalName
		{
			get
			{
				return UiStrings._ClayGumballMode;
			}
		}

		protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
		{
			// An unlicensed run shows the restriction notice and reports Success without
			// prompting.
			if (!MainPlugIn.Instance.Licensing.IsAllowed())
			{
				MainPlugIn.Instance.Licensing.ShowRestriction();
				return Rhino.Commands.Result.Success;
			}
			Rhino.Input.Custom.GetOption getOption = new Rhino.Input.Custom.GetOption();
			getOption.SetCommandPrompt(UiStrings.Select_gumball_mode);
			// Option indices count from 1 in the order the options are added: Move 1, Scale 2,
			// Rotate 3, None 4. The checks below compare against these fixed numbers, so
			// reordering the AddOption calls changes which mode each choice sets.
			getOption.AddOption(new Rhino.UI.LocalizeStringPair(ResourceStrings.Move, UiStrings.Move));
			int index = getOption.AddOption(new LocalizeStringPair(ResourceStrings.Scale, UiStrings.Scale));
			int index2 = getOption.AddOption(new LocalizeStringPair(ResourceStrings.Rotate, UiStrings.Rotate));
			int index3 = getOption.AddOption(new LocalizeStringPair(ResourceStrings.None, UiStrings.None));
			// Any result other than a chosen option, such as a cancel, returns Cancel before the
			// controller is touched.
			if (getOption.Get() != Rhino.Input.GetResult.Option)
			{
				return Rhino.Commands.Result.Cancel;
			}
			int optionIndex = getOption.OptionIndex();
			// The choice applies only to the document passed in.
			GizmoController gizmoController = GizmoController.GetInstance();
			if (optionIndex == 1)
			{
				gizmoController.SetModeForDocument(GumballMode.Move, doc);
				return Rhino.Commands.Result.Success;
			}
			if (optionIndex == 2)
			{
				gizmoController.SetModeForDocument(GumballMode.Scale, doc);
				return Rhino.Commands.Result.Success;
			}
			if (optionIndex == 3)
			{
				gizmoController.SetModeForDocument(GumballMode.Rotate, doc);
				return Rhino.Commands.Result.Success;
			}
			// Only the None option ends here; a prompt ended without an option returned above and
			// left the mode unchanged.
			gizmoController.SetModeForDocument(GumballMode.None, doc);
			return Rhino.Commands.Result.Success;
		}
	}
}
