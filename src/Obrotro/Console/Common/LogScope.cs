/*
 * Writes paired markers through an ICommonLog so a trace reader can group lines. Construction logs
 * "::+" to join a scope or "::=" to start one, followed by the scope id. Dispose logs "::-" with
 * the same id and name.
 */
using System;

namespace Obrotro.Console.Common
{
    public sealed class LogScope : IDisposable
    {
        private readonly string _scopeName;
        private readonly Guid _scopeId;
        private readonly ICommonLog _logInstance;

        /// <summary>
        /// Joins an existing scope id without a name, so the closing marker ends in an empty name
        /// after the colon.
        /// </summary>
        public LogScope(ICommonLog logInstance, Guid scopeId)
        {
            _logInstance = logInstance;
            _scopeId = scopeId;
            _logInstance.TraceMsg("::+" + scopeId);
        }

        public LogScope(ICommonLog logInstance, string scopeName, bool newScope)
        {
            _logInstance = logInstance;
            _scopeId = Guid.NewGuid();
            _scopeName = scopeName;

            var scopeAction = newScope ? "::=" : "::+";
            _logInstance.TraceMsg(scopeAction + _scopeId + ":" + scopeName);
        }

        public void Dispose()
        {
            _logInstance.TraceMsg("::-" + _scopeId + ":" + _scopeName);
        }

        public Guid ScopeId
        {
            get { return _scopeId; }
        }
    }
}
