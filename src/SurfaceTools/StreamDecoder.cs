/*
 * Turns a resource stream into bytes. It skips a three-byte header, reads a flag byte and inverts
 * it. The 2 bit selects DES decryption of the rest of the stream, and the 8 bit selects Deflate
 * inflation of the (possibly decrypted) data. Output goes into two shared static MemoryStreams, so
 * DecodeSynchronized wraps the work in a lock. With neither bit set, the remaining raw bytes are
 * returned.
 */
using System; using System.Text; using System.IO; using System.Reflection; using System.Runtime.CompilerServices; using System.Diagnostics; using System.Globalization; using System.Security.Cryptography; using System.Collections; using System.Configuration; using System.Resources;
using System.IO.Compression;
namespace SurfaceTools
{
		internal class StreamDecoder
		{
			/// <summary>
			/// Serializes use of the two static buffers across threads.
			/// </summary>
			private static readonly object syncRoot;
			private static readonly int decryptCapacity;
			private static readonly int inflateCapacity;
			private static readonly MemoryStream decryptBuffer;
			private static readonly MemoryStream inflateBuffer;
			static StreamDecoder ()
			{
				decryptBuffer = null;
				inflateBuffer = null;
				decryptCapacity = System.Int32.MaxValue;
				inflateCapacity = System.Int32.MinValue;
				decryptBuffer = new MemoryStream (0);
				inflateBuffer = new MemoryStream (0);
				syncRoot = new object ();
			}
			public StreamDecoder ()
			{
			}

			/// <summary>
			/// Parses the eight-byte public key token from the assembly's full name. It returns
			/// null when the token is absent, is "null", or fails to parse. The 16 hex digits are
			/// parsed as a long, and BitConverter gives machine-order bytes, so Reverse restores
			/// the textual byte order on little-endian hardware.
			/// </summary>
			private static byte[] GetPublicKeyToken (System.Reflection.Assembly assembly)
			{
				try			
				{
					string fullName = assembly.FullName;
					int index = fullName.IndexOf ("PublicKeyToken=");
					if (index < 0)
						index = fullName.IndexOf ("publickeytoken=");
					if (index < 0) return null;
					// 15 is the length of "PublicKeyToken=", so index now points at the first
					// token character.
					index = index + 15;
					if (fullName [index] == 'n' || fullName [index] == 'N') return null;
					string token = fullName.Substring (index, 16);
					long value = System.Int64.Parse (token, System.Globalization.NumberStyles.HexNumber);
					byte[] bytes = System.BitConverter.GetBytes (value);
					System.Array.Reverse (bytes);
					return bytes;
				}catch{}
				return null;
			}

			internal static byte[] DecodeSynchronized (Stream stream)
			{
				byte[] result;
				lock (syncRoot)
				{
					result = DecodeStream (97L, stream);
				}
				return result;
			}
			/// <summary>
			/// If the locked call throws HostProtectionException, decoding is retried on the same
			/// stream without taking the lock.
			/// </summary>
			internal static byte[] DecodeWithFallback (long tag, Stream stream)
			{
				try
				{
					return DecodeSynchronized (stream);
				}catch (System.Security.HostProtectionException)
				{
					return DecodeStream (97L, stream);
				}
			}
			internal static byte[] DecodeStream (long tag, Stream stream)
			{
				Stream source = stream;
				MemoryStream result = null;
				int skipped;
				// The loop runs for 1, 2 and 3, discarding three header bytes; the next byte holds
				// the flags.
				for (skipped = 1; skipped < 4; skipped++) stream.ReadByte ();
				ushort flags = (ushort) stream.ReadByte ();
				// Flags are stored inverted. For example, a stored 0xF5 becomes 0xFF0A as a
				// ushort, which sets both the 2 bit and the 8 bit.
				flags = (ushort)~flags;
				if ((flags & 2) != 0)
				{
					DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider ();
					byte[] iv = new byte[8];
					// Layout after the flags: the 8-byte IV, then the 8-byte key, then ciphertext
					// up to the stream's end.
					int ivRead = stream.Read (iv, 0, 8);
					des.IV = iv;
					byte[] key = new byte[8];
					int keyRead = stream.Read (key, 0, 8);
					bool keyEmpty = true;
					foreach (byte keyByte in key)
					    if (keyByte != 0) 
					    {
					        keyEmpty = false;
					        break;
					    }
					// When all stored key bytes are zero, the assembly's public key token is used
					// as the key instead.
					if (keyEmpty) key = GetPublicKeyToken (System.Reflection.Assembly.GetExecutingAssembly ());
					des.Key = key;
					if (decryptBuffer == null) if (decryptCapacity == System.Int32.MaxValue) decryptBuffer.Capacity = (int)stream.Length;
					else decryptBuffer.Capacity = decryptCapacity;
					decryptBuffer.Position = 0;
					int lastRead;
					{
						ICryptoTransform decryptor = des.CreateDecryptor ();
						{
							int inputSize = decryptor.InputBlockSize, outputSize = decryptor.OutputBlockSize;
							byte[] outputBlock = new byte[decryptor.OutputBlockSize], inputBlock = new byte[decryptor.InputBlockSize];
							int position = (int)stream.Position;
							// Full blocks go through TransformBlock only while data remains beyond
							// them, so the last block always reaches TransformFinalBlock, which
							// removes padding. For example, with 8-byte blocks, position 20 and
							// length 36, only the block at 20 loops (28+8 is not below 36). Bytes
							// 28 to 35 then go to the final call.
							while (position + inputSize < stream.Length)
							{
								int read = stream.Read (inputBlock, 0, inputSize), written = decryptor.TransformBlock (inputBlock, 0, inputSize, outputBlock, 0);
								decryptBuffer.Write (outputBlock, 0, written);
								position += inputSize;
							}
							lastRead = stream.Read (inputBlock, 0, (int)(stream.Length - position));
							byte[] finalBlock = decryptor.TransformFinalBlock (inputBlock, 0, (int)(stream.Length - position));
							decryptBuffer.Write (finalBlock, 0, finalBlock.Length);
							// Later steps read the decrypted buffer from its start rather than the
							// original stream.
							source = decryptBuffer;
							source.Position = 0;
							result = decryptBuffer;
							
						}
					}
				}
				int remainingRead;
				{
					// Inflation reads from source: the decrypted buffer if decryption ran,
					// otherwise the original stream at its current position.
					if ((flags & 8) != 0)
					{
						if (inflateBuffer == null) if (inflateCapacity == System.Int32.MinValue) inflateBuffer.Capacity = (int)source.Length * 2;
						else inflateBuffer.Capacity = inflateCapacity;
						inflateBuffer.Position = 0;
						DeflateStream inflater = new DeflateStream (source, CompressionMode.Decompress);
						int bufferSize = 1000, read;
						byte[] buffer = new byte[bufferSize];
						do
						{
							read = inflater.Read (buffer, 0, bufferSize);
							if (read > 0) inflateBuffer.Write (buffer, 0, read);
						} while(read >= bufferSize);
						result = inflateBuffer;
					}
					// ToArray copies the buffer's whole contents regardless of its Position.
					if (result != null)
						return result.ToArray ();
					// With no flags set, the bytes after the flag byte are returned unchanged.
					byte[] remaining = new byte[stream.Length - stream.Position];
					remainingRead = stream.Read (remaining, 0, remaining.Length);
					return remaining;
				}
			}
		}

}
