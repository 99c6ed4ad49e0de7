using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Wrappers around the parallel operations in .NET 4.0 that try to work around
    /// the exception handling baked in to the .NET 4.0 Parallel Task Library.
    /// </summary>
    public static class ObrotroParallel
    {
        /// <summary>
        /// A Parallel.ForEach wrapper that performs the operation in parallel, and aggregates
        /// the errors from each iteration into a ObrotroAggregateException.
        /// </summary>
        public static void ForEach<TIn>(IEnumerable<TIn> items, Action<TIn> operation)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }
            if (operation == null)
            {
                throw new ArgumentNullException("operation");
            }
            
            // 0 means no limit beyond the thread pool maximum.
            InternalForEach(items, operation, 0);
        } // End Method ForEach

        /// <summary>
        /// A Parallel.ForEach wrapper that performs the operation in parallel, and aggregates
        /// the errors from each iteration into a ObrotroAggregateException.
        /// </summary>
        public static void ForEach<TIn>(IEnumerable<TIn> items, Action<TIn> operation, int maxSimultaneous)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }
            if (operation == null)
            {
                throw new ArgumentNullException("operation");
            }
            if (maxSimultaneous < 0)
            {
                throw new ArgumentException("maxSimultaneous must be 0 or greater");
            }

            InternalForEach(items, operation, maxSimultaneous);
        } // End Method ForEach

        /// <summary>
        /// A Parallel.Invoke wrapper that performs the operation in parallel, and aggregates
        /// the errors from each action into a ObrotroAggregateException.
        /// </summary>
        public static void Invoke(params Action[] actions)
        {
            if (actions == null)
            {
                throw new ArgumentNullException("actions");
            }

            // A null action inside the array is called and its NullReferenceException is collected
            // like any other error.
            ForEach(actions, x => x());
        } // End Method Invoke

        /// <summary>
        /// A Parallel.Invoke wrapper that performs the operation in parallel with
        /// a maximum number of simultaneous operations, and aggregates the errors from 
        /// each action into a ObrotroAggregateException.
        /// </summary>
        public static void Invoke(int maxSimultaneous, params Action[] actions)
        {
            if (actions == null)
            {
                throw new ArgumentNullException("actions");
            }

            ForEach(actions, x => x(), maxSimultaneous);
        } // End Method Invoke

        /// <summary>
        /// A Parallel.For wrapper that performs the operation in parallel, and aggregates
        /// the errors from each iteration into a ObrotroAggregateException.
        /// </summary>
        public static void For(int fromInclusive, int toExclusive, Action<int> operation)
        {
            if (operation == null)
            {
                throw new ArgumentNullException("operation");
            }

            // An empty or reversed range does nothing. Example: For(3, 7) visits 3, 4, 5 and 6.
            if (fromInclusive >= toExclusive)
            {
                return;
            }

            InternalForEach(Enumerable.Range(fromInclusive, toExclusive - fromInclusive), operation, 0);
        } // End Method For

        /// <summary>
        /// Performs the parallel operation, trapping and aggregates exceptions thrown inside the loop.
        /// </summary>
        private static void InternalForEach<TIn>(IEnumerable<TIn> items, Action<TIn> operation, int maxSimultaneous)
        {
            // Only collections are counted; other sequences are streamed and never pre-counted.
            var itemCollection = items as ICollection<TIn>;
            var itemCount = 0;

            if (itemCollection != null)
            {
                itemCount = itemCollection.Count;

                if (itemCount == 0)
                {
                    return;
                }

                // A single item runs on the calling thread but is still wrapped, so callers always
                // get a ObrotroAggregateException.
                if (itemCount == 1)
                {
                    try
                    {
                        operation(itemCollection.First());
                        return;
                    }
                    catch (Exception ex)
                    {
                        throw new ObrotroAggregateException("One or more parallel operations failed", ex);
                    }
                }
            }

            if (maxSimultaneous < 1)
            {
                // Uses the pool's worker thread limit as the cap; itemCount is reused as a dummy
                // output.
                ThreadPool.GetMaxThreads(out maxSimultaneous, out itemCount);
            }

            var exceptions = new ConcurrentBag<Exception>();

            // Starts at 1, so the count cannot reach zero while items are still being queued; the
            // finally clause removes this extra count.
            using (var cde = new CountdownEvent(1))
            {
                using (var sem = new SemaphoreSlim(maxSimultaneous, maxSimultaneous))
                {

                    var callback = new WaitCallback(
                        state =>
                            {
                                try
                                {
                                    operation((TIn) state);
                                }
                                catch (Exception ex)
                                {
                                    exceptions.Add(ex);
                                }
                                finally
                                {
                                    try
                                    {
                                        // Releasing and signaling always happen, even when the
                                        // operation fails; without them the loop or the final Wait
                                        // would hang.
                                        sem.Release();
                                        cde.Signal();
                                    }
                                    catch (Exception ex)
                                    {
                                        exceptions.Add(ex);
                                    }
                                }
                            });

                    try
                    {
                        foreach (var item in items)
                        {
                            // Blocks the caller until a slot is free, which limits how many items
                            // are running at once.
                            sem.Wait();

                            // The count is added before the item is queued, so the worker's Signal
                            // can never run before its AddCount.
                            cde.AddCount();
                            ThreadPool.QueueUserWorkItem(callback, item);
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception from the source enumerator stops further queueing, but the
                        // items already queued still finish.
                        exceptions.Add(ex);
                    }
                    finally
                    {
                        cde.Signal();
                        // Waits for every queued item, so no operation outlives the semaphore and
                        // event it uses.
                        cde.Wait();
                    }
                }
            }

            // Errors come from several threads, so they appear in no particular order.
            if (!exceptions.IsEmpty)
            {
                throw new ObrotroAggregateException(
                    "One or more parallel operations failed",
                    exceptions.ToArray());
            }
        } // End Method InternalForEach
    }
}
