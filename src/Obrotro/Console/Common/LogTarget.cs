using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using Win32API;
using Obrotro.Xaxd.Cdf.Net;
using CdfTrace = Obrotro.Xaxd.Cdf.Net.Trace;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Actually handles every trace sent through the ccCommon API
    /// </summary>
    internal sealed class LogTarget : ILogTarget
    {
        /// <summary>
        /// Guards Init so the sink list and base module are configured under one lock.
        /// </summary>
        private readonly object _lockObject = new object();

        /// <summary>
        /// Starts empty so traces reach no sink until Init runs. Init replaces the whole array
        /// instead of changing it, so Trace, which reads it without the lock, iterates either the
        /// old list or the new one.
        /// </summary>
        private LogSink[] _traceSinks = new LogSink[0];
        private LogSourceModule _baseSourceModule;
        /// <summary>
        /// Set from the LogLocation setting. When true, each formatted message is prefixed with the
        /// caller's file name and line.
        /// </summary>
        private bool _includeLocationInfo = false;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="cdfTraceModule">The trace module defined in the ComponentOwnTraceEvents.cs for the assembly.
        /// The trace module defines the ModuleGuid and the Module name that connects them to the CDF framework.
        /// This is mandatory for generating CDF events.
        /// If the assembly has been signed AND it is going to be stored in GAC the Module GUID and Module Name MUST
        /// be over-rode and specified in the appconfig.</param>
        /// <param name="baseModuleName">As well as using CDF to track log messages we can also log to console, file
        /// and debug output. The named appsettings section provides the baseModuleName and any persisted standard
        /// appSettings for logging to console, file, and debug. The ModuleGuid parts of the baseModuleName will be
        /// stripped off.</param>
        /// <param name="appConfig">The appconfig for the current app.
        /// Cannot be null.
        /// </param>
        public LogTarget(Type cdfTraceModule, string baseModuleName, Configuration appConfig)
        {
            // appConfig must be non-null. cdfTraceModule may be null, and then no CDF recorder is
            // created from it.
            if (null == appConfig)
            {
                throw new ArgumentNullException("appConfig");
            }

            var sourceModule = new LogSourceModule(baseModuleName, cdfTraceModule);
            // The CDF name and GUID come from the trace module's attribute. The base name labels
            // console and file output.
            Init(baseModuleName, sourceModule.CdfModuleName, sourceModule.CdfModuleGuid, CreateConfigurationAdapter(appConfig));
        }

        /// <summary>
        /// Return a function that looks up an appSetting inside a configuration.
        /// </summary>
        /// <param name="appConfig">The configuration to use for the adapter</param>
        /// <returns></returns>
        private static Func<string, string> CreateConfigurationAdapter(Configuration appConfig)
        {
            // A missing key yields null instead of throwing, so each "1" == check below treats an
            // absent setting as off.
            return key =>
            {
                var setting = appConfig.AppSettings.Settings[key];
                return null == setting ? null : setting.Value;
            };
        }

        private void Init(string baseModuleName, string cdfModuleName, string cdfModuleGuid, Func<string, string> appSettings)
        {
            lock (_lockObject)
            {
                var sinkList = new List<LogSink>();

                // Sinks are built only while no base module exists. Assigning _baseSourceModule at
                // the end marks configuration as done.
                if (null == _baseSourceModule)
                {
                    // An exception stops the rest of the setup. Sinks added before it are still
                    // installed below, and the base module stays null.
                    try
                    {
                        var overwriteLogFile = false;
                        var usingCdf = false;

                        // Each flag is on only for the exact string "1"; values like "true" leave
                        // it off.
                        if ("1" == appSettings("LogToConsole"))
                        {
                            sinkList.Add(new ConsoleLogSink(GetLogLevelFromConfig("LogToConsole")));
                        }

                        if ("1" == appSettings("LogToDebug"))
                        {
                            sinkList.Add(new DebugLogSink(GetLogLevelFromConfig("LogToDebug")));
                        }

                        if ("1" == appSettings("LogToCDF"))
                        {
                            sinkList.Add(new CdfLogSink());
                            usingCdf = true;
                        }

                        // Affects only the file sink. Without it an existing log file is appended
                        // to.
                        if ("1" == appSettings("OverwriteLogFile"))
                        {
                            overwriteLogFile = true;
                        }

                        string logFileName = appSettings("LogFileName");
                        // File logging is switched on by LogFileName alone. LogToFile only
                        // supplies the LogToFileLevel key.
                        if (false == string.IsNullOrEmpty(logFileName))
                        {
                            // Attempt to expand any environment variables in the file name path
                            try
                            {
                                // will throw ArgumentException if variables not found/not set
                                logFileName = Environment.ExpandEnvironmentVariables(logFileName);
                            }
                            catch (Exception)
                            {
                                // ignored
                            }

                            sinkList.Add(new FileLogSink(GetLogLevelFromConfig("LogToFile"), logFileName, overwriteLogFile));
                        }

                        // Check if any logging sinks were specifically requested in the config.
                        // If not then default to the old behaviour and log via cdf using baseModuleName.
                        if (sinkList.Count == 0 && appSettings("LogToCDF") != "0")
                        {
                            // Reached when LogToCDF is absent or holds a value other than "0" or
                            // "1". A "0" with no other sink leaves tracing with no sinks.
                            sinkList.Add(new CdfLogSink());
                            usingCdf = true;
                        }

                        _includeLocationInfo = appSettings("LogLocation") == "1";
                        // CDF needs the module name and GUID from the trace module, and this
                        // variant creates and initializes a recorder. Otherwise the base name
                        // alone labels the output.
                        _baseSourceModule = usingCdf ? new LogSourceModule(cdfModuleName, cdfModuleGuid) : new LogSourceModule(baseModuleName);
                    }
                    catch
                    {
                        // swallow all exceptions. We don't want to crash the process on the off chance that trace doesn't init.
                    }
                }

                _traceSinks = sinkList.ToArray();
            }
        }

        /// <summary>
        /// Reads "&lt;prefix&gt;Level", e.g. LogToConsoleLevel, from the process app settings. A
        /// missing or non-integer value gives 5, the level TraceEntryExit uses, so by default every
        /// message passes.
        /// </summary>
        private static int GetLogLevelFromConfig(string configPrefix)
        {
            int logLevel;
            if (!int.TryParse(ConfigurationManager.AppSettings[configPrefix + "Level"], NumberStyles.Integer, CultureInfo.CurrentCulture, out logLevel))
            {
                logLevel = 5;
            }
            return logLevel;
        }

        /// <summary>
        /// Name used by console and file output, plus the recorder that CDF events go through when
        /// CDF is in use.
        /// </summary>
        private class LogSourceModule
        {
            public string ModuleName { get; private set; }

            public string CdfModuleName { get; private set; }

            public string CdfModuleGuid { get; private set; }

            internal TraceRecorder CdfRecorder { get; private set; }

            /// <summary>
            /// Throws for null or empty, because non-CDF sinks always need a name.
            /// </summary>
            public LogSourceModule(string moduleName)
            {
                if (string.IsNullOrEmpty(moduleName))
                {
                    throw new ArgumentNullException("moduleName");
                }
                ModuleName = moduleName;
            }

            /// <summary>
            /// Creates and initializes a recorder. moduleGuid must be a GUID string or the Guid
            /// constructor throws.
            /// </summary>
            public LogSourceModule(string moduleName, string moduleGuid)
                : this(moduleName)
            {
                CdfModuleName = moduleName;
                CdfModuleGuid = moduleGuid;
                CdfRecorder = new TraceRecorder(new System.Guid(moduleGuid), moduleName);
                CdfRecorder.Initialize();
            }

            /// <summary>
            /// With no type, no recorder is created and the CDF sink stays disabled. The type must
            /// derive from TraceModule and carry a TracingModuleAttribute, whose name and GUID are
            /// used for CDF.
            /// </summary>
            public LogSourceModule(string moduleName, Type cdfTraceModule)
                : this(moduleName)
            {
                if (null == cdfTraceModule)
                {
                    return;
                }
                if (false == typeof(TraceModule).IsAssignableFrom(cdfTraceModule))
                {
                    throw new ArgumentException("CdfTraceModule need to be a subclass of Obrotro.Diagnostics.TraceModule");
                }
                var attrs = cdfTraceModule.GetCustomAttributes(typeof(TracingModuleAttribute), false);
                var attr = (TracingModuleAttribute)attrs[0];
                CdfModuleName = attr.ModuleName;
                CdfModuleGuid = attr.ModuleGuid;
                CdfRecorder = new TraceRecorder(new System.Guid(CdfModuleGuid), CdfModuleName);
                CdfRecorder.Initialize();
            }
        }

        #region ILogTarget members

        public void DebugMsg(string traceMessage, params object[] args)
        {
        }

        /// <summary>
        /// Entry/exit traces use level 5, so a sink whose maximum is below 5 drops them.
        /// </summary>
        public void TraceEntryExit(string traceMessage, params object[] args)
        {
            Trace(null, CdfTrace.Category.TraceMsg, 5, traceMessage, args);
        }

        /// <summary>
        /// The severity enum value becomes the numeric level compared against each sink's maximum.
        /// </summary>
        public void TraceMsg(CdfTrace.SeverityLevel logLevel, string traceMessage, params object[] args)
        {
            Trace(null, CdfTrace.Category.Info, (int)logLevel, traceMessage, args);
        }

        /// <summary>
        /// Level 1 passes every sink whose maximum is at least 1.
        /// </summary>
        public void TraceMsg(string traceMessage, params object[] args)
        {
            Trace(null, CdfTrace.Category.Info, 1, traceMessage, args);
        }

        public void TraceErr(string traceMessage, params object[] args)
        {
            Trace(null, CdfTrace.Category.Error, 1, traceMessage, args);
        }

        public void TracePerformance(string traceMessage, params object[] args)
        {
            Trace(null, CdfTrace.Category.Performance, 1, traceMessage, args);
        }

        #endregion

        #region Log sinks

        /// <summary>
        ///     A sink is a thing that gets passed the trace/debug messages and does something useful with them,
        ///     typically sends them to the CDF or log files.
        /// </summary>
        private abstract class LogSink
        {
            /// <summary>
            /// Checked before the message is formatted, so a disabled sink causes no formatting
            /// work.
            /// </summary>
            public abstract bool Enabled(LogSourceModule source, CdfTrace.Category category, int level);
            public abstract void Trace(LogSourceModule source, CdfTrace.Category category, int level, string message);
        }

        /// <summary>
        ///   A sink that sends the log message to the CDF
        /// </summary>
        private class CdfLogSink : LogSink
        {
            /// <summary>
            /// A source without a recorder (no trace module supplied), or no source when the base
            /// module failed to set up, is never enabled for CDF.
            /// </summary>
            public override bool Enabled(LogSourceModule source, CdfTrace.Category category, int level)
            {
                var recorder = source?.CdfRecorder;
                return recorder != null && recorder.IsEnabled((int)category, level);
            }

            public override void Trace(LogSourceModule source, CdfTrace.Category category, int level, string message)
            {
                var recorder = source.CdfRecorder;
                recorder?.RecordTrace((int)category, level, message);
            }
        }

        /// <summary>
        /// A log sink that produces output based on a target level simple way.
        /// This makes pretty rudimentary simple loggers. typically each instance
        /// of this class represents one file, or one console etc.
        /// </summary>
        private abstract class SimpleLogSink : LogSink
        {
            /// <summary>
            /// Inclusive maximum: with 3, levels 1 to 3 pass and 5 is dropped. Category is ignored.
            /// </summary>
            private readonly int _maxLevel;

            protected SimpleLogSink(int maxLevel)
            {
                _maxLevel = maxLevel;
            }

            public override bool Enabled(LogSourceModule source, CdfTrace.Category category, int level)
            {
                return level <= _maxLevel;
            }
        }

        /// <summary>
        /// A simple log sink to the console. Overriding the write function directs
        /// the output appropriately. This log sink prepends the message with a
        /// suitable source name.
        /// </summary>
        private class ConsoleLogSink : SimpleLogSink
        {
            public ConsoleLogSink(int maxLevel) : base(maxLevel)
            {
            }

            public override void Trace(LogSourceModule source, CdfTrace.Category category, int level, string message)
            {
                // Serializes writes made through this sink instance.
                lock (this)
                {
                    System.Console.WriteLine(source.ModuleName + ":" + message);
                }
            }
        }

        /// <summary>
        /// A log sink for the debug output of the current process.
        /// </summary>
        private class DebugLogSink : SimpleLogSink
        {
            public DebugLogSink(int maxLevel) : base(maxLevel)
            {
            }

            public override void Trace(LogSourceModule source, CdfTrace.Category category, int level, string message)
            {
                lock (this)
                {
                }
            }
        }

        /// <summary>
        /// A log sink that directs output to a file
        /// </summary>
        private class FileLogSink : SimpleLogSink
        {
            private readonly StreamWriter _theFile;

            /// <summary>
            /// Shared by every file sink in the process and keyed by full path. A second sink for
            /// the same file reuses the first writer instead of opening the file again. Access, and
            /// every write through a writer, goes through a lock on the dictionary.
            /// </summary>
            private static readonly IDictionary<string, StreamWriter> KnownLogFiles = new Dictionary<string, StreamWriter>();

            // snapshot of the current process ID.
            private static readonly int ProcessId = Process.GetCurrentProcess().Id;

            public FileLogSink(int maxLevel, string fileName, bool overwriteLogFile) : base(maxLevel)
            {

                // Any failure leaves _theFile null, and Trace then writes nothing for this sink.
                try
                {
                    lock (KnownLogFiles)
                    {
                        // Normalizing makes relative and absolute spellings of one file map to the
                        // same entry.
                        var fullPath = Path.GetFullPath(fileName);

                        // If the file has been open previously within this process we can't open it again here, and
                        // we don't want to overwrite the file.  We assume that subsequent config changes in the app
                        // config won't result in attempting to access the same file in a different way.
                        if (KnownLogFiles.TryGetValue(fullPath, out _theFile))
                        {
                            return;
                        }

                        // Appending keeps earlier sessions, and the banner below separates them.
                        if (!overwriteLogFile && File.Exists(fullPath))
                        {
                            _theFile = File.AppendText(fullPath);

                            KnownLogFiles.Add(fullPath, _theFile);

                            // create a delimeter between sessions
                            _theFile.WriteLine("************************************* Start of new log ***********************************");
                        }
                        else
                        {
                            var dirName = Path.GetDirectoryName(fullPath);
                            // Creates missing folders so a new log path works on first use.
                            if (dirName != null && !Directory.Exists(dirName))
                            {
                                Directory.CreateDirectory(dirName);
                            }
                            // CreateText truncates an existing file, which is what
                            // OverwriteLogFile asks for.
                            _theFile = File.CreateText(fullPath);

                            KnownLogFiles.Add(fullPath, _theFile);
                        }
                    }
                }
                catch (Exception)
                {
                    // ignore errors here, we'll just not log to a file.
                }
            }

            public override void Trace(LogSourceModule source, CdfTrace.Category category, int level, string message)
            {
                lock (KnownLogFiles)
                {
                    // Line layout: dd/MM/yy HH:mm:ss.fff time, process id, managed thread id and
                    // native thread id (ids padded to at least four digits, so 7 becomes 0007),
                    // then module name and message.
                    _theFile?.WriteLine("{0} {1} {2,4:0000} {3,4:0000}: {4}:{5}",
                        DateTime.Now.ToString("dd/MM/yy HH:mm:ss.fff", CultureInfo.InvariantCulture),
                        ProcessId,
                        Thread.CurrentThread.ManagedThreadId,
                        NativeMethods.GetCurrentWin32ThreadId(),
                        source.ModuleName,
                        message);
                    // tidy up
                    _theFile?.Flush();
                }
            }
        }

        #endregion

        /// <summary>
        /// Trace a message to the active sinks.
        /// This is the high level common function that all actual trace statements call.
        /// </summary>
        /// <param name="category">CDF category - error, info, perf, debug etc</param>
        /// <param name="level">CDF severity level</param>
        /// <param name="message">The actual body of the message</param>
        /// <param name="source">Box with details of owner to derive trace module guid and name</param>
        /// <param name="args">Optional args inserted into the message using standard string tokens {0} {1} etc</param>
        private void Trace(LogSourceModule source, CdfTrace.Category category, int level, string message, params object[] args)
        {
            // The public ILogTarget methods always pass null, so they use the module set up in
            // Init.
            if (source == null)
            {
                source = _baseSourceModule;
            }

            // Formatted at most once, and only when some sink is enabled. The result is reused for
            // every later sink.
            string fullMessage = null;
            foreach (var sink in _traceSinks)
            {
                if (sink.Enabled(source, category, level))
                {
                    if (fullMessage == null)
                    {
                        try
                        {
                            var msg = new StringBuilder();
                            if (_includeLocationInfo)
                            {
                                FormatLocationInfo(msg);
                            }
                            // Invariant culture keeps numbers in one form whatever the user
                            // locale. Braces in message that don't match args throw here.
                            msg.AppendFormat(CultureInfo.InvariantCulture, message, args);
                            fullMessage = msg.ToString();
                        }
                        catch (Exception e)
                        {
                            // A bad format string still produces a line holding the raw template
                            // and the exception.
                            fullMessage = "Message format \"" + message + "\" failed:\n" + e;
                        }
                    }
                    try
                    {
                        // A failing sink is skipped, so the other sinks still get the message and
                        // the caller never sees the exception.
                        sink.Trace(source, category, level, fullMessage);
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
            }
        }

        /// <summary>
        /// Skips three frames (this method, Trace and the ILogTarget method), so frame 0 is the
        /// code that called the log API. File and line exist only when debug symbols are available;
        /// otherwise nothing is added.
        /// </summary>
        private static void FormatLocationInfo(StringBuilder sb)
        {
            // add location information such as file name, line number etc.
            try
            {
                // use of stack walking for log timing etc is extremely time consuming and is to be avoided.
                // instead, this code is only used under certain debug levels.
                var st = new StackTrace(3, true);

                var sf = st.GetFrame(0);
                var fileName = sf.GetFileName();
                if (!string.IsNullOrEmpty(fileName))
                {
                    // The file name is padded to 30 characters and the line number to 5, e.g. "L42
                    // ".
                    sb.AppendFormat(CultureInfo.InvariantCulture, "{0, -30} ", Path.GetFileName(fileName));

                    if (sf.GetFileLineNumber() > 0)
                    {
                        sb.AppendFormat(CultureInfo.InvariantCulture, "L{0, -5} ", sf.GetFileLineNumber());
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
