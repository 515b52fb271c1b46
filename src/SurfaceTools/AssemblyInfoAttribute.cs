/*
 * Declares an attribute whose constructor takes one string and stores nothing.
 */
namespace SurfaceTools {
	class AssemblyInfoAttribute : System.Attribute {
		public AssemblyInfoAttribute(string str) {
		}
	}
}
