/*
 * Starts mesh editing on a mesh the user picks, unless a mesh edit is already in progress. In that
 * case it does nothing and still reports success.
 */
using System;
using System.Text;
using System.Windows;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;

using Alsatia.Kernel.Geometry;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("5e46d34a-7921-426c-a9e8-352819fc449c")]
    public class MeshSelectCommand : Rhino.Commands.Command
    {
        /// <summary>
        /// Set by the constructor and exposed through `Instance`, so other code can reach the
        /// command object.
        /// </summary>
        private static MeshSelectCommand instance;

        #region Constructor
        public MeshSelectCommand()
        {
            instance = this;
        }
        #endregion

        #region Properties
        public static MeshSelectCommand Instance { get { return instance; } }
        public override string EnglishName { get { return StringResources.GetString(16925); } }
        #endregion

        #region Methods
        /// <summary>
        /// Runcommand which will be executed when the command is called.
        /// </summary>
        protected override Rhino.Commands.Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // When an edit is already running, no prompt is shown and the command returns
            // `Success`.
            if (!MainPlugIn.Instance.Documents.IsEditingMesh)
            {
                ObjRef objRef;
                // The `Result` value is not checked; a null `objRef` is the only sign that nothing
                // was picked.
                RhinoGet.GetOneObject(StringResources.GetString(16950), false, ObjectType.Mesh, out objRef);

                if (objRef == null)
                    return Rhino.Commands.Result.Failure;

                // The mesh geometry and its document object id are both passed, so the edit can be
                // linked to the source object.
                MainPlugIn.Instance.Documents.StartMeshEdit(objRef.Mesh(), objRef.ObjectId);
            }

            return Rhino.Commands.Result.Success;
        }
        #endregion
    }
}
