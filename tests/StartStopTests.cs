using System.Net;
using System.Net.Sockets;
using Xunit;

public class StartStopTests
{
	[Fact]
	public void PortAlreadyTakenIsReportedAndClosesTheProgram()
	{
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
			app.WaitUntilListening();
			app.Click("exitToolStripMenuItem");
			Assert.True(app.WaitForExit());
			Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", RunningMainForm.Port));
		}
	}
}
