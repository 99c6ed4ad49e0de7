/*
 * Forwards log calls to an ILogTarget after replacing a null format string and any null arguments
 * with "[Null]", so the target never receives nulls in those positions. The log scope methods
 * build LogScope objects that take this logger as their owner, with the boolean telling
 * EnterLogScope apart from NewLogScope.
 */
using System;
using System.Configuration;

namespace Obrotro.Console.Common
{
    public class CommonLog : ICommonLog
    {
        private const string NullPlaceholder = "[Null]";

        private readonly ILogTarget _logTarget;

        /// <summary>
        /// Builds the default LogTarget from the trace module type, base module name and
        /// configuration, then goes through the null-checking constructor below.
        /// </summary>
        public CommonLog(Type cdfTraceModule, string baseModuleName, Configuration appConfig)
            : this(new LogTarget(cdfTraceModule, baseModuleName, appConfig))
        {
        }

        public CommonLog(ILogTarget logTarget)
        {
            if (logTarget == null)
            {
                throw new ArgumentNullException("logTarget");
            }
            _logTarget = logTarget;
        }

        public void TraceMsg(string format, params object[] args)
        {
            _logTarget.TraceMsg(FixNull(format), FixNulls(args));
        }

        public void TraceErr(string format, params object[] args)
        {
            _logTarget.TraceErr(FixNull(format), FixNulls(args));
        }

        public void DebugMsg(string format, params object[] args)
        {
            _logTarget.DebugMsg(FixNull(format), FixNulls(args));
        }

        public void TraceEntryExit(string format, params object[] args)
        {
            _logTarget.TraceEntryExit(FixNull(format), FixNulls(args));
        }

        public void TracePerformance(string format, params object[] args)
        {
            _logTarget.TracePerformance(FixNull(format), FixNulls(args));
        }

        public LogScope EnterLogScope(string logScopeName)
        {
            return new LogScope(this, FixNull(logScopeName), false);
        }

        public LogScope NewLogScope(string logScopeName)
        {
            return new LogScope(this, FixNull(logScopeName), true);
        }

        public LogScope CloneLogScope(Guid logScopeId)
        {
            return new LogScope(this, logScopeId);
        }

        internal static string FixNull(string message)
        {
            return message ?? NullPlaceholder;
        }

        /// <summary>
        /// Overwrites null entries in the caller's array itself and returns that same array; for
        /// example args {null, 5} becomes {"[Null]", 5}. CommonObject uses this and FixNull as
        /// well.
        /// </summary>
        internal static object[] FixNulls(object[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == null)
                {
                    args[i] = NullPlaceholder;
                }
            }
            return args;
        }
    }
}
