// Stand-in for the third-party MAC address box ISEAGE.May610.Diagrammer.matb, which no package
// registry serves: a TextBox that holds the MAC address text.
using System.Windows.Forms;

namespace ISEAGE.May610.Diagrammer
{
	public class matb : TextBox
	{
	}
}
