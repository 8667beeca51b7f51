using System.IO;
using Xunit;

namespace WinAC.Tests
{
	public class FirmwareTests
	{
		[Fact]
		public void ChooseFirmwarePutsPickedPathInTheBox()
		{
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			string file = Path.Combine(dir, "fw.bin");
			File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
			using(var ui = new Ui())
			{
				ui.WithBox(() => ui.Handler("button1_Click"), dialog => Ui.TypeFile(dialog, file));
				Assert.Equal(file, ui.Text("txtFirmwarePath"));
			}
			Directory.Delete(dir, true);
		}
	}
}
