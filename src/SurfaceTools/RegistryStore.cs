/*
 * Reads and writes string values under one subkey, named by resource 3084, in both
 * HKEY_CURRENT_USER and HKEY_LOCAL_MACHINE. Two more current-user subkeys, named by 3157 and 3236,
 * are read only. Writers skip empty values and create the subkey first if it is missing. Readers
 * return string.Empty when the key or value is absent.
 */
using System; using System.Text; using System.IO; using System.Reflection; using System.Runtime.CompilerServices; using System.Diagnostics; using System.Globalization; using System.Security.Cryptography; using System.Collections; using System.Configuration; using System.Resources;
using Microsoft.Win32;
namespace SurfaceTools
{
	internal static class RegistryStore
	{
		/// <summary>
		/// Null or empty values are ignored rather than written, so this cannot clear a stored
		/// value. Nothing is returned, so a write that is skipped is silent.
		/// </summary>
		internal static void WriteUserValue (string name, string value)
		{
			if (string.IsNullOrEmpty (value))
				return;
			if (!EnsureUserKey ())
				return;
			RegistryKey key = Registry.CurrentUser.OpenSubKey (StringResources.GetString (3084), true);
			if (key != null)
			{
				key.SetValue (name, value);
				key.Close ();
				key.Dispose ();
			}
		}
		/// <summary>
		/// Returns true only after SetValue ran. An empty value, a key that could not be created,
		/// or a key that could not be reopened gives false.
		/// </summary>
		internal static bool WriteMachineValue (string name, string value)
		{
			if (string.IsNullOrEmpty (value))
				return false;
			if (!EnsureMachineKey ())
				return false;
			RegistryKey key = Registry.LocalMachine.OpenSubKey (StringResources.GetString (3084), true);
			if (key != null)
			{
				key.SetValue (name, value);
				key.Close ();
				key.Dispose ();
				return true;
			}
			return false;
		}
		internal static string ReadUserValue (string name)
		{
			// A missing key or value yields string.Empty; the GetValue default keeps ToString from
			// being called on null.
			RegistryKey key = Registry.CurrentUser.OpenSubKey (StringResources.GetString (3084), false);
			string result = string.Empty;
			if (key != null)
				result = key.GetValue (name, string.Empty).ToString ();
			return result;
		}
		internal static string ReadSecondaryUserValue (string name)
		{
			// Same lookup as ReadUserValue, but under the subkey named by resource 3157.
			RegistryKey key = Registry.CurrentUser.OpenSubKey (StringResources.GetString (3157), false);
			string result = string.Empty;
			if (key != null)
				result = key.GetValue (name, string.Empty).ToString ();
			return result;
		}
		internal static string ReadTertiaryUserValue (string name)
		{
			// Same lookup again, under the subkey named by resource 3236.
			RegistryKey key = Registry.CurrentUser.OpenSubKey (StringResources.GetString (3236), false);
			string result = string.Empty;
			if (key != null)
				result = key.GetValue (name, string.Empty).ToString ();
			return result;
		}

		internal static string ReadMachineValue (string name)
		{
			RegistryKey key = Registry.LocalMachine.OpenSubKey (StringResources.GetString (3084), false);
			string result = string.Empty;
			if (key != null)
			{
				result = key.GetValue (name, string.Empty).ToString ();
				key.Close ();
				key.Dispose ();
			}
			return result;
		}
		/// <summary>
		/// Opens the subkey writable to test that it exists and creates it only when that open
		/// returns null. False comes only from a null CreateSubKey result.
		/// </summary>
		private static bool EnsureUserKey ()
		{
			RegistryKey key = Registry.CurrentUser.OpenSubKey (StringResources.GetString (3084), true);
			if (key == null)
			{
				key = Registry.CurrentUser.CreateSubKey (StringResources.GetString (3084));
				if (key == null)
					return false;
			}
			return true;
		}
		private static bool EnsureMachineKey ()
		{
			RegistryKey key = Registry.LocalMachine.OpenSubKey (StringResources.GetString (3084), true);
			if (key == null)
			{
				key = Registry.LocalMachine.CreateSubKey (StringResources.GetString (3084));
				if (key == null)
					return false;
			}
			return true;
		}
	}
}
