using System;
using System.Threading;

using Microsoft.Practices.Unity;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Base class for all objects that can serve as an identifiable area for tracing. This will prepend the object ID in 
    /// all generated trace messages.
    /// </summary>
    public abstract class CommonObject : IUsesUnityContainer, ICommonLog
    {
        static int _uniqueIdCount;

        private readonly ICommonLog _logTarget;

        string _commonObjectName;

        /// <summary>
        /// This constructor leaves Container and the log target unset, so the tracing members throw
        /// if a subclass built this way calls them.
        /// </summary>
        protected CommonObject()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonObject"/> class.
        /// </summary>
        /// <param name="container">The IoC container to use. Components should store contexts, ILoggerService and/or references to the container as required.</param>
        /// <param name="createChildContainer">whether or not to CreateChildContainer on provided container</param>
        protected CommonObject(IUnityContainer container, bool createChildContainer = false)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            // With a child container, registrations made by this object stay local and parent
            // registrations remain visible.
            Container = createChildContainer ? container.CreateChildContainer() : container;

            // Interlocked keeps IDs unique across threads. The first object gets 1.
            CommonObjectUniqueId = Interlocked.Increment(ref _uniqueIdCount);

            // ICommonLog must already be registered, so derived objects can only be built after
            // CommonInitialization.Initialize.
            _logTarget = Container.Resolve<ICommonLog>();
        }

        /// <summary>
        /// Gets a unique int identifier for this object
        /// </summary>
        public int CommonObjectUniqueId { get; }

        /// <summary>
        /// Gets the container associated with this object 
        /// </summary>
        public IUnityContainer Container { get; }

        public void TraceMsg(
            [System.ComponentModel.Localizable(false)] string format,
            params object[] args)
        {
            // Each message gets the object's name as a prefix, for example "DnsHelper(3): text".
            format = GetCommonObjectName() + ": " + CommonLog.FixNull(format);
            _logTarget.TraceMsg(format, CommonLog.FixNulls(args));
        }

        public void TraceErr(
            [System.ComponentModel.Localizable(false)] string format,
            params object[] args)
        {
            format = GetCommonObjectName() + ": " + CommonLog.FixNull(format);
            _logTarget.TraceErr(format, CommonLog.FixNulls(args));
        }

        public void DebugMsg(
            [System.ComponentModel.Localizable(false)] string format,
            params object[] args)
        {
            format = GetCommonObjectName() + ": " + CommonLog.FixNull(format);
            _logTarget.DebugMsg(format, CommonLog.FixNulls(args));
        }

        public void TraceEntryExit(
            string format,
            params object[] args)
        {
            format = GetCommonObjectName() + ": " + CommonLog.FixNull(format);
            _logTarget.TraceEntryExit(format, CommonLog.FixNulls(args));
        }

        public void TracePerformance(
            [System.ComponentModel.Localizable(false)] string format,
            params object[] args)
        {
            format = GetCommonObjectName() + ": " + CommonLog.FixNull(format);
            _logTarget.TracePerformance(format, CommonLog.FixNulls(args));
        }

        public LogScope EnterLogScope(string logScopeName)
        {
            // Scope names use " : ", with spaces around the colon, unlike the ": " used for
            // messages.
            return _logTarget.EnterLogScope(GetCommonObjectName() + " : " + CommonLog.FixNull(logScopeName));
        }

        public LogScope NewLogScope(string logScopeName)
        {
            return _logTarget.NewLogScope(GetCommonObjectName() + " : " + CommonLog.FixNull(logScopeName));
        }

        public LogScope CloneLogScope(Guid logScopeId)
        {
            return _logTarget.CloneLogScope(logScopeId);
        }

        /// <summary>
        /// This function will return the common object name and its unique ID. This function is also implemented so that inherited objects can override
        /// and use their own inherited object name if they desire.
        /// </summary>
        protected virtual string GetCommonObjectName()
        {
            // The name is built once and cached. The ID never changes, so the cached value stays
            // correct.
            return _commonObjectName ?? (_commonObjectName = GetType().Name + "(" +
                                                             CommonObjectUniqueId + ")");
        }
    }
}
