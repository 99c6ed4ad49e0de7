/*
 * Exercises the library's cancellation source and its parallel loop helpers. The Canceller tests
 * register callbacks, cancel, and check the order the callbacks ran in, the signalled wait handle
 * and how failures are gathered; a canceller built with canCancel false ignores Cancel. The
 * parallel tests count how many bodies run at once to check the degree limit. They also check that
 * every failure arrives wrapped in the library's aggregate exception, including one thrown by the
 * source enumerator. The last test round-trips that exception through binary serialization.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Threading.Tasks;
using Obrotro.Console.Common;
using Xunit;

namespace ProbeAgent.Tests.Library
{
    public class ParallelTests
    {
        [Fact]
        public void CancelRunsCallbacksNewestFirstAndSignals()
        {
            using (var canceller = new Canceller())
            {
                var calls = new List<int>();
                canceller.Register(() => calls.Add(1));
                canceller.Register(() => calls.Add(2));
                // Disposing the registration removes callback 3 before cancellation, so it never
                // runs.
                canceller.Register(() => calls.Add(3)).Dispose();

                canceller.Cancel();
                // Registering after Cancel runs the callback at once, which is why 4 ends up last
                // in the list.
                canceller.Register(() => calls.Add(4));

                Assert.True(canceller.Canceled && canceller.WaitHandle.WaitOne(0));
                // Pending callbacks ran newest first, 2 then 1; 3 had been removed and 4 ran
                // inline.
                Assert.Equal(new[] { 2, 1, 4 }, calls);
                // Reset clears both the flag and the wait handle, so the same canceller can be
                // used again.
                canceller.Reset();
                Assert.False(canceller.Canceled || canceller.WaitHandle.WaitOne(0));
            }
        }

        [Fact]
        public void CallbackMayWaitOnAnotherThreadThatRegisters()
        {
            using (var canceller = new Canceller())
            {
                var token = canceller.Register(() => { });
                var workerDone = false;
                // The callback blocks while a worker thread disposes another registration and
                // registers a new one. Wait returns false after 2 seconds if that work never
                // finishes, so a true workerDone shows that both calls completed while Cancel was
                // running callbacks.
                canceller.Register(() => workerDone = Task.Run(() => { token.Dispose(); canceller.Register(() => { }); }).Wait(2000));

                canceller.Cancel();
                Assert.True(workerDone);
            }
        }

        [Fact]
        public void FailingCallbacksAreGatheredAfterAllRan()
        {
            using (var canceller = new Canceller())
            using (var fixedOne = new Canceller(canCancel: false))
            {
                var ran = 0;
                canceller.Register(() => { ran++; throw new InvalidOperationException("a"); });
                canceller.Register(() => { ran++; throw new ArgumentException("b"); });
                fixedOne.Register(() => ran += 10);

                // Both throwing callbacks still run, and their exceptions are thrown together only
                // after all callbacks have finished.
                var error = Assert.Throws<ObrotroAggregateException>(() => canceller.Cancel());
                fixedOne.Cancel();

                Assert.Equal(2, ran);
                // The messages follow run order, newest registration first, so 'b' comes before
                // 'a'.
                Assert.Equal(new[] { "b", "a" }, error.InnerExceptions.Select(e => e.Message));
                // Cancel on fixedOne left its flag clear and did not run its callback, which is
                // why ran stays at 2 instead of 12.
                Assert.False(fixedOne.Canceled);
            }
        }

        [Fact]
        public void ParallelWorkVisitsEveryItemWithinTheLimit()
        {
            var seen = new ConcurrentBag<int>();
            int running = 0, peak = 0;
            ObrotroParallel.ForEach(Enumerable.Range(0, 8), i =>
            {
                var now = Interlocked.Increment(ref running);
                // The lock makes the read-compare-write of peak atomic across worker threads. The
                // sleep makes the bodies overlap, so the limit of 2 is actually exercised.
                lock (seen) { peak = Math.Max(peak, now); }
                Thread.Sleep(20);
                seen.Add(i);
                Interlocked.Decrement(ref running);
            }, 2);
            // For takes a start and an exclusive end: 3 to 7 adds 3, 4, 5 and 6, which is the
            // Range(3, 4) in the expected list.
            ObrotroParallel.For(3, 7, seen.Add);

            Assert.Equal(Enumerable.Range(0, 8).Concat(Enumerable.Range(3, 4)).OrderBy(x => x), seen.OrderBy(x => x));
            Assert.True(peak <= 2);
            // A negative degree of parallelism is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => ObrotroParallel.ForEach(new[] { 1 }, i => { }, -1));
        }

        [Fact]
        public void EveryFailureIsWrappedEvenForOneItem()
        {
            // Even a single failing action comes back wrapped rather than rethrown bare.
            var one = Assert.Throws<ObrotroAggregateException>(() => ObrotroParallel.Invoke(() => throw new IOException()));
            Assert.IsType<IOException>(Assert.Single(one.InnerExceptions));

            var many = Assert.Throws<ObrotroAggregateException>(() =>
                ObrotroParallel.ForEach(new[] { 1, 2, 3 }, i => { if (i > 1) throw new IOException(i.ToString()); }));
            Assert.Equal(new[] { "2", "3" }, many.InnerExceptions.Select(e => e.Message).OrderBy(m => m));

            // An exception thrown by the source enumerator after its first item is also wrapped,
            // and it is the only inner error.
            var broken = Assert.Throws<ObrotroAggregateException>(() => ObrotroParallel.ForEach(Broken(), i => { }));
            Assert.IsType<TimeoutException>(Assert.Single(broken.InnerExceptions));
        }

        private static IEnumerable<int> Broken()
        {
            yield return 1;
            throw new TimeoutException();
        }

        [Fact]
        public void AggregateKeepsItsInnerErrorsThroughSerialization()
        {
            var original = new ObrotroAggregateException("m", new Exception[] { new IOException("x"), new TimeoutException("y") });
            var stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, original);
            stream.Position = 0;
            var copy = (ObrotroAggregateException)new BinaryFormatter().Deserialize(stream);

            // After deserialization InnerException is the first entry of the inner list, here 'x',
            // and the list keeps its order.
            Assert.Equal("x", copy.InnerException.Message);
            Assert.Equal(new[] { "x", "y" }, copy.InnerExceptions.Select(e => e.Message));
        }
    }
}
