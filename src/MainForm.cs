/*
 * Runs a tray application that accepts HTTP requests on a configured port and hands each one to a
 * pool of Flash player windows for a timed playback test. Load builds the pool and starts the
 * initialize timer, which polls until every window's player answers, then binds the listener and
 * starts two more timers. The socket timer accepts pending connections, reads the url and time
 * parameters, and gives the socket to the first idle window. The completion timer later collects
 * finished windows, sends each result and returns the window to idle. All three timers tick on the
 * UI thread and share the forms list and the listener.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Text;
using System.Reflection;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.IO;
using System.Configuration;

using net.quarania.Properties;
using net.quarania.service;
using net.quarania.utils;

using Flash.External;

namespace net.quarania
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Pool of test windows, filled once in MainForm_Load and read by all three timer handlers;
		/// its size fixes how many tests can run at the same time.
		/// </summary>
		private List<SwfForm> forms = new List<SwfForm>();

		/// <summary>
		/// Creates the three timers without starting them; MainForm_Load starts the initialize
		/// timer, which in turn starts the other two.
		/// </summary>
		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            
			this.initializeTimer = new System.Windows.Forms.Timer();
			this.initializeTimer.Interval = 8000;
			this.initializeTimer.Tick += new System.EventHandler(this.OnInitializedTimer);

			this.socketTimer = new System.Windows.Forms.Timer();
			this.socketTimer.Interval = 2000;
			this.socketTimer.Tick += new System.EventHandler(this.OnSocketTimer);

			this.testCompleteTimer = new System.Windows.Forms.Timer();
			this.testCompleteTimer.Interval = 2000;
			this.testCompleteTimer.Tick += new System.EventHandler(this.OnTestsCompletedTimer);
		}

		/// <summary>
		/// Stopping the listener first releases the port before the form closes.
		/// </summary>
		private void exitToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if (this.tcpListener != null)
			{
				this.tcpListener.Stop();
			}
			this.Close();
		}
	
		/// <summary>
		/// Returns the first idle window in creation order, or null when every window is busy or
		/// the pool is empty.
		/// </summary>
		private SwfForm getNextIdleForm()
		{
			foreach (SwfForm testForm in this.forms)
			{
				if (testForm.isTestFormIdle())
				{
					return testForm;
				}
			}

			return null;
		}
		#region this.initializeTimer.Tick
		////
		// this.initializeTimer.Tick
		////
		protected void OnInitializedTimer(Object source, EventArgs e)
		{
			// Stopping on entry and restarting only when some window is not ready gives an
			// 8-second poll that ends once all windows are ready.
			this.initializeTimer.Stop();

			bool initialized = true;
			foreach (SwfForm testForm in forms)
			{
				if (!testForm.isTestFormInitialized())
				{
					initialized = false;
					break;
				}
			}

			if (initialized == false)
			{
				this.initializeTimer.Start();
			}
			else
			{
				// With an empty pool the loop finds nothing unready, so startup goes ahead at
				// once.
				this.notifyIcon1.ShowBalloonTip(
					Constants.TIMEOUT_BALLOON, 
					Resources.WELCOME_MSG_TITLE, 
					Resources.WELCOME_MSG_TEXT, 
					ToolTipIcon.Info);

				int port = Convert.ToInt32(ConfigurationSettings.AppSettings[Constants.CONFIG_PORT]);

				try
				{
					// A failed bind is logged, shown to the user and closes the form, so the
					// socket and completion timers are never started.
					this.tcpListener = new TcpListener(IPAddress.Any, port);
					this.tcpListener.Start();
				}
				catch (Exception e2)
				{
					LogService.logError("Unable to bind to port " + port, e2);
					MessageBox.Show("Unable to bind QuaraNia to port " + port + ".  Please check if another process is already listening to that port.");
					if (this.tcpListener != null)
					{
						this.tcpListener.Stop();
					}
					this.tcpListener = null;
					this.Close();
					return;
				}
				
				this.socketTimer.Start();

				this.testCompleteTimer.Start();
			}
		}
		#endregion

		#region this.socketTimer.Tick
		////
		// this.socketTimer.Tick
		////
		protected void OnSocketTimer(Object source, EventArgs e)
		{
			// The timer is stopped while connections are handled and restarted at the end, so each
			// pass drains all pending connections and the next pass begins 2 seconds after this
			// one finishes.
			this.socketTimer.Stop();
			while (this.tcpListener != null && this.tcpListener.Pending())
			{
				Socket socket = this.tcpListener.AcceptSocket();

				string url = null;
				int testDuration = -1;

				try
				{
					// The request is read into one 1024-byte buffer until the peer stops sending,
					// the buffer fills, or "HTTP" appears at index 1 or later, which ends the
					// request line; with the 2-second receive timeout a stalled client throws into
					// the catch below.
					Byte[] receiveBuffer = new Byte[1024];
					int received = 0, count;
					socket.ReceiveTimeout = 2000;
					do
					{
						received += count = socket.Receive(receiveBuffer, received, 1024 - received, SocketFlags.None);
					}
					while (count > 0 && received < 1024 && Encoding.ASCII.GetString(receiveBuffer).IndexOf("HTTP", 1) == -1);

					string receiveString = Encoding.ASCII.GetString(receiveBuffer);

					LogService.logDebug("Request message from " + socket.RemoteEndPoint + ": " + receiveString);

					// Only the first three characters are compared with HTTP_METHOD_GET; any other
					// method gets the method-not-supported response, and continue moves on to the
					// next pending connection.
					if (!receiveString.Substring(0, 3).Equals(Constants.HTTP_METHOD_GET))
					{
						LogService.logError("Method [" + receiveString.Substring(0, 3) + "] not supported, closing connection.");
						SocketUtility.SendResponseAndClose(
							Constants.HTTP_RESPONSE_CODE_METHOD_NOT_SUPPORTED, 
							Constants.HTTP_RESPONSE_MESSAGE_METHOD_NOT_SUPPORTED, 
							ref socket);
						continue;
					}

					// For a request line such as "GET /p?url=u&time=30 HTTP/1.1", cutting before
					// the character that precedes "HTTP" and then dropping the first four
					// characters leaves "/p?url=u&time=30".
					int httpStartIndex = receiveString.IndexOf("HTTP", 1);
					string requestUri = receiveString.Substring(0, httpStartIndex - 1);
					requestUri = requestUri.Substring(4);

					// Requests outside SERVLET_NAME, and those with no parameter part, both get
					// the file-not-found response.
					if (!requestUri.StartsWith(Constants.SERVLET_NAME))
					{
						LogService.logError("Request URI [" + requestUri + "] resource unavailable.  The only controller available is " + Constants.SERVLET_NAME);
						SocketUtility.SendResponseAndClose(
							Constants.HTTP_RESPONSE_CODE_FILE_NOT_FOUND, 
							Constants.HTTP_RESPONSE_MESSAGE_FILE_NOT_FOUND, 
							ref socket);
						continue;
					}

					if (requestUri.IndexOf(Constants.HTTP_REQUEST_PARAM_DELIMETER) == -1)
					{
						LogService.logError("Request URI does not have any request parameters.");
						SocketUtility.SendResponseAndClose(
							Constants.HTTP_RESPONSE_CODE_FILE_NOT_FOUND, 
							Constants.HTTP_RESPONSE_MESSAGE_FILE_NOT_FOUND, 
							ref socket);
						continue;
					}

					// Parameters split on '&' and each pair on its first '=' only, so "url=a=b"
					// yields the value "a=b" and a bare "time" yields an empty value; keys match
					// case-insensitively and a later duplicate overwrites an earlier one.
					string requestParameters = requestUri.Substring(requestUri.IndexOf(Constants.HTTP_REQUEST_PARAM_DELIMETER) + 1);
					string[] pairs = requestParameters.Split(new char[] { '&' });
					for (int i = 0; i < pairs.Length; i++)
					{
						string[] pair = pairs[i].Split(new char[] { '=' }, 2);
						string key = pair[0];
						string val = pair.Length > 1 ? pair[1] : "";

						if (key.ToLower().Equals(Constants.REQUEST_PARAMETER_URL))
						{
							url = val;
						}
						else if (key.ToLower().Equals(Constants.REQUEST_PARAMETER_TIME))
						{
							// A missing time leaves testDuration at -1, which sets the window's
							// stop time one second in the past so the next completion pass
							// collects it; a non-numeric value throws, and the catch closes the
							// socket without a response.
							testDuration = Convert.ToInt16(val);
						}
					}

					// The chosen window takes over the socket and the completion timer answers
					// later; when no window is idle the client gets the temporarily-unavailable
					// response at once.
					SwfForm form = this.getNextIdleForm();
					if (form != null)
					{
						LogService.logDebug("Starting to test [" + url + "] for the duration " + testDuration + "s.");
						form.setSocket(ref socket);
						// Mute and minimized are on only when their settings equal "Y" exactly.
						form.startPlaying(url, testDuration, ConfigurationSettings.AppSettings[Constants.CONFIG_MUTE].Equals("Y"));
						form.WindowState = ConfigurationSettings.AppSettings[Constants.CONFIG_MINIMIZED].Equals("Y") ? FormWindowState.Minimized : FormWindowState.Normal;
						form.Show();
					}
					else
					{
						SocketUtility.SendResponseAndClose(
							Constants.HTTP_RESPONSE_CODE_SERVER_TEMPORARILY_UNAVAILABLE, 
							Constants.HTTP_RESPONSE_MESSAGE_SERVER_TEMPORARILY_UNAVAILABLE, 
							ref socket);
					}
				}
				catch (Exception e2)
				{
					// A failure on one connection closes only that socket, and the loop goes on to
					// the next pending one.
					LogService.logError("Exception while trying to perform test was raised.", e2);
					try
					{
						if (socket != null)
						{
							socket.Close();
							socket = null;
						}
					}
					catch (Exception e3)
					{
						LogService.logError("Unable to close the socket", e3);
					}
				}
			}
			this.socketTimer.Start();
		}
		#endregion

		#region this.testCompleteTimer.Tick
		////
		// this.testCompleteTimer.Tick
		////
		protected void OnTestsCompletedTimer(Object source, EventArgs e)
		{
			// Every 2 seconds each busy window past its stop time has its result computed, logged
			// and sent with the socket closed, then playback stops and the window is hidden and
			// reset to idle for reuse.
			this.testCompleteTimer.Stop();
			foreach (SwfForm testForm in forms)
			{
				if (!testForm.isTestFormIdle() && testForm.isTestFormComplete())
				{
					Socket socket = testForm.getSocket();

					testForm.computeResult();

					// RemoteEndPoint is read only while the socket reports Connected; otherwise
					// the log line uses fixed text.
					string input = socket.Connected ? socket.RemoteEndPoint.ToString() : "Already Disconnected";
					input = "[" + 
						input +
						"] - " +
						testForm.ResultCode +
						" - " +
						testForm.Url +
						" - " +
						testForm.ResultMessage;
					LogService.logInfo(input);
					SocketUtility.SendResponseAndClose(testForm.ResultCode, testForm.ResultMessage, ref socket);
					testForm.stopPlaying();
					testForm.Hide();
					testForm.initialize();
				}
			}
			this.testCompleteTimer.Start();
		}
		#endregion

		private void viewLogsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The log file name from settings is resolved against the directory of the running
				// assembly and opened with its associated program through Process.Start.
				string configPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				Process.Start(configPath + Path.DirectorySeparatorChar + ConfigurationSettings.AppSettings[Constants.CONFIG_LOGFILE]);
			}
			catch (Exception e2)
			{
				MessageBox.Show("Unable to open log file." + ConfigurationSettings.AppSettings[Constants.CONFIG_LOGFILE]);
				LogService.logError("Unable to open log file", e2);
			}
		}

		/// <summary>
		/// Shows the initialization balloon, hides this window so only the tray icon remains,
		/// builds the configured number of hidden test windows, then starts initialization polling.
		/// </summary>
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			this.notifyIcon1.ShowBalloonTip(
				Constants.TIMEOUT_BALLOON, 
				Resources.INITIALIZATION_MSG_TITLE, 
				Resources.INITIALIZATION_MSG_TEXT, 
				ToolTipIcon.Info);

			this.Hide();
			this.Visible = false;

			// Convert.ToInt16 caps the count at 32767; zero or a negative value creates no
			// windows.
			int numTestForms = Convert.ToInt16(ConfigurationSettings.AppSettings[Constants.CONFIG_NUM_TEST_FORMS]);
			for(int i = 0 ; i < numTestForms ; i++)
			{
				SwfForm form = new SwfForm();
				form.WindowState = ConfigurationSettings.AppSettings[Constants.CONFIG_MINIMIZED].Equals("Y") ? FormWindowState.Minimized : FormWindowState.Normal;
				form.Hide();
				this.forms.Add(form);
			}

			this.initializeTimer.Start();
		}

		/// <summary>
		/// Builds the About text from the License property: an evaluation license shows its expiry
		/// date, and any other type shows the license count.
		/// </summary>
		private void aboutQuaraNiaToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			string licenseInfo;
			if (this.license.LicenseType.Equals(XmlConstants.LICENSE_TYPE_EVALUATION))
			{
				licenseInfo = "\r\n\r\nThis copy is an evaluation copy registered to:\r\n" +
					this.license.Name + "\r\n" +
					this.license.Company + "\r\n" + 
					this.license.Email + 
					"\r\nValid until " + this.license.ExpireTime.ToShortDateString();
			}
			else
			{
				licenseInfo = "\r\n\r\nThis copy is registered to:\r\n" +
					this.license.Name + "\r\n" +
					this.license.Company + "\r\n" + 
					this.license.Email +
					"\r\nNumber of Licenses: " + this.license.LicenseCount;
			}

			MessageBox.Show(
				Constants.HELP_ABOUT + licenseInfo,
				"Registration Information",
				MessageBoxButtons.OK, 
				MessageBoxIcon.Information);
		}	
	}
}
