/*
 * Tests choosing a firmware file, sending it in 1024-byte upgrade messages to one AP or to all of
 * them, an AP asking again for a block it missed, and the refusals that send nothing. Each test
 * gets a new temp directory with a 20000-byte random file, removed again by Dispose. Ap objects
 * started with --firmware dir leave what they received there under the name Written builds, so the
 * bytes can be compared with the source. FinishFlashing moves the progress bar on so that a test
 * need not wait out the flashing.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WinAC.Tests
{
	public sealed class FirmwareTests : IDisposable
	{
		readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		readonly string file;
		readonly byte[] firmware = new byte[20000]; //20 blocks, the last one of 544 bytes

		public FirmwareTests()
		{
			Directory.CreateDirectory(dir);
			file = Path.Combine(dir, "fw.bin");
			// Seed 7 gives the same bytes on every run.
			new Random(7).NextBytes(firmware);
			File.WriteAllBytes(file, firmware);
		}

		public void Dispose() { Directory.Delete(dir, true); }

		/// <summary>
		/// The file name is the MAC with its colons removed, e.g. firmware-020000001001.bin.
		/// </summary>
		string Written(Ap ap) { return Path.Combine(dir, "firmware-" + ap.Mac.Replace(":", "") + ".bin"); }

		//selects the AP, picks the firmware in the open dialog and presses the upgrade button
		void Upgrade(Ui ui, Ap ap, string button)
		{
			Ui.WaitUntil(() => ui.Row(ap.Mac) != null);
			ui.Select(ap.Mac);
			// button1 opens the file dialog, which is answered with the path to the firmware.
			ui.WithBox(() => ui.Click("button1"), dialog => Ui.TypeFile(dialog, file));
			ui.Click(button);
		}

		//the AP's flashing (the 60 s progress of __wait_upgrade_done) is cut short by a bar one step from full; then 刷新 is back
		static void FinishFlashing(Ui ui)
		{
			Ui.WaitUntil(() => ui.Status() == "正在升级中，请不要断电。");
			Ui.Run(() => ui.Get<ToolStripProgressBar>("toolStripProgressBar1").Value = 99);
			Ui.WaitUntil(() => ui.Enabled("btnScan"));
		}

		[Fact]
		public void ChooseFirmwarePutsPickedPathInTheBox()
		{
			using(var ui = new Ui())
			{
				ui.WithBox(() => ui.Handler("button1_Click"), dialog => Ui.TypeFile(dialog, file));
				Assert.Equal(file, ui.Text("txtFirmwarePath"));
			}
		}

		[Fact]
		public void UpgradeCurrentApSendsTheFileInBlocks()
		{
			using(var ap = new Ap("02:00:00:00:10:01", "hall", "--firmware", dir))
			using(var other = new Ap("02:00:00:00:10:02", "office", "--firmware", dir))
			using(var ui = new Ui())
			{
				Ui.WaitUntil(() => ui.Row(other.Mac) != null);
				// Becomes true if any status text or btnScan change fires off the window's thread,
				// which InvokeRequired detects.
				bool offThread = false;
				Ui.Run(() =>
				{
					EventHandler watch = (s, e) => offThread |= ui.Form.InvokeRequired;
					ui.Get<ToolStripStatusLabel>("toolStripStatusLabel1").TextChanged += watch;
					ui.Get<Button>("btnScan").EnabledChanged += watch;
				});
				Upgrade(ui, ap, "btnUpgrade");
				Assert.Equal("正在上传文件，请稍等。", ui.Status());
				// A progress value above zero shows that blocks are going out.
				Ui.WaitUntil(() => Ui.Run(() => ui.Get<ToolStripProgressBar>("toolStripProgressBar1").Value) > 0);
				ap.WaitLine("firmware of 20000 bytes written");
				Assert.Equal(firmware, File.ReadAllBytes(Written(ap)));
				var blocks = ui.Wire.FromAc("upgrade");
				// Offsets step by 1024 from 0; block 19 at offset 19456 carries the last 544
				// bytes.
				Assert.Equal(Enumerable.Range(0, 20).Select(i => i * 1024 + ":" + (i < 19 ? 1024 : 544)), blocks.Select(b => b["params"]["offset"] + ":" + b["params"]["size"]));
				Assert.All(blocks, b => Assert.Equal(ap.Mac, (string)b["_target"]));
				FinishFlashing(ui);
				Assert.False(offThread); //the status and 刷新 change on the window's thread only
				// An upgrade of one AP addresses every block to its MAC, so the other AP writes
				// nothing.
				Assert.False(File.Exists(Written(other)));
			}
		}

		[Fact]
		public void UpgradeAllApsReachesEveryAp()
		{
			using(var hall = new Ap("02:00:00:00:11:01", "hall", "--firmware", dir))
			using(var office = new Ap("02:00:00:00:11:02", "office", "--firmware", dir))
			using(var ui = new Ui())
			{
				Ui.WaitUntil(() => ui.Row(office.Mac) != null);
				Upgrade(ui, hall, "btnUpgradeAll");
				hall.WaitLine("firmware of 20000 bytes written");
				office.WaitLine("firmware of 20000 bytes written");
				Assert.Equal(firmware, File.ReadAllBytes(Written(hall)));
				Assert.Equal(firmware, File.ReadAllBytes(Written(office)));
				// Upgrading all APs broadcasts every block.
				Assert.All(ui.Wire.FromAc("upgrade"), b => Assert.Equal("FF:FF:FF:FF:FF:FF", (string)b["_target"]));
				FinishFlashing(ui);
			}
		}

		[Fact]
		public void ApAsksForAMissingPieceAndGetsIt()
		{
			// With --drop 1 the AP misses the block at offset 1024 and asks for it with
			// request_data.
			using(var ap = new Ap("02:00:00:00:12:01", "hall", "--firmware", dir, "--drop", "1"))
			using(var ui = new Ui())
			{
				Upgrade(ui, ap, "btnUpgrade");
				ap.WaitLine("asked for 1024 bytes at offset 1024");
				ap.WaitLine("firmware of 20000 bytes written");
				Assert.Equal(firmware, File.ReadAllBytes(Written(ap)));
				var answer = ui.Wire.WaitFor(m => (string)m["_target"] == ap.Mac && m["result"]?["offset"] != null, "request_data answered");
				// The answer gives total 20000 and the 1024 bytes at offset 1024.
				Assert.Equal(new[] { 20000, 1024, 1024 }, new[] { "total", "offset", "size" }.Select(k => (int)answer["result"][k]));
				FinishFlashing(ui);
			}
		}

		[Fact]
		public void MissingPieceAskedWithoutFirmwareTellsAndTheAcGoesOnReceiving()
		{
			using(var ui = new Ui())
			{
				const string mac = "02:00:00:00:12:02";
				Func<string, JObject, JObject> fromAp = (method, p) => new JObject { { "_source", mac }, { "_target", "FF:FF:FF:FF:FF:FF" },
					{ "type", "ap" }, { "method", method }, { "params", p }, { "id", 1 } };
				// No firmware has been chosen, so this request makes the AC show a message box.
				ui.Wire.Send(fromAp("request_data", new JObject { { "offset", 0 }, { "size", 1024 } }));
				Form box = null;
				Ui.WaitUntil(() => (box = Ui.Run(Ui.OpenBox)) != null);
				try
				{
					//while the box is open, the AP's broadcast is still answered
					ui.Wire.Send(fromAp("broadcast", new JObject { { "version", "1.0" }, { "alias", "lab" }, { "WLAN0_SSID", "lab" } }));
					ui.Wire.WaitFor(m => (string)m["_target"] == mac && (string)m["result"]?["sip"] != null, "broadcast answered");
				}
				finally
				{
					// Closed in finally, so a failed wait does not leave a modal box open for the
					// tests that follow.
					Ui.Run(() => box.Close());
				}
			}
		}

		[Fact]
		public void UpgradeRefusesWithoutApOrFileAndSendsNothing()
		{
			using(var ap = new Ap("02:00:00:00:10:03", "hall", "--firmware", dir))
			using(var ui = new Ui())
			{
				Ui.WaitUntil(() => ui.Row(ap.Mac) != null);
				// Called as a handler while no row is selected.
				Assert.Equal("请先选择要升级AP", ui.Message(() => ui.Handler("btnUpgrade_Click")));
				ui.Select(ap.Mac);
				Assert.Equal("请先选择要升级的文件", ui.Message(() => ui.Click("btnUpgrade")));
				Assert.Equal("请先选择要升级的文件", ui.Message(() => ui.Click("btnUpgradeAll")));
				Thread.Sleep(300);
				Assert.Empty(ui.Wire.FromAc("upgrade"));
				// btnScan stays enabled because no upgrade began.
				Assert.True(ui.Enabled("btnScan"));
			}
		}
	}
}
