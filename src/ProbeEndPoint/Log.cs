/*
 * Implements ILog by forwarding each call to a single log4net logger, with Err mapped to log4net's
 * Error.
 */
using System.Reflection;

namespace ProbeEndPoint
{
    public class Log : ILog
    {
        /// <summary>
        /// The logger is named after the Log class itself, so every message shares one logger name
        /// whatever code called it.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public void Debug(string message)
        {
            log.Debug(message);
        }

        public void Info(string message)
        {
            log.Info(message);
        }

        public void Err(string message)
        {
            log.Error(message);
        }

        public void Fatal(string message)
        {
            log.Fatal(message);
        }

        public void Warn(string message)
        {
            log.Warn(message);
        }
    }
}
