using System;
using System.Runtime.InteropServices;
using Flash.External;
using net.quarania.service;
using System.Windows.Forms;

namespace net.quarania.utils
{
    /// <summary>
    /// Wrappers around functions exposed by the SWF. Names are case-sensitive and must match the
    /// SWF exactly, for example "reInitialize".
    /// </summary>
    class SwfUtility
    {
        // Returns the total time, in seconds, for the containing Flash file
        public static string getTotalTime(ExternalInterfaceProxy proxy)
        {
            return callFlashFunction(proxy, "getTotalTime");
        }

        // Returns the state of the Flash video
        public static string getVideoState(ExternalInterfaceProxy proxy)
        {
            return callFlashFunction(proxy, "getVideoState");
        }

        // Reveals whether the player has completed the transfer of all media
        // and all media is fully buffered
        public static string isComplete(ExternalInterfaceProxy proxy)
        {
            return callFlashFunction(proxy, "isComplete");
        }

        // Returns whether or not the connection to the stream has failed
        public string isConnectionError(ExternalInterfaceProxy proxy)
        {
            return callFlashFunction(proxy, "isConnectionError");
        }

        // Returns whether or not the stream is playing
        public static string isPlaying(ExternalInterfaceProxy proxy)
        {
            return callFlashFunction(proxy, "isPlaying");
        }

        // Placeholder test function
        public static string ping(ExternalInterfaceProxy proxy)
        {
            return callFlashFunction(proxy, "ping");
        }

        // Resets the flash function back to initial state
        public static string reinitialize(ExternalInterfaceProxy proxy)
        {
            return callFlashFunction(proxy, "reInitialize");
        }

        // Takes in a url from the flash container and stuffs into
        // the netconnection
        public static string startPlaying(ExternalInterfaceProxy proxy, String url, int testDuration, bool mute)
        {
            // The SWF receives the url first and then mute as the exact string "y" or "n".
            // testDuration is ignored.
            String[] arguments = {url, mute? "y" : "n"}; // don't need time as of now - just pass url
            return callFlashFunction(proxy, "startPlaying", arguments);
        }

        // Stops the video from playing
        public static string stopPlaying(ExternalInterfaceProxy proxy)
        {
            return callFlashFunction(proxy, "stopPlaying");
        }

        private static string callFlashFunction(ExternalInterfaceProxy proxy, string functionName)
        {
            // Passes an empty array, not null, when the function takes no arguments.
            return callFlashFunction(proxy, functionName, new string[] { });
        }

        /// <summary>
        /// Every failure is logged and swallowed, and the caller gets "", so a failed call looks
        /// the same as an empty result. A non-string return throws InvalidCastException, which the
        /// last catch also covers.
        /// </summary>
        private static string callFlashFunction(ExternalInterfaceProxy proxy, string functionName, string[] arguments)
        {
            string returnData = "";
            try
            {
                returnData = (string)proxy.Call(functionName, arguments);
            }
            catch (COMException e)
            {
                LogService.logError("COMException while trying proxy.call() " + functionName, e);
            }
            catch (SEHException se)
            {
                LogService.logError("SEHException while trying proxy.call() " + functionName, se);
            }
            catch (Exception ex)
            {
                LogService.logError("Exception while trying proxy.call() " + functionName, ex);
            }
            return returnData;
        }
    }
}
