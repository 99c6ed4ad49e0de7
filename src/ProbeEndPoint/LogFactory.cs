/*
 * Static holder for the ILog adapter that the rest of the code reaches through Instance.
 * Initialize must run first: it stores the adapter, reads an integer log level from the agent
 * configuration, maps it onto the root level of the log4net hierarchy and raises a
 * configuration-changed event so the new level takes effect. Until then Instance returns null.
 */
using log4net;
using log4net.Appender;
using log4net.Layout;
using System;

namespace ProbeEndPoint
{
    /// <summary>
    /// Implements logging interface using log4net
    /// </summary>        
    public static class LogFactory
    {
        /// <summary>
        /// The numbers match the integer LogLevel read from configuration, from 0 for everything to
        /// 6 for nothing.
        /// </summary>
        private enum LogLevel
        {
            All = 0,
            Debug = 1,
            Info = 2,
            Warn = 3,
            Error = 4,
            Fatal = 5,
            Off = 6
        }

        /// <summary>
        /// Adapter used for logging
        /// </summary>
        [CLSCompliant(false)]
        private static ILog _logAdapter;

        /// <summary>
        /// Stores the logging adapter and applies the configured log level to log4net
        /// </summary>
        public static void Initialize(ILog adapter)
        {
            // The adapter is stored before the configuration is read, so Instance is already set
            // even if that read throws.
            _logAdapter = adapter;
            // Read Log Level from config and use that
            int logLevel = ProbeEndPoint.ConfigManager.RetrieveConfigAgent()?.LogLevel ?? (int)LogLevel.Info;

            // Setting the root level governs every logger that has no level of its own.
            var hierarchy = (log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository();
            switch (logLevel)
            {
                case (int)LogLevel.All:
                    {
                        hierarchy.Root.Level = log4net.Core.Level.All;
                        break;
                    }
                case (int)LogLevel.Debug:
                    {
                        hierarchy.Root.Level = log4net.Core.Level.Debug;
                        break;
                    }
                case (int)LogLevel.Info:
                    {
                        hierarchy.Root.Level = log4net.Core.Level.Info;
                        break;
                    }
                case (int)LogLevel.Warn:
                    {
                        hierarchy.Root.Level = log4net.Core.Level.Warn;
                        break;
                    }
                case (int)LogLevel.Error:
                    {
                        hierarchy.Root.Level = log4net.Core.Level.Error;
                        break;
                    }
                case (int)LogLevel.Fatal:
                    {
                        hierarchy.Root.Level = log4net.Core.Level.Fatal;
                        break;
                    }
                case (int)LogLevel.Off:
                    {
                        hierarchy.Root.Level = log4net.Core.Level.Off;
                        break;
                    }
                // Values outside 0 to 6, such as 9 or -1, fall back to Info, the same level used
                // when no agent configuration is returned.
                default:
                    {
                        hierarchy.Root.Level = log4net.Core.Level.Info;
                        break;
                    }
            }

            // Need to call below one to set log level to Configured log level
            hierarchy.RaiseConfigurationChanged(EventArgs.Empty);
        }

        public static ILog Instance
        {
            get { return _logAdapter; }
        }
    }
}
