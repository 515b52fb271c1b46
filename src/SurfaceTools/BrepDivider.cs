using System.Collections.Generic;
using Rhino.Geometry;
using Rhino.DocObjects;

namespace SurfaceTools
{
    public class BrepDivider
    {
        #region members

        private int divisionsX;
        private int divisionsY;
        private bool deleteInput;
        private List<Brep> breps;
        /// <summary>
        /// Holds every selected reference, including those that are not Breps.
        /// </summary>
        private ObjRef[] brepsRefs;

        #endregion

        #region constructor

        /// <summary>
        /// A null array throws in the loop below. Defaults are 4 by 4 divisions, and the input is
        /// kept.
        /// </summary>
        public BrepDivider(ObjRef[] objRefs)
        {
            //Initializing the values.
            this.BrepsRefs = objRefs;
            this.DivisionsX = 4;
            this.DivisionsY = 4;
            this.DeleteInput = false;
            // Must exist before the loop, which adds to it.
            this.Breps = new List<Brep>();

            foreach (ObjRef objRef in objRefs)
            {
                // References whose geometry is null or not a Brep are skipped. They stay in
                // BrepsRefs, so indices in Breps need not match indices in BrepsRefs.
                if (objRef.Geometry() is Brep)
                {
                    this.Breps.Add(objRef.Brep());
                }
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// get and set the DivisionsX
        /// </summary>
        public int DivisionsX
        {
            get { return this.divisionsX; }
            set { this.divisionsX = value; }
        }

        /// <summary>
        /// get and set the DivisionsY
        /// </summary>
        public int DivisionsY
        {
            get { return this.divisionsY; }
            set { this.divisionsY = value; }
        }

        /// <summary>
        /// get and set the deleteInput
        /// </summary>
        public bool DeleteInput
        {
            get { return this.deleteInput; }
            set { this.deleteInput = value; }
        }

        /// <summary>
        /// get and set the Breps
        /// </summary>
        public List<Brep> Breps
        {
            get { return this.breps; }
            set { this.breps = value; }
        }

        /// <summary>
        /// get and set the BrepsRefs
        /// </summary>
        public ObjRef[] BrepsRefs
        {
            get { return this.brepsRefs; }
            set { this.brepsRefs = value; }
        }

        #endregion

    }
}
