using System;
using System.Collections.Generic;

using Microsoft.Practices.Unity;

namespace Obrotro.Console.Common
{
    public class EventBus : CommonObject, IEventBus
    {
        private readonly object                _lock = new object();
        /// <summary>
        /// Maps each event args type to one combined delegate of type EventHandler&lt;T&gt; for
        /// that type.
        /// </summary>
        private readonly IDictionary<Object, Object> _eventHandlers = new Dictionary<Object, Object>();

        public EventBus(IUnityContainer container) 
            : base(container)
        {}

        #region IEventBus Members
        public void Subscribe<T>(EventHandler<T> handler) where T : EventArgs
        {
            lock (_lock)
            {
                //If there's no existing handler for this type, add the given handler
                Object eventHandler;  
                if (!_eventHandlers.TryGetValue(typeof (T), out eventHandler))
                {
                    // The same handler can be added twice, and it is then invoked twice.
                    _eventHandlers.Add(typeof(T), handler);
                }
                //Otherwise, add the given handler to the multicast delegate
                else
                {
                    var existingHandler = (EventHandler<T>) eventHandler;
                    existingHandler += handler;
                    _eventHandlers[typeof(T)] = existingHandler;
                }
            }
        }

        public void Unsubscribe<T>(EventHandler<T> handler) where T : EventArgs
        {
            lock (_lock)
            {
                //Ignore if there isn't an existing handler for this type
                Object eventHandler;
                if (!_eventHandlers.TryGetValue(typeof(T), out eventHandler))
                {
                    return;
                }

                //Remove the given handler from the multicast delegate
                var existingHandler = (EventHandler<T>) eventHandler;
                // Removing the last handler leaves a null entry rather than removing the key.
                // Broadcast treats null as having no subscribers.
                existingHandler -= handler;
                _eventHandlers[typeof(T)] = existingHandler;
            }
        }

        public bool Broadcast<T>(object sender, T args) where T : EventArgs
        {
            TraceMsg("EventBus.Broadcast({0}, {1})", sender, args);

            // Retrieve the appropriate handler from the dictionary. If there
            // is no handler for the given type, abort.
            Object eventHandler;
            lock (_lock)
            {
                // The delegate is copied under the lock and invoked outside it, so handlers can
                // subscribe or unsubscribe without deadlocking.
                if (!_eventHandlers.TryGetValue(typeof (T), out eventHandler))
                {
                    return false;
                }
            }

            // Delegates are immutable, so later subscription changes do not affect this
            // invocation.
            var handlerToInvoke = (EventHandler<T>) eventHandler;
            if (handlerToInvoke == null)
            {
                return false;
            }

            // Invoke the event. 
            handlerToInvoke(sender, args);
            return true;
        }
        #endregion
    }
}
