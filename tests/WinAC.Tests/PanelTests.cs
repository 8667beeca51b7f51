/*
 * Checks the panel rules with no AP present: the work mode, WAN mode, DHCP server and wireless
 * choices each enable or disable their fields, and a new LAN address moves the DHCP range.
 */
using Xunit;

namespace WinAC.Tests
{
	public class PanelTests
	{
		[Fact]
		public void WorkModeSwitchesWanFieldsAndForcesDhcp()
		{
			using(var ui = new Ui())
			{
				// WAN is set to static first, so the later switch back to route can show its
				// static fields enabled.
				ui.Pick("CboWanMode", 1);
				ui.Pick("CboWorkmode", 1); //AP
				Assert.False(ui.Enabled("CboWanMode"));
				Assert.False(ui.Enabled("ipaddr_wanip"));
				Assert.False(ui.Enabled("ipaddr_wan_dns1"));
				// AP mode forces the DHCP server to index 1 (disabled) and locks its range.
				Assert.Equal(1, ui.Index("CboDhcpdStatus"));
				Assert.False(ui.Enabled("ipaddr_dhcp_start"));

				ui.Pick("CboWorkmode", 0); //route, WAN static
				Assert.True(ui.Enabled("CboWanMode"));
				Assert.True(ui.Enabled("ipaddr_wanip"));
				Assert.True(ui.Enabled("ipaddr_wan_dns2"));
				// Back in route mode the server returns to index 0 and its range opens again.
				Assert.Equal(0, ui.Index("CboDhcpdStatus"));
				Assert.True(ui.Enabled("ipaddr_dhcp_end"));
			}
		}

		[Fact]
		public void WanDhcpServerAndWirelessChoicesEnableTheirFields()
		{
			using(var ui = new Ui())
			{
				ui.Pick("CboWanMode", 1);
				// Static WAN (1) enables the gateway; DHCP (0) disables it.
				Assert.True(ui.Enabled("ipaddr_wangw"));
				ui.Pick("CboWanMode", 0);
				Assert.False(ui.Enabled("ipaddr_wangw"));

				ui.Pick("CboDhcpdStatus", 0);
				Assert.True(ui.Enabled("ipaddr_dhcp_start"));
				ui.Pick("CboDhcpdStatus", 1);
				Assert.False(ui.Enabled("ipaddr_dhcp_start"));

				ui.Pick("CboWirelessStatus", 0);
				Assert.True(ui.Enabled("txtSSID") && ui.Enabled("CboChannel") && ui.Enabled("CboCrypto") && ui.Enabled("txtKey"));
				ui.Pick("CboWirelessStatus", 1);
				Assert.False(ui.Enabled("txtSSID") || ui.Enabled("CboChannel") || ui.Enabled("CboCrypto") || ui.Enabled("txtKey"));
			}
		}

		[Fact]
		public void NewLanIpMovesDhcpRangeIntoItsSubnet()
		{
			using(var ui = new Ui())
			{
				ui.Set("ipaddr_lanmask", "255.255.255.0");
				ui.Set("ipaddr_dhcp_start", "192.168.1.100");
				ui.Set("ipaddr_dhcp_end", "192.168.1.200");
				ui.Set("ipaddr_lanip", "10.0.5.1");
				Assert.Equal("10.0.5.100", ui.Text("ipaddr_dhcp_start"));
				Assert.Equal("10.0.5.200", ui.Text("ipaddr_dhcp_end"));

				//an address not yet whole leaves the range as it is
				ui.Set("ipaddr_lanip", "10.0.");
				Assert.Equal("10.0.5.100", ui.Text("ipaddr_dhcp_start"));
			}
		}
	}
}
