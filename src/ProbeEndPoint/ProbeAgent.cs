namespace ProbeEndPoint
{
    using System.Diagnostics;
    using System.ServiceProcess;
    using System.ComponentModel;

    /// <summary>
    /// The probe agent.
    /// </summary>
    public class ProbeAgent : ServiceBase
    {
        #region designer
        /// <summary>
        /// The components container.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Initializes the service components.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.ServiceName = "Obrotro Probe Agent";
        }
        #endregion

        #region constructor
        /// <summary>
        /// The probe agent.
        /// </summary>
        public ProbeAgent()
        {
            // Sets the service name, which must match the name the service is installed under.
            this.InitializeComponent();
        }

        #endregion

        #region singleton instance
        /// <summary>
        /// attribute
        /// </summary>
        private static ProbeAgent probeAgent = null;

        private static readonly object _lock = new object();

        /// <summary>
        /// Probe Agent Service instance.
        /// </summary>
        /// <returns>
        /// The <see cref="ProbeAgent"/>.
        /// </returns>
        public static ProbeAgent getInstance()
        {
            // Called once from Main at process start.
            if (probeAgent == null)
            {
                lock (_lock)
                {
                    probeAgent = new ProbeAgent();
                }
            }

            return probeAgent;
        }
        #endregion

        #region Debug method
        /// <summary>
        /// This is method to debug the service.
        /// </summary>
        public void onDebug()
        {
            this.OnStart(null);
        }
        #endregion

        #region service handling methods
        /// <summary>
        /// The on start.
        /// </summary>
        /// <param name="args">
        /// The args.
        /// </param>
        protected override void OnStart(string[] args)
        {
            // Startup work runs in Initialization so that onDebug can run it outside the service
            // host.
            this.Initialization();
        }

        /// <summary>
        /// The on stop.
        /// </summary>
        protected override void OnStop()
        {
            LogFactory.Instance.Info("Stopping probe agent service !");
            this.CleanUp();
        }

        /// <summary>
        /// The dispose.
        /// </summary>
        /// <param name="disposing">
        /// The disposing.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Disposal also kills the first running ProbeEndpointUI process, if there is one.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
            if (Process.GetProcessesByName("ProbeEndpointUI").Length > 0)
            {
                Process.GetProcessesByName("ProbeEndpointUI")[0].Kill();
            }
        }

        #endregion

        /// <summary>
        /// Initializes the probe agent.
        /// </summary>
        private void Initialization()
        {
            try
            {
                // A logging setup failure is ignored so the service can still start.
                LogFactory.Initialize(new Log());
            }
            catch
            {
            }

            LogFactory.Instance.Info("Initializating probe agent service !");
            // Lets the operating system pick the TLS version for all outgoing connections.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.SystemDefault;
            // Workers are started in this order and stopped in the same order in CleanUp.
            ConfigurationFetcher.Instance.StartWorker();
            ProbeScheduler.Instance.StartWorker();
            HeartBeat.Instance.StartWorker();
            PublishResults.Instance.StartWorker();
            Listener.Instance.StartWorker();
        }

        /// <summary>
        /// clean up the probe agent.
        /// </summary>
        private void CleanUp()
        {
            ConfigurationFetcher.Instance.StopWorker();
            ProbeScheduler.Instance.StopWorker();
            HeartBeat.Instance.StopWorker();
            PublishResults.Instance.StopWorker();
            Listener.Instance.StopWorker();
        }
    }
}
