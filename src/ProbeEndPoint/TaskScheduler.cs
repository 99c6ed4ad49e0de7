namespace ProbeEndPoint
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading;
    using System.Timers;

    /// <summary>
    /// Manages delayed scheduled execution of tasks.
    /// </summary>
    public class TaskScheduler
    {
        #region Public properties

        /// <summary>
        /// The unitialized token.
        /// </summary>
        public static readonly int UninitializedToken = -1;
        #endregion

        #region Private properties

        /// <summary>
        /// The _instance.
        /// </summary>
        private static volatile TaskScheduler _instance;

        /// <summary>
        /// The _singleton lock.
        /// </summary>
        private static readonly object _singletonLock = new object();

        /// <summary>
        /// The _mapkey.
        /// </summary>
        private int _Mapkey;

        /// <summary>
        /// Gets or sets the timer map.
        /// </summary>
        private static Dictionary<int, AgentTimer> TimerMap { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="TaskScheduler"/> class.
        /// </summary>
        private TaskScheduler()
        {
            // TimerMap is static but set in the private constructor, which the singleton runs only
            // once.
            TimerMap = new Dictionary<int, AgentTimer>();
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Gets an instance of TaskScheduler.
        /// </summary>
        public static TaskScheduler Instance
        {
            get
            {
                // Double-checked locking; _instance is volatile so other threads see a fully built
                // object.
                if (TaskScheduler._instance == null)
                {
                    lock (_singletonLock)
                    {
                        if (TaskScheduler._instance == null)
                        {
                            TaskScheduler._instance = new TaskScheduler();
                        }
                    }
                }
                return TaskScheduler._instance;
            }
        }

        /// <summary>
        /// Schedule Method
        /// </summary>
        /// <param name="callback">
        /// TimerCallback method to fire at expiration.
        /// </param>
        /// <param name="state">
        /// The state.
        /// </param>
        /// <param name="when">
        /// DateTime when the TimerCallback should fire.
        /// </param>
        /// <returns>
        /// Unique token for the task. Used to cancel the task or determine the 
        /// state of the task. returns unitialized if the scheduler is not instantiated.
        /// </returns>
        public int Schedule(TimerCallback callback, Object state, DateTime when)
        {
            int result;
            // Uses local time, so when must also be local. A time equal to now or in the past is
            // refused with -1.
            TimeSpan intervalToDeadline = when - DateTime.Now;
            if (intervalToDeadline.TotalMilliseconds > 0)
            {
                result = Schedule(callback, state, intervalToDeadline);
            }
            else
            {
                LogFactory.Instance.Err("Unable to schedule task. Requested wake-up time occurs in the past.");
                result = UninitializedToken;
            }
            return result;
        }

        /// <summary>
        /// Schedule the Timer with interval
        /// </summary>
        /// <param name="callback">
        /// TimerCallback method to fire at expiration.
        /// </param>
        /// <param name="state">
        /// Object containing state to send to the TimerCallback.
        /// </param>
        /// <param name="interval">
        /// the TimeSpan interval to wait.
        /// </param>
        /// <returns>
        /// Unique token for the task. Used to cancel the task or determine the 
        /// state of the task. returns unitialized if the scheduler is not instantiated.
        /// </returns>
        public int Schedule(TimerCallback callback, Object state, TimeSpan interval)
        {
            int result = UninitializedToken;
            // A zero interval is allowed and fires at once; a negative one returns -1 after
            // logging the stack.
            if (interval.Ticks >= 0)
            {
                AgentTimer monitorTimer = null;
                try
                {
                    // Avoid potential for name collision.
                    result = this.GetKey();
                    monitorTimer = new AgentTimer
                    {
                        TimerToken = result,
                        State = state,
                        Callback = callback,
                        Interval = interval.TotalMilliseconds,
                        AutoReset = false,
                        Enabled = true
                    };

                    // The timer is added to the map before its Elapsed handler is attached, so
                    // Cancel can find it from the start.
                    lock (TimerMap)
                    {
                        TimerMap.Add(result, monitorTimer);
                    }

                    monitorTimer.Elapsed += new ElapsedEventHandler(OnTimer);
                    monitorTimer.Start();
                }
                catch(Exception ex)
                {
                    LogFactory.Instance.Err("Error scheduling task. " + ex.ToString() + "Exception: " + ex.InnerException?.ToString());
                    // On failure the token is reset to -1, though a timer already added to the map
                    // stays there.
                    result = UninitializedToken;
                }
            }
            else
            {
                StackTrace stackTrace = new StackTrace();
                LogFactory.Instance.Err("Negative interval value specified to Schedule. Stack Trace: " + stackTrace.ToString());
            }
            return result;
        }
        /// <summary>
        /// Cancels a scheduled task.
        /// 
        /// </summary>
        /// <param name="timerToken">
        /// The timer Token.
        /// </param>
        /// <returns>
        /// True if the task was removed. False if the task is not in the scheduler.
        /// </returns>
        public bool Cancel(int timerToken)
        {
            bool result = false;
            // Negative tokens, including the -1 failure value, are never in the map.
            if (timerToken >= 0)
            {
                AgentTimer monitorTimer = null;
                lock (TimerMap)
                {
                    if (TimerMap.ContainsKey(timerToken))
                    {
                        monitorTimer = TimerMap[timerToken];
                        TimerMap.Remove(timerToken);
                    }
                }

                if (monitorTimer != null)
                {
                    // Callback.Target is null for a static callback, which is named by its class.
                    LogFactory.Instance.Info("Removing scheduled item for " + (monitorTimer.Callback.Target ?? monitorTimer.Callback.Method.DeclaringType) + " from the scheduler.");
                    monitorTimer.Stop();
                    // Close disposes the timer, which sets IsDisposed and stops OnTimer from
                    // running its callback.
                    monitorTimer.Close();
                    result = true;
                }
            }
            return result;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// On timer call back.
        /// </summary>
        /// <param name="caller">
        /// caller of the method.
        /// </param>
        /// <param name="args">
        /// the event args.
        /// </param>
        private void OnTimer(object caller, ElapsedEventArgs args)
        {
            try
            {
                AgentTimer monitorTimer = caller as AgentTimer;
                // Skips timers that are already disposed or cancelled, so a late Elapsed event
                // does nothing.
                if (monitorTimer != null && !(monitorTimer.IsDisposed) && monitorTimer.TimerToken >= 0)
                {
                    // The callback runs outside the lock, so a long task does not block scheduling
                    // or cancelling.
                    monitorTimer.OnTimer();
                    lock (TimerMap)
                    {
                        // ContainsValue checks the instance itself, so a token reused for a newer
                        // timer is not removed.
                        if (TimerMap.ContainsValue(monitorTimer))
                        {
                            TimerMap.Remove(monitorTimer.TimerToken);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogFactory.Instance.Err("Error running scheduled task. " + e.ToString());
            }
        }

        /// <summary>
        /// Gets a unique hash code for the hash table.
        /// </summary>
        /// <returns>
        /// Unique hash code.
        /// </returns>
        private int GetKey()
        {
            int candidate;
            lock (TimerMap)
            {
                // The counter goes up by one each call and starts again from 0 once it reaches
                // int.MaxValue, so the loop moves on past keys still in use.
                candidate = (_Mapkey != int.MaxValue) ? _Mapkey++ : (_Mapkey = 0);
                while (TimerMap.ContainsKey(candidate))
                {
                    candidate = (_Mapkey != int.MaxValue) ? _Mapkey++ : (_Mapkey = 0);
                }
            }

            return candidate;
        }
        #endregion
    }
}
