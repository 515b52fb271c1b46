/*
 * Groups the parameters of a wall: a distance, a division count and three crease switches. Each
 * property reads and writes its own backing field with no checks or side effects, so zero or
 * negative values are kept as given.
 */
using Rhino.Geometry;


namespace SurfaceTools
{
    public class WallSettings
    {
        #region members

        private double distance;
        private int divisions;
        private bool creaseWall;
        private bool creaseBottom;
        private bool creaseTop;

        #endregion

        #region constructor

        /// <summary>
        /// Defaults are a distance of 5.0, 4 divisions and all three crease flags off; they are
        /// assigned through the properties, which only set the fields.
        /// </summary>
        public WallSettings()
        {
            this.Distance = 5.0;
            this.Divisions = 4;

            this.CreaseBottom = false;
            this.CreaseTop = false;
            this.CreaseWall = false;
        }

        #endregion

        #region properties

        public double Distance
        {
            set { distance = value; }
            get { return distance; }
        }

        public int Divisions
        {
            set { divisions = value; }
            get { return divisions; }
        }

        public bool CreaseWall
        {
            set { creaseWall = value; }
            get { return creaseWall; }
        }

        public bool CreaseBottom
        {
            set { creaseBottom = value; }
            get { return creaseBottom; }
        }

        public bool CreaseTop
        {
            get { return creaseTop; }
            set { creaseTop = value; }
        }

        #endregion
    }
}
