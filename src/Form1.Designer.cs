namespace WinAC
{
    using System;
    using System.Collections.Generic;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Windows.Forms;
    using Utility;
    using System.Security.Cryptography;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System.Diagnostics;
    // Summary description for Form1.
    public partial class Form1 : Form
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnUpgradeAll = new System.Windows.Forms.Button();
            this.btnUpgrade = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.txtFirmwarePath = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.txtAlias = new System.Windows.Forms.TextBox();
            this.ChkDefault = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.ChkReboot = new System.Windows.Forms.CheckBox();
            this.CboWorkmode = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.txtChangeUserPassword = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtChangeUserID = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtSoftversion = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label13 = new System.Windows.Forms.Label();
            this.CboWirelessStatus = new System.Windows.Forms.ComboBox();
            this.CboCrypto = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.txtKey = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.CboChannel = new System.Windows.Forms.ComboBox();
            this.txtSSID = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label25 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.CboWanMode = new System.Windows.Forms.ComboBox();
            this.MacBoxWanMac = new ISEAGE.May610.Diagrammer.matb();
            this.label20 = new System.Windows.Forms.Label();
            this.ipaddr_wan_dns2 = new IPAddressControlLib.IPAddressControl();
            this.label19 = new System.Windows.Forms.Label();
            this.ipaddr_wan_dns1 = new IPAddressControlLib.IPAddressControl();
            this.label18 = new System.Windows.Forms.Label();
            this.ipaddr_wangw = new IPAddressControlLib.IPAddressControl();
            this.label17 = new System.Windows.Forms.Label();
            this.ipaddr_wanmask = new IPAddressControlLib.IPAddressControl();
            this.label16 = new System.Windows.Forms.Label();
            this.ipaddr_wanip = new IPAddressControlLib.IPAddressControl();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.ipaddr_dhcp_end = new IPAddressControlLib.IPAddressControl();
            this.label27 = new System.Windows.Forms.Label();
            this.ipaddr_dhcp_start = new IPAddressControlLib.IPAddressControl();
            this.label24 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.CboDhcpdStatus = new System.Windows.Forms.ComboBox();
            this.label22 = new System.Windows.Forms.Label();
            this.MacBoxLANMAC = new ISEAGE.May610.Diagrammer.matb();
            this.ipaddr_lanmask = new IPAddressControlLib.IPAddressControl();
            this.label21 = new System.Windows.Forms.Label();
            this.ipaddr_lanip = new IPAddressControlLib.IPAddressControl();
            this.listView1 = new System.Windows.Forms.ListView();
            this.colAlias = new System.Windows.Forms.ColumnHeader();
            this.colAPName = new System.Windows.Forms.ColumnHeader();
            this.colIPAddress = new System.Windows.Forms.ColumnHeader();
            this.colMACAddress = new System.Windows.Forms.ColumnHeader();
            this.colCrypt = new System.Windows.Forms.ColumnHeader();
            this.colChannel = new System.Windows.Forms.ColumnHeader();
            this.colSTANumber = new System.Windows.Forms.ColumnHeader();
            this.colOnline = new System.Windows.Forms.ColumnHeader();
            this.colEnd = new System.Windows.Forms.ColumnHeader();
            this.btnScan = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnSet = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.txtUserID = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.txtUserPasword = new System.Windows.Forms.TextBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.eventLog1 = new System.Diagnostics.EventLog();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.lblVersion = new System.Windows.Forms.Label();
            this.timerbtnScan = new System.Windows.Forms.Timer(this.components);
            this.timer3 = new System.Windows.Forms.Timer(this.components);
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.eventLog1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnUpgradeAll);
            this.groupBox1.Controls.Add(this.btnUpgrade);
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.txtFirmwarePath);
            this.groupBox1.Controls.Add(this.label28);
            this.groupBox1.Controls.Add(this.txtAlias);
            this.groupBox1.Controls.Add(this.ChkDefault);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.ChkReboot);
            this.groupBox1.Controls.Add(this.CboWorkmode);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.txtChangeUserPassword);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.txtChangeUserID);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtSoftversion);
            this.groupBox1.Location = new System.Drawing.Point(671, 78);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(277, 253);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "系统配置";
            // 
            // btnUpgradeAll
            // 
            this.btnUpgradeAll.Location = new System.Drawing.Point(184, 226);
            this.btnUpgradeAll.Name = "btnUpgradeAll";
            this.btnUpgradeAll.Size = new System.Drawing.Size(87, 21);
            this.btnUpgradeAll.TabIndex = 41;
            this.btnUpgradeAll.Text = "升级所有AP";
            this.btnUpgradeAll.UseVisualStyleBackColor = true;
            this.btnUpgradeAll.Click += new System.EventHandler(this.btnUpgradeAll_Click);
            // 
            // btnUpgrade
            // 
            this.btnUpgrade.Location = new System.Drawing.Point(80, 226);
            this.btnUpgrade.Name = "btnUpgrade";
            this.btnUpgrade.Size = new System.Drawing.Size(87, 21);
            this.btnUpgrade.TabIndex = 40;
            this.btnUpgrade.Text = "升级当前AP";
            this.btnUpgrade.UseVisualStyleBackColor = true;
            this.btnUpgrade.Click += new System.EventHandler(this.btnUpgrade_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(10, 202);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(73, 21);
            this.button1.TabIndex = 27;
            this.button1.Text = "选择固件";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // txtFirmwarePath
            // 
            this.txtFirmwarePath.Location = new System.Drawing.Point(91, 202);
            this.txtFirmwarePath.Name = "txtFirmwarePath";
            this.txtFirmwarePath.ReadOnly = true;
            this.txtFirmwarePath.Size = new System.Drawing.Size(166, 21);
            this.txtFirmwarePath.TabIndex = 39;
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(42, 29);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(41, 12);
            this.label28.TabIndex = 38;
            this.label28.Text = "AP名称";
            // 
            // txtAlias
            // 
            this.txtAlias.Location = new System.Drawing.Point(91, 26);
            this.txtAlias.Name = "txtAlias";
            this.txtAlias.Size = new System.Drawing.Size(166, 21);
            this.txtAlias.TabIndex = 37;
            // 
            // ChkDefault
            // 
            this.ChkDefault.AutoSize = true;
            this.ChkDefault.Location = new System.Drawing.Point(91, 129);
            this.ChkDefault.Name = "ChkDefault";
            this.ChkDefault.Size = new System.Drawing.Size(15, 14);
            this.ChkDefault.TabIndex = 36;
            this.ChkDefault.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(32, 129);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 12);
            this.label6.TabIndex = 35;
            this.label6.Text = "恢复出厂";
            // 
            // ChkReboot
            // 
            this.ChkReboot.AutoSize = true;
            this.ChkReboot.Location = new System.Drawing.Point(91, 107);
            this.ChkReboot.Name = "ChkReboot";
            this.ChkReboot.Size = new System.Drawing.Size(15, 14);
            this.ChkReboot.TabIndex = 34;
            this.ChkReboot.UseVisualStyleBackColor = true;
            // 
            // CboWorkmode
            // 
            this.CboWorkmode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CboWorkmode.FormattingEnabled = true;
            this.CboWorkmode.Items.AddRange(new object[] {
            "路由模式",
            "AP模式"});
            this.CboWorkmode.Location = new System.Drawing.Point(91, 79);
            this.CboWorkmode.Name = "CboWorkmode";
            this.CboWorkmode.Size = new System.Drawing.Size(166, 20);
            this.CboWorkmode.TabIndex = 19;
            this.CboWorkmode.SelectedIndexChanged += new System.EventHandler(this.CboWorkmode_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(30, 109);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 33;
            this.label3.Text = "重启系统";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(8, 178);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(77, 12);
            this.label8.TabIndex = 11;
            this.label8.Text = "修改管理密码";
            // 
            // txtChangeUserPassword
            // 
            this.txtChangeUserPassword.Location = new System.Drawing.Point(91, 175);
            this.txtChangeUserPassword.Name = "txtChangeUserPassword";
            this.txtChangeUserPassword.PasswordChar = '*';
            this.txtChangeUserPassword.Size = new System.Drawing.Size(166, 21);
            this.txtChangeUserPassword.TabIndex = 10;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 151);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(77, 12);
            this.label7.TabIndex = 9;
            this.label7.Text = "修改管理账号";
            // 
            // txtChangeUserID
            // 
            this.txtChangeUserID.Location = new System.Drawing.Point(91, 148);
            this.txtChangeUserID.Name = "txtChangeUserID";
            this.txtChangeUserID.Size = new System.Drawing.Size(166, 21);
            this.txtChangeUserID.TabIndex = 8;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(30, 82);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 12);
            this.label5.TabIndex = 5;
            this.label5.Text = "工作模式";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(32, 55);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 12);
            this.label4.TabIndex = 3;
            this.label4.Text = "软件版本";
            // 
            // txtSoftversion
            // 
            this.txtSoftversion.Location = new System.Drawing.Point(91, 52);
            this.txtSoftversion.Name = "txtSoftversion";
            this.txtSoftversion.ReadOnly = true;
            this.txtSoftversion.Size = new System.Drawing.Size(166, 21);
            this.txtSoftversion.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 23);
            this.label1.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label13);
            this.groupBox2.Controls.Add(this.CboWirelessStatus);
            this.groupBox2.Controls.Add(this.CboCrypto);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.txtKey);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.CboChannel);
            this.groupBox2.Controls.Add(this.txtSSID);
            this.groupBox2.Location = new System.Drawing.Point(963, 78);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(277, 253);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "无线配置";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(30, 29);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(53, 12);
            this.label13.TabIndex = 21;
            this.label13.Text = "无线状态";
            // 
            // CboWirelessStatus
            // 
            this.CboWirelessStatus.Cursor = System.Windows.Forms.Cursors.Default;
            this.CboWirelessStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CboWirelessStatus.FormattingEnabled = true;
            this.CboWirelessStatus.Items.AddRange(new object[] {
            "开启",
            "关闭"});
            this.CboWirelessStatus.Location = new System.Drawing.Point(89, 26);
            this.CboWirelessStatus.Name = "CboWirelessStatus";
            this.CboWirelessStatus.Size = new System.Drawing.Size(167, 20);
            this.CboWirelessStatus.TabIndex = 20;
            this.CboWirelessStatus.SelectedIndexChanged += new System.EventHandler(this.CboWirelessStatus_SelectedIndexChanged);
            // 
            // CboCrypto
            // 
            this.CboCrypto.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CboCrypto.FormattingEnabled = true;
            this.CboCrypto.Items.AddRange(new object[] {
            "无",
            "WEP",
            "WPA",
            "WPA2",
            "WPA2MIXED"});
            this.CboCrypto.Location = new System.Drawing.Point(89, 107);
            this.CboCrypto.Name = "CboCrypto";
            this.CboCrypto.Size = new System.Drawing.Size(167, 20);
            this.CboCrypto.TabIndex = 19;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(30, 110);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(53, 12);
            this.label12.TabIndex = 18;
            this.label12.Text = "加密认证";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(30, 139);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(53, 12);
            this.label11.TabIndex = 17;
            this.label11.Text = "认证密码";
            // 
            // txtKey
            // 
            this.txtKey.Location = new System.Drawing.Point(89, 136);
            this.txtKey.Name = "txtKey";
            this.txtKey.PasswordChar = '*';
            this.txtKey.Size = new System.Drawing.Size(167, 21);
            this.txtKey.TabIndex = 16;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(54, 85);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(29, 12);
            this.label10.TabIndex = 15;
            this.label10.Text = "信道";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(54, 58);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(29, 12);
            this.label9.TabIndex = 14;
            this.label9.Text = "SSID";
            // 
            // CboChannel
            // 
            this.CboChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CboChannel.FormattingEnabled = true;
            this.CboChannel.Items.AddRange(new object[] {
            "自动",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "11",
            "12",
            "13"});
            this.CboChannel.Location = new System.Drawing.Point(89, 82);
            this.CboChannel.Name = "CboChannel";
            this.CboChannel.Size = new System.Drawing.Size(167, 20);
            this.CboChannel.TabIndex = 0;
            // 
            // txtSSID
            // 
            this.txtSSID.Location = new System.Drawing.Point(89, 55);
            this.txtSSID.Name = "txtSSID";
            this.txtSSID.Size = new System.Drawing.Size(167, 21);
            this.txtSSID.TabIndex = 13;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label25);
            this.groupBox3.Controls.Add(this.label23);
            this.groupBox3.Controls.Add(this.CboWanMode);
            this.groupBox3.Controls.Add(this.MacBoxWanMac);
            this.groupBox3.Controls.Add(this.label20);
            this.groupBox3.Controls.Add(this.ipaddr_wan_dns2);
            this.groupBox3.Controls.Add(this.label19);
            this.groupBox3.Controls.Add(this.ipaddr_wan_dns1);
            this.groupBox3.Controls.Add(this.label18);
            this.groupBox3.Controls.Add(this.ipaddr_wangw);
            this.groupBox3.Controls.Add(this.label17);
            this.groupBox3.Controls.Add(this.ipaddr_wanmask);
            this.groupBox3.Controls.Add(this.label16);
            this.groupBox3.Controls.Add(this.ipaddr_wanip);
            this.groupBox3.Location = new System.Drawing.Point(671, 337);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(277, 232);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "WAN";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(32, 27);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(53, 12);
            this.label25.TabIndex = 23;
            this.label25.Text = "工作模式";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(38, 199);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(47, 12);
            this.label23.TabIndex = 30;
            this.label23.Text = "MAC地址";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // CboWanMode
            // 
            this.CboWanMode.Cursor = System.Windows.Forms.Cursors.Default;
            this.CboWanMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CboWanMode.FormattingEnabled = true;
            this.CboWanMode.Items.AddRange(new object[] {
            "动态IP（DHCP）",
            "静态IP"});
            this.CboWanMode.Location = new System.Drawing.Point(91, 24);
            this.CboWanMode.Name = "CboWanMode";
            this.CboWanMode.Size = new System.Drawing.Size(166, 20);
            this.CboWanMode.TabIndex = 22;
            this.CboWanMode.SelectedIndexChanged += new System.EventHandler(this.CboWanMode_SelectedIndexChanged);
            // 
            // MacBoxWanMac
            // 
            this.MacBoxWanMac.BackColor = System.Drawing.SystemColors.Window;
            this.MacBoxWanMac.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.MacBoxWanMac.Location = new System.Drawing.Point(91, 187);
            this.MacBoxWanMac.Name = "MacBoxWanMac";
            this.MacBoxWanMac.Size = new System.Drawing.Size(166, 24);
            this.MacBoxWanMac.TabIndex = 29;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(50, 163);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(35, 12);
            this.label20.TabIndex = 28;
            this.label20.Text = "副DNS";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ipaddr_wan_dns2
            // 
            this.ipaddr_wan_dns2.AllowInternalTab = false;
            this.ipaddr_wan_dns2.AutoHeight = true;
            this.ipaddr_wan_dns2.BackColor = System.Drawing.SystemColors.Window;
            this.ipaddr_wan_dns2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipaddr_wan_dns2.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipaddr_wan_dns2.Location = new System.Drawing.Point(91, 160);
            this.ipaddr_wan_dns2.MinimumSize = new System.Drawing.Size(96, 21);
            this.ipaddr_wan_dns2.Name = "ipaddr_wan_dns2";
            this.ipaddr_wan_dns2.ReadOnly = false;
            this.ipaddr_wan_dns2.Size = new System.Drawing.Size(166, 21);
            this.ipaddr_wan_dns2.TabIndex = 27;
            this.ipaddr_wan_dns2.Text = "...";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(50, 136);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(35, 12);
            this.label19.TabIndex = 26;
            this.label19.Text = "主DNS";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ipaddr_wan_dns1
            // 
            this.ipaddr_wan_dns1.AllowInternalTab = false;
            this.ipaddr_wan_dns1.AutoHeight = true;
            this.ipaddr_wan_dns1.BackColor = System.Drawing.SystemColors.Window;
            this.ipaddr_wan_dns1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipaddr_wan_dns1.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipaddr_wan_dns1.Location = new System.Drawing.Point(91, 133);
            this.ipaddr_wan_dns1.MinimumSize = new System.Drawing.Size(96, 21);
            this.ipaddr_wan_dns1.Name = "ipaddr_wan_dns1";
            this.ipaddr_wan_dns1.ReadOnly = false;
            this.ipaddr_wan_dns1.Size = new System.Drawing.Size(166, 21);
            this.ipaddr_wan_dns1.TabIndex = 25;
            this.ipaddr_wan_dns1.Text = "...";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(56, 110);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(29, 12);
            this.label18.TabIndex = 24;
            this.label18.Text = "网关";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ipaddr_wangw
            // 
            this.ipaddr_wangw.AllowInternalTab = false;
            this.ipaddr_wangw.AutoHeight = true;
            this.ipaddr_wangw.BackColor = System.Drawing.SystemColors.Window;
            this.ipaddr_wangw.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipaddr_wangw.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipaddr_wangw.Location = new System.Drawing.Point(91, 104);
            this.ipaddr_wangw.MinimumSize = new System.Drawing.Size(96, 21);
            this.ipaddr_wangw.Name = "ipaddr_wangw";
            this.ipaddr_wangw.ReadOnly = false;
            this.ipaddr_wangw.Size = new System.Drawing.Size(166, 21);
            this.ipaddr_wangw.TabIndex = 23;
            this.ipaddr_wangw.Text = "...";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(32, 80);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(53, 12);
            this.label17.TabIndex = 22;
            this.label17.Text = "子网掩码";
            // 
            // ipaddr_wanmask
            // 
            this.ipaddr_wanmask.AllowInternalTab = false;
            this.ipaddr_wanmask.AutoHeight = true;
            this.ipaddr_wanmask.BackColor = System.Drawing.SystemColors.Window;
            this.ipaddr_wanmask.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipaddr_wanmask.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipaddr_wanmask.Location = new System.Drawing.Point(91, 77);
            this.ipaddr_wanmask.MinimumSize = new System.Drawing.Size(96, 21);
            this.ipaddr_wanmask.Name = "ipaddr_wanmask";
            this.ipaddr_wanmask.ReadOnly = false;
            this.ipaddr_wanmask.Size = new System.Drawing.Size(166, 21);
            this.ipaddr_wanmask.TabIndex = 21;
            this.ipaddr_wanmask.Text = "...";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(44, 53);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(41, 12);
            this.label16.TabIndex = 20;
            this.label16.Text = "IP地址";
            // 
            // ipaddr_wanip
            // 
            this.ipaddr_wanip.AllowInternalTab = false;
            this.ipaddr_wanip.AutoHeight = true;
            this.ipaddr_wanip.BackColor = System.Drawing.SystemColors.Window;
            this.ipaddr_wanip.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipaddr_wanip.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipaddr_wanip.Location = new System.Drawing.Point(91, 50);
            this.ipaddr_wanip.MinimumSize = new System.Drawing.Size(96, 21);
            this.ipaddr_wanip.Name = "ipaddr_wanip";
            this.ipaddr_wanip.ReadOnly = false;
            this.ipaddr_wanip.Size = new System.Drawing.Size(166, 21);
            this.ipaddr_wanip.TabIndex = 0;
            this.ipaddr_wanip.Text = "...";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.ipaddr_dhcp_end);
            this.groupBox4.Controls.Add(this.label27);
            this.groupBox4.Controls.Add(this.ipaddr_dhcp_start);
            this.groupBox4.Controls.Add(this.label24);
            this.groupBox4.Controls.Add(this.label26);
            this.groupBox4.Controls.Add(this.CboDhcpdStatus);
            this.groupBox4.Controls.Add(this.label22);
            this.groupBox4.Controls.Add(this.MacBoxLANMAC);
            this.groupBox4.Controls.Add(this.ipaddr_lanmask);
            this.groupBox4.Controls.Add(this.label21);
            this.groupBox4.Controls.Add(this.ipaddr_lanip);
            this.groupBox4.Location = new System.Drawing.Point(963, 337);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(277, 232);
            this.groupBox4.TabIndex = 3;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "LAN";
            // 
            // ipaddr_dhcp_end
            // 
            this.ipaddr_dhcp_end.AllowInternalTab = false;
            this.ipaddr_dhcp_end.AutoHeight = true;
            this.ipaddr_dhcp_end.BackColor = System.Drawing.SystemColors.Window;
            this.ipaddr_dhcp_end.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipaddr_dhcp_end.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipaddr_dhcp_end.Location = new System.Drawing.Point(89, 131);
            this.ipaddr_dhcp_end.MinimumSize = new System.Drawing.Size(96, 21);
            this.ipaddr_dhcp_end.Name = "ipaddr_dhcp_end";
            this.ipaddr_dhcp_end.ReadOnly = false;
            this.ipaddr_dhcp_end.Size = new System.Drawing.Size(167, 21);
            this.ipaddr_dhcp_end.TabIndex = 36;
            this.ipaddr_dhcp_end.Text = "...";
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(18, 110);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(65, 12);
            this.label27.TabIndex = 35;
            this.label27.Text = "DHCP地址池";
            // 
            // ipaddr_dhcp_start
            // 
            this.ipaddr_dhcp_start.AllowInternalTab = false;
            this.ipaddr_dhcp_start.AutoHeight = true;
            this.ipaddr_dhcp_start.BackColor = System.Drawing.SystemColors.Window;
            this.ipaddr_dhcp_start.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipaddr_dhcp_start.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipaddr_dhcp_start.Location = new System.Drawing.Point(89, 104);
            this.ipaddr_dhcp_start.MinimumSize = new System.Drawing.Size(96, 21);
            this.ipaddr_dhcp_start.Name = "ipaddr_dhcp_start";
            this.ipaddr_dhcp_start.ReadOnly = false;
            this.ipaddr_dhcp_start.Size = new System.Drawing.Size(167, 21);
            this.ipaddr_dhcp_start.TabIndex = 34;
            this.ipaddr_dhcp_start.Text = "...";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(42, 169);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(47, 12);
            this.label24.TabIndex = 33;
            this.label24.Text = "MAC地址";
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(30, 81);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(53, 12);
            this.label26.TabIndex = 32;
            this.label26.Text = "DHCP服务";
            // 
            // CboDhcpdStatus
            // 
            this.CboDhcpdStatus.Cursor = System.Windows.Forms.Cursors.Default;
            this.CboDhcpdStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CboDhcpdStatus.FormattingEnabled = true;
            this.CboDhcpdStatus.Items.AddRange(new object[] {
            "开启",
            "关闭"});
            this.CboDhcpdStatus.Location = new System.Drawing.Point(89, 78);
            this.CboDhcpdStatus.Name = "CboDhcpdStatus";
            this.CboDhcpdStatus.Size = new System.Drawing.Size(167, 20);
            this.CboDhcpdStatus.TabIndex = 31;
            this.CboDhcpdStatus.SelectedIndexChanged += new System.EventHandler(this.CboDhcpdStatus_SelectedIndexChanged);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(30, 53);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(53, 12);
            this.label22.TabIndex = 32;
            this.label22.Text = "子网掩码";
            // 
            // MacBoxLANMAC
            // 
            this.MacBoxLANMAC.BackColor = System.Drawing.SystemColors.Window;
            this.MacBoxLANMAC.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.MacBoxLANMAC.Location = new System.Drawing.Point(89, 160);
            this.MacBoxLANMAC.Name = "MacBoxLANMAC";
            this.MacBoxLANMAC.Size = new System.Drawing.Size(167, 24);
            this.MacBoxLANMAC.TabIndex = 31;
            // 
            // ipaddr_lanmask
            // 
            this.ipaddr_lanmask.AllowInternalTab = false;
            this.ipaddr_lanmask.AutoHeight = true;
            this.ipaddr_lanmask.BackColor = System.Drawing.SystemColors.Window;
            this.ipaddr_lanmask.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipaddr_lanmask.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipaddr_lanmask.Location = new System.Drawing.Point(89, 50);
            this.ipaddr_lanmask.MinimumSize = new System.Drawing.Size(96, 21);
            this.ipaddr_lanmask.Name = "ipaddr_lanmask";
            this.ipaddr_lanmask.ReadOnly = false;
            this.ipaddr_lanmask.Size = new System.Drawing.Size(167, 21);
            this.ipaddr_lanmask.TabIndex = 31;
            this.ipaddr_lanmask.Text = "...";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(42, 27);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(41, 12);
            this.label21.TabIndex = 30;
            this.label21.Text = "IP地址";
            // 
            // ipaddr_lanip
            // 
            this.ipaddr_lanip.AllowInternalTab = false;
            this.ipaddr_lanip.AutoHeight = true;
            this.ipaddr_lanip.BackColor = System.Drawing.SystemColors.Window;
            this.ipaddr_lanip.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipaddr_lanip.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipaddr_lanip.Location = new System.Drawing.Point(89, 24);
            this.ipaddr_lanip.MinimumSize = new System.Drawing.Size(96, 21);
            this.ipaddr_lanip.Name = "ipaddr_lanip";
            this.ipaddr_lanip.ReadOnly = false;
            this.ipaddr_lanip.Size = new System.Drawing.Size(167, 21);
            this.ipaddr_lanip.TabIndex = 29;
            this.ipaddr_lanip.Text = "...";
            this.ipaddr_lanip.TextChanged += new System.EventHandler(this.ipaddr_lanip_TextChanged);
            this.ipaddr_lanip.Click += new System.EventHandler(this.ipaddr_lanip_Click);
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colAlias,
            this.colAPName,
            this.colIPAddress,
            this.colMACAddress,
            this.colCrypt,
            this.colChannel,
            this.colSTANumber,
            this.colOnline,
            this.colEnd});
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(7, 78);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(642, 520);
            this.listView1.TabIndex = 7;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // colAlias
            // 
            this.colAlias.Text = "AP名称";
            // 
            // colAPName
            // 
            this.colAPName.Text = "无线名称";
            this.colAPName.Width = 100;
            // 
            // colIPAddress
            // 
            this.colIPAddress.Text = "IP地址";
            this.colIPAddress.Width = 101;
            // 
            // colMACAddress
            // 
            this.colMACAddress.Text = "MAC地址";
            this.colMACAddress.Width = 120;
            // 
            // colCrypt
            // 
            this.colCrypt.Text = "加密方式";
            // 
            // colChannel
            // 
            this.colChannel.Text = "信道";
            this.colChannel.Width = 37;
            // 
            // colSTANumber
            // 
            this.colSTANumber.Text = "连接用户数";
            this.colSTANumber.Width = 72;
            // 
            // colOnline
            // 
            this.colOnline.Text = "工作状态";
            this.colOnline.Width = 84;
            // 
            // colEnd
            // 
            this.colEnd.Text = "";
            // 
            // btnScan
            // 
            this.btnScan.Location = new System.Drawing.Point(17, 604);
            this.btnScan.Name = "btnScan";
            this.btnScan.Size = new System.Drawing.Size(277, 32);
            this.btnScan.TabIndex = 8;
            this.btnScan.Text = "刷新";
            this.btnScan.UseVisualStyleBackColor = true;
            this.btnScan.Click += new System.EventHandler(this.btnScan_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(349, 604);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(277, 32);
            this.btnSave.TabIndex = 10;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnSet
            // 
            this.btnSet.Location = new System.Drawing.Point(963, 586);
            this.btnSet.Name = "btnSet";
            this.btnSet.Size = new System.Drawing.Size(277, 32);
            this.btnSet.TabIndex = 11;
            this.btnSet.Text = "设置";
            this.btnSet.UseVisualStyleBackColor = true;
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(701, 586);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(53, 12);
            this.label14.TabIndex = 21;
            this.label14.Text = "管理账号";
            // 
            // txtUserID
            // 
            this.txtUserID.Location = new System.Drawing.Point(760, 583);
            this.txtUserID.Name = "txtUserID";
            this.txtUserID.Size = new System.Drawing.Size(152, 21);
            this.txtUserID.TabIndex = 20;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(701, 618);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(53, 12);
            this.label15.TabIndex = 23;
            this.label15.Text = "管理密码";
            // 
            // txtUserPasword
            // 
            this.txtUserPasword.Location = new System.Drawing.Point(760, 615);
            this.txtUserPasword.Name = "txtUserPasword";
            this.txtUserPasword.PasswordChar = '*';
            this.txtUserPasword.Size = new System.Drawing.Size(152, 21);
            this.txtUserPasword.TabIndex = 22;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(61, 4);
            // 
            // eventLog1
            // 
            this.eventLog1.SynchronizingObject = this;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::WinAC.Properties.Resources.WIFI;
            this.pictureBox1.Location = new System.Drawing.Point(2, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(144, 68);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 24;
            this.pictureBox1.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 32F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(456, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(321, 43);
            this.label2.TabIndex = 25;
            this.label2.Text = "无线AP管理系统";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 30000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // timer2
            // 
            this.timer2.Enabled = true;
            this.timer2.Interval = 30000;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(1072, 40);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(131, 12);
            this.lblVersion.TabIndex = 26;
            this.lblVersion.Text = "版本：0.31 2017/09/11";
            // 
            // timerbtnScan
            // 
            this.timerbtnScan.Interval = 1000;
            this.timerbtnScan.Tick += new System.EventHandler(this.timerbtnScan_Tick);
            // 
            // timer3
            // 
            this.timer3.Enabled = true;
            this.timer3.Interval = 3000;
            this.timer3.Tick += new System.EventHandler(this.timer3_Tick);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "csv文件(*.csv)|*.csv";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "fw.bin";
            this.openFileDialog1.Filter = "Bin文件|*.bin";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 639);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1252, 22);
            this.statusStrip1.TabIndex = 27;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.AutoSize = false;
            this.toolStripStatusLabel1.Margin = new System.Windows.Forms.Padding(560, 3, 0, 2);
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(300, 17);
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.AutoSize = false;
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(330, 16);
            this.toolStripProgressBar1.Step = 1;
            this.toolStripProgressBar1.Click += new System.EventHandler(this.toolStripProgressBar1_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1252, 661);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.txtUserPasword);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.btnSet);
            this.Controls.Add(this.txtUserID);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnScan);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "Form1";
            this.Text = "无线AP管理系统";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_Closing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.eventLog1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
    }
}
