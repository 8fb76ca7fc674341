/*
 * Sends a minimal HTTP/1.1 response with an HTML content type and the given code and body, then
 * always closes the socket. Because the parameter is passed by ref, the caller's variable is set
 * to null after a successful close.
 */
using System;
using System.Text;
using System.Net.Sockets;

using net.quarania.utils;
using net.quarania.service;

namespace net.quarania.utils
{
	public class SocketUtility
	{
		public SocketUtility()
		{
		}

		#region SendResponseAndClose
		////
		// SendResponseAndClose
		////
		public static void SendResponseAndClose(int code, string message, ref Socket socket)
		{
			string responseMessage = "";
			responseMessage += "HTTP/1.1 " + code + "\r\n";
			responseMessage += "Server: QuaraNia\r\n";
			responseMessage += "Content-Type: text/html\r\n";
			responseMessage += "Accept-Ranges: bytes\r\n";
			// Content-Length counts characters, which equals the byte count because the text is
			// encoded as ASCII, one byte per character.
			responseMessage += "Content-Length: " + message.Length + "\r\n\r\n";
			responseMessage += message;

			Byte[] sendBuffer = Encoding.ASCII.GetBytes(responseMessage);

			try
			{
				if (socket.Connected)
				{
					if (socket.Send(sendBuffer, sendBuffer.Length, SocketFlags.None) == -1)
					{
						LogService.logWarning("Error sending response back to the client.  The connection may have dropped.");
					}
				}
			}
			catch (Exception e2)
			{
				LogService.logError("Error sending response back to the client.", e2);
			}
			finally
			{
				// Runs whether or not the send succeeded, so the connection is never left open.
				try
				{
					socket.Close();
					socket = null;
				}
				catch (Exception e3)
				{
					LogService.logError("Unable to close the socket", e3);
				}
			}
		}
		#endregion
	}
}
