using System;
using Microsoft.Practices.Unity;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// This is a useful proxy you can pass into most functions, inplace of
    /// a logger. You don't have to construct any, and you can pass down the
    /// stack does nothing with TraceMsg calls.
    /// </summary>
    public sealed class LogProxy : CommonObject
    {
        private readonly object _owner;

        /// <summary>
        /// Passes false so the proxy is not registered for initialization. It only supplies logging
        /// under the owner's name.
        /// </summary>
        private LogProxy(IUnityContainer container, object owner)
            : base(container, registerForInitialization: false)
        {
            if (null == owner)
            {
                throw new ArgumentNullException("owner");
            }

            _owner = owner;
        }

        protected override string GetCommonObjectName()
        {
            // The name is the owner's full type name plus this object's unique id in parentheses.
            return _owner.GetType() + "(" + CommonObjectUniqueId + ")";
        }

        public static ICommonLog Create(IUnityContainer container, object owner)
        {
            return new LogProxy(container, owner);
        }
    }
}
