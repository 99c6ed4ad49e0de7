namespace Obrotro.Console.Common
{
    using System;
    using System.ComponentModel;
    using System.Threading;

    public static class ProgressReporterExtensions
    {
        /// <summary>
        ///     The number of frames per second to increment the progress
        /// </summary>
        private const int Fps = 30;

        /// <summary>
        /// Used by the PerformAction overloads that take no expected duration.
        /// </summary>
        private static readonly TimeSpan DefaultExpectedDuration = new TimeSpan(0, 0, 10);

        /// <summary>
        ///     Number of milliseconds to wait between frames updating the progress
        /// </summary>
        private static readonly int Delay = 1000 / Fps;

        /// <summary>
        ///     The percentage of progress to not exceed to represent a fake progress
        /// </summary>
        private static readonly double MaxFakeProgress = 0.95;

        /// <summary>
        ///     Update the progress reporter with a single amount of progress
        /// </summary>
        public static void AddProgress(this IProgressReporter progressReporter, double howMuch)
        {
            // Expressed as an updater so the addition uses the value current at update time, not
            // one read earlier.
            progressReporter.UpdateProgress(progress => progress + howMuch);
        }

        /// <summary>
        ///     Sets progress to a specified amount.  Example: this.SetProgress(10.02);
        /// </summary>
        /// <param name="progressReporter"></param>
        /// <param name="newProgress"></param>
        public static void SetProgress(this IProgressReporter progressReporter, double newProgress)
        {
            progressReporter.UpdateProgress(progress => newProgress);
        }

        /// <summary>
        ///     Sets the progress to a certain level, reducing by half the amount it has left to go to that target
        ///     and having no effect when the update would move backwards
        /// </summary>
        public static void StepToward(this IProgressReporter progress, double target)
        {
            // The target is capped at the maximum. Going from 0.2 toward 1, the value moves to
            // 0.6, then 0.8, then 0.9. A target below the current value, or an indeterminate
            // reporter, leaves the value unchanged.
            target = Math.Min(progress.ProgressMaximum, target);
            progress.UpdateProgress(oldProgress => (progress.IsIndeterminate || target < oldProgress) ? oldProgress : oldProgress + (target - oldProgress) / 2);
        }

        /// <summary>
        ///     Indicates progress as 100 percent complete and updates the progress message to the one specified.
        /// </summary>
        public static void Complete(this IProgressReporter progress, [Localizable(true)] string completionMessage = null)
        {
            // A zero maximum is raised to 1 so the completed state is not 0 of 0.
            if (progress.ProgressMaximum == 0)
            {
                progress.ProgressMaximum = 1;
            }

            progress.SetProgress(progress.ProgressMaximum);
            progress.IsIndeterminate = false;
            if (completionMessage != null)
            {
                progress.DescriptionContents = completionMessage;
            }
        }

        /// <summary>
        ///     Performs a task and increments the progress amount to a target during the completion of the task. The task may be
        ///     completed before or after the target value is reached (in which case the target value has no effect).
        /// </summary>
        /// <remarks>
        ///     This method creates an extra thread.
        /// </remarks>
        public static void PerformAction(this IProgressReporter progress, Action action)
        {
            progress.PerformAction(action, progress.ProgressMaximum, DefaultExpectedDuration);
        }

        /// <summary>
        ///     Performs a task and increments the progress amount to a target during the completion of the task. The task may be
        ///     completed before or after the target value is reached (in which case the target value has no effect).
        /// </summary>
        /// <remarks>
        ///     This method creates an extra thread.
        /// </remarks>
        public static void PerformAction(this IProgressReporter progress, Action action, TimeSpan expectedDuration)
        {
            progress.PerformAction(action, progress.ProgressMaximum, expectedDuration);
        }

        /// <summary>
        ///     Performs a task and increments the progress amount to a target during the completion of the task. The task may be
        ///     completed before or after the target value is reached (in which case the target value has no effect).
        /// </summary>
        /// <remarks>
        ///     This method creates an extra thread.
        /// </remarks>
        public static void PerformAction(this IProgressReporter progress, Action action, double target)
        {
            progress.PerformAction(action, target, DefaultExpectedDuration);
        }

        /// <summary>
        ///     Performs a task and increments the progress amount to a target during the completion of the task. The task may be
        ///     completed before or after the target value is reached (in which case the target value has no effect).
        /// </summary>
        /// <remarks>
        ///     This method creates an extra thread.
        /// </remarks>
        public static void PerformAction(this IProgressReporter progress, Action action, double target, TimeSpan expectedDuration)
        {
            using (ManualResetEvent mre = new ManualResetEvent(false))
            {
                Action progressAction =
                    () =>
                        {
                            var startValue = progress.ProgressValue;
                            var progressDelta = (target - startValue);

                            // Until the event is set, the progress increments towards the target progress amount
                            // without going past MaxFakeProgress of the remaining amount
                            DateTime startTime = DateTime.UtcNow;
                            do
                            {
                                double currentFraction = ProgressFunc((DateTime.UtcNow - startTime).TotalSeconds, expectedDuration.TotalSeconds);

                                // ProgressFunc reaches 0.95 exactly at the expected duration. The
                                // ticker stops there and holds 95 percent of the way to the target
                                // until the action ends.
                                if (currentFraction > MaxFakeProgress)
                                {
                                    progress.SetProgress(startValue + MaxFakeProgress * progressDelta);
                                    break;
                                }

                                progress.SetProgress(startValue + currentFraction * progressDelta);
                            }
                            while (!mre.WaitOne(Delay));
                        };

                // BeginInvoke runs the ticker on a thread-pool thread while the action runs on the
                // calling thread.
                var result = progressAction.BeginInvoke(null, null);
                try
                {
                    action();
                }
                finally
                {
                    // The event is signalled and the ticker is awaited so that its last
                    // SetProgress cannot land after the final one below. This also runs when the
                    // action throws, so progress still reaches the target before the exception
                    // propagates.
                    mre.Set();
                    result.AsyncWaitHandle.WaitOne();
                    result.AsyncWaitHandle.Close();
                    progress.SetProgress(target);
                }
            }
        }

        /// <summary>
        ///     Calculates progress from elapsed time and expected time. Note that this has higher velocity (increments a larger
        ///     percentage) at the beginning and lower velocity (smaller percentage increments) later from the initial heuristic.
        /// </summary>
        /// <param name="elapsedTimeInSeconds">The amount of time taken thus far</param>
        /// <param name="expectedDurationInSeconds">The amount of time expected to complete the task in total</param>
        /// <returns>The fraction of progress (1.0 means 100%)</returns>
        private static double ProgressFunc(double elapsedTimeInSeconds, double expectedDurationInSeconds)
        {
            // Equivalent to 1 - 20^(-elapsed/expected). It gives about 0.78 at half the expected
            // duration and 0.95 at the full duration, approaching but never reaching 1.
            var exponent = (elapsedTimeInSeconds * Math.Log(20, 2)) / expectedDurationInSeconds;
            return 1 - Math.Pow(2, -exponent);
        }
    }

    /// <summary>
    /// A relation between object and its IProgressReporter
    /// </summary>
    /// <typeparam name="T">The type of the object</typeparam>
    public sealed class ProgressReporterObjectPair<T>
    {
        internal ProgressReporterObjectPair(IProgressReporter reporter, T obj)
        {
            this.Reporter = reporter;
            this.Object = obj;
        }

        public IProgressReporter Reporter { get; private set; }

        public T Object { get; private set; }
    }
}
