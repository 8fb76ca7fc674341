/*
 * Static helpers pass messages at debug, info, warn, error and fatal levels to a log4net logger
 * named after this class.
 */
using System;
using System.Diagnostics;
using log4net;

namespace net.quarania.service
{
    public class LogService
    {
        /// <summary>
        /// Reflection gives the declaring type, so the logger name is this class's full name.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// This logger is fetched by the fixed name "Results", so configuration can route it apart
        /// from the class logger.
        /// </summary>
        private static readonly ILog resultLog = LogManager.GetLogger("Results");

        public static void logDebug(string message)
        {
            log.Debug(message);
        }

        public static void logInfo(string message)
        {
            log.Info(message);
        }

        public static void logWarning(string message)
        {
            log.Warn(message);
        }

        public static void logError(string message)
        {
            log.Error(message);
        }

        /// <summary>
        /// This overload hands the exception to log4net, which renders its details with the
        /// message.
        /// </summary>
        public static void logError(string message, Exception exception)
        {
            log.Error(message, exception);
        }

        public static void logFatal(string message)
        {
            log.Fatal(message);
        }
    }
}
