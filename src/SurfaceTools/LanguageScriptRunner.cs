/*
 * Builds a Rhino command-line script from the application's current language identifier and runs
 * it. With an argument, the argument is placed between a language-specific prefix and suffix
 * fetched from StringResources. Without one, a whole language-specific script is fetched instead.
 * The method returns true after every run.
 */
using System; using System.Text; using System.IO; using System.Reflection; using System.Runtime.CompilerServices; using System.Diagnostics; using System.Globalization; using System.Security.Cryptography; using System.Collections; using System.Configuration; using System.Resources;
namespace SurfaceTools
{
	internal static class LanguageScriptRunner
	{
		/// <summary>
		/// Null and the empty string both take the no-argument branch.
		/// </summary>
		internal static bool RunLocalizedScript (string argument = null)
		    
		{
			string script;
			int languageId = Rhino.ApplicationSettings.AppearanceSettings.LanguageIdentifier;
			if (!string.IsNullOrEmpty (argument))
			{
				// Identifiers 1034 and 3082 share the same prefix and suffix. The suffix is one of
				// two resources, 1117 or 1231, depending on the identifier. Any identifier not
				// listed gets prefix 1953 with suffix 1117.
				switch(languageId)
				{
					case 1034:
						script = StringResources.GetString (1016) + argument + StringResources.GetString (1117);
						break;
					case 3082:
						script = StringResources.GetString (1016) + argument + StringResources.GetString (1117);
						break;
					case 1041:
						script = StringResources.GetString (1130) + argument + StringResources.GetString (1231);
						break;
					case 1031:
						script = StringResources.GetString (1246) + argument + StringResources.GetString (1231);
						break;
					case 1040:
						script = StringResources.GetString (1347) + argument + StringResources.GetString (1231);
						break;                        
					case 1036:
						script = StringResources.GetString (1448) + argument + StringResources.GetString (1231);
						break;
					case 1042:
						script = StringResources.GetString (1549) + argument + StringResources.GetString (1231);
						break;
					case 1029:
						script = StringResources.GetString (1650) + argument + StringResources.GetString (1231);
						break;                                                
					case 2052:
						script = StringResources.GetString (1751) + argument + StringResources.GetString (1117);
						break;
					case 1028:
						script = StringResources.GetString (1852) + argument + StringResources.GetString (1117);
						break;                        
					default:
						script = StringResources.GetString (1953) + argument + StringResources.GetString (1117);
						break;
				}
			}
			else
			{
				// Mirrors the cases above: 1034 and 3082 again share one resource, and any
				// unlisted identifier uses 2981.
				switch(languageId)
				{
					case 1034:
						script = StringResources.GetString (2054);
						break;
					case 3082:
						script = StringResources.GetString (2054);
						break;
					case 1041:
						script = StringResources.GetString (2157);
						break;
					case 1031:
						script = StringResources.GetString (2260);
						break;
					case 1040:
						script = StringResources.GetString (2363);
						break;                        
					case 1036:
						script = StringResources.GetString (2466);
						break;
					case 1042:
						script = StringResources.GetString (2569);
						break;
					case 1029:
						script = StringResources.GetString (2672);
						break;                                                
					case 2052:
						script = StringResources.GetString (2775);
						break;
					case 1028:
						script = StringResources.GetString (2878);
						break;                        
					default:
						script = StringResources.GetString (2981);
						break;
				}
			}
			// Passing false runs the script without echoing it. The bool that RunScript returns is
			// not passed on, so the caller gets true either way.
			Rhino.RhinoApp.RunScript (script, false);
			return true;
		}
	}
}
