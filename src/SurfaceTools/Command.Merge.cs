/*
 * Passes the selected surface objects to MergedMesh on the document manager after the license
 * check. Unlike the other commands it never prompts: an empty selection returns Nothing. The class
 * carries the ScriptRunner command style.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.Render;
using Alsatia.Kernel.Geometry;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("8ad37c77-9b61-4a7f-8ce9-f26bb47bd51b")]
    [Rhino.Commands.CommandStyleAttribute(Rhino.Commands.Style.ScriptRunner)]
    public class MergeCommand : Command
    {
        public override string EnglishName { get { return ResourceStrings._ClayMerge; } }

        public override string LocalName { get { return UiStrings._ClayMerge; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            //===================================
            if (!MainPlugIn.Instance.Licensing.IsAllowed())
            {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Rhino.Commands.Result.Success;
            }

            //===================================
            List<AlsatiaSurfaceObject> surfaces = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
            // Nothing is passed to MergedMesh when the selection is empty.
            if (surfaces.Count == 0) { return Result.Nothing; }

            //===================================
            MainPlugIn.Instance.Documents.MergedMesh(surfaces);
            return Result.Success;
        }
    }
}
