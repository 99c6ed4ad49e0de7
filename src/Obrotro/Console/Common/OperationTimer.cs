/*
 * Measures the time from construction to Dispose. On Dispose it reports the elapsed milliseconds
 * to the analytics service, with "internal" as the first argument, and to the trace log. Both
 * services are resolved from the container only when Dispose runs.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Obrotro.Console.Common.Services;
using Microsoft.Practices.Unity;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// This can either be used as a "using" block or have its Dispose method called manually
    /// </summary>
    public sealed class OperationTimer : IDisposable
    {
        private readonly IUnityContainer _container;
        private readonly string _operationName;
        private readonly Stopwatch _timer;

        /// <summary>
        /// The name is formatted with the current culture before the chained constructor runs, so a
        /// bad format string throws before the container is checked.
        /// </summary>
        public OperationTimer(IUnityContainer container, string operationName, params object[] args)
            : this(container, string.Format(CultureInfo.CurrentCulture, operationName, args))
        {
        }

        public OperationTimer(IUnityContainer container, string operationName)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            _container = container;
            _operationName = operationName;
            _timer = new Stopwatch();
            _timer.Start();
        }

        public void Dispose()
        {
            _timer.Stop();
            _container.Resolve<IAnalyticsService>().TimingHit("internal", _operationName, _timer.ElapsedMilliseconds);
            // The {1:0.0} format shows whole milliseconds with one zero decimal, e.g. 42 becomes
            // 42.0ms.
            _container.Resolve<ICommonLog>().TraceMsg("OperationTimer({0}) : {1:0.0}ms", _operationName, _timer.ElapsedMilliseconds);
        }

        /// <summary>
        /// A simple timing utility, used by mostly unit tests.
        /// </summary>
        /// <param name="operation"></param>
        /// <returns></returns>
        public static TimeSpan TimeBlock(Action operation)
        {
            var timer = new Stopwatch();
            timer.Start();
            // If the operation throws, the exception propagates and no time is returned.
            operation();
            timer.Stop();
            return timer.Elapsed;
        }
    }
}
