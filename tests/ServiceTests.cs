/*
 * Exercises one running MainForm through its TCP port, its tray menu and its test windows. The
 * instance comes from the Started fixture, so it is built and brought to listening once for the
 * whole class. Requests go out as raw HTTP lines through RunningMainForm.Get, and UI state is read
 * on the form's thread with OnUi, with private fields read by reflection. Because the instance is
 * shared, whatever a test leaves behind carries over to later tests, such as a replaced License, a
 * busy window or a shown one.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using net.quarania;
using net.quarania.Properties;
using Xunit;

// One MainForm, started as Program starts it behind the licence check, serves the tests of this class.
public class ServiceTests : IClassFixture<ServiceTests.Started>
{
	public class Started : IDisposable
	{
		public readonly RunningMainForm App = new RunningMainForm();

		public Started()
		{
			// RunningMainForm only waits for the form's handle. Waiting here for the listener
			// means every test starts with the port open and the startup balloons already
			// recorded.
			App.WaitUntilListening();
		}

		public void Dispose()
		{
			App.Dispose();
		}
	}

	private readonly RunningMainForm app;

	public ServiceTests(Started started)
	{
		app = started.App;
	}

	private static bool Listening()
	{
		foreach (IPEndPoint endPoint in IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners())
		{
			// Reads the system's listener table rather than connecting, so no connection reaches
			// MainForm's server.
			if (endPoint.Port == RunningMainForm.Port) return true;
		}
		return false;
	}

	[Fact]
	public void StartLoadsEveryTestWindowThenWelcomesAndListens()
	{
		// Balloons holds each text once, in the order WaitUntilListening first saw it while
		// polling, so startup must show exactly these two.
		Assert.Equal(new[] { Resources.INITIALIZATION_MSG_TEXT, Resources.WELCOME_MSG_TEXT }, app.Balloons);
		Assert.Equal(Convert.ToInt32(ConfigurationSettings.AppSettings["NumOfTestForms"]), app.TestForms.Count);
		Assert.All(app.TestForms, form => Assert.True(app.OnUi(form.isTestFormInitialized)));
		Assert.True(Listening());
	}

	// A local HTTP server that keeps sending media until the client goes.
	private static TcpListener StartEndlessStream()
	{
		// Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		new Thread(() =>
		{
			try
			{
				using (Socket client = server.AcceptSocket())
				{
					// The header carries no Content-Length, and 1 KB of zeros then follows every
					// 100 ms, so the reader never reaches the end of the stream. The loop ends
					// only when Send throws after the client leaves, and that exception is
					// swallowed.
					client.Send(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: video/x-flv\r\n\r\n"));
					while (true)
					{
						client.Send(new byte[1024]);
						Thread.Sleep(100);
					}
				}
			}
			catch (Exception) { }
		}) { IsBackground = true }.Start();
		return server;
	}

	[Fact]
	public void CheckAnswersWithThePlaybackResultAndLogsIt()
	{
		string media = Path.GetTempFileName();
		File.WriteAllBytes(media, new byte[50000]);
		// The player reads this 50000-byte file through a file: URL to its end within the 1
		// second, which sets it complete.
		string completed = RunningMainForm.Get("GET /check?url=" + new Uri(media) + "&time=1 HTTP/1.1");
		Assert.StartsWith("HTTP/1.1 200", completed);
		Assert.EndsWith("200 OK - Flash media playback completed.", completed);

		TcpListener server = StartEndlessStream();
		string playing = RunningMainForm.Get("GET /check?url=http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/live&time=3 HTTP/1.1");
		// Stop closes only the listening socket; the accepted connection's thread ends once a Send
		// fails.
		server.Stop();
		Assert.StartsWith("HTTP/1.1 200", playing);
		Assert.EndsWith("200 OK - Flash media is still playing OK.", playing);

		// A missing file makes GetResponse throw, which leaves the player in the connectionError
		// state.
		string missing = RunningMainForm.Get("GET /check?url=" + new Uri(media + ".missing") + "&time=1 HTTP/1.1");
		Assert.StartsWith("HTTP/1.1 500", missing);
		Assert.EndsWith("500 SERVER ERROR - Not playing. Player state: connectionError.", missing);

		Assert.Contains("] - 500 - " + new Uri(media + ".missing") + " - 500 SERVER ERROR", RunningMainForm.ReadLog());
		// Every window must be idle again after its check, or later checks would find them busy.
		Assert.All(app.TestForms, form => Assert.True(app.OnUi(form.isTestFormIdle)));
		File.Delete(media);
	}

	[Fact]
	public void CheckRefusesOtherMethodsPathsMissingParametersSilentClientsAndBusyTimes()
	{
		using (TcpClient silent = new TcpClient("127.0.0.1", RunningMainForm.Port))
		{
			Assert.StartsWith("HTTP/1.1 404", RunningMainForm.Get("GET /other HTTP/1.1"));
			// Read blocks until the server closes the silent connection; the 404 above shows that
			// this waiting client did not hold up others.
			Assert.Equal(0, silent.GetStream().Read(new byte[1], 0, 1));
		}
		Assert.StartsWith("HTTP/1.1 405", RunningMainForm.Get("POST /check?url=file:///x&time=1 HTTP/1.1"));
		Assert.StartsWith("HTTP/1.1 404", RunningMainForm.Get("GET /other?url=file:///x&time=1 HTTP/1.1"));
		Assert.StartsWith("HTTP/1.1 404", RunningMainForm.Get("GET /check HTTP/1.1"));

		string busy = "GET /check?url=file:///x&time=8 HTTP/1.1";
		// One 8-second check per test window. At 4 seconds every window should still be busy, so
		// one more check gets 503.
		Thread[] busyClients = new Thread[app.TestForms.Count];
		for (int i = 0; i < busyClients.Length; i++)
		{
			busyClients[i] = new Thread(() => RunningMainForm.Get(busy));
			busyClients[i].Start();
		}
		Thread.Sleep(4000);
		Assert.StartsWith("HTTP/1.1 503", RunningMainForm.Get("GET /check?url=file:///x&time=1 HTTP/1.1"));
		// Joining frees all windows before later tests reuse the shared instance.
		foreach (Thread client in busyClients) client.Join();
	}

	[Fact]
	public void AboutShowsVersionAndRegistration()
	{
		app.Click("aboutQuaraNiaToolStripMenuItem");
		string full = app.TakeMessageBox();
		Assert.Contains("QuaraNia Version " + typeof(MainForm).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion, full);
		Assert.Contains("Number of Licenses: 3", full);

		// The evaluation licence stays on the shared form for any test that runs later.
		app.Form.License = RunningMainForm.NewLicense("EVALUATION", 30);
		app.Click("aboutQuaraNiaToolStripMenuItem");
		Assert.Contains("Valid until " + app.Form.License.ExpireTime.ToShortDateString(), app.TakeMessageBox());
	}

	// Mono opens no file that is not executable, so here View Logs takes the branch for a log it can't open.
	[Fact]
	public void ViewLogsSaysWhenItCannotOpenTheLogFile()
	{
		app.Click("viewLogsToolStripMenuItem");
		Assert.Equal("Unable to open log file." + ConfigurationSettings.AppSettings["LogFile"], app.TakeMessageBox());
	}

	// Xvfb runs no window manager to minimise a window, and Mono soon reads the state back from X:
	// the state the form asks for is read from Mono's Form right after the close.
	[Fact]
	public void TestWindowCloseButtonMinimisesAndKeepsIt()
	{
		SwfForm form = app.TestForms[0];
		// window_state is the state the form asked for, held in Mono's Form before X reports
		// anything back.
		FieldInfo requestedState = typeof(Form).GetField("window_state", BindingFlags.Instance | BindingFlags.NonPublic);
		Assert.Equal(FormWindowState.Minimized, app.OnUi(() =>
		{
			form.WindowState = FormWindowState.Normal;
			form.Show();
			form.Close();
			return requestedState.GetValue(form);
		}));
		Assert.False(form.IsDisposed);
		Assert.True(app.OnUi(() => form.Visible));
		// Hides the window again so it does not stay shown for later tests.
		app.OnUi(() => { form.Hide(); return 0; });
	}
}
