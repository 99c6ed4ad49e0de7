/*
 * Declares logging for the Common library: five message methods, each taking a message with
 * optional arguments, and three ways to get a LogScope, two by name and one from an existing
 * scope's Guid.
 */
using System;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Trace output and log scopes.
    /// </summary>
    public interface ICommonLog
    {
        void TraceMsg(string traceMessage, params object[] args);

        void TracePerformance(string traceMessage, params object[] args);

        void TraceErr(string traceMessage, params object[] args);

        void DebugMsg(string traceMessage, params object[] args);

        void TraceEntryExit(string traceMessage, params object[] args);

        LogScope EnterLogScope(string logScopeName);

        LogScope NewLogScope(string logScopeName);

        LogScope CloneLogScope(Guid logScopeId);
    }
}
