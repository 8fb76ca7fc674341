/*
 * Gathers the shared values used across the application: HTTP status codes and their response
 * texts, request path and parameter names, query-string tokens, configuration key names, timer
 * values and the about text. All members except LICENSE_FILENAME are static but not readonly, so
 * any code could reassign them at runtime. LICENSE_FILENAME is the only const.
 */
using System.Windows.Forms;
namespace net.quarania.utils
{
    class Constants
    {
        // General constants
        public static string HTTP_METHOD_GET = "GET";
        /// <summary>
        /// Each status code here has a matching response text below with the same number at its
        /// start.
        /// </summary>
        public static int HTTP_RESPONSE_CODE_OK = 200;
        public static int HTTP_RESPONSE_CODE_FILE_NOT_FOUND = 404;
        public static int HTTP_RESPONSE_CODE_METHOD_NOT_SUPPORTED = 405;
        public static int HTTP_RESPONSE_CODE_SERVER_ERROR = 500;
        public static int HTTP_RESPONSE_CODE_SERVER_TEMPORARILY_UNAVAILABLE = 503;

        // Response Messages
        public static string HTTP_RESPONSE_MESSAGE_OK = "200 OK -";
        public static string HTTP_RESPONSE_MESSAGE_FILE_NOT_FOUND = "404 FILE NOT FOUND";
        public static string HTTP_RESPONSE_MESSAGE_METHOD_NOT_SUPPORTED = "405 METHOD NOT SUPPORTED";
        public static string HTTP_RESPONSE_MESSAGE_SERVER_ERROR = "500 SERVER ERROR -";
        public static string HTTP_RESPONSE_MESSAGE_EXCEPTION_WHILE_TESTING = "500 - Exception while testing - ";
        public static string HTTP_RESPONSE_MESSAGE_SERVER_TEMPORARILY_UNAVAILABLE = "503 - Server has temporarily ran out of test workers";

        // Specific constants
        public static string HTTP_REQUEST_PARAM_DELIMETER = "?";
        /// <summary>
        /// These match standard query-string syntax: "?" before the parameters, "&amp;" between
        /// pairs and "=" between a name and its value.
        /// </summary>
        public static string HTTP_REQUEST_PARAM_SEPARATOR = "&";
        public static string HTTP_REQUEST_PARAM_TOKEN_SEPARATOR = "=";
        public static string SERVLET_NAME = "/check";
        public static string REQUEST_PARAMETER_URL = "url";
        public static string REQUEST_PARAMETER_TIME = "time";
        public static string REQUEST_PARAMETER_MAX_BUFFER_COUNT = "maxbuffercount";
        /// <summary>
        /// As a const, its value is fixed at build time, unlike the reassignable static fields
        /// around it.
        /// </summary>
        public const string LICENSE_FILENAME = "license.dat";

        // Config setting constants
        public static string CONFIG_LOGFILE = "LogFile";
        /// <summary>
        /// These are key names in the application configuration's appSettings; SwfPath is the one
        /// startup reads to find the SWF.
        /// </summary>
        public static string CONFIG_PORT = "PortNumber";
        public static string CONFIG_MUTE = "TestOnMute";
        public static string CONFIG_MINIMIZED = "TestMinimized";
        public static string CONFIG_NUM_TEST_FORMS = "NumOfTestForms";
        public static string CONFIG_SWF_PATH = "SwfPath";

        // Timer constants
        public static int TIMEOUT_BALLOON = 5000;
        public static int TIMER_SOCKET_CHECK = 1000;

        // Help constants
        public static string HELP_ABOUT = "QuaraNia Version " + Application.ProductVersion + "\r\n(C) Copyright 2009 QuaraNia.net.\r\n\r\n";
    }
}
