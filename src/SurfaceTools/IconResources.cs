// The plug-in's icons and images. Every one here is a blank placeholder of a plain size: the art
// is not part of these sources.
using System.Drawing;

namespace SurfaceTools
{
    /// <summary>
    /// Each property builds a new object every time it is read, so two reads never share an
    /// instance, and a caller that disposes one does not affect another.
    /// </summary>
    internal static class IconResources
    {
        /// <summary>
        /// The single place where images are created; every bitmap and icon below comes from this
        /// method with a fixed pixel size.
        /// </summary>
        private static Bitmap Blank(int width, int height)
        {
            return new Bitmap(width, height);
        }

        /// <summary>
        /// An icon is made from a 32 by 32 bitmap through its native icon handle, so all three
        /// icons have that size.
        /// </summary>
        private static Icon BlankIcon()
        {
            return Icon.FromHandle(Blank(32, 32).GetHicon());
        }

        internal static Icon Alsatia_icon { get { return BlankIcon(); } }
        internal static Icon Alsatia_Analyze { get { return BlankIcon(); } }
        internal static Icon Alsatia_Sets { get { return BlankIcon(); } }

        /// <summary>
        /// About, DistanceGraph, TOOLTIP_GUMBALL and both IMA_ images are not square, so any layout
        /// that places them gets those exact dimensions.
        /// </summary>
        internal static Bitmap About { get { return Blank(500, 342); } }
        internal static Bitmap DistanceGraph { get { return Blank(23, 303); } }
        internal static Bitmap TOOLTIP_GUMBALL { get { return Blank(75, 30); } }
        internal static Bitmap IMA_RING { get { return Blank(100, 149); } }
        internal static Bitmap IMA_RING_SECT { get { return Blank(100, 110); } }

        /// <summary>
        /// Button glyphs are 16 pixels square, and the ICO_OK and ICO_KO marks are 22.
        /// </summary>
        internal static Bitmap ICO_BUTTON_OK { get { return Blank(16, 16); } }
        internal static Bitmap ICO_BUTTON_CANCEL { get { return Blank(16, 16); } }
        internal static Bitmap ICO_BUTTON_HELP { get { return Blank(16, 16); } }
        internal static Bitmap ICO_BUTTON_BASURA { get { return Blank(16, 16); } }
        internal static Bitmap ICO_BUTTON_MES { get { return Blank(16, 16); } }
        internal static Bitmap ICO_OK { get { return Blank(22, 22); } }
        internal static Bitmap ICO_KO { get { return Blank(22, 22); } }

        /// <summary>
        /// The selection-set play and delete images come in on and off pairs, all 24 pixels square.
        /// </summary>
        internal static Bitmap ICO_CG_SELECT_SET_PLAY { get { return Blank(24, 24); } }
        internal static Bitmap ICO_CG_SELECT_SET_PLAY_OFF { get { return Blank(24, 24); } }
        internal static Bitmap ICO_CG_SELECT_SET_DELETE { get { return Blank(24, 24); } }
        internal static Bitmap ICO_CG_SELECT_SET_DELETE_OFF { get { return Blank(24, 24); } }

        /// <summary>
        /// The gumball, pivot, selection-mode, level and display-mode images share the 30 pixel
        /// square size.
        /// </summary>
        internal static Bitmap ICO_GUMBALLMODE_MOVE { get { return Blank(30, 30); } }
        internal static Bitmap ICO_GUMBALLMODE_ROTATE { get { return Blank(30, 30); } }
        internal static Bitmap ICO_GUMBALLMODE_SCALE { get { return Blank(30, 30); } }
        internal static Bitmap ICO_GUMBALLSETPIVOT { get { return Blank(30, 30); } }
        internal static Bitmap ICO_GUMBALLSETPIVOT_LOCKED { get { return Blank(30, 30); } }
        internal static Bitmap ICO_SELECTIONMODE_OBJECT { get { return Blank(30, 30); } }
        internal static Bitmap ICO_SELECTIONMODE_FACE { get { return Blank(30, 30); } }
        internal static Bitmap ICO_SELECTIONMODE_EDGE { get { return Blank(30, 30); } }
        internal static Bitmap ICO_SELECTIONMODE_VERTEX { get { return Blank(30, 30); } }
        internal static Bitmap ICO_GOUP { get { return Blank(30, 30); } }
        internal static Bitmap ICO_GODOWN { get { return Blank(30, 30); } }
        internal static Bitmap ICO_DISPLAYMODE_BASIC { get { return Blank(30, 30); } }
        internal static Bitmap ICO_DISPLAYMODE_SMOOTH { get { return Blank(30, 30); } }
        /// <summary>
        /// The three rectangle variants (plain, on, over) are 35 pixels square.
        /// </summary>
        internal static Bitmap ICO_RECTANGLE35 { get { return Blank(35, 35); } }
        internal static Bitmap ICO_RECTANGLEON35 { get { return Blank(35, 35); } }
        internal static Bitmap ICO_RECTANGLEOVER35 { get { return Blank(35, 35); } }
    }
}
