/*
 * Loads a byte table once, from an embedded resource whose name is kept in Base64. GetString reads
 * a length-prefixed UTF-16 string at a byte offset in that table and interns it, so repeated
 * lookups share one string.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace SurfaceTools
{
    internal class StringResources
    {
        internal static readonly byte[] StringTable;

        static StringResources()
        {
            if (StringTable == null)
            {
                string resourceName = "Q2xheW9vJA==";
                // The resource name is decoded from Base64 and then from UTF-8 before the lookup.
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                StringTable = StreamDecoder.DecodeWithFallback(97L, resourceStream);
            }
        }

        internal static string GetString(int offset)
        {
            int length = 0;
            // A first byte with its high bit clear is itself the length, from 0 to 127 bytes; 0x0A
            // means 10 bytes, which is 5 characters.
            if ((StringTable[offset] & 0x80) == 0)
            {
                length = StringTable[offset];
                offset++;
            }
            else if ((StringTable[offset] & 0x40) == 0)
            {
                length = (StringTable[offset] & 0x7F) << 8;
                length |= StringTable[offset + 1];
                offset += 2;
            }
            else
            {
                length = (StringTable[offset] & 0x3F) << 24;
                length |= StringTable[offset + 1] << 16;
                length |= StringTable[offset + 2] << 8;
                length |= StringTable[offset + 3];
                offset += 4;
            }

            // A zero length returns the empty string without reading text bytes.
            if (length < 1)
                return string.Empty;

            // The length counts bytes, not characters, and Encoding.Unicode reads them as UTF-16
            // little-endian.
            string text = Encoding.Unicode.GetString(StringTable, offset, length);
            return string.Intern(text);
        }
    }
}
