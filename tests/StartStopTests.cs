/*
 * Each test starts its own MainForm through RunningMainForm, so startup and shutdown run against a
 * fresh instance. Dispose closes a form still running and stops any listener left behind.
 */
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

public class StartStopTests
{
	[Fact]
	public void PortAlreadyTakenIsReportedAndClosesTheProgram()
	{
		// Holding the port on loopback beforehand makes MainForm's own bind fail.
		TcpListener other = new TcpListener(IPAddress.Loopback, RunningMainForm.Port);
		other.Start();
		try
		{
			using (RunningMainForm app = new RunningMainForm())
			{
				Assert.StartsWith("Unable to bind QuaraNia to port " + RunningMainForm.Port + ".", app.TakeMessageBox());
				Assert.True(app.WaitForExit());
			}
		}
		finally
		{
			other.Stop();
		}
	}

	[Fact]
	public void ExitStopsListeningAndClosesTheProgram()
	{
		using (RunningMainForm app = new RunningMainForm())
		{
			// Exit is clicked before listening has started, which covers exiting during startup.
			app.Click("exitToolStripMenuItem");
			Assert.True(app.WaitForExit(), "Exit before listening did not close the program");
		}
		using (RunningMainForm app = new RunningMainForm())
		{
			app.WaitUntilListening();
			app.Click("exitToolStripMenuItem");
			Assert.True(app.WaitForExit());
			// Once the program has exited nothing accepts on the port, so connecting throws.
			Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", RunningMainForm.Port));
		}
	}

	// Application.Exit closes every form with its own close reason, as Windows does at shutdown or logoff.
	[Fact]
	public void ApplicationExitClosesAShownTestWindow()
	{
		using (RunningMainForm app = new RunningMainForm())
		{
			app.WaitUntilListening();
			app.OnUi(() => { app.TestForms[0].Show(); return 0; });
			app.Form.BeginInvoke((MethodInvoker)Application.Exit);
			Assert.True(app.WaitForExit());
			// Under Application.Exit the shown test window must be disposed, not minimised as its
			// close button does.
			Assert.True(app.TestForms[0].IsDisposed);
		}
	}
}
