/*
 * Holds the inputs for a radial fill: the source curve, a plane, grid divisions, a sweep angle in
 * degrees, a fill pattern and a flip flag. The class only stores these values and adds no checks,
 * so a caller can set negative divisions or any angle.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;

using Alsatia.Kernel.Geometry;

namespace SurfaceTools
{
    public class RadialFillSettings
    {
        #region Variables

        private RadialFillSettings.FillMode fill;
        private Vector3d direction;
        private Curve curve;
        private Plane plane;
        private int divX;
        private int divY;
        private double angleToFill;
        private bool flip;

        #endregion

        #region Constructors

        /// <summary>
        /// The defaults give an 8 by 8 division grid, a full 360-degree sweep, the `Standard`
        /// pattern and no flip.
        /// </summary>
        public RadialFillSettings(Curve curve, Plane plane)
        {
            Curve = curve;
            Plane = plane;
            DivX = 8;
            DivY = 8;
            AngleToFill = 360.0;
            // Unlike the other defaults, the fill mode is written to its field directly instead of
            // through its property; the result is the same.
            fill = RadialFillSettings.FillMode.Standard;
            Flip = false;
        }
        #endregion

        #region Properties

        public Curve Curve
        {
            get { return curve; }
            set { curve = value; }
        }

        public Plane Plane
        {
            get { return plane; }
            set { plane = value; }
        }

        public int DivX
        {
            get { return divX; }
            set { divX = value; }
        }

        public int DivY
        {
            get { return divY; }
            set { divY = value; }
        }

        public double AngleToFill
        {
            get { return angleToFill; }
            set { angleToFill = value; }
        }

        public RadialFillSettings.FillMode Fill
        {
            get { return fill; }
            set { fill = value; }
        }

        public bool Flip
        {
            get { return flip; }
            set { flip = value; }
        }
        #endregion

        /// <summary>
        /// The four fill patterns a caller can choose from; `Standard` is the one the constructor
        /// sets.
        /// </summary>
        public enum FillMode
        {
            Standard,
            Alternating,
            Diagonal,
            Spiral
        }
    }
}
