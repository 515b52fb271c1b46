using System.IO;

namespace Alsatia.Kernel
{
    internal static class Constantes
    {
        // English name of the host's wireframe display mode.
        public const string wire_frame = "Wireframe";

        // Folder of the plug-in's assembly; the help pages sit in its help folder.
        public static readonly string help_img = Path.GetDirectoryName(typeof(Constantes).Assembly.Location);
    }
}
