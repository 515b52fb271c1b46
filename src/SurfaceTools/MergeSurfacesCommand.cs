/*
 * Commits a staged merge under the command name "Clone". It reads the merged result and its source
 * surfaces from the plugin's document state. The merged result replaces the first source in the
 * document, and the remaining sources are deleted in one call. Staging is cleared after a
 * successful commit or a refused replace, but not when nothing is staged or when either staged
 * value is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Alsatia.Kernel.Geometry;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("2904850d-f54d-4aa2-bb51-7b1bfbd3724d"), CommandStyle(Style.DoNotRepeat)]
    public class MergeSurfacesCommand : Command
    {
        static MergeSurfacesCommand _instance;
        public MergeSurfacesCommand()
        {
            _instance = this;
        }

        ///<summary>The only instance of the Clone command.</summary>
        public static MergeSurfacesCommand Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "Clone"; }
        }

        public static Result MergeSurfaces(RhinoDoc doc, RunMode mode)
        {
            AlsatiaSurfaceObject mergedResult;
            List<AlsatiaSurfaceObject> sources;
            // With nothing staged the command returns Result.Nothing and leaves staging untouched.
            bool success = MainPlugIn.Instance.Documents.TryGetStagedMerge(out mergedResult, out sources);

            if (!success)
                return Result.Nothing;

            // A null result or source list yields Failure without clearing staging.
            if (sources == null || mergedResult == null)
                return Result.Failure;

            // The first source's Id becomes the target of Replace, so the merged surface takes
            // that object's place in the document.
            AlsatiaSurfaceObject firstSource = sources[0];

            ObjRef sourceObjRef = new ObjRef(firstSource.Id);

            mergedResult.RefreshMesh();

            // If Replace is refused, no source is deleted.
            bool bReplaced = doc.Objects.Replace(sourceObjRef, mergedResult);
            if (!bReplaced)
            {
                MainPlugIn.Instance.Documents.ClearStaged();
                return Result.Failure;
            }

            // Delete all the other selected objects, if any.
            sources.RemoveAt(0);
            // With three sources, for example, the first is replaced and the other two Ids are
            // deleted together.
            if (sources.Count > 0)
            {
                List<Guid> guids = sources.Select((m) => m.Id).ToList();
                doc.Objects.Delete(guids, true);
            }
            // Pending input state is cleared after both the replace and the deletes have run, or
            // when the replace is refused.
            MainPlugIn.Instance.Documents.ClearStaged();

            return Result.Success;
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            return MergeSurfaces(doc, mode);
        }
    }
}
