/*
 * Asks on the command line under the name "UV" for one of four options, and stores a matching
 * SelectionMode2 value on the plugin's document state. The mapping goes by position only: the
 * first option sets Light, the second Face2, the third Edge2 and the fourth Maximum. Any other
 * index leaves the mode as it was. The command is neither repeatable nor undoable, and it returns
 * Success whatever the user picks.
 */
using System;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("ad86150c-f319-4a15-9589-64108fba77a0"), CommandStyle(Style.DoNotRepeat | Style.NotUndoable)]
    public class SmoothModeCommand : Command
    {
        static SmoothModeCommand _instance;
        public SmoothModeCommand()
        {
            _instance = this;
        }

        ///<summary>The only instance of the UV command.</summary>
        public static SmoothModeCommand Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "UV"; }
        }
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // The prompt offers only options and no other input.
            GetOption mainGetOption = new GetOption();
            mainGetOption.SetCommandPrompt("SubSets of the commands --");

            // 1: "NSeamUVShadedNormalTex"
            string resultDesc = @"NSeamUVShadedNormalTex";
            // The same text serves as both the English and the localized option name.
            mainGetOption.AddOption(new Rhino.UI.LocalizeStringPair(resultDesc, resultDesc));

            // 2: "VSeamUVShadedNormalTexV"
            resultDesc = @"VSeamUVShadedNormalTexV";
            mainGetOption.AddOption(new Rhino.UI.LocalizeStringPair(resultDesc, resultDesc));

            // 3: "TangentTransferOff"
            resultDesc = @"TangentTransferOff";
            mainGetOption.AddOption(new Rhino.UI.LocalizeStringPair(resultDesc, resultDesc));

            // 4: "TangentTransferOn"
            resultDesc = @"TangentTransferOn";
            mainGetOption.AddOption(new Rhino.UI.LocalizeStringPair(resultDesc, resultDesc));

            // The return value of Get is not inspected, so cancelling or pressing Enter only
            // matters through the index read next.
            mainGetOption.Get();

            // Rhino numbers options from 1 in the order they were added, so choosing
            // TangentTransferOff gives 3.
            int optionIndex = mainGetOption.OptionIndex();

            // An index outside 1 to 4 matches no case and leaves SelectionMode2 unchanged.
            switch (optionIndex)
            {
                case 1:
                    MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Light;
                    break;
                case 2:
                    MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Face2;
                    break;
                case 3:
                    MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Edge2;
                    break;
                case 4:
                    MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Maximum;
                    break;
            }

            return Result.Success;
        }
    }
}
