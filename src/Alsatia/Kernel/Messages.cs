/*
 * Holds constant message and label strings in two namespaces as static classes of compile-time
 * constants, so callers read them without any instance; nothing here runs.
 */
namespace Alsatia.Kernel.Geometry.BaseGeometry
{
    /// <summary>
    /// Messages of the kernel's exceptions and notes.
    /// </summary>
    internal static class ConstBackLang
    {
        public const string NAPADJE_ALE_NEMELO = "An edge that was deleted is still listed on a face.";

        public const string NENI_NIC_PRO_SMAZANI = "Nothing to delete.";
    }

    internal static class Strings
    {
        public const string List = "list";

        /// <summary>
        /// Ends with a colon and a space, so the text is meant to be followed by the detail that
        /// callers append.
        /// </summary>
        public const string MethodException = "Error in method: ";
    }
}

namespace Alsatia.Kernel.Geometry
{
    internal static class StaticContent
    {
        public const string ExceptionOperation0 = "The operation failed: ";

        public const string SelItemListEmptyForBridging = "Nothing is selected to bridge.";

        public const string SelMoveProblem = "The selection could not be moved: ";
    }
}
