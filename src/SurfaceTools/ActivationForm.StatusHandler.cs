/*
 * Declares a parameterless delegate type with no return value, nested in the partial form class.
 */
using System.Windows.Forms;

namespace SurfaceTools
{
	public partial class ActivationForm : Form
	{
		private delegate void ShowStatusHandler();
	}
}
