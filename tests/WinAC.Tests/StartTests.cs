/*
 * Checks a freshly opened Form1: its WhereAreYou broadcast on load, title, socket on port 12345,
 * picture, empty AP list, and which controls start enabled.
 */
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace WinAC.Tests
{
	public class StartTests
	{
		[Fact]
		public void MainWindowOpensEmptyAndScansOnLoad()
		{
			using(var ui = new Ui())
			{
				var scan = ui.Wire.WaitFromAc("WhereAreYou");
				Assert.Equal("FF:FF:FF:FF:FF:FF", (string)scan["_target"]);
				Assert.Equal(2, (int)scan["params"]["opcode"]);
				Assert.Equal("无线AP管理系统", ui.Form.Text);
				Assert.Equal(12345, ((IPEndPoint)ui.Get<Socket>("UdpServer").LocalEndPoint).Port);
				Assert.NotNull(Ui.Run(() => ui.Get<PictureBox>("pictureBox1").Image as Bitmap));
				Assert.Equal(0, Ui.Run(() => ui.Get<ListView>("listView1").Items.Count));
				// Before any AP is selected the set button and the panel fields stay disabled.
				Assert.False(ui.Enabled("btnSet"));
				Assert.False(ui.Enabled("txtAlias"));
				Assert.True(ui.Enabled("btnScan"));
			}
		}
	}
}
