/*
 * Drives Form1 through the Ui helpers while Ap objects answer as access points on UDP 12345, and
 * checks the list, the four panels, config pushes, reboot and reset, the CSV save, and the retry
 * and offline rules that timer1, timer2 and timer3 drive. Each test opens its Ap and Ui in using
 * blocks, so the form, its socket and the AP end with the test. Tests that count resends or ticks
 * call StopClocks first, so that only their own Tick calls move the timers. Messages the AC sends
 * are picked out of everything on the wire by method, _target or id.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Timer = System.Windows.Forms.Timer;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WinAC.Tests
{
	//the jobs that talk to APs, with the AP stand-in as the access points
	public class ApTests
	{
		/// <summary>
		/// Fills the account and password that btnSet checks before sending anything;
		/// SetRefusesWithoutApOrRightAdminAndSendsNothing shows that any other or empty value is
		/// refused.
		/// </summary>
		static void Admin(Ui ui)
		{
			ui.Set("txtUserID", "admin");
			ui.Set("txtUserPasword", "admin");
		}

		[Fact]
		public void ScanListsEachApWithItsValues()
		{
			// Hall reports two devices and overrides SSID, cipher and channel. Office changes only
			// mode and LAN address, so its other columns show the defaults in the asserts below:
			// SSID AP_ plus the last two MAC bytes, wpa2, channel 6.
			using(var hall = new Ap("02:00:00:00:02:01", "hall", "--devices", "AA:00:00:00:00:01,AA:00:00:00:00:02",
				"--set", "WLAN0_SSID=guest", "--set", "WLAN0_ENCRYPT=wep", "--set", "cur_channel=11"))
			using(var office = new Ap("02:00:00:00:02:02", "office", "--set", "OP_MODE=ap", "--set", "IP_ADDR=192.168.2.1"))
			using(var ui = new Ui())
			{
				// Both rows must exist before the click, so what the click changes is the user
				// count and not the first arrival of a row.
				Ui.WaitUntil(() => ui.Row(hall.Mac) != null && ui.Row(office.Mac) != null);
				//刷新: the new listing counts the users that get_devs brought
				ui.Click("btnScan");
				// Index 6 is the user count; it reads 2 only once the get_devs answer has come in.
				Ui.WaitUntil(() => ui.Row(hall.Mac)?[6] == "2" && ui.Row(office.Mac) != null);
				// Columns in order: alias, SSID, IP, MAC, crypto, channel, users, status.
				Assert.Equal(new[] { "hall", "guest", "10.0.0.2", hall.Mac, "wep", "11", "2", "在线" }, ui.Row(hall.Mac));
				Assert.Equal(new[] { "office", "AP_0202", "192.168.2.1", office.Mac, "wpa2", "6", "0", "在线" }, ui.Row(office.Mac));
			}
		}

		[Fact]
		public void RegisterAndBroadcastFromAnApAreAnswered()
		{
			// The Ui opens before the Ap here, so the AP's register and broadcast reach an AC that
			// is already listening, and the answers can be matched by _target.
			using(var ui = new Ui())
			using(var ap = new Ap("02:00:00:00:03:01", "stairs", "--version", "2.1.0"))
			{
				// The answer to register carries result.msg "ok"; the broadcast answer is told
				// apart by its result.sip.
				ui.Wire.WaitFor(m => (string)m["_target"] == ap.Mac && (string)m["result"]?["msg"] == "ok", "register answered");
				Ui.WaitUntil(() => ui.Row(ap.Mac) != null);
				ui.Wire.WaitFor(m => (string)m["_target"] == ap.Mac && (string)m["result"]?["sip"] != null, "broadcast answered");
				// Selecting the row copies the alias and the version the AP sent into the panel.
				ui.Select(ap.Mac);
				Assert.Equal("stairs", ui.Text("txtAlias"));
				Assert.Equal("2.1.0", ui.Text("txtSoftversion"));
			}
		}

		[Fact]
		public void MessagesWaitForTheWindowsThreadAndEndWithIt()
		{
			using(var ui = new Ui())
			{
				const string mac = "02:00:00:00:03:02";
				// Only the broadcast answer carries result.sip, so this picks it out of anything
				// else sent to that MAC.
				Func<JObject, bool> answer = m => (string)m["_target"] == mac && (string)m["result"]?["sip"] != null;
				//the window's thread is busy while an AP's broadcast comes: the program leaves it until the window is free
				bool early = Ui.Run(() =>
				{
					// Sent from inside Ui.Run, so the window's thread stays held for the whole
					// lambda, the one-second sleep included.
					ui.Wire.Send(new JObject { { "_source", mac }, { "_target", "FF:FF:FF:FF:FF:FF" }, { "type", "ap" }, { "method", "broadcast" },
						{ "params", new JObject { { "version", "1.0" }, { "alias", "attic" }, { "WLAN0_SSID", "attic" } } }, { "id", 1 } });
					ui.Wire.WaitFor(m => (string)m["_source"] == mac, "the broadcast");
					Thread.Sleep(1000);
					// An answer seen while the thread is still held would mean the message was
					// handled off the window's thread.
					return ui.Wire.Seen.Any(answer);
				});
				Assert.False(early);
				// Once Run returns the thread is free, and the held broadcast must then be
				// answered.
				ui.Wire.WaitFor(answer, "broadcast answered");

				//the user closes the window while the socket stays open: a message that still comes lets no exception
				//out of the socket's thread (this test host, unlike the program, would not die of it)
				Ui.Run(() => ui.Form.Close());
				// Calls the receive handler directly with a finished task, as the socket would
				// after the form has closed; Invoke rethrows anything the handler lets out, which
				// fails the test.
				typeof(Form1).GetMethod("UdpOnRecv", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ui.Form, new object[] { Task.FromResult(0) });
			}
		}

		[Fact]
		public void SelectingAnApFillsTheFourPanels()
		{
			// Each --set moves a value away from its default, so the indexes below show that the
			// values were mapped and not left alone.
			using(var ap = new Ap("02:00:00:00:04:01", "lab", "--version", "1.2.3", "--set", "WAN_DHCP=static",
				"--set", "WAN_MAC_ADDR=02:00:00:00:04:0F", "--set", "DHCP=DHCP_DISABLED", "--set", "WLAN0_CHANNEL=3",
				"--set", "WLAN0_ENCRYPT=wpa", "--set", "WLAN0_WLAN_DISABLED=1"))
			using(var ui = new Ui())
			{
				Ui.WaitUntil(() => ui.Row(ap.Mac) != null);
				ui.Select(ap.Mac);
				Assert.Equal(new[] { "lab", "1.2.3" }, new[] { ui.Text("txtAlias"), ui.Text("txtSoftversion") });
				// Expected indexes: work mode 0 (route), WAN 1 for static, DHCP server 1 for
				// DHCP_DISABLED, wireless 1 for WLAN0_WLAN_DISABLED=1, channel 3, crypto 2 for
				// wpa.
				Assert.Equal(new[] { 0, 1, 1, 1, 3, 2 }, new[] { "CboWorkmode", "CboWanMode", "CboDhcpdStatus", "CboWirelessStatus", "CboChannel", "CboCrypto" }.Select(ui.Index));
				Assert.Equal(new[] { "10.0.0.2", "255.255.255.0", "10.0.0.1", "10.0.0.1", "0.0.0.0", "02:00:00:00:04:0F" },
					new[] { "ipaddr_wanip", "ipaddr_wanmask", "ipaddr_wangw", "ipaddr_wan_dns1", "ipaddr_wan_dns2", "MacBoxWanMac" }.Select(ui.Text));
				// The LAN MAC box shows the AP's own MAC.
				Assert.Equal(new[] { "192.168.1.1", "255.255.255.0", "192.168.1.100", "192.168.1.200", ap.Mac },
					new[] { "ipaddr_lanip", "ipaddr_lanmask", "ipaddr_dhcp_start", "ipaddr_dhcp_end", "MacBoxLANMAC" }.Select(ui.Text));
				// The default SSID AP_0401 is built from the MAC's last two bytes 04:01.
				Assert.Equal(new[] { "AP_0401", "12345678" }, new[] { ui.Text("txtSSID"), ui.Text("txtKey") });
				// btnSet starts disabled (see StartTests) and selecting an AP enables it.
				Assert.True(ui.Enabled("btnSet"));
			}
		}

		[Fact]
		public void SetPushesEveryFieldAndTheApTakesIt()
		{
			using(var ap = new Ap("02:00:00:00:06:01", "hall"))
			using(var ui = new Ui())
			{
				Ui.WaitUntil(() => ui.Row(ap.Mac) != null);
				ui.Select(ap.Mac);
				Admin(ui);
				ui.Set("txtAlias", "lobby");
				ui.Set("txtChangeUserID", "root");
				ui.Set("txtChangeUserPassword", "secret");
				// Index 1 is static, so the WAN address fields set below are sent.
				ui.Pick("CboWanMode", 1);
				ui.Set("ipaddr_wanip", "10.1.1.5");
				ui.Set("ipaddr_wanmask", "255.255.0.0");
				ui.Set("ipaddr_wangw", "10.1.1.1");
				ui.Set("ipaddr_wan_dns1", "10.1.1.2");
				ui.Set("ipaddr_wan_dns2", "10.1.1.3");
				ui.Set("MacBoxWanMac", "02:00:00:00:06:0F");
				ui.Set("ipaddr_lanip", "192.168.9.1");
				// Index 1 is DHCP_DISABLED.
				ui.Pick("CboDhcpdStatus", 1);
				ui.Set("MacBoxLANMAC", "02:00:00:00:06:0E");
				ui.Set("txtSSID", "lobby-net");
				ui.Pick("CboChannel", 11);
				ui.Pick("CboCrypto", 2);
				ui.Set("txtKey", "pass-word");
				ui.Click("btnSet");

				// The params are joined in property order, so the assert checks the order of the
				// keys as well as their values.
				var sent = (JObject)ui.Wire.WaitFromAc("push_wl_config")["params"];
				Assert.Equal(
					"alias=lobby OP_MODE=route USER_NAME=root USER_PASSWORD=secret WAN_DHCP=static WAN_IP_ADDR=10.1.1.5 " +
					"WAN_SUBNET_MASK=255.255.0.0 WAN_DEFAULT_GATEWAY=10.1.1.1 DNS1=10.1.1.2 DNS2=10.1.1.3 " +
					"WAN_MAC_ADDR=02:00:00:00:06:0F IP_ADDR=192.168.9.1 SUBNET_MASK=255.255.255.0 DHCP=DHCP_DISABLED " +
					"DHCP_CLIENT_START=192.168.9.100 DHCP_CLIENT_END=192.168.9.200 ELAN_MAC_ADDR=02:00:00:00:06:0E " +
					"WLAN0_WLAN_DISABLED=0 WLAN0_SSID=lobby-net WLAN0_CHANNEL=11 WLAN0_ENCRYPT=wpa WLAN0_PASSWD=pass-word",
					string.Join(" ", sent.Properties().Select(p => p.Name + "=" + p.Value)));
				// btnScan comes back once the config-send window ends.
				Ui.WaitUntil(() => ui.Status() == "配置下发成功，等待生效" && ui.Enabled("btnScan"));

				//later pulls show what the AP took; its alias comes with its next broadcast
				Ui.WaitUntil(() => { ui.Tick("timer2"); Thread.Sleep(200); return ui.Row(ap.Mac)[0] == "lobby"; });
				// Take(6) leaves out the user count and the status.
				Assert.Equal(new[] { "lobby", "lobby-net", "10.1.1.5", ap.Mac, "wpa", "11" }, ui.Row(ap.Mac).Take(6));
				Assert.Equal(new[] { "lobby-net", "10.1.1.5", "192.168.9.1" }, new[] { "txtSSID", "ipaddr_wanip", "ipaddr_lanip" }.Select(ui.Text));
				Assert.Equal(new[] { 1, 1, 11 }, new[] { "CboWanMode", "CboDhcpdStatus", "CboChannel" }.Select(ui.Index));
			}
		}

		[Fact]
		public void SetRefusesWithoutApOrRightAdminAndSendsNothing()
		{
			using(var ap = new Ap("02:00:00:00:06:02", "hall"))
			using(var ui = new Ui())
			{
				Ui.WaitUntil(() => ui.Row(ap.Mac) != null);
				// Called as a handler because btnSet is still disabled with no row selected, and
				// PerformClick does nothing on a disabled button.
				Assert.Equal("请在左侧列表选择您要设置的AP。", ui.Message(() => ui.Handler("btnSet_Click")));
				ui.Select(ap.Mac);
				// The checks come in this order: account empty, account wrong, password empty,
				// password wrong; each one stops the set.
				Assert.Equal("请输入管理账号", ui.Message(() => ui.Click("btnSet")));
				ui.Set("txtUserID", "guest");
				Assert.Equal("管理员账号错误", ui.Message(() => ui.Click("btnSet")));
				ui.Set("txtUserID", "admin");
				Assert.Equal("请输入管理密码", ui.Message(() => ui.Click("btnSet")));
				ui.Set("txtUserPasword", "guess");
				Assert.Equal("管理员密码错误", ui.Message(() => ui.Click("btnSet")));
				// The pause gives a push, had one been sent, time to reach the wire before the
				// list is checked.
				Thread.Sleep(300);
				Assert.Empty(ui.Wire.FromAc("push_wl_config"));
			}
		}

		[Fact]
		public void RebootAndFactoryResetReachTheAp()
		{
			using(var ap = new Ap("02:00:00:00:07:01", "attic"))
			using(var ui = new Ui())
			{
				Ui.WaitUntil(() => ui.Row(ap.Mac) != null);
				ui.Select(ap.Mac);
				Admin(ui);
				// A changed SSID goes out with the reboot, so the later scan can show that the AP
				// took the push.
				ui.Set("txtSSID", "changed");
				ui.Check("ChkReboot");
				ui.Click("btnSet");
				ap.WaitLine("reboot answered");
				// is_rebooting is read by reflection from the AC's record for this AP.
				Ui.WaitUntil(() => (bool)ui.Client(ap.Mac, "is_rebooting"));
				Ui.WaitUntil(() => ui.Enabled("btnScan"));
				ui.Click("btnScan");
				// Column 1 is the SSID.
				Ui.WaitUntil(() => ui.Row(ap.Mac)?[1] == "changed");

				ui.Select(ap.Mac);
				Admin(ui);
				// ChkDefault sends load_default; afterwards the SSID returns to AP_0701, the
				// default built from the MAC.
				ui.Check("ChkDefault");
				ui.Click("btnSet");
				ap.WaitLine("load_default answered");
				Ui.WaitUntil(() => ui.Enabled("btnScan"));
				ui.Click("btnScan");
				Ui.WaitUntil(() => ui.Row(ap.Mac)?[1] == "AP_0701");
			}
		}

		[Fact]
		public void SaveWritesCsvOfEveryAp()
		{
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			string file = Path.Combine(dir, "aps.csv");
			// An alias holding a comma and quotes exercises the quoting in CsvFileWriter.WriteRow.
			using(var hall = new Ap("02:00:00:00:08:01", "Hall, \"east\"", "--devices", "AA:00:00:00:00:01"))
			using(var office = new Ap("02:00:00:00:08:02", "office", "--set", "OP_MODE=ap", "--set", "IP_ADDR=192.168.2.1"))
			using(var ui = new Ui())
			{
				Ui.WaitUntil(() => ui.Row(hall.Mac) != null && ui.Row(office.Mac) != null);
				// Waits for hall's one device to reach the AC's devs list, so its users column
				// reads 1 when saved.
				Ui.WaitUntil(() => ((System.Collections.ArrayList)ui.Client(hall.Mac, "devs")).Count == 1);
				ui.WithBox(() => ui.Click("btnSave"), dialog => Ui.TypeFile(dialog, file));
				string[] lines = File.ReadAllLines(file);
				// One header line plus one line for each AP.
				Assert.Equal(3, lines.Length);
				Assert.Equal("alias,AP Name,IP,MAC,Crypto,Channel,users", lines[0]);
				// Because the alias holds a comma and quotes, the field is quoted and each inner
				// quote is doubled.
				Assert.Contains("\"Hall, \"\"east\"\"\",AP_0801,10.0.0.2,02:00:00:00:08:01,wpa2,6,1", lines);
				Assert.Contains("office,AP_0802,192.168.2.1,02:00:00:00:08:02,wpa2,6,0", lines);
			}
			// Runs after the Ui is disposed, once nothing holds the file open.
			Directory.Delete(dir, true);
		}

		[Fact]
		public void SilentApShowsOfflineAfterFiveTicks()
		{
			using(var ap = new Ap("02:00:00:00:13:01", "cellar"))
			using(var ui = new Ui())
			{
				// With the form's timers stopped, only the Tick calls below advance the offline
				// count.
				ui.StopClocks();
				Ui.WaitUntil(() => ui.Row(ap.Mac) != null);
				// Disposing the Ap stops it from sending anything more.
				ap.Dispose(); //it falls silent
				Thread.Sleep(300);
				// Four silent timer3 ticks still leave the row online; the fifth turns it offline.
				ui.Tick("timer3", 4);
				Assert.Equal("在线", ui.Row(ap.Mac)[7]);
				ui.Tick("timer3");
				Assert.Equal("离线", ui.Row(ap.Mac)[7]);
			}
		}

		[Fact]
		public void UnansweredPushIsSentAgainEveryThreeTicksUntilItsRetriesEnd()
		{
			using(var ap = new Ap("02:00:00:00:13:02", "shed"))
			using(var ui = new Ui())
			{
				ui.StopClocks();
				Ui.WaitUntil(() => ui.Row(ap.Mac) != null);
				ui.Select(ap.Mac);
				ap.Dispose(); //it falls silent
				Thread.Sleep(300);
				Admin(ui);
				ui.Click("btnSet");
				// The push's id tells its resends apart from any other push.
				int id = (int)ui.Wire.WaitFromAc("push_wl_config")["id"];
				// Sleeps before counting so that a resend has time to reach the wire.
				Func<int> sent = () => { Thread.Sleep(200); return ui.Wire.FromAc("push_wl_config").Count(m => (int)m["id"] == id); };
				// btnScan stays disabled while the config-send window is open; two timer3 ticks
				// close it.
				Assert.False(ui.Enabled("btnScan"));
				ui.Tick("timer3", 2);
				Assert.True(ui.Enabled("btnScan")); //the config-send window has ended
				Assert.Equal(1, sent());
				ui.Tick("timer3");
				// Resends come on ticks 3, 6, 9 and 12: 1 send after tick 2, 2 after tick 3, still
				// 2 after tick 5, and 5 after tick 12.
				Assert.Equal(2, sent());
				ui.Tick("timer3", 2);
				Assert.Equal(2, sent());
				ui.Tick("timer3", 7);
				Assert.Equal(5, sent());
				ui.Tick("timer3", 12);
				// After tick 12 there are no more resends, so four resends is the limit.
				Assert.Equal(5, sent());
			}
		}

		[Fact]
		public void SetAnsweredWithAnErrorIsNotShownAsSuccess()
		{
			using(var ap = new Ap("02:00:00:00:06:02", "attic"))
			using(var ui = new Ui())
			{
				ui.StopClocks();
				Ui.WaitUntil(() => ui.Row(ap.Mac) != null);
				ui.Select(ap.Mac);
				// With the Ap gone, the only answer to the push is the one the test sends.
				ap.Dispose(); //the answer below comes from the test
				Admin(ui);
				ui.Click("btnSet");
				var push = ui.Wire.WaitFromAc("push_wl_config");
				// The error answer carries the push's id and is addressed to the AC's _source, so
				// the AC matches it to the push.
				ui.Wire.Send(new JObject { { "_source", ap.Mac }, { "_target", push["_source"] }, { "type", "ap" },
					{ "result", null }, { "error", new JObject { { "code", -1 }, { "message", "refused" } } }, { "id", push["id"] } });
				Ui.WaitUntil(() => ui.Enabled("btnScan")); //the answer ends the config-send window
				// The status keeps the sending text and does not switch to the success one.
				Assert.Equal("正在下发配置", ui.Status());
			}
		}

		[Fact]
		public void UnansweredRefreshIsSentOnceMoreThreeTicksAfterItThenLeavesTheQueue()
		{
			using(var ap = new Ap("02:00:00:00:13:04", "loft"))
			using(var ui = new Ui())
			{
				ui.StopClocks();
				// The size of wait_queue in the AC's record for this AP.
				Func<int> waiting = () => ((System.Collections.ArrayList)ui.Client(ap.Mac, "wait_queue")).Count;
				// Starts from an empty queue, so the final count shows that the refresh has left
				// it.
				Ui.WaitUntil(() => ui.Row(ap.Mac) != null && waiting() == 0);
				ap.Dispose(); //it falls silent
				Thread.Sleep(300);
				ui.Tick("timer3", 3); //the AC has run for a while
				// timer2 sends pull_wl_config; first counts that pull and any earlier ones.
				ui.Tick("timer2");
				Func<int> sent = () => { Thread.Sleep(200); return ui.Wire.FromAc("pull_wl_config").Count(m => (string)m["_target"] == ap.Mac); };
				int first = sent();
				ui.Tick("timer3", 2);
				Assert.Equal(first, sent());
				ui.Tick("timer3");
				// One resend on the third tick after the pull, none in the five ticks that follow,
				// and the queue is empty by then.
				Assert.Equal(first + 1, sent());
				ui.Tick("timer3", 5);
				Assert.Equal(first + 1, sent());
				Assert.Equal(0, waiting());
			}
		}

		[Fact]
		public void RebootingApIsLeftOutOfRefreshesForFiveTicks()
		{
			using(var ap = new Ap("02:00:00:00:13:03", "barn"))
			using(var ui = new Ui())
			{
				ui.StopClocks();
				Ui.WaitUntil(() => ui.Row(ap.Mac) != null);
				ui.Select(ap.Mac);
				Admin(ui);
				ui.Check("ChkReboot");
				ui.Click("btnSet");
				// Waits for both the reboot flag and the success status, so the push exchange is
				// over before pulls are counted.
				Ui.WaitUntil(() => (bool)ui.Client(ap.Mac, "is_rebooting") && ui.Status() == "配置下发成功，等待生效");
				Func<int> pulls = () => { Thread.Sleep(200); return ui.Wire.FromAc("pull_wl_config").Count(m => (string)m["_target"] == ap.Mac); };
				int before = pulls();
				// A refresh right after the reboot sends no pull to this AP.
				ui.Tick("timer2");
				Assert.Equal(before, pulls());
				// After five timer3 ticks the AP is no longer skipped, and the next refresh pulls
				// it again.
				ui.Tick("timer3", 5);
				ui.Tick("timer2");
				Assert.Equal(before + 1, pulls());
			}
		}

		[Fact]
		public void TimersRefreshTheListFromTheAp()
		{
			using(var ap = new Ap("02:00:00:00:14:01", "porch", "--devices", "AA:00:00:00:00:01,AA:00:00:00:00:02,AA:00:00:00:00:03"))
			using(var ui = new Ui())
			{
				// Checked before StopClocks: both timers run at 30000 ms from the start.
				Assert.True(Ui.Run(() => ui.Get<Timer>("timer1").Enabled && ui.Get<Timer>("timer2").Enabled));
				Assert.Equal(new[] { 30000, 30000 }, new[] { "timer1", "timer2" }.Select(t => Ui.Run(() => ui.Get<Timer>(t).Interval)));
				ui.StopClocks();
				Ui.WaitUntil(() => ui.Row(ap.Mac) != null);
				// The user count is 0 until a get_devs answer arrives.
				Assert.Equal("0", ui.Row(ap.Mac)[6]);

				//another AC renames the network at the AP; the refreshes bring it and the user count into the list
				ui.Wire.Send(new JObject { { "_source", "02:00:00:00:14:AC" }, { "_target", ap.Mac }, { "type", "ac" },
					{ "method", "push_wl_config" }, { "params", new JObject { { "WLAN0_SSID", "porch-2" } } }, { "id", 9999 } });
				// The push comes from another AC's MAC, so the SSID changes at the AP without this
				// AC being told.
				ap.WaitLine("push_wl_config answered");
				Func<string, int> sent = method => ui.Wire.FromAc(method).Count(m => (string)m["_target"] == ap.Mac);
				// Counts taken before the ticks, so each tick shows up as exactly one more
				// message.
				int devs = sent("get_devs"), pulls = sent("pull_wl_config");
				ui.Tick("timer1");
				Ui.WaitUntil(() => sent("get_devs") == devs + 1);
				ui.Tick("timer2");
				Ui.WaitUntil(() => sent("pull_wl_config") == pulls + 1);
				// The SSID in column 1 comes from the pull and the user count in column 6 from
				// get_devs.
				Ui.WaitUntil(() => ui.Row(ap.Mac)[1] == "porch-2" && ui.Row(ap.Mac)[6] == "3");
			}
		}
	}
}
