using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Provides thread-safe cancellation support
    /// </summary>
    public sealed class Canceller : ObjectWithPropertyBag, IDisposable
    {
        /// <summary>
        /// Manual reset, so that once it is set every waiter wakes up and stays released until
        /// Reset.
        /// </summary>
        private readonly ManualResetEvent _cancelledEvent = new ManualResetEvent(false);
        /// <summary>
        /// A single lock orders Cancel, Reset, Register and removal against each other.
        /// </summary>
        private readonly Object _cancellationLock = new Object();
        private readonly LinkedList<Action> _cancellationCallbacks = new LinkedList<Action>();

        /// <summary>
        /// Creates a new Canceller object
        /// </summary>
        /// <param name="canCancel">Can the Canceller be cancelled?</param>
        /// <exception cref="ObjectDisposedException">The Canceller has been disposed</exception>
        public Canceller(bool canCancel = true)
        {
            // When this is false, Cancel does nothing and Canceled stays false.
            CanCancel = canCancel;
        }

        /// <summary>
        /// Gets a WaitHandle that can be signalled when Cancel is called.
        /// </summary>
        /// <exception cref="ObjectDisposedException">The Canceller has been disposed</exception>
        public WaitHandle WaitHandle
        {
            get { return _cancelledEvent; }
        }

        /// <summary>
        /// Gets whether the Canceller can be cancelled.
        /// </summary>
        /// <exception cref="ObjectDisposedException">The Canceller has been disposed</exception>
        public bool CanCancel
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<bool>(); }
            set { PropertyBag.SetAuto(value); }
        }

        /// <summary>
        /// Gets whether cancellation has been requested.
        /// </summary>
        /// <exception cref="ObjectDisposedException">The Canceller has been disposed</exception>
        public bool Canceled
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<bool>(); }
            private set { PropertyBag.SetAuto(value); }
        }

        /// <summary>
        /// Requests cancellation, and invokes all registered cancellation callbacks.
        /// </summary>
        /// <exception cref="ObrotroAggregateException">One or more of the cancellation callbacks threw an exception</exception>
        /// <exception cref="ObjectDisposedException">The Canceller has been disposed</exception>
        public void Cancel()
        {
            // Setting the flag and the event under the lock means a concurrent Register either
            // lands in the list or sees Canceled and runs right away, and is never skipped.
            bool canceling;
            lock (_cancellationLock)
            {
                canceling = CanCancel;
                if (CanCancel)
                {
                    Canceled = true;
                    _cancelledEvent.Set();
                }
            }

            // Callbacks run after the lock is released, so a callback may wait on another thread
            // that calls Register or disposes a registration.
            if (canceling)
            {
                CallRegisteredFunctions();
            }
        }

        /// <summary>
        /// Resets the cancellation request if the Canceller has been cancelled.
        /// </summary>
        /// <remarks>Some cancellation callbacks cannot be removed via Dispose, so this method creates a way to remove them.</remarks>
        /// <exception cref="ObjectDisposedException">The Canceller has been disposed</exception>
        public void Reset()
        {
            // Callbacks that were already run are not restored; callbacks registered after the
            // reset wait for the next Cancel.
            lock (_cancellationLock)
            {
                if (Canceled)
                {
                    Canceled = false;
                    _cancelledEvent.Reset();
                }
            }
        }

        /// <summary>
        /// Registers a callback to be invoked when the Canceller is cancelled.
        /// </summary>
        /// <param name="action">The callback to be invoked</param>
        /// <returns>A disposable object that can be disposed to remove the callback</returns>
        /// <exception cref="ArgumentNullException">action is null</exception>
        /// <exception cref="ObjectDisposedException">The Canceller has been disposed</exception>
        public IDisposable Register(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            lock (_cancellationLock)
            {
                // Newest first, so callbacks run in reverse order of registration.
                if (!Canceled)
                {
                    // Add to the list
                    // We add to the front because newer operations are more likely to get cancelled.
                    return new CancellerCallbackDisposer(this, _cancellationCallbacks.AddFirst(action));
                }
            }

            // Cancelled already
            action.Invoke();

            return new NullDisposable();
        }

        public void Dispose()
        {
            // After Close, WaitHandle is unusable, but Cancel still tries to Set it.
            _cancelledEvent.Close();
        }

        private void CallRegisteredFunctions()
        {
            Action[] toCall;

            lock (_cancellationLock)
            {
                // Taking a snapshot and clearing it means each callback runs at most once, and
                // disposing its token afterwards does nothing.
                toCall = _cancellationCallbacks.ToArray();
                // Every callback is invoked once, so just clear the list.
                _cancellationCallbacks.Clear();
            }

            IList<Exception> errors = new List<Exception>();

            // Every callback is run even if earlier ones fail; all the failures are then thrown
            // together.
            foreach (var action in toCall)
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    errors.Add(ex);
                }
            }

            if (errors.Count > 0)
            {
                throw new ObrotroAggregateException("One or cancellation callbacks threw an error", errors);
            }
        }

        private void RemoveCallback(LinkedListNode<Action> item)
        {
            lock (_cancellationLock)
            {
                // List is null once the node has been removed or cleared, so disposing twice or
                // after Cancel is harmless.
                if (item.List != null)
                {
                    _cancellationCallbacks.Remove(item);
                }
            }
        }

        private class CancellerCallbackDisposer : IDisposable
        {
            private readonly LinkedListNode<Action> _callbackNode;
            private readonly Canceller _owner;

            public CancellerCallbackDisposer(Canceller owner, LinkedListNode<Action> callbackNode)
            {
                _owner = owner;
                _callbackNode = callbackNode;
            }

            public void Dispose()
            {
                _owner.RemoveCallback(_callbackNode);
            }
        }

        /// <summary>
        /// Returned for a callback that has already run, so there is nothing to remove.
        /// </summary>
        private class NullDisposable : IDisposable
        {
            public void Dispose()
            {
            }
        }    
    } // End Class Canceller
}
