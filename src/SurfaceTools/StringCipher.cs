/*
 * Encrypts and decrypts ASCII strings as Base64 text using TripleDES in ECB mode. The key is the
 * MD5 hash of string resource 987. Both methods set the key and mode on one shared provider before
 * each use.
 */
using System; using System.Text; using System.IO; using System.Reflection; using System.Runtime.CompilerServices; using System.Diagnostics; using System.Globalization; using System.Security.Cryptography; using System.Collections; using System.Configuration; using System.Resources;
namespace SurfaceTools
{
	internal static class StringCipher
	{
		private static readonly TripleDESCryptoServiceProvider tripleDes;
		private static readonly System.Security.Cryptography.MD5CryptoServiceProvider md5;
		static StringCipher ()
		{
			tripleDes = new System.Security.Cryptography.TripleDESCryptoServiceProvider ();
			md5 = new System.Security.Cryptography.MD5CryptoServiceProvider ();
		}
		private static byte[] HashKey (string value)
		{
			// MD5 yields 16 bytes, a valid TripleDES key length.
			return md5.ComputeHash (System.Text.Encoding.ASCII.GetBytes (value));
		}
		/// <summary>
		/// Bad Base64, a wrong key or bad padding all end in string.Empty instead of an exception.
		/// </summary>
		public static string Decrypt (string encrypted)
		{
			try
			{
				tripleDes.Key = HashKey (StringResources.GetString (987));
				tripleDes.Mode = System.Security.Cryptography.CipherMode.ECB;
				byte[] data = System.Convert.FromBase64String (encrypted);
				return System.Text.Encoding.ASCII.GetString (tripleDes.CreateDecryptor ().TransformFinalBlock (data, 0, data.Length));
			}catch{}return string.Empty;
		}
		/// <summary>
		/// Unlike Decrypt, errors propagate to the caller; a null plain throws from GetBytes.
		/// </summary>
		public static string Encrypt (string plain)
		{
			tripleDes.Key = HashKey (StringResources.GetString (987));
			tripleDes.Mode = System.Security.Cryptography.CipherMode.ECB;
			byte[] data = System.Text.Encoding.ASCII.GetBytes (plain);
			return System.Convert.ToBase64String (tripleDes.CreateEncryptor ().TransformFinalBlock (data, 0, data.Length));
		}
	}
}
