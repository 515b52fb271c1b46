/*
 * Commits staged surface replacements to the Rhino document under the command name "SyncLive".
 * Both static methods read the staged list from the plugin's document state. They then delete each
 * entry that has a null surface, and replace each other entry's object after rebuilding its mesh
 * and restoring its stored selection. Last, they clear the staging. RunCommand uses the checked
 * variant, and the smoothing commands call ApplySmoothedResults directly right after they stage
 * their clones.
 */
using System;
using System.Collections.Generic;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;


namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("d3d0fa74-7fdd-4007-acab-221a831c8d01"), CommandStyle(Style.DoNotRepeat)]
    public class CommitSmoothedCommand : Command
    {

        static CommitSmoothedCommand _instance;
        public CommitSmoothedCommand()
        {
            _instance = this;
        }

        ///<summary>The only instance of the SyncLive command.</summary>
        public static CommitSmoothedCommand Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "SyncLive"; }
        }


        public static Result ApplySmoothedResults(RhinoDoc doc, RunMode mode)
        {
            List<SurfaceSelection> itemInfoList;

            // When nothing is staged the method returns Result.Nothing and does not call
            // ClearStaged.
            bool success = MainPlugIn.Instance.Documents.TryGetStagedReplacements(out itemInfoList);

            if (!success)
                return Result.Nothing;

            foreach (var item in itemInfoList)
            {
                // A staged entry without a surface stands for removal, so its object is deleted
                // rather than replaced.
                if (item.surface == null)
                {
                    doc.Objects.Delete(item.Id,true);

                    continue;
                }

                ObjRef objRef = new ObjRef(item.Id);

                // The mesh is rebuilt before Replace, so the geometry handed to the document
                // matches the staged surface.
                item.surface.RefreshMesh();

                bool success1 = doc.Objects.Replace(objRef, item.surface);
                // The selection is restored from the indices stored with the entry, after the
                // object is swapped in.
                item.surface.SetSelection(item.SelectedIndices);
            }
            // Clearing runs once, after every entry has been deleted or replaced.
            MainPlugIn.Instance.Documents.ClearStaged();

            return Result.Success; ;
        }

        public static Result ApplySmoothedResultsChecked(RhinoDoc doc, RunMode mode)
        {
            List<SurfaceSelection> itemInfoList;

            bool success = MainPlugIn.Instance.Documents.TryGetStagedReplacements(out itemInfoList);

            if (!success)
                return Result.Nothing;

            foreach (var item in itemInfoList)
            {
                if (item.surface == null)
                {
                    doc.Objects.Delete(item.Id, true);

                    continue;
                }

                ObjRef objRef = new ObjRef(item.Id);

                item.surface.RefreshMesh();

                bool success1 = doc.Objects.Replace(objRef, item.surface);

                item.surface.SetSelection(item.SelectedIndices);
            }
            MainPlugIn.Instance.Documents.ClearStaged();

            return Result.Success; ;
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            return ApplySmoothedResultsChecked(doc, mode);
        }
    }
}
