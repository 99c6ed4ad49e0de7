/*
 * An ICommonLog that discards every message, while its scope methods still build real LogScope
 * objects bound to this log, so callers get scope ids and disposable scopes without any output.
 */
using System;

namespace Obrotro.Console.Common
{
    public class NullLog : ICommonLog
    {
        public void TraceMsg(string traceMessage, params object[] args)
        {
            // deliberately blank
        }

        public void TracePerformance(string traceMessage, params object[] args)
        {
            // deliberately blank
        }

        public void TraceErr(string traceMessage, params object[] args)
        {
            // deliberately blank
        }

        public void DebugMsg(string traceMessage, params object[] args)
        {
            // deliberately blank
        }

        public void TraceEntryExit(string traceMessage, params object[] args)
        {
            // deliberately blank
        }

        public LogScope EnterLogScope(string logScopeName)
        {
            // False makes the scope log "::+" (join) and true, below, "::=" (new); both get a
            // fresh Guid, and every marker lands in the blank TraceMsg here.
            return new LogScope(this, logScopeName, false);
        }

        public LogScope NewLogScope(string logScopeName)
        {
            return new LogScope(this, logScopeName, true);
        }

        public LogScope CloneLogScope(Guid logScopeId)
        {
            return new LogScope(this, logScopeId);
        }
    }
}
