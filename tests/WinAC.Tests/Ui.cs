// Test helpers: one WinForms UI thread for the whole run, a Form1 shown on it for each test,
// the wire (UDP 12345) recorded by a socket of the test, and modal boxes answered from a Timer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WinAC.Tests
{
	public sealed class Ui : IDisposable
	{
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
		static readonly Control marshal;
		static Exception loopError;
		public readonly Wire Wire = new Wire();
		public readonly Form1 Form;

		static Ui()
		{
			//never the real broadcast address: every Form1 of the tests reads this
			Environment.SetEnvironmentVariable("BROADCAST_ADDRESS", "127.255.255.255");
			Control made = null;
			var ready = new ManualResetEvent(false);
			var thread = new Thread(() =>
			{
				//any exception in the message loop fails the test that is running
				Application.ThreadException += (s, e) => loopError = e.Exception;
				made = new Control();
				made.CreateControl();
				ready.Set();
				Application.Run();
			});
			thread.IsBackground = true;
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			ready.WaitOne();
			marshal = made;
		}

		public Ui()
		{
			Form = (Form1)marshal.Invoke((Func<Form1>)(() =>
			{
				var f = new Form1();
				//until the form has its window the program handles a message on the socket's thread, under this lock
				lock(ClientList)
					f.Show();
				return f;
			}));
		}

		static object ClientList { get { return typeof(Form1).GetField("ClientList", Any).GetValue(null); } }
		public static T Run<T>(Func<T> f) { return (T)marshal.Invoke(f); }
		public static void Run(Action a) { Run(() => { a(); return 0; }); }

		public T Get<T>(string field) { return (T)typeof(Form1).GetField(field, Any).GetValue(Form); }
		public string Text(string control) { return Run(() => Get<Control>(control).Text); }
		public bool Enabled(string control) { return Run(() => Get<Control>(control).Enabled); }
		public void Set(string control, string text) { Run(() => Get<Control>(control).Text = text); }
		public int Index(string combo) { return Run(() => Get<ComboBox>(combo).SelectedIndex); }
		public void Check(string box) { Run(() => Get<CheckBox>(box).Checked = true); }
		public string Status() { return Run(() => Get<ToolStripStatusLabel>("toolStripStatusLabel1").Text); }
		public void Pick(string combo, int index) { Run(() => Get<ComboBox>(combo).SelectedIndex = index); }
		public void Click(string button) { Run(() => Get<Button>(button).PerformClick()); }
		//calls a private handler of Form1, as its control or timer would
		public void Handler(string name) { Run(() => typeof(Form1).GetMethod(name, Any).Invoke(Form, new object[] { null, EventArgs.Empty })); }

		//the texts of the list row of the AP with this MAC, or null
		public string[] Row(string mac)
		{
			return Run(() => Get<ListView>("listView1").Items.Cast<ListViewItem>()
				.Where(i => i.SubItems[3].Text == mac)
				.Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray())
				.FirstOrDefault());
		}

		public void Select(string mac)
		{
			Run(() => Get<ListView>("listView1").Items.Cast<ListViewItem>().First(i => i.SubItems[3].Text == mac).Selected = true);
		}

		//a field of the AC's record of the AP with this MAC
		public object Client(string mac, string field)
		{
			return Run(() =>
			{
				object client = ((System.Collections.ArrayList)ClientList).Cast<object>().First(c => (string)c.GetType().GetField("mac").GetValue(c) == mac);
				return client.GetType().GetField(field).GetValue(client);
			});
		}

		//ticks of a timer of Form1, through its Tick event
		public void Tick(string timer, int times = 1)
		{
			Run(() =>
			{
				for(int i = 0; i < times; i++)
					typeof(System.Windows.Forms.Timer).GetMethod("OnTick", Any).Invoke(Get<System.Windows.Forms.Timer>(timer), new object[] { EventArgs.Empty });
			});
		}

		//stops the form's own timers, so that a test alone moves its clock
		public void StopClocks()
		{
			Run(() => { foreach(string t in new[] { "timer1", "timer2", "timer3" }) Get<System.Windows.Forms.Timer>(t).Stop(); });
		}

		//runs act on the UI thread; the first box it opens is given to answer; returns the box's message
		public string WithBox(Action act, Action<Form> answer)
		{
			string message = null;
			Run(() =>
			{
				var timer = new System.Windows.Forms.Timer { Interval = 100 };
				timer.Tick += (s, e) =>
				{
					Form box = OpenBox();
					if(box == null)
						return;
					timer.Stop();
					FieldInfo text = box.GetType().GetField("msgbox_text", Any);
					message = text == null ? box.Text : (string)text.GetValue(box);
					answer(box);
				};
				timer.Start();
				act();
				timer.Stop();
				timer.Dispose();
			});
			return message;
		}

		//the open box or dialog of the program, or null; on the UI thread
		public static Form OpenBox() { return Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is Form1)); }

		//an act that shows a message box: closes it and returns its message
		public string Message(Action act)
		{
			return WithBox(act, box => box.Close());
		}

		//answers an open or save dialog by typing path as the file name and pressing its accept button
		public static void TypeFile(Form dialog, string path)
		{
			var name = dialog.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
			name.Text = path;
			((Button)dialog.AcceptButton).PerformClick();
		}

		public static void WaitUntil(Func<bool> done, int ms = 10000, string what = "condition")
		{
			for(int waited = 0; !done(); waited += 50)
			{
				if(waited > ms)
					throw new TimeoutException(what + " not met in " + ms + " ms");
				Thread.Sleep(50);
			}
		}

		public void Dispose()
		{
			Run(() =>
			{
				//the program keeps its socket to the end of the process; a test ends it with its form
				FieldInfo server = typeof(Form1).GetField("UdpServer", Any);
				var socket = (Socket)server.GetValue(Form);
				server.SetValue(Form, null);
				socket.Close();
				Form.Close();
				Form.Dispose();
			});
			Wire.Dispose();
			Exception error = loopError;
			loopError = null;
			if(error != null)
				throw new Exception("exception in the message loop", error);
		}
	}

	//every message on UDP 12345, as the APs see them
	public sealed class Wire : IDisposable
	{
		readonly UdpClient udp = new UdpClient();
		readonly List<JObject> seen = new List<JObject>();

		public Wire()
		{
			udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
			udp.Client.Bind(new IPEndPoint(IPAddress.Any, 12345));
			new Thread(Receive) { IsBackground = true }.Start();
		}

		void Receive()
		{
			try
			{
				while(true)
				{
					IPEndPoint from = null;
					byte[] data = udp.Receive(ref from);
					int len = (data[0] << 8) | data[1];
					JObject json = JObject.Parse(Encoding.UTF8.GetString(data, 2, len));
					lock(seen)
						seen.Add(json);
				}
			}
			catch(SocketException) { }
			catch(ObjectDisposedException) { }
		}

		public List<JObject> Seen { get { lock(seen) return seen.ToList(); } }

		//messages of the AC (type "ac") with this method
		public List<JObject> FromAc(string method)
		{
			return Seen.Where(m => (string)m["type"] == "ac" && (string)m["method"] == method).ToList();
		}

		public JObject WaitFromAc(string method)
		{
			return WaitFor(m => (string)m["type"] == "ac" && (string)m["method"] == method, method);
		}

		public JObject WaitFor(Func<JObject, bool> match, string what, int ms = 5000)
		{
			JObject found = null;
			Ui.WaitUntil(() => (found = Seen.LastOrDefault(match)) != null, ms, "on the wire: " + what);
			return found;
		}

		//sends a message onto the wire as another AC would
		public void Send(JObject json)
		{
			byte[] data = Encoding.UTF8.GetBytes(json.ToString(Newtonsoft.Json.Formatting.None));
			byte[] packet = new byte[] { (byte)(data.Length >> 8), (byte)data.Length }.Concat(data).ToArray();
			udp.Client.EnableBroadcast = true;
			udp.Send(packet, packet.Length, new IPEndPoint(IPAddress.Parse("127.255.255.255"), 12345));
		}

		public void Dispose() { udp.Close(); }
	}
}
