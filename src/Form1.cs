/*
 * Runs the controller window that finds wireless APs by UDP broadcast, lists their state and
 * edits, reboots or upgrades them. Every message is a UTF-8 JSON object behind a two-byte
 * big-endian length, sent to BroadcastAddress on BROADCAST_PORT and received on that same bound
 * port. UdpOnRecv hops to the window thread, locks ClientList, drops the AC's own packets, finds
 * or creates a Client by its _source MAC and hands the message to RecvRequest or RecvResponse.
 * Requests wait in each Client's wait_queue until a reply with the same id arrives, while timer3
 * counts three-second ticks that drive resends, offline marking and the config and reboot hold
 * periods. Firmware goes out as 1024-byte blocks queued by __fill_upgrade_queue and chained
 * through __send_one_block, and the static is_upgrading flag keeps btnScan off until the progress
 * bar completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using Utility;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Diagnostics;

namespace WinAC
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form
	{
		// packet define
		const int MAGIC_OF_AC  = 305419896;
		const int MAGIC_OF_AP  = 2017792649; 
		const int TCP_LISTEN_PORT = 2356;
		/// <summary>
		/// The socket binds to this port and also sends to it, so APs and the AC share it. The AC
		/// therefore hears its own broadcasts, which UdpOnRecv drops by comparing _source with
		/// AcMac.
		/// </summary>
		const int BROADCAST_PORT = 12345;

		/// <summary>
		/// Ordinals match the CboWorkmode items: ROUTE is index 0 and AP is index 1, which
		/// client_show and CboWorkmode_SelectedIndexChanged rely on.
		/// </summary>
		public enum WorkMode{ROUTE, AP};
		public enum WirelessON{ON,OFF};
		/// <summary>
		/// Ordinals match the five CboCrypto items in order, so btnSet_Click casts SelectedIndex
		/// straight to this type and client_show casts back. CryptoTypeToString gives the spelling
		/// used on the wire.
		/// </summary>
		public enum CrytoType {NONE,WEP,WPA,WPA2,WPA2MIXED};
		/// <summary>
		/// DHCP is 0 and STATIC is 1, matching CboWanMode's items; btnSet_Click compares
		/// SelectedIndex with this ordinal.
		/// </summary>
		public enum WanWorkMode{DHCP,STATIC};
		public enum DhcpdON{ON,OFF};
		
		//protocol define
		const string MACBROADCAST = "FF:FF:FF:FF:FF:FF";

		/// <summary>
		/// Values for the opcode parameter of scan packets: SendScan uses SCAN_OP and SendBind uses
		/// REPLY_OP.
		/// </summary>
		const int BOARD_OP = 0x0000;
		const int REPLY_OP = 0x0001;
		const int SCAN_OP = 0x0002;

		/// <summary>
		/// Numeric command ids; message dispatch in this class switches on the CMD_ method strings
		/// rather than on these values.
		/// </summary>
		const int REGIST = 0x0000;
		const int UNREGIST = 0x0001;
		const int REPORT = 0x0002;
		const int PUSH_WL_CONFIG = 0x0003;
		const int PULL_WL_CONFIG = 0x0004;
		const int GET_AP_STATUS = 0x0005;
		const int GET_DEVS = 0x0006;
		const int GET_SSIDS = 0x0007;
		const int GET_MACS = 0x0008;
		const int PUSH_RULES = 0x0009;
		const int PULL_RULES = 0x000a;
		const int GET_RULES_STATUS = 0x000b;
		const int SET_LED = 0x000b;
		const int PUSH_AC_ADDRESS = 0x000C;
		const int PULL_AC_LIST = 0x000D;
		const int SWITCH_AC = 0x000E;

		/// <summary>
		/// Method names written into the JSON method field. RecvResponse picks its branch from the
		/// method of the stored request it matched by id.
		/// </summary>
		const string CMD_BROADCAST="broadcast";
		const string CMD_REGISTER="register";
		const string CMD_UNREGISTER="unregister";
		const string CMD_REPORT="report";
		const string CMD_REQDATA="request_data";
		/// <summary>
		/// Method of both the broadcast scan and SendBind; APs answering it reach the CMD_SCAN
		/// branch of RecvResponse through BroadcastReqs.
		/// </summary>
		const string CMD_SCAN="WhereAreYou";
		const string CMD_PUSH_WL_CONFIG="push_wl_config";
		const string CMD_PULL_WL_CONFIG="pull_wl_config";
		const string CMD_GET_AP_STATUS="get_ap_status";
		const string CMD_GET_DEVS="get_devs";
		const string CMD_GET_SSIDS="get_ssids";
		const string CMD_GET_MACS="get_macs";
		const string CMD_PUSH_RULES="push_rules";
		const string CMD_GET_RULES_STATUS="get_rules_status";
		const string CMD_SET_LED="set_led";
		const string CMD_DO_REBOOT = "reboot";
		const string CMD_LOAD_DEFAULT = "load_default";
		const string CMD_SWITCH_AC = "switch_ac";

		/// <summary>
		/// Created in SocketInit and stays null if socket creation throws; UdpOnRecv checks for
		/// null before touching it.
		/// </summary>
		Socket UdpServer = null;
		//broadcast address of the AP network: BROADCAST_ADDRESS, 255.255.255.255 when it is unset
		IPAddress BroadcastAddress = IPAddress.Parse(Environment.GetEnvironmentVariable("BROADCAST_ADDRESS") ?? "255.255.255.255");

		public enum ClientStatus
		{
			INIT,FOUND,ONLINE,OFFLINE
		};

		/// <summary>
		/// Text for the list's status column; a value outside the four cases falls through to the
		/// final return.
		/// </summary>
		String ClientStatusToString(ClientStatus s)
		{
			switch(s)
			{
				case ClientStatus.INIT:
					return "正在初始化";
				case ClientStatus.FOUND:
					return "已发现，等待连接";
				case ClientStatus.ONLINE:
					return "在线";
				case ClientStatus.OFFLINE:
					return "离线";
				default:
					break;
			}
			return "未知";
		}

		/// <summary>
		/// State of one AP, keyed by the MAC held in mac. It holds both the last configuration
		/// pulled from the AP and the AC-side bookkeeping: pending requests, deadlines in ticks and
		/// display flags. Instances live in ClientList.
		/// </summary>
		class Client
		{
			//节点有四个状态 初始化 -> 发现 -> 在线 -> 离线
			public ClientStatus status;	
			//节点id
			public string mac;	//节点的物理地址
			// 节点基本信息
			public string name;	//节点主机名
			/// <summary>
			/// Address shown in the list. Scan replies set it from the reported address, and each
			/// pulled config replaces it with wanip in route mode or lanip in AP mode.
			/// </summary>
			public IPAddress ip;	//节点ip地址
			public string alias;	//节点别名
			public string version;	//节点版本号
			public string user_name;//节点控制台用户名
			public string user_password;//节点控制台密码

			// 工作信息 工作模式
			public WorkMode mode;

			//无线配置
			public bool wireless_on;
			public string ssid;
			/// <summary>
			/// channel is the configured value and is used directly as the CboChannel index, where
			/// 0 is the automatic item. cur_channel is the channel the AP reports it is using, and
			/// that is the value the list shows.
			/// </summary>
			public int channel; //配置信道
			public int cur_channel; //当前信道
			public CrytoType crypto;
			public string key;

			//lan相关信息
			public IPAddress lanip;
			public IPAddress lanmask;
			public bool dhcp_on;
			public IPAddress dhcp_start;
			public IPAddress dhcp_end;
			public string lanmac;

			//wan相关信息
			public string wanmac;
			public WanWorkMode wanmode;
			public IPAddress wanip;
			public IPAddress wanmask;
			public IPAddress wangw;
			public IPAddress DNS1;
			public IPAddress DNS2;

			//exchange system's data
			public ArrayList wait_queue;	// 等待send set命令队列
			/// <summary>
			/// Dev entries rebuilt on every get_devs reply; its Count is the user number shown in
			/// the list and written to the CSV.
			/// </summary>
			public ArrayList devs;		// device connected to this ap
					

			/// <summary>
			/// This client's row in listView1, created on first use by client_update_listview.
			/// current_item is compared to it by reference to find the selected client.
			/// </summary>
			ListViewItem _viewitem;
			public bool is_showed;		// 是否在右边显示列表
			/// <summary>
			/// Set when client_update_listview fills the row and cleared by btnScan_Click when it
			/// blanks it. timerbtnScan_Tick refills the rows that are still false one second after
			/// a scan.
			/// </summary>
			public bool is_showed_in_list;

			/// <summary>
			/// Holds the Timeout tick at which UdpOnRecv last heard from this AP. timer3 marks the
			/// client OFFLINE once Timeout minus this value reaches 5.
			/// </summary>
			public int online_timeout; //节点在线倒记时计数器，比如timeout == 3 时，time++, 直到timeout == time, 节点变为离线
			/// <summary>
			/// Tick at which a config push started; timer3 ends the hold after 2 ticks unless a
			/// reply clears is_send_config first.
			/// </summary>
			public int send_config_timeout; //下发配置命令到AP后，到AP生效之前的时间
			public bool is_send_config;	//下发配置期间，这个值为true, 不能进行刷新，否则右侧初始值有问题
			/// <summary>
			/// Tick at which a reboot or load_default reply arrived. timer3 clears is_rebooting 5
			/// ticks later, and until then the periodic pulls skip this client.
			/// </summary>
			public int rebooting_timeout;
			public bool is_rebooting;	// during AP'reboot, cannot refresh
			/// <summary>
			/// Set by a successful pull_wl_config reply and cleared on reboot. Selecting the row
			/// fills the right panel only once this is true, so the panel never shows constructor
			/// defaults.
			/// </summary>
			public bool is_get_wl_config; //got wireless config
			public bool is_upgrading; //now is upgrading, donot send request, due to socket queue is full

			public Client()
			{
				status = ClientStatus.INIT; 
				ip = IPAddress.Parse("0.0.0.0");
				wait_queue = new ArrayList();
				devs = new ArrayList();
				wanip = IPAddress.Parse("0.0.0.0");
				wanmask = IPAddress.Parse("0.0.0.0");
				wangw = IPAddress.Parse("0.0.0.0");
				DNS1 = IPAddress.Parse("0.0.0.0");
				DNS2 = IPAddress.Parse("0.0.0.0");
				wanmac = "00:00:00:00:00:00";
				lanip = IPAddress.Parse("0.0.0.0");
				lanmask = IPAddress.Parse("0.0.0.0");
				dhcp_start = IPAddress.Parse("0.0.0.0");
				dhcp_end = IPAddress.Parse("0.0.0.0");
				lanmac = "00:00:00:00:00:00";
				crypto = CrytoType.NONE;
				_viewitem = null;

				is_showed = false;
				is_showed_in_list = false;

				online_timeout = 0;
				is_get_wl_config = false;
				is_upgrading = false;
			}

			public ListViewItem viewitem
			{
				get{return _viewitem;}
				set{_viewitem= value;}
			}
		} //Client

#region rpc message

		/// <summary>
		/// Classifies an incoming JSON object; json_get_type gives the order of the checks.
		/// </summary>
		public enum RpcType {UNKOWN, REQUEST, RESPONSE, NOTIFY};
		/// <summary>
		/// One message in flight. Because it is a struct, a copy taken from wait_queue must be
		/// written back to the queue for a change to stick. timeout holds the Timeout tick of its
		/// last send, and retry holds the resends left.
		/// </summary>
		struct RpcMsg
		{
			public Client client;
			public byte[] buffer;
			public JObject json;
			public int retry;
			public int timeout;
		}
#endregion

		/// <summary>
		/// Row selected in listView1, or null after a scan. btnSet_Click and the upgrade code map
		/// it back to a Client through client_find_by_viewitem.
		/// </summary>
		ListViewItem current_item = null;
		/// <summary>
		/// All known APs. The list is static and shared by the socket callback, the timers and the
		/// buttons, which lock it while walking it.
		/// </summary>
		static ArrayList ClientList = null;
		/// <summary>
		/// Scan requests sent to the broadcast MAC. Their ids are looked up here when a reply's id
		/// is not in the sender's wait_queue. Entries stay after a match, so several APs answering
		/// the same scan each find it.
		/// </summary>
		static ArrayList BroadcastReqs = null; //broadcast请求, 因为mac为BroadcastAddress, 客户列表中找不到对应的
		/// <summary>
		/// Next request id. json_request takes it post-increment, so the first request carries 0.
		/// </summary>
		int id = 0;		//rpc call id
		/// <summary>
		/// Tick count advanced by timer3 every 3000 ms. Every client deadline is stored as a value
		/// of it, so 5 ticks is about 15 seconds.
		/// </summary>
		int Timeout = 0; // 全局定时器
		/// <summary>
		/// MAC of the first active Ethernet adapter, as formatted by GetAcMac. It is written as
		/// _source on each outgoing message and used to drop the AC's own broadcasts.
		/// </summary>
		string AcMac = null;
		//udpserver 最大接收缓存
		const Int32 buff_size = 4096;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox txtChangeUserPassword;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox txtChangeUserID;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtSoftversion;
		private System.Windows.Forms.ComboBox CboWorkmode;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox txtKey;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.ComboBox CboChannel;
		private System.Windows.Forms.TextBox txtSSID;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader colAPName;
		private System.Windows.Forms.ColumnHeader colIPAddress;
		private System.Windows.Forms.ColumnHeader colMACAddress;
		private System.Windows.Forms.Button btnScan;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnSet;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.TextBox txtUserID;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.TextBox txtUserPasword;

		private ISEAGE.May610.Diagrammer.matb MacBoxWanMac;
		private System.Windows.Forms.Label label24;
		private ISEAGE.May610.Diagrammer.matb MacBoxLANMAC;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
		private System.Diagnostics.EventLog eventLog1;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.ColumnHeader colChannel;
		private System.Windows.Forms.ColumnHeader colSTANumber;
		private System.Windows.Forms.ColumnHeader colOnline;
		private System.Windows.Forms.ColumnHeader colCrypt;
		private System.Windows.Forms.CheckBox ChkDefault;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.CheckBox ChkReboot;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.ComboBox CboWirelessStatus;
		private System.Windows.Forms.ComboBox CboCrypto;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.ComboBox CboWanMode;
		private IPAddressControlLib.IPAddressControl ipaddr_dhcp_end;
		private System.Windows.Forms.Label label27;
		private IPAddressControlLib.IPAddressControl ipaddr_dhcp_start;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.ComboBox CboDhcpdStatus;
		private IPAddressControlLib.IPAddressControl ipaddr_wan_dns2;
		private System.Windows.Forms.Label label19;
		private IPAddressControlLib.IPAddressControl ipaddr_wan_dns1;
		private System.Windows.Forms.Label label18;
		private IPAddressControlLib.IPAddressControl ipaddr_wangw;
		private System.Windows.Forms.Label label17;
		private IPAddressControlLib.IPAddressControl ipaddr_wanmask;
		private System.Windows.Forms.Label label16;
		private IPAddressControlLib.IPAddressControl ipaddr_wanip;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Label label22;
		private IPAddressControlLib.IPAddressControl ipaddr_lanmask;
		private System.Windows.Forms.Label label21;
		private IPAddressControlLib.IPAddressControl ipaddr_lanip;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Timer timer2;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Timer timerbtnScan;
		private System.Windows.Forms.Timer timer3;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.TextBox txtAlias;
		private System.Windows.Forms.ColumnHeader colAlias;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.TextBox txtFirmwarePath;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.ColumnHeader colEnd;
		private System.Windows.Forms.Button btnUpgrade;
		private System.Windows.Forms.Button btnUpgradeAll;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
		private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;

		/// <summary>
		/// InitializeComponent must run before SocketInit, because received messages update
		/// controls. SocketInit then opens the socket and starts the first receive.
		/// </summary>
		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//

			
			InitializeComponent();
			json_test();

			//disable 跨线程访问检查
			Control.CheckForIllegalCrossThreadCalls = false;

			SocketInit();
		}

		/// <summary>
		/// Greys out every editing control and the set button. It runs before a scan, a config push
		/// and an upgrade, so no edit is made against a stale or busy AP; client_show enables them
		/// again.
		/// </summary>
		private void DisableAll()
		{
			txtAlias.Enabled = false;
			txtSoftversion.Enabled = false;
			CboWorkmode.Enabled = false;
			ChkReboot.Enabled = false;
			ChkDefault.Enabled = false;
			txtChangeUserID.Enabled = false;
			txtChangeUserPassword.Enabled = false;
			button1.Enabled = false;
			txtFirmwarePath.Enabled = false;
			btnUpgrade.Enabled = false;	
			btnUpgradeAll.Enabled = false;	
			CboWirelessStatus.Enabled = false;
			txtSSID.Enabled = false;
			CboChannel.Enabled = false;
			CboCrypto.Enabled = false;
			txtKey.Enabled = false;
			CboWanMode.Enabled = false;
			ipaddr_wanip.Enabled = false;
			ipaddr_wanmask.Enabled = false;
			ipaddr_wangw.Enabled = false;
			ipaddr_wan_dns1.Enabled = false;
			ipaddr_wan_dns2.Enabled = false;
			MacBoxWanMac.Enabled = false;
			ipaddr_lanip.Enabled = false;
			ipaddr_lanmask.Enabled = false;
			CboDhcpdStatus.Enabled = false;
			ipaddr_dhcp_start.Enabled = false;
			ipaddr_dhcp_end.Enabled = false;
			MacBoxLANMAC.Enabled = false;
			txtUserID.Enabled = false;
			txtUserPasword.Enabled = false;
			btnSet.Enabled = false;
		}

		/// <summary>
		/// Applies a work mode's rules to the panel. AP mode locks the WAN group and forces DHCP
		/// service off. Route mode unlocks the WAN mode and DNS fields, unlocks the WAN address
		/// fields only for static WAN, and forces DHCP service on. Setting
		/// CboDhcpdStatus.SelectedIndex fires CboDhcpdStatus_SelectedIndexChanged, which enables or
		/// disables the pool fields to match.
		/// </summary>
		private void OnWorkModeChange(WorkMode mode)
		{
			if(mode == WorkMode.AP) //ap mode
			{
				//基本属性
				CboWanMode.Enabled = false;
				ipaddr_wanip.Enabled = false;
				ipaddr_wanmask.Enabled = false;
				ipaddr_wangw.Enabled = false;
				ipaddr_wan_dns1.Enabled = false;
				ipaddr_wan_dns2.Enabled =false;
				MacBoxWanMac.Enabled = false;
				CboDhcpdStatus.Enabled = false;
				CboDhcpdStatus.SelectedIndex = 1; //AP 模式强制设置为关闭
			}
			else //route mode
			{
				CboWanMode.Enabled = true;
				if(CboWanMode.SelectedIndex == 0) //dhcp
				{
					//静态ip才能修改
					ipaddr_wanip.Enabled = false;
					ipaddr_wanmask.Enabled = false;
					ipaddr_wangw.Enabled = false;
				}
				else //static
				{
					//静态ip才能修改
					ipaddr_wanip.Enabled = true;
					ipaddr_wanmask.Enabled = true;
					ipaddr_wangw.Enabled = true;
				}
				ipaddr_wan_dns1.Enabled = true;
				ipaddr_wan_dns2.Enabled =true;

				CboDhcpdStatus.Enabled = true;
				CboDhcpdStatus.SelectedIndex = 0; //ROUTE 模式强制开启
			}
		}

		/// <summary>
		/// Copies a client's pulled settings into the right-hand panel and enables it. Assigning
		/// SelectedIndex fires the combo handlers, so the order matters. CboWorkmode is set first
		/// and its handler forces the DHCP combo; the later assignment from dhcp_on then replaces
		/// that forced value with the AP's own.
		/// </summary>
		private void client_show(Client c)
		{
			txtAlias.Enabled = true;
			txtAlias.Text = c.alias;
			
			txtSoftversion.Enabled = true;
			txtSoftversion.Text = c.version;
			
			CboWorkmode.Enabled = true;			
			if(c.mode == WorkMode.AP)
			{
				CboWorkmode.SelectedIndex = 1; //ap mode
			}
			else
			{
				CboWorkmode.SelectedIndex = 0; //route mode
			}

			ChkReboot.Enabled = true;
			ChkDefault.Enabled = true;

			//管理员账号
			txtChangeUserID.Enabled = true;
			txtChangeUserPassword.Enabled = true;

			txtFirmwarePath.Enabled = true;
			btnUpgrade.Enabled = true;
			btnUpgradeAll.Enabled = true;	

			// 工作模式
			CboWorkmode.Enabled = true;

			//dhcp
			if(c.wanmode == WanWorkMode.DHCP)
			{
				CboWanMode.SelectedIndex = 0;
				//static
			}
			else
			{
				CboWanMode.SelectedIndex = 1;
			}

			ipaddr_wanip.Enabled = true;
			ipaddr_wanip.Text = c.wanip.ToString();

			ipaddr_wanmask.Enabled = true;
			ipaddr_wanmask.Text = c.wanmask.ToString();

			ipaddr_wangw.Enabled = true;
			ipaddr_wangw.Text = c.wangw.ToString();

			ipaddr_wan_dns1.Enabled = true;
			ipaddr_wan_dns1.Text = c.DNS1.ToString();

			ipaddr_wan_dns2.Enabled = true;
			ipaddr_wan_dns2.Text = c.DNS2.ToString();

			MacBoxWanMac.Enabled = true;
			MacBoxWanMac.Text = c.wanmac;

//-----------------------------------

			ipaddr_lanip.Enabled = true;
			ipaddr_lanip.Text = c.lanip.ToString();

			ipaddr_lanmask.Enabled = true;
			ipaddr_lanmask.Text = c.lanmask.ToString();

			CboDhcpdStatus.Enabled = true;
			if(c.dhcp_on)
			{
				CboDhcpdStatus.SelectedIndex = 0;
			}
			else
			{
				CboDhcpdStatus.SelectedIndex = 1;
			}

			ipaddr_dhcp_start.Enabled = true;
			ipaddr_dhcp_start.Text = c.dhcp_start.ToString();

			ipaddr_dhcp_end.Enabled = true;
			ipaddr_dhcp_end.Text = c.dhcp_end.ToString();

			MacBoxLANMAC.Enabled = true;
			MacBoxLANMAC.Text = c.lanmac;


			// 无线配置
			CboWirelessStatus.Enabled = true;
			if(c.wireless_on)
			{
				CboWirelessStatus.SelectedIndex = 0;
			}
			else
			{
				CboWirelessStatus.SelectedIndex = 1;
			}

			txtSSID.Enabled = true;
			txtSSID.Text = c.ssid;

			CboChannel.Enabled = true;
			// channel is used as the index directly: 0 selects the automatic item and 1 to 13
			// select that channel. A value outside 0 to 13 throws ArgumentOutOfRangeException.
			CboChannel.SelectedIndex = c.channel;

			CboCrypto.Enabled = true;
			CboCrypto.SelectedIndex = (int)(c.crypto);

			txtKey.Enabled = true;
			txtKey.Text = c.key;

			//管理员账号
			txtUserID.Enabled = true;
			txtUserPasword.Enabled = true;

			btnSet.Enabled = true;
			button1.Enabled = true;
		}

		/// <summary>
		/// Creates the client's row on first use, with eight cells in column order. It then
		/// overwrites every cell each time, so the row shows the current fields and status text,
		/// and it marks the row as filled for timerbtnScan_Tick.
		/// </summary>
		private void client_update_listview(Client c)
		{
			if(c.viewitem == null)
			{
				//创建视图
				c.viewitem = new ListViewItem(new string[] 
				{
					c.alias,//alias
					c.ssid,//ssid
					c.ip.ToString(),//ip
					c.mac,//mac
					CryptoTypeToString(c.crypto),
					c.cur_channel.ToString(),
					c.devs.Count.ToString(),
					"在线"
				});
				listView1.Items.Add(c.viewitem);
			}
			c.viewitem.Text = c.alias;
			c.viewitem.SubItems[1].Text = c.ssid;	//ssid
			c.viewitem.SubItems[2].Text =  c.ip.ToString(); //ip
			c.viewitem.SubItems[3].Text = c.mac;	//wlanmac
			c.viewitem.SubItems[4].Text = CryptoTypeToString(c.crypto);
			c.viewitem.SubItems[5].Text = c.cur_channel.ToString();
			c.viewitem.SubItems[6].Text =  c.devs.Count.ToString(); //nr_devs
			c.viewitem.SubItems[7].Text = ClientStatusToString(c.status);//online
			c.is_showed_in_list = true;
		}

		//通过id查找client
		private Client client_find_by_id(string mac)
		{
			// Linear search on the MAC text; the first match wins. A null result means the sender
			// is new, and UdpOnRecv answers that by creating a Client.
			foreach(Client c in ClientList)
			{
				if(c.mac == mac)
				{
					Debug.WriteLine("{0}client {1} found", GetCodeLineAndMethodName(), c.mac);
					return c;
				}
			}
			Debug.WriteLine("{0}client not found", GetCodeLineAndMethodName());
			return null;
		}

		//通过视图查找client
		private Client client_find_by_viewitem(ListViewItem item)
		{
			// Matches by object reference against each client's row; the first hit wins.
			foreach(Client c in ClientList)
			{
				if(c.viewitem == item)
				{
					Debug.WriteLine("{0}client {1} found", GetCodeLineAndMethodName(), c.mac);
					return c;
				}
			}
			Debug.WriteLine("{0}client not found", GetCodeLineAndMethodName());
			return null;
		}

		private void client_add(Client c)
		{
			Debug.WriteLine("add client {0}", c.mac);
			ClientList.Add(c);
		}

		private void client_del(Client c)
		{
			ClientList.Remove(c);
		}

		/// <summary>
		/// Socket and parse errors only show their message in the status bar, and the caller
		/// carries on.
		/// </summary>
		private void OnSocketException(Exception e)
		{
			toolStripStatusLabel1.Text = e.Message;
		}

		/// <summary>
		/// Frame 1 is the caller of this method, so the text names the method that logs. The line
		/// number is 0 when no debug symbols are loaded.
		/// </summary>
		public static string GetCodeLineAndMethodName()
		{
			StackTrace trace = new StackTrace(true);
			StackFrame frame = trace.GetFrame(1);//调用者方法
			return string.Format("Method: {0}, Line: {1}", frame.GetMethod().Name, frame.GetFileLineNumber());
		}

		/// <summary>
		/// Returns a string in which each character carries one UTF-8 byte of the input in its low
		/// byte; it is not a decoded string. A character that takes three UTF-8 bytes becomes three
		/// characters, each between 0 and 255.
		/// </summary>
		public static string Utf16ToUtf8(string utf16String)
		{
			string utf8string = string.Empty;
			byte[] GBBytes = System.Text.Encoding.Unicode.GetBytes(utf16String);
			byte[] UTF8Bytes = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.UTF8, GBBytes);
			for (int i = 0; i < UTF8Bytes.Length; i++)
			{
				byte[] UTF8B = new byte[2] { UTF8Bytes[i], 0 };
				utf8string += System.BitConverter.ToChar(UTF8B, 0);
			}
			return utf8string;
		}

		/// <summary>
		/// Picks the first Ethernet adapter whose status is Up and formats its MAC bytes as
		/// two-digit uppercase hex joined by colons; for example, bytes 0x0A and 0xFF give 0A:FF.
		/// It returns null if no adapter qualifies; the rest is console output.
		/// </summary>
		public string GetAcMac()
		{
			IPGlobalProperties computerProperties = IPGlobalProperties.GetIPGlobalProperties();
			NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
			Console.WriteLine("Interface information for {0}.{1}     ",
				computerProperties.HostName, computerProperties.DomainName);
			if (nics == null || nics.Length < 1)
			{
				Console.WriteLine("  No network interfaces found.");
				return null;
			}

			Console.WriteLine("  Number of interfaces .................... : {0}", nics.Length);
			foreach (NetworkInterface adapter in nics)
			{
				if (adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet &&
					adapter.OperationalStatus == OperationalStatus.Up
					)
				{
					IPInterfaceProperties properties = adapter.GetIPProperties();
					Console.WriteLine();
					Console.WriteLine(adapter.Description);
					Console.WriteLine(String.Empty.PadLeft(adapter.Description.Length, '='));
					Console.WriteLine("  Interface type .......................... : {0}", adapter.NetworkInterfaceType);
					Console.Write("  Physical address ........................ : ");
					PhysicalAddress address = adapter.GetPhysicalAddress();
					byte[] bytes = address.GetAddressBytes();
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					for (int i = 0; i < bytes.Length; i++)
					{
						sb.Append(bytes[i].ToString("X2"));
						if (i != bytes.Length - 1)
						{
							sb.Append(":");
						}
					}
					return sb.ToString();
				}
			}
			return null;
		}

		/// <summary>
		/// Passes the MAC text through unchanged; the pulled WAN and LAN MACs go through it.
		/// </summary>
		public string MacParse(string mac)
		{
			return mac;
		}

		/// <summary>
		/// Maps to the spelling used in the WLAN0_ENCRYPT field; unknown values fall back to no.
		/// </summary>
		public string CryptoTypeToString(CrytoType t)
		{
			switch(t)
			{
			case CrytoType.NONE:
				return "no";
			case CrytoType.WEP:
				return "wep";
			case CrytoType.WPA:
				return "wpa";
			case CrytoType.WPA2:
				return "wpa2";
			case CrytoType.WPA2MIXED:
				return "wpa2mixed";
			default:
				return "no";
			}
		}

		/// <summary>
		/// Inverse of CryptoTypeToString. Any unrecognised text, including null, goes to the
		/// default case and maps to NONE, so a bad field does not throw here.
		/// </summary>
		public CrytoType CryptoTypeFromString(string t)
		{
			switch(t)
			{
				case "no":
					return CrytoType.NONE;
				case "wep":
					return CrytoType.WEP;
				case "wpa":
					return CrytoType.WPA;
				case "wpa2":
					return CrytoType.WPA2;
				case "wpa2mixed":
					return CrytoType.WPA2MIXED;
				default:
					return CrytoType.NONE;
			}
		}

		/// <summary>
		/// The checks run in order. Without an id key the message is a notify. With an id, a method
		/// key makes it a request, otherwise a result key makes it a response, otherwise it is
		/// unknown. A key holding JSON null still counts as present.
		/// </summary>
		private RpcType json_get_type(JObject json)
		{
			JToken id, method, result;

			if(!json.TryGetValue("id", out id))
				return RpcType.NOTIFY;
			if(json.TryGetValue("method", out method))
				return RpcType.REQUEST;
			if(json.TryGetValue("result", out result))
				return RpcType.RESPONSE;

			return RpcType.UNKOWN;
		}

		//json request message
		private JObject json_request(string target, string method, JObject param)
		{
			// Envelope shared by all outgoing requests: sender and target MACs, type ac, method,
			// params, and a fresh id that the reply must echo.
			JObject request = new JObject();
			request.Add("_source", AcMac); // AC_mac==>_source
			request.Add("_target", target);
			request.Add("type", "ac");
			request.Add("method", method);
			request.Add("params", param);
			request.Add("id", id++);

			return request;
		}

		private JObject json_response(string target, RpcMsg req, JObject result, JObject error)
		{
			// Echoes the id of the request being answered so the other side can pair them. Both
			// the error and result keys are always written, and either may be null.
			JObject response = new JObject();
			response.Add("_source", AcMac); // AC_mac==>_source
			response.Add("_target", target);
			response.Add("type", "ac");
			response.Add("error", error);
			response.Add("result", result);
			response.Add("id", req.json["id"]);

			return response;
		}

		private JObject json_notify(string target, string method, JObject param)
		{
			// Same envelope as a request but with a null id; the firmware upgrade blocks are built
			// with it.
			JObject notify = new JObject();
			notify.Add("_source", AcMac); // AC_mac==>_source
			notify.Add("_target", target);
			notify.Add("type", "ac");
			notify.Add("method", method);
			notify.Add("params", param);
			notify.Add("id", null);

			return notify;
		}

		/// <summary>
		/// Frames a message as a two-byte big-endian byte count followed by the compact UTF-8 JSON;
		/// a 300-byte body gets the prefix 0x01 0x2C. The count is held in a short, so a body of
		/// 32768 bytes or more does not fit the prefix.
		/// </summary>
		private byte[] json_pack_msg(JObject json)
		{
			string str = json.ToString(Newtonsoft.Json.Formatting.None);

			var data = new List<byte>();

			short len = (short)System.Text.Encoding.UTF8.GetBytes(str).Length;
			data.AddRange(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(len)));
			data.AddRange(System.Text.Encoding.UTF8.GetBytes(str));
			return data.ToArray();
		}

		//send request
		private void SendRequest(Client c, string method, JObject p, int retry)
		{
			// Sends at once, then queues the message with the current tick. RecvResponse can then
			// match the reply by id, and timer3 resends it when it is 3 ticks overdue. A retry of
			// n gives n+1 resends before the entry is dropped, so retry 0 still gets one resend.
			RpcMsg req = new RpcMsg();

			JObject json = json_request(c.mac, method, p);
			Debug.WriteLine("{0}:client={1} send request={2}", GetCodeLineAndMethodName(), c.mac, method);
			req.client = c;
			req.json = json;
			req.buffer = json_pack_msg(json);
			req.retry = retry;
			req.timeout = Timeout;

			UdpSend(req.buffer);

			req.client.wait_queue.Add(req);

			Debug.WriteLine("{0}:client {1} wait_queue {2}", GetCodeLineAndMethodName(), 
				req.client.mac, req.client.wait_queue.Count.ToString());
		}

		/// <summary>
		/// Replies are sent once and not queued, so timer3 never resends a lost reply.
		/// </summary>
		private void SendResponse(Client c, RpcMsg req, JObject result, JObject error)
		{
			JObject json = json_response(c.mac, req, result, error);
			Debug.WriteLine("{0}:client={1} send response={2}", GetCodeLineAndMethodName(), c.mac, json.ToString(Newtonsoft.Json.Formatting.None));

			UdpSend(json_pack_msg(json));
		}


		/// <summary>
		/// Handles a reply from client. The matching request is taken by id from the client's
		/// wait_queue and removed, or, for scan replies, looked up in BroadcastReqs; an unmatched
		/// id is only logged. The branch taken depends on the method of the stored request.
		/// </summary>
		private void RecvResponse(Client client, RpcMsg msg)
		{
			JToken result = msg.json["result"];
			JToken error = msg.json["error"];

			JObject i_result = null;
			if(result.Type == JTokenType.Null && error.Type != JTokenType.Null)
			{
				i_result = null;
			}
			// i_error ends up null only when result is present and error is JSON null; each branch
			// below treats a null i_error as success.
			JObject i_error;
			if(result.Type != JTokenType.Null && error.Type == JTokenType.Null)
			{
				i_error = null;
			}
			else
			{
				i_error = (JObject)(msg.json["error"]);
			}

			//在等待队列中寻找对应消息
			bool found = false;
			JObject req = null;
			// Removing inside the foreach works only because the loop breaks right after the
			// removal.
			foreach(RpcMsg rpc in client.wait_queue)
			{
				if((int)(rpc.json["id"]) == (int)(msg.json["id"]))
				{
					found = true;
					req = rpc.json;
					client.wait_queue.Remove(rpc);
					break;
				}
			}

			//对于Broadcast Response, 内容列表中找不到,在Broadcastreqs寻找
			if(!found)
			{
				foreach(JObject rpc in BroadcastReqs)
				{
					if((int)(rpc["id"]) == (int)(msg.json["id"]))
					{
						found = true;
						req = rpc;
						break;
					}
				}
			}


			if(!found)
			{
				Debug.WriteLine("{0}: id {1} not found", GetCodeLineAndMethodName(), msg.json["id"]);
			}

			if(found)
			{
				switch((string)req["method"])
				{
					// A scan reply from an unknown AP has already produced a new Client in
					// UdpOnRecv. Its basic fields are filled here, and a full config pull and
					// device list are requested.
					case CMD_SCAN:
						//no error
						if(i_error == null)
						{
							i_result = (JObject)result;
							client.version = (string)i_result["version"];
							client.alias = (string)i_result["alias"];
							client.ip = IPAddress.Parse((string)(i_result["address"]));
							client.ssid = (string)(i_result["WLAN0_SSID"]);

							Debug.WriteLine("{0}:client {1}", GetCodeLineAndMethodName(), client.mac);
							SendRequest(client, CMD_PULL_WL_CONFIG, null,0);
							Debug.WriteLine("{0}:client {1}", GetCodeLineAndMethodName(), client.mac);
							SendRequest(client, CMD_GET_DEVS, null,0);
						}
						break;
					// The push has been answered. The hold set in btnSet_Click ends, and btnScan
					// is enabled again unless the static is_upgrading says an upload is running.
					// is_showed is cleared so the next pull redraws the panel with what the AP now
					// reports.
					case CMD_PUSH_WL_CONFIG:
						client.is_send_config = false;
						if(!is_upgrading)
							btnScan.Enabled = true;
						client.is_showed = false; //配置ok后重新show一次
						if(i_error == null)
							toolStripStatusLabel1.Text = "配置下发成功，等待生效";
						
						break;
				//call back for a request
					case CMD_PULL_WL_CONFIG:
						// Copies the AP's full configuration. Addresses go through
						// IPAddress.Parse, so a missing or malformed field throws and the rest of
						// this reply is lost in UdpOnRecv's catch. The panel is redrawn only when
						// this client's row is selected and has not been drawn since is_showed was
						// last reset, so the 30-second pulls do not overwrite edits in progress.
						if(i_error == null)
						{
							i_result = (JObject)(result);

							if((string)(i_result["OP_MODE"]) == "route")
								client.mode = WorkMode.ROUTE;
							else
								client.mode = WorkMode.AP;
							client.user_name = (string)(i_result["USER_NAME"]);
							client.user_password = (string)(i_result["USER_PASSWORD"]);

							if((string)(i_result["WAN_DHCP"]) == "dhcp")
								client.wanmode = WanWorkMode.DHCP;
							else
								client.wanmode = WanWorkMode.STATIC;
							client.wanip = System.Net.IPAddress.Parse((string)(i_result["WAN_IP_ADDR"]));
							client.wanmask = System.Net.IPAddress.Parse((string)(i_result["WAN_SUBNET_MASK"]));
							client.wangw = System.Net.IPAddress.Parse((string)(i_result["WAN_DEFAULT_GATEWAY"]));
							client.DNS1 = System.Net.IPAddress.Parse((string)(i_result["DNS1"]));
							client.DNS2 = System.Net.IPAddress.Parse((string)(i_result["DNS2"]));
							client.wanmac = MacParse((string)(i_result["WAN_MAC_ADDR"]));

							client.lanip = System.Net.IPAddress.Parse((string)(i_result["IP_ADDR"]));
							client.lanmask = System.Net.IPAddress.Parse((string)(i_result["SUBNET_MASK"]));
							
							if((string)(i_result["DHCP"]) == "DHCP_SERVER")
								client.dhcp_on = true;
							else
								client.dhcp_on= false;
							client.dhcp_start = System.Net.IPAddress.Parse((string)(i_result["DHCP_CLIENT_START"]));
							client.dhcp_end = System.Net.IPAddress.Parse((string)(i_result["DHCP_CLIENT_END"]));
							client.lanmac = MacParse((string)(i_result["ELAN_MAC_ADDR"]));

							// The listed IP follows the work mode: the WAN address for a router,
							// the LAN address for an AP. btnSave_Click applies the same rule.
							if(client.mode == WorkMode.ROUTE)
							{
								client.ip = client.wanip;
							}
							else
							{
								client.ip = client.lanip;
							}

							// The AP reports the disabled flag as text, so 0 means wireless is on
							// and any other value means it is off.
							if((string)(i_result["WLAN0_WLAN_DISABLED"]) == "0")
								client.wireless_on = true;
							else
								client.wireless_on = false;
							client.ssid = (string)(i_result["WLAN0_SSID"]);
							client.channel = int.Parse((string)(i_result["WLAN0_CHANNEL"]));
							client.cur_channel = int.Parse((string)(i_result["cur_channel"]));
							client.crypto = CryptoTypeFromString((string)(i_result["WLAN0_ENCRYPT"]));
							client.key = (string)(i_result["WLAN0_PASSWD"]);

							if(current_item != null)
							{
								if(current_item == client.viewitem)
								{
									if(!client.is_showed)
									{
										client_show(client);
										client.is_showed = true;
									}
								}
							}
							client.is_get_wl_config = true;
							//in pull config ok, update view
							client_update_listview(client);
						}
						break;
					case CMD_GET_AP_STATUS:
						if(i_error == null)
						{
						}
						break;
					// Rebuilds the device list from the result array on each reply; the new count
					// reaches the list on the next client_update_listview.
					case CMD_GET_DEVS:
						if(i_error == null)
						{
							client.devs.Clear();
							foreach(JObject dev in result)
							{
								Dev adev = new Dev();
								adev.mac = (string)(dev["mac"]);
								client.devs.Add(adev);
							}
						}
						break;
					case CMD_GET_SSIDS:
						break;
					case CMD_GET_MACS:
						break;
					case CMD_PUSH_RULES:
						break;
					case CMD_GET_RULES_STATUS:
						break;
					case CMD_SET_LED:
						break;
					// Once a reboot or factory reset is accepted, the client is held out of the
					// periodic pulls for 5 ticks. It must deliver a fresh config before the panel
					// shows it again.
					case CMD_DO_REBOOT:
						if(i_error == null)
						{
							client.is_rebooting = true;
							client.rebooting_timeout = Timeout;
							client.is_showed = false; //重启后重新show一次
							client.is_get_wl_config = false;
						}
						break;
					case CMD_LOAD_DEFAULT:
						if(i_error == null)
						{
							client.is_rebooting = true;
							client.rebooting_timeout = Timeout;
							client.is_showed = false; //重启后重新show一次
							client.is_get_wl_config = false;
						}
						break;
				} //end switch
			} //end found
		}

		/// <summary>
		/// Handles requests that APs send to the AC. Each answering branch replies through
		/// SendResponse with the request's id. register also asks for config and devices, and
		/// request_data resends one firmware slice.
		/// </summary>
		private void RecvRequest(Client client, RpcMsg msg)
		{
			string method = (string)(msg.json["method"]);
			JObject param;
			JObject result;

			switch(method)
			{
				// Announcement from an AP: the basic fields are refreshed and the reply carries
				// broadcast IPs for sip and dip.
				case CMD_BROADCAST:
					//update the client's basic info
					param = (JObject)(msg.json["params"]); 
					client.version = (string)param["version"];
					client.alias = (string)param["alias"];
					client.ssid = (string)param["WLAN0_SSID"];
					result = new JObject();
					result.Add("sip", "255.255.255.255");
					result.Add("dip", "255.255.255.255");	
					SendResponse(client, msg, result, null);
					break;
				// register may change the client's mac to the value in params, and later messages
				// are then found under that value by client_find_by_id.
				case CMD_REGISTER:
					param = (JObject)(msg.json["params"]); //parse the msg, update it!!!
					client.mac = (string)param["mac"];
					client.name = (string)param["name"];
					client.version = (string)param["version"];

					//show the right item if the client is a new one
					if(current_item != null && current_item == client.viewitem)
					{
						client_show(client);
						toolStripProgressBar1.Value = 0;
						toolStripStatusLabel1.Text = "";
					}

					//return, for AC has got the RpcMsg, just return "ok" to client
					result = new JObject();
					result.Add("msg", "ok");
					SendResponse(client, msg, result, null);


					//request the info from client
					SendRequest(client, CMD_PULL_WL_CONFIG, null,0);
					SendRequest(client, CMD_GET_DEVS, null,0);
					break;
				// The AP asks for a slice it missed during an upgrade. offset and size come
				// straight from the request, and SendMissing checks them against the file length.
				case CMD_REQDATA:
					param = (JObject)(msg.json["params"]);
					int client_offset = (int)(param["offset"]);
					int client_size = (int)(param["size"]);
					SendMissing(client, msg, client_offset, client_size);
					break;
				default:
					break;
			}
		}

		private void RecvNotify(Client client, RpcMsg msg)
		{
			//nothing
		}

		//异步io: waiting msg
		private void UdpWaitMsg()
		{
			// Starts the first asynchronous receive. Each later receive is started by UdpNextMsg,
			// so one receive is pending at a time.
			RpcMsg data = new RpcMsg();
			data.buffer = new byte[buff_size];
			UdpServer.BeginReceive(data.buffer, 0, data.buffer.Length, SocketFlags.None, 
				new AsyncCallback(UdpOnRecv), data);
		}

		/// <summary>
		/// Every message goes to BroadcastAddress on BROADCAST_PORT, even one meant for a single
		/// AP; the _target field names the intended AP. Send errors go to the status bar instead of
		/// throwing.
		/// </summary>
		private void UdpSend(byte[] buffer)
		{
			try
			{
				Debug.WriteLine("{0}:len={1}", GetCodeLineAndMethodName(), 
					buffer.Length);
				UdpServer.SendTo(buffer, new IPEndPoint(BroadcastAddress, BROADCAST_PORT));
			}
			catch(Exception e)
			{
				OnSocketException(e);
			}
		}

		//socket 回调交给窗口线程: 控件只能在窗口线程修改; true 时调用者返回
		private bool ToWindowThread(AsyncCallback callback, IAsyncResult ar)
		{
			// On the window thread already, so the caller goes on. Otherwise the same callback is
			// queued on the window thread with the same result object, and the caller must return.
			if(!InvokeRequired)
				return false;
			try
			{
				BeginInvoke(callback, ar);
			}
			catch(Exception e)
			{
				OnSocketException(e);
			}
			return true;
		}

		//udpserver 异步接收事件
		private void UdpOnRecv(IAsyncResult ar)
		{
			//在窗口线程处理消息
			if(ToWindowThread(new AsyncCallback(UdpOnRecv), ar))
				return;
			// The lock keeps timer and button code from walking ClientList while a message changes
			// it.
			lock (ClientList)
			{
				// The socket is gone; returning here also stops the receive chain.
				if(UdpServer == null)
				{
					return;
				}

				RpcMsg data = (RpcMsg)ar.AsyncState;
				try
				{
					//udp转换为rpc协议
					int len = UdpServer.EndReceive(ar);

					short ulen;
					// Reads the big-endian length written by json_pack_msg and decodes only that
					// many bytes from offset 2. The zero byte and the firmware data behind an
					// upgrade packet are therefore ignored.
					ulen = IPAddress.NetworkToHostOrder(BitConverter.ToInt16(data.buffer, 0));
					string str = System.Text.Encoding.UTF8.GetString(data.buffer, 2, ulen);
					Debug.WriteLine("UdpOnRecv: len={0} ulen={1}", len, ulen);
					data.json = JObject.Parse(str);

					//查找对应节点，如果没有,创建一个新的
					string client_mac = (string)(data.json["_source"]);
					// The AC's own broadcasts, upgrade blocks included, come back on the bound
					// port and are dropped here. The next receive is started before this early
					// return, because the one at the end of the method is skipped.
					if(client_mac == AcMac) //from AC itself
					{
						UdpNextMsg();
						return; // self
					}

					// An unknown sender becomes a new ONLINE client, so any AP that sends anything
					// is listed even without a prior scan.
					Client client = client_find_by_id(client_mac);
					if (client == null)
					{ 
						client = new Client();
						client.mac = client_mac;
						client.status = ClientStatus.ONLINE;
						client_add(client); //add to list
					}
					
					//update client statua
					if(client.status != ClientStatus.ONLINE)
					{
						client.status = ClientStatus.ONLINE;
					}
					// Any message counts as a sign of life and restarts the 5-tick offline window
					// in timer3.
					client.online_timeout = Timeout;

					data.client = client;
					//分别处理
					if(json_get_type(data.json) == RpcType.REQUEST)
					{
						RecvRequest(client, data);
					}
					else if(json_get_type(data.json) == RpcType.NOTIFY)
					{
						RecvNotify(client, data);
					}
					else if(json_get_type(data.json) == RpcType.RESPONSE)
					{
						RecvResponse(client, data);
					}
					else
					{
						Debug.WriteLine("{0}:not request or reply", GetCodeLineAndMethodName());
					}
				}
				catch(Exception e)
				{
					OnSocketException(e);
				}
			}
			UdpNextMsg();
		}

		//可以接收下一条消息
		private void UdpNextMsg()
		{
			//继续等待下一条消息
			RpcMsg data = new RpcMsg();
			data.client = null;
			data.buffer = new byte[buff_size];
			Debug.WriteLine("wait next msg");
			try
			{
				// A failure here ends the receive chain, and the error is only shown in the status
				// bar.
				UdpServer.BeginReceive(data.buffer,0,data.buffer.Length,SocketFlags.None,new AsyncCallback(UdpOnRecv),data);
			}
			catch(Exception e)
			{
				OnSocketException(e);		
			}
		}

		private void json_test()
		{
			string json = "{'method':'hahah','params':{'test':'ok', 'shit':2}}";
			JObject jo = JObject.Parse(json);
			JToken token;
			if(jo.TryGetValue("method", out token))
			{
			}
			else
			{
			}
			//然后获取params
			JObject params_json = (JObject)(jo["params"]);
		}

		/// <summary>
		/// Like SendScan, but addressed to one AP's MAC in dmac and using REPLY_OP. The request
		/// still targets the broadcast MAC and is stored in BroadcastReqs so the reply can be
		/// matched.
		/// </summary>
		private void SendBind(string dmac)
		{
			JObject param = new JObject(); // 是params, 是json::Value
			param.Add("opcode", REPLY_OP);
			param.Add("magic", MAGIC_OF_AC);
			param.Add("boottm", 0);
			param.Add("smac", "11:22:33:44:55:66");
			param.Add("dmac", dmac);
			param.Add("sip", "255.255.255.255");
			param.Add("dip", "255.255.255.255");

			JObject request = json_request(MACBROADCAST, CMD_SCAN, param);
			byte[] buffer = json_pack_msg(request);

			UdpSend(buffer);

			BroadcastReqs.Add(request);
		}

		/// <summary>
		/// Broadcasts a scan with SCAN_OP and the broadcast dmac; each AP that answers is handled
		/// by the CMD_SCAN branch of RecvResponse.
		/// </summary>
		private void SendScan()
		{
			JObject param = new JObject(); // 是params, 是json::Value
			param.Add("opcode", SCAN_OP);
			param.Add("magic", MAGIC_OF_AC);
			param.Add("boottm", 0);
			param.Add("smac", "11:22:33:44:55:66");
			param.Add("dmac", MACBROADCAST);
			param.Add("sip", "255.255.255.255");
			param.Add("dip", "255.255.255.255");

			JObject request = json_request(MACBROADCAST, CMD_SCAN, param);
			byte[] buffer = json_pack_msg(request);

			UdpSend(buffer);

			BroadcastReqs.Add(request);
		}

		/// <summary>
		/// Sends the slice at offset and advances offset by its size. Each packet is the framed
		/// upgrade notify, one zero byte, then up to 1024 file bytes. A 2500-byte file goes out in
		/// slices of 1024, 1024 and 452 bytes, and a call with offset at the end sends nothing.
		/// </summary>
		private void SendUpgrade(string target, byte[] data, ref int offset)
		{
			int len = data.Length - offset;
			if(len == 0)
				return;
			if(len >= 1024)
				len = 1024;

			JObject param = new JObject(); //  params, 是json::Value
			param.Add("total", data.Length);
			param.Add("offset", offset);
			param.Add("size", len);

			JObject notify = json_notify(target, "upgrade", param);
			byte[] notify_js = json_pack_msg(notify);
			byte[] tail = new byte[1]; //最后一个字节为'\0'
			//组装
			byte[] buffer = new byte[notify_js.Length + 1 + len];
			Array.Copy(notify_js, buffer, notify_js.Length);
			Array.Copy(tail, 0, buffer, notify_js.Length, tail.Length);
			Array.Copy(data, offset, buffer, notify_js.Length + tail.Length, len);

			UdpSend(buffer);

			offset += len;
		}

		/// <summary>
		/// Synchronous upload on the calling thread. It reads the file named in txtFirmwarePath and
		/// sends each slice with a 16 ms pause, showing the percentage sent; after the first slice
		/// of a 2500-byte file that is 1024*100/2500 = 40.
		/// </summary>
		private void SendUpgradeFile(string target)
		{
			int offset = 0;
			byte[] data = File.ReadAllBytes(txtFirmwarePath.Text);
			while(offset != data.Length)
			{
				SendUpgrade(target, data, ref offset);
				toolStripProgressBar1.Value = offset * 100 / data.Length;
				System.Threading.Thread.Sleep(16); // 尽快发送也有可能发送不到Client!!! 所以sleep
			}
			//display above messagebox
			toolStripStatusLabel1.Text = "等待升级";
			toolStripProgressBar1.Value = 0;
		}

		//AC响应缺失片段
		void SendMissing(Client c, RpcMsg req, int offset, int size)
		{
			// Answers a request_data with the requested slice. The firmware file is read again on
			// each call, and a range ending past the file's end is ignored. A negative offset or
			// size throws into the message box below. The packet is the framed response, one zero
			// byte and size file bytes, the same layout as the upgrade blocks.
			try
			{
				byte[] data = File.ReadAllBytes(txtFirmwarePath.Text);
				if(offset + size > data.Length)
				{
					return;
				}

				JObject param = new JObject(); //  params, 是json::Value
				param.Add("total", data.Length);
				param.Add("offset", offset);
				param.Add("size", size);

				JObject json = json_response(c.mac, req, param, null);
				Debug.WriteLine("{0}:client={1} send response={2}", GetCodeLineAndMethodName(), c.mac, json.ToString(Newtonsoft.Json.Formatting.None));
				byte[] json_js = json_pack_msg(json);
				byte[] tail = new byte[1]; //最后一个字节为'\0'
				//组装
				byte[] buffer = new byte[json_js.Length + 1 + size];
				Array.Copy(json_js, buffer, json_js.Length);
				Array.Copy(tail, 0, buffer, json_js.Length, tail.Length);
				Array.Copy(data, offset, buffer, json_js.Length + tail.Length, size);

				UdpSend(buffer);
			}
			catch(Exception e)
			{
				//the box opens after this message is handled: receiving goes on while it is open
				BeginInvoke(new MethodInvoker(delegate { MessageBox.Show(e.Message); }));
			}
		}

		//socket 初始化
		private void SocketInit()
		{
			//lists and AcMac are ready before the first message can arrive
			ClientList = new ArrayList();
			BroadcastReqs = new ArrayList();
			UpgradeQueue = new ArrayList();

			AcMac = GetAcMac();

			try
			{
				// Bound to every local interface on BROADCAST_PORT with broadcast sending enabled;
				// if binding fails, a box is shown and no receive is left pending.
				UdpServer = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
				UdpServer.EnableBroadcast = true;
				//绑定端口
				IPEndPoint endpoint = new IPEndPoint(IPAddress.Any, BROADCAST_PORT);
				UdpServer.Bind(endpoint);
				UdpWaitMsg();
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message, "UdpServer", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Size of the file being uploaded. __fill_upgrade_queue sets it, and __send_one_block uses
		/// it to turn block offsets into percentages.
		/// </summary>
		static int filelen = 0;
		static int sendlen = 0;
		/// <summary>
		/// FileBlock packets waiting to be sent, in file order; __send_one_block takes them from
		/// the front.
		/// </summary>
		static ArrayList UpgradeQueue;
		/// <summary>
		/// offset is kept only for the progress bar; buffer is the whole packet, ready to send.
		/// </summary>
		struct FileBlock
		{
			public int offset;
			public byte[] buffer;
		}
		// used for asyc send
		void __fill_upgrade_queue(string target, string file)
		{
			// Builds every packet up front, in the same layout as SendUpgrade. A file error throws
			// to the button's catch before anything is sent.
			byte[] data = File.ReadAllBytes(file);

			int offset = 0;
			filelen = data.Length;

			while(offset < filelen)
			{
				int len = 1024; //length of the fw segment
				int diff = filelen - offset; //length remain
				if(diff < 1024)
					len = diff;

				JObject param = new JObject(); //  params, 是json::Value
				param.Add("total", data.Length);
				param.Add("offset", offset);
				param.Add("size", len);

				JObject notify = json_notify(target, "upgrade", param);
				byte[] notify_js = json_pack_msg(notify);
				byte[] tail = new byte[1]; //最后一个字节为'\0'
				//组装
				byte[] buffer = new byte[notify_js.Length + 1 + len];
				Array.Copy(notify_js, buffer, notify_js.Length);
				Array.Copy(tail, 0, buffer, notify_js.Length, tail.Length);
				Array.Copy(data, offset, buffer, notify_js.Length + tail.Length, len);

				//combain one block
				FileBlock fb = new FileBlock();
				fb.offset = offset;
				fb.buffer = buffer;
				UpgradeQueue.Add(fb);

				offset += len;
			}
		}

		void __wait_upgrade_done()
		{
			//控件只能在窗口线程修改
			try
			{
				// Runs on its own thread after the last block. The bar climbs one step every 600
				// ms, so from 0 it takes about a minute; only then are btnScan enabled and
				// is_upgrading cleared. Invoke waits for the window thread at each step.
				while(toolStripProgressBar1.Value < 100)
				{
					Invoke(new MethodInvoker(delegate { toolStripProgressBar1.Value++; }));
					System.Threading.Thread.Sleep(600);
				}
				//end
				is_upgrading = false;
				Invoke(new MethodInvoker(delegate { btnScan.Enabled = true; toolStripProgressBar1.Value = 0; }));
			}
			catch(InvalidOperationException) //the window has closed
			{
			}
		}

		//回调函数, 每成功发送一块，才接着发送下一块
		void __send_one_block(IAsyncResult ar)
		{
			//在窗口线程发送下一块: 进度条只能在窗口线程修改
			if(ToWindowThread(new AsyncCallback(__send_one_block), ar))
				return;
			// Completion callback of the previous send. It takes the next block, shows its offset
			// as a percentage and sends it with itself as the callback, so blocks go out one after
			// another. The 10 ms pause spaces the packets.
			if(UpgradeQueue.Count > 0)
			{
				FileBlock b = (FileBlock)(UpgradeQueue[0]);
				UpgradeQueue.Remove(b);
				toolStripProgressBar1.Value = b.offset * 100 / filelen;
				System.Threading.Thread.Sleep(10);
				UdpServer.BeginSendTo(b.buffer, 0, b.buffer.Length, SocketFlags.None, 
					new IPEndPoint(BroadcastAddress, BROADCAST_PORT), 
					new AsyncCallback(__send_one_block), null);
			}
			else
			{
				// Queue empty: every block has been handed to the socket, and the wait thread now
				// fills the bar.
				toolStripStatusLabel1.Text = "正在升级中，请不要断电。";
				toolStripProgressBar1.Value = 0;
				sendlen = 0;
				//开个线程，等待进度条走完后再可以检测
				System.Threading.Thread thr = new System.Threading.Thread(__wait_upgrade_done);
				thr.Start();
			}
		}

		/// <summary>
		/// Uses the synchronous SendUpgradeFile path for the selected AP, so current_item must map
		/// to a client.
		/// </summary>
		void __upgrade_one()
		{
			Client c = client_find_by_viewitem(current_item);
			SendUpgradeFile(c.mac);
		}

		void __upgrade_all()
		{
			SendUpgradeFile(MACBROADCAST);
		}
#region 接口函数

//接口函数
		private void btnScan_Click(object sender, System.EventArgs e)
		{
			//清空firmware
			ChkDefault.Checked = false;
			// Clears the panel and any chosen firmware, starts the one-second timer that refills
			// unanswered rows, forgets the selection and broadcasts a scan. Rows are blanked, not
			// removed, so each Client keeps its ListViewItem.
			ChkReboot.Checked = false;
			txtFirmwarePath.Text = null;
			DisableAll();


			if(!timerbtnScan.Enabled)
			{
				// timerbtnScan fires once, about one second after the scan, and then disables
				// itself.
				timerbtnScan.Enabled = true;
			}

			current_item = null;

			//send
			SendScan();

			lock(ClientList)
			{
				foreach(Client c in ClientList)
				{
					if(c.viewitem == null)
						continue;

					//clear nofi cli that not selct by customers
					c.viewitem.Text = "";
					c.viewitem.SubItems[1].Text = "";
					c.viewitem.SubItems[2].Text =  "";
					c.viewitem.SubItems[3].Text = "";
					c.viewitem.SubItems[4].Text = "";
					c.viewitem.SubItems[5].Text = "";
					c.viewitem.SubItems[6].Text =  "";
					c.viewitem.SubItems[7].Text = "";
					c.viewitem.Selected = false;
					c.is_showed_in_list = false;
				}
			}
		}

		//listview 选中后回调函数
		private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// With MultiSelect off, the list returns at most one item. A deselection arrives as an
			// empty collection and is ignored, which keeps the previous selection in current_item.
			ListView.SelectedListViewItemCollection items = listView1.SelectedItems;
			if(items.Count == 0)
			{
				Debug.WriteLine("{0}:item.Count={1}", GetCodeLineAndMethodName(), items.Count);
				return;
			}
			else if(items.Count > 1)
			{
				MessageBox.Show("只能选择一个AP进行设置。");
				return;
			}

			lock(ClientList)
			{
				//set current selected item
				current_item = items[0];
				Client client = client_find_by_viewitem(current_item);

				if(client != null)
				{
					// Without a pulled config the panel stays disabled. The pull_wl_config branch
					// of RecvResponse draws it later if this row is still selected then.
					if(client.is_get_wl_config)
					{
						client_show(client);
						client.is_showed = true;
					}
				}
			}
		}

		/// <summary>
		/// Index 0 is DHCP, so the WAN address, mask and gateway can be typed only for static WAN.
		/// </summary>
		private void CboWanMode_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(CboWanMode.SelectedIndex == 0) //dhcp
			{
				ipaddr_wanip.Enabled = false;
				ipaddr_wanmask.Enabled = false;
				ipaddr_wangw.Enabled = false;
			}
			if(CboWanMode.SelectedIndex == 1) //static
			{
				ipaddr_wanip.Enabled = true;
				ipaddr_wanmask.Enabled = true;
				ipaddr_wangw.Enabled = true;
			}
		}

		private void CboDhcpdStatus_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index 0 is on: the pool range can be edited only while the DHCP service is on.
			if(CboDhcpdStatus.SelectedIndex == 0) //on
			{
				ipaddr_dhcp_end.Enabled = true;
				ipaddr_dhcp_start.Enabled = true;
			}
			else
			{
				ipaddr_dhcp_end.Enabled = false;
				ipaddr_dhcp_start.Enabled = false;
			}
		}

		private void CboWirelessStatus_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index 0 is on: SSID, channel, encryption and key can be edited only while wireless
			// is on.
			if(CboWirelessStatus.SelectedIndex == 0) //on
			{
				txtSSID.Enabled = true;
				CboChannel.Enabled = true;
				CboCrypto.Enabled = true;
				txtKey.Enabled = true;
			}
			else //off
			{
				txtSSID.Enabled = false;
				CboChannel.Enabled = false;
				CboCrypto.Enabled = false;
				txtKey.Enabled = false;
			}
		}

		/// <summary>
		/// Checks the selection, then checks the typed admin account against the user name and
		/// password pulled from that AP. It then builds one push_wl_config with the panel fields
		/// and sends it with 3 retries. Empty alias and new-account fields are left out so the AP
		/// keeps its values; every other field is sent as shown.
		/// </summary>
		private void btnSet_Click(object sender, System.EventArgs e) //设置button
		{
			Client c = null;

			//check client selected
			if(current_item == null)
			{
				MessageBox.Show("请在左侧列表选择您要设置的AP。");
				return;
			}

			//check client exist
			c = client_find_by_viewitem(current_item);
			if(c == null)
			{
				Debug.WriteLine("{0}: client is null\n", GetCodeLineAndMethodName());
				return;
			}

			JObject param = new JObject(); //  params, 是json::Value

			//check input password
			if(txtUserID.Text.Length <= 0)
			{
				MessageBox.Show("请输入管理账号");
				return;
			}
			else if(c.user_name != txtUserID.Text)
			{
				MessageBox.Show("管理员账号错误");
				return;
			}
			if(txtUserPasword.Text.Length <= 0)
			{
				MessageBox.Show("请输入管理密码");
				return;
			}
			else if(c.user_password != txtUserPasword.Text)
			{
				MessageBox.Show("管理员密码错误");
				return;
			}

			if(txtAlias.Text.Length > 0)
			{
				param.Add("alias", txtAlias.Text);
			}

			//set op mode
			if(CboWorkmode.SelectedIndex == 0)
			{
				param.Add("OP_MODE", "route");
			}
			else
			{
				param.Add("OP_MODE", "ap");
			}
			
			//change user
			if(txtChangeUserID.Text.Length > 0)
			{
				param.Add("USER_NAME", txtChangeUserID.Text);
			}
			if(txtChangeUserPassword.Text.Length > 0)
			{
				param.Add("USER_PASSWORD", txtChangeUserPassword.Text);
			}

			bool need_set_wan_dhcp = true;
			if(CboWanMode.SelectedIndex != (int)(c.wanmode))
				need_set_wan_dhcp = true;
			if(CboWanMode.SelectedIndex == 0) //dhcp
				param.Add("WAN_DHCP", "dhcp");
			else
				param.Add("WAN_DHCP", "static");
			
			
			param.Add("WAN_IP_ADDR", ipaddr_wanip.Text);

			param.Add("WAN_SUBNET_MASK", ipaddr_wanmask.Text);

			param.Add("WAN_DEFAULT_GATEWAY", ipaddr_wangw.Text);

			param.Add("DNS1", ipaddr_wan_dns1.Text);

			param.Add("DNS2", ipaddr_wan_dns2.Text);

							
			param.Add("WAN_MAC_ADDR", MacBoxWanMac.Text);

			param.Add("IP_ADDR", ipaddr_lanip.Text);

			param.Add("SUBNET_MASK", ipaddr_lanmask.Text);

			if(CboDhcpdStatus.SelectedIndex == 0)
			{
				param.Add("DHCP", "DHCP_SERVER");
			}
			else
			{
				param.Add("DHCP", "DHCP_DISABLED");
			}

			param.Add("DHCP_CLIENT_START", ipaddr_dhcp_start.Text);			

			param.Add("DHCP_CLIENT_END", ipaddr_dhcp_end.Text);

			param.Add("ELAN_MAC_ADDR", MacBoxLANMAC.Text);

			if(CboWirelessStatus.SelectedIndex == 0)
			{
				param.Add("WLAN0_WLAN_DISABLED", "0");
			}
			else
			{
				param.Add("WLAN0_WLAN_DISABLED", "1");
			}

			param.Add("WLAN0_SSID", txtSSID.Text);

			// The channel index is sent as text, 0 for the automatic item; client_show puts the
			// same number back as the index.
			param.Add("WLAN0_CHANNEL", CboChannel.SelectedIndex.ToString());

			param.Add("WLAN0_ENCRYPT", CryptoTypeToString((CrytoType)CboCrypto.SelectedIndex));

			param.Add("WLAN0_PASSWD", txtKey.Text);
			
			// send set_wl_config request

			if(need_set_wan_dhcp)
			{
				//将ap置为下发状态
				c.send_config_timeout = Timeout; 
				c.is_send_config = true;
				c.is_showed = false;
				toolStripStatusLabel1.Text = "正在下发配置";
				DisableAll();
				btnScan.Enabled = false;
				//send after the state above: the AP's answer may come back at once
				SendRequest(c, CMD_PUSH_WL_CONFIG, param, 3); //3 retry
			}

			//need_reboot ?
			if(ChkDefault.Checked)
			{
				// Sent after the push in the same click. A factory reset takes precedence over a
				// plain reboot when both boxes are ticked.
				SendRequest(c, CMD_LOAD_DEFAULT, null, 0);
			}
			else if(ChkReboot.Checked)
			{
				SendRequest(c, CMD_DO_REBOOT, null, 0);
			}
		}
#endregion
		//定时1: 定时pull info
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Every 30 seconds, asks each idle client for its connected devices; clients that are
			// pushing config, upgrading or rebooting are skipped.
			lock(ClientList)
			{
				//push config时候不进行刷新，否则远处cbobox位置会乱掉
				foreach(Client c in ClientList)
				{
					if(c.is_send_config || c.is_upgrading ||  c.is_rebooting)
						continue;

					Debug.WriteLine("{0}:client {1}", GetCodeLineAndMethodName(), c.mac);
					SendRequest(c, CMD_GET_DEVS, null,0);
				}
			}
			Debug.WriteLine("{0}:Timer", GetCodeLineAndMethodName());
		}
		//定时2: 定时pull info
		private void timer2_Tick(object sender, System.EventArgs e)
		{
			// Every 30 seconds, pulls each idle client's full config, which keeps the list
			// current. The panel is redrawn only when is_showed has been reset.
			lock(ClientList)
			{
				//push config时候不进行刷新，否则远处cbobox位置会乱掉
				foreach(Client c in ClientList)
				{
					if(c.is_send_config || c.is_upgrading ||  c.is_rebooting)
						continue;

					Debug.WriteLine("{0}:client {1}", GetCodeLineAndMethodName(), c.mac);
					SendRequest(c, CMD_PULL_WL_CONFIG, null,0);
				}
				Debug.WriteLine("{0}:Timer", GetCodeLineAndMethodName());
			}
		}

		//AC运行的基准时间
		private void timer3_Tick(object sender, System.EventArgs e)
		{
			// One tick every 3000 ms. Each tick marks silent clients offline, ends expired config
			// and reboot holds, and resends at most one overdue request per client.
			Timeout+=1;

			RpcMsg req = new RpcMsg();
			lock(ClientList)
			{
				foreach(Client c in ClientList)
				{
					//client is online
					if(Timeout - c.online_timeout < 5)
					{
					}
					else
					{
						if(c.status != ClientStatus.OFFLINE) //change to offline
						{
							c.status = ClientStatus.OFFLINE;
							client_update_listview(c);
						}
					}

					//set config to aq-ap, max waitting time is 2 ticks
					if(c.is_send_config)
					{
						if(Timeout - c.send_config_timeout >= 2)
						{
							c.is_send_config = false;
							btnScan.Enabled = true;
						}
					}

					//ap rebooting, max waitting time is 5 ticks
					if(c.is_rebooting)
					{
						if(Timeout - c.rebooting_timeout >= 5)
							c.is_rebooting = false;
					}

					//send timeout msg
					req.retry = 0;
					req.timeout = 0;
					req.buffer = null;
					bool found = false;
					// When several requests are overdue, the last one in the queue is picked; the
					// others wait for later ticks.
					foreach(RpcMsg req_i in c.wait_queue)
					{
						if(Timeout - req_i.timeout >= 3)//resend msg, or drop it when its retries are spent
						{
							req = req_i;
							found = true;
						}
					}
					if(found)
					{
						int index = c.wait_queue.IndexOf(req); //RpcMsg is a struct: the changed copy goes back into the queue
						// retry reaches -1 after the last resend, and the entry is dropped at its
						// next overdue check. For example, retry 3 sent at tick t is resent at
						// t+3, t+6, t+9 and t+12 and dropped at t+15.
						if(req.retry < 0)
						{
							c.wait_queue.RemoveAt(index); //no answer to its last send either
						}
						else
						{
							req.retry-=1;
							req.timeout = Timeout;
							c.wait_queue[index] = req;
							UdpSend(req.buffer);
						}
					}
				}
			}
		}
		/// <summary>
		/// Runs a scan as soon as the window loads, so the list fills without a click.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
            //初始化控件数据等
			btnScan_Click(null, null);

		}

		private void Form1_Closing(object sender, System.EventArgs e)
		{
			// Clearing under the lock leaves the timers no clients to walk once closing starts.
			lock(ClientList)
			{
				foreach(Client c in ClientList)
				{
				}
				ClientList.Clear();
			}
		}

		private void CboWorkmode_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index 1 is AP mode, matching WorkMode.
			if(CboWorkmode.SelectedIndex == 1) //ap mode
			{
				OnWorkModeChange(WorkMode.AP);
			}
			else //route mode
			{
				OnWorkModeChange(WorkMode.ROUTE);
			}
		}

		/// <summary>
		/// Refills, from the stored values and status, the rows of APs that did not answer within a
		/// second of the scan.
		/// </summary>
		private void timerbtnScan_Tick(object sender, System.EventArgs e)
		{
			timerbtnScan.Enabled = false;

			lock(ClientList)
			{
				foreach(Client c in ClientList)
				{
					if(c.viewitem == null)
						continue;

					//没有选中的刷新
					if(!c.is_showed_in_list)
						client_update_listview(c);
				}
			}
		}

		private void ipaddr_lanip_TextChanged(object sender, EventArgs e)
		{
			try
			{
				IPAddress ip1 = IPAddress.Parse(ipaddr_lanip.Text);
				IPAddress ip2 = IPAddress.Parse(ipaddr_lanmask.Text);
				IPAddress ip2_begin = IPAddress.Parse(ipaddr_dhcp_start.Text);
				IPAddress ip2_end = IPAddress.Parse(ipaddr_dhcp_end.Text);
				byte[] ipbytes = ip1.GetAddressBytes();
				byte[] submaskbytes = ip2.GetAddressBytes();
				byte[] ipbytes_begin = ip2_begin.GetAddressBytes();
				for (int i = 0; i < ipbytes_begin.Length; i++)
				{
					ipbytes_begin[i] = (byte)((ipbytes[i] & submaskbytes[i]) | (ipbytes_begin[i] & ~submaskbytes[i]));
				}
				ipaddr_dhcp_start.Text = new IPAddress(ipbytes_begin).ToString();

				byte[] ipbytes_end = ip2_end.GetAddressBytes();
				for (int i = 0; i < ipbytes_end.Length; i++)
				{
					ipbytes_end[i] = (byte)((ipbytes[i] & submaskbytes[i]) | (ipbytes_end[i] & ~submaskbytes[i]));
				}
				ipaddr_dhcp_end.Text = new IPAddress(ipbytes_end).ToString();
			}
			catch (System.Exception)
			{
	
			}
		}

		private void ipaddr_lanip_Click(object sender, System.EventArgs e)
		{
		
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			// Writes one CSV row per client under the lock. The IP is chosen by work mode, as in
			// the pull_wl_config branch, and the user count is the size of the device list.
			if(saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				using (CsvFileWriter writer = new CsvFileWriter(saveFileDialog1.FileName))
				{
					//记录的时候上下文不能变
					lock(ClientList)
					{
						CsvRow header = new CsvRow();
						header.Add("alias");
						header.Add("AP Name");
						header.Add("IP");
						header.Add("MAC");
						header.Add("Crypto");
						header.Add("Channel");
						header.Add("users");
						writer.WriteRow(header);

						foreach(Client c in ClientList)
						{
							CsvRow row = new CsvRow();
							IPAddress ip;
							if(c.mode == WorkMode.AP)
							{
								ip = c.lanip;
							}
							else //route mode
							{
								ip = c.wanip;
							}

							row.Add(c.alias);
							row.Add(c.ssid);
							row.Add(ip.ToString());
							row.Add(c.mac);
							row.Add(CryptoTypeToString(c.crypto));
							row.Add(c.cur_channel.ToString());
							row.Add(c.devs.Count.ToString());
							writer.WriteRow(row);
						}
					}
				}
			}
		}

		private void button1_Click(object sender, EventArgs e)
		{
			// Records the chosen path; the upgrade code reads the file again from this path when
			// it starts.
			if(openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				string file = openFileDialog1.FileName;
				txtFirmwarePath.Text = file;
				byte[] data = File.ReadAllBytes(file); //读文件
			}
		}

		private void btnUpgradeAll_Click(object sender, EventArgs e)
		{
			// Broadcast upgrade: the blocks name the broadcast MAC as target, so each AP that
			// accepts them takes the firmware. After the first block is sent, __send_one_block
			// chains the rest, and btnScan stays off until __wait_upgrade_done finishes.
			if(txtFirmwarePath.Text.Length <= 0)
			{
				MessageBox.Show("请先选择要升级的文件");
				return;
			}
			try
			{
				//上传
				DisableAll();
				btnScan.Enabled = false;
				is_upgrading = true;
				toolStripStatusLabel1.Text = "正在上传文件，请稍等。";

				__fill_upgrade_queue(MACBROADCAST, txtFirmwarePath.Text);
				if(UpgradeQueue.Count > 0)
				{
					FileBlock b = (FileBlock)(UpgradeQueue[0]);
					UpgradeQueue.Remove(b);
					UdpServer.BeginSendTo(b.buffer, 0, b.buffer.Length, SocketFlags.None, 
						new IPEndPoint(BroadcastAddress, BROADCAST_PORT), 
						new AsyncCallback(__send_one_block), null);
				}
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message);
				//the upgrade did not start: 刷新 can be used again
				is_upgrading = false;
				btnScan.Enabled = true;
			}
		}


		private void btnUpgrade_Click(object sender, EventArgs e)
		{
			// Same flow as btnUpgradeAll_Click, but the blocks name the selected AP's MAC as
			// target; they are still sent to the broadcast address.
			if(current_item == null)
			{
				MessageBox.Show("请先选择要升级AP");
				return;
			}

			if(txtFirmwarePath.Text.Length <= 0)
			{
				MessageBox.Show("请先选择要升级的文件");
				return;
			}
			try
			{
				//上传
				DisableAll();
				btnScan.Enabled = false;
				is_upgrading = true;
				toolStripStatusLabel1.Text = "正在上传文件，请稍等。";

				Client c = client_find_by_viewitem(current_item);
				__fill_upgrade_queue(c.mac, txtFirmwarePath.Text);
				if(UpgradeQueue.Count > 0)
				{
					FileBlock b = (FileBlock)(UpgradeQueue[0]);
					UpgradeQueue.Remove(b);
					UdpServer.BeginSendTo(b.buffer, 0, b.buffer.Length, SocketFlags.None, 
						new IPEndPoint(BroadcastAddress, BROADCAST_PORT), 
						new AsyncCallback(__send_one_block), null);
				}
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message);
				//the upgrade did not start: 刷新 can be used again
				is_upgrading = false;
				btnScan.Enabled = true;
			}
		}

		private void toolStripProgressBar1_Click(object sender, EventArgs e)
		{

		}
	}
}
