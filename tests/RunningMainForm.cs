using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using net.quarania;
using net.quarania.model;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs MainForm the way Program does once the licence check has passed: on an STA thread with
// Application.Run, with a License built from its XML.
public sealed class RunningMainForm : IDisposable
{
	public static readonly int Port = Convert.ToInt32(ConfigurationSettings.AppSettings["PortNumber"]);
	public static readonly string LogPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationSettings.AppSettings["LogFile"]);

	public readonly MainForm Form;
	public readonly List<string> Balloons = new List<string>();
	private readonly Thread thread;

	public RunningMainForm()
	{
		Form = OnNewStaThread(() => new MainForm(), out thread, form => { form.License = NewLicense("FULL", 30); Application.Run(form); });
		while (!Form.IsHandleCreated) Thread.Sleep(50);
	}

	public static License NewLicense(string licenseType, int daysLeft)
	{
		return new License("<license><name>Test User</name><company>Test Company</company><serial>0001</serial>" +
			"<email>test@example.com</email><sourceIp>127.0.0.1</sourceIp><licenseType>" + licenseType + "</licenseType>" +
			"<licenseCount>3</licenseCount><startTime>" + DateTime.Now.AddDays(daysLeft - 60).Ticks + "</startTime>" +
			"<expireTime>" + DateTime.Now.AddDays(daysLeft).Ticks + "</expireTime></license>");
	}

	// Creates a form on a new STA thread, hands it to run there and returns it.
	public static T OnNewStaThread<T>(Func<T> create, out Thread thread, Action<T> run)
	{
		T created = default(T);
		ManualResetEvent ready = new ManualResetEvent(false);
		thread = new Thread(() => { created = create(); ready.Set(); run(created); });
		thread.SetApartmentState(ApartmentState.STA);
		thread.IsBackground = true;
		thread.Start();
		ready.WaitOne();
		return created;
	}

	// Polls until done gives true, failing after 40 seconds.
	public static void WaitFor(Func<bool> done, string failure)
	{
		DateTime deadline = DateTime.Now.AddSeconds(40);
		while (!done())
		{
			Assert.True(DateTime.Now < deadline, failure);
			Thread.Sleep(100);
		}
	}

	public T OnUi<T>(Func<T> function)
	{
		return (T)Form.Invoke(function);
	}

	public T Field<T>(string name)
	{
		return (T)typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form);
	}

	public List<SwfForm> TestForms
	{
		get { return Field<List<SwfForm>>("forms"); }
	}

	// Waits until MainForm listens on the port, noting the balloons it shows meanwhile.
	public void WaitUntilListening()
	{
		WaitFor(() => OnUi(() =>
		{
			string balloon = FindForm("BalloonWindow")?.Text;
			if (balloon != null && !Balloons.Contains(balloon)) Balloons.Add(balloon);
			return Field<TcpListener>("tcpListener") != null;
		}), "MainForm did not start listening");
	}

	// Clicks a tray menu item without waiting for the dialog it may open.
	public void Click(string menuItem)
	{
		Form.BeginInvoke((MethodInvoker)(() => Field<ToolStripMenuItem>(menuItem).PerformClick()));
	}

	// Waits for the message box that MainForm shows, closes it and returns its text.
	public string TakeMessageBox()
	{
		string text = null;
		WaitFor(() => (text = OnUi(() =>
		{
			Form box = FindForm("MessageBoxForm");
			if (box == null) return null;
			box.Close();
			return (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
		})) != null, "No message box was shown");
		return text;
	}

	public static Form FindForm(string typeName)
	{
		foreach (Form form in Application.OpenForms)
		{
			if (form.GetType().Name == typeName) return form;
		}
		return null;
	}

	public bool WaitForExit()
	{
		return thread.Join(10000);
	}

	public static string Get(string request)
	{
		using (TcpClient client = new TcpClient("127.0.0.1", Port))
		{
			client.ReceiveTimeout = 60000;
			NetworkStream stream = client.GetStream();
			byte[] bytes = Encoding.ASCII.GetBytes(request + "\r\n\r\n");
			stream.Write(bytes, 0, bytes.Length);
			return new StreamReader(stream, Encoding.ASCII).ReadToEnd();
		}
	}

	public static string ReadLog()
	{
		using (FileStream file = new FileStream(LogPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
		{
			return new StreamReader(file).ReadToEnd();
		}
	}

	// Stops the listener even when the program has ended: only the process's end releases it after Application.Exit.
	public void Dispose()
	{
		if (thread.IsAlive)
		{
			Form.Invoke((MethodInvoker)Form.Close);
			thread.Join(10000);
		}
		Field<TcpListener>("tcpListener")?.Stop();
	}
}
