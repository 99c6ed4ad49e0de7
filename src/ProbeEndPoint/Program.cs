namespace ProbeEndPoint
{
    using System.ServiceProcess;

    /// <summary>
    /// Entry point run by the Windows service control manager.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            ServiceBase[] serviceBase =
            {
                    ProbeAgent.getInstance()
                };
            // Blocks until the service stops.
            ServiceBase.Run(serviceBase);
        }
    }
}
