namespace ProbeEndPoint
{
    using System.Timers;

    /// <summary>
    /// The agent timer.
    /// </summary>
    class AgentTimer : Timer
    {
        #region Constructor
        /// <summary>
        /// The agent timer.
        /// </summary>
        public AgentTimer()
        {
            // Tracks disposal through the Disposed event, so callers can check IsDisposed before
            // using the timer.
            IsDisposed = false;
            this.Disposed += new System.EventHandler(this.MonitorTimerDisposed);
        }
        #endregion

        #region Private field
        /// <summary>
        /// The timer token.
        /// </summary>
        public int TimerToken { get; set; }

        /// <summary>
        /// The state.
        /// </summary>
        public object State { get; set; }

        /// <summary>
        /// The callback.
        /// </summary>
        public System.Threading.TimerCallback Callback { get; set; }

        /// <summary>
        /// The is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }
        #endregion

        #region Public method
        /// <summary>
        /// The on timer.
        /// </summary>
        public void OnTimer()
        {
            // Stops the timer before the callback runs, so a slow callback cannot be fired again
            // by this timer.
            this.Stop();
            // After the callback the timer disposes itself, so each AgentTimer fires at most once.
            this.Callback(State);

            if (!IsDisposed)
            {
                base.Dispose();
            }
        }
        #endregion

        #region Private method
        /// <summary>
        /// The monitor timer disposed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The event args.
        /// </param>
        private void MonitorTimerDisposed(object sender, System.EventArgs e)
        {
            IsDisposed = true;
        }
        #endregion
    }
}
