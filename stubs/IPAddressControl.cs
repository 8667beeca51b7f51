// Stand-in for the third-party IP address box IPAddressControlLib.IPAddressControl, which no package
// registry serves: a TextBox that holds the dotted address, with the two extra properties the designer sets.
using System.Windows.Forms;

namespace IPAddressControlLib
{
	public class IPAddressControl : TextBox
	{
		public bool AllowInternalTab { get; set; }

		public bool AutoHeight { get; set; }
	}
}
