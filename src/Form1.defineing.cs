namespace WinAC
{
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Windows.Forms;
    using Utility;
    using System.Security.Cryptography;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    // Summary description for Form1.
    public partial class Form1 : Form
    {
        /// <summary>
        /// Static; the upgrade buttons set it, and __wait_upgrade_done clears it on its own thread.
        /// </summary>
        static bool is_upgrading = false; //正在升级

        // device connected to an ap
        struct Dev
        {
            public string mac;
        }
    }
}
