/*
 * Declares two WCF contracts for talking to the Windows service, plus a singleton that implements
 * the first. IIntraServiceChannel carries the full set of operations. IIntraServiceJsonChannel
 * exposes nine of them as HTTP POST endpoints with declared fault types, leaving out IsRunning,
 * IsUpgrade, GetJobScheduler and ToggleConfigCheck. IntraServiceChannel forwards worker control,
 * kill and uninstall requests to WindowsService. It also owns the JobScheduler that
 * ConfigurationFetcher clears and refills through ClearJobSchedule and InsertJobSchedule.
 */
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading;

namespace ProbeEndPoint
{
    /// <summary>
    /// Implements the WCF contract and interprocess-communication between the WindowsService and Tray components.
    /// </summary>
    [ServiceContract]
    internal interface IIntraServiceChannel
    {
        [OperationContract]
        void SendKillMessage();

        [OperationContract]
        void SendRecipeMessage(Recipe recipe, Site site);

        [OperationContract]
        void SendUninstallMessage();

        [OperationContract]
        void SendJobSchedulerMessage();

        [OperationContract]
        void ClearJobSchedule();

        /// <summary>
        /// hour and minute give the slot the job is filed under; a repeating job is inserted once
        /// per slot, each time with the same JobItem.
        /// </summary>
        [OperationContract]
        void InsertJobSchedule(int hour, int minute, JobItem jobItem);

        /// <summary>
        /// worker is matched against the worker names known to WindowsService.
        /// </summary>
        [OperationContract]
        void StopWorker(string worker);

        [OperationContract]
        void StartWorker(string worker);

        [OperationContract]
        bool IsRunning(string worker);

        [OperationContract]
        void Hello();

        [OperationContract]
        bool IsUpgrade();

        /// <summary>
        /// Returns the scheduler filled through InsertJobSchedule.
        /// </summary>
        [OperationContract]
        JobScheduler GetJobScheduler();

        [OperationContract]
        void ToggleConfigCheck(bool isEnabled);
    }

    [ServiceContract]
    internal interface IIntraServiceJsonChannel
    {
        /// <summary>
        /// Each operation in this contract declares FaultReasonText and NotImplemented as the fault
        /// detail types it may return.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "sendKillMessage", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare)]
        [FaultContract(typeof(FaultReasonText))]
        [FaultContract(typeof(NotImplemented))]
        void SendKillMessage();

        /// <summary>
        /// WrappedRequest expects the parameters as named members of one request body, here recipe
        /// and site; the Bare operations in this contract take no parameters.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "sendRecipeMessage", Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(FaultReasonText))]
        [FaultContract(typeof(NotImplemented))]
        void SendRecipeMessage(Recipe recipe, Site site);

        [OperationContract]
        [WebInvoke(UriTemplate = "sendUninstallMessage", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare)]
        [FaultContract(typeof(FaultReasonText))]
        [FaultContract(typeof(NotImplemented))]
        void SendUninstallMessage();

        [OperationContract]
        [WebInvoke(UriTemplate = "sendJobSchedulerMessage", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare)]
        [FaultContract(typeof(FaultReasonText))]
        [FaultContract(typeof(NotImplemented))]
        void SendJobSchedulerMessage();

        [OperationContract]
        [WebInvoke(UriTemplate = "clearJobSchedule", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare)]
        [FaultContract(typeof(FaultReasonText))]
        [FaultContract(typeof(NotImplemented))]
        void ClearJobSchedule();

        /// <summary>
        /// The body wraps hour, minute and jobItem as named members, in the same way as
        /// sendRecipeMessage.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "insertJobSchedule", Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(FaultReasonText))]
        [FaultContract(typeof(NotImplemented))]
        void InsertJobSchedule(int hour, int minute, JobItem jobItem);

        [OperationContract]
        [WebInvoke(UriTemplate = "stopWorker", Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(FaultReasonText))]
        [FaultContract(typeof(NotImplemented))]
        void StopWorker(string worker);

        [OperationContract]
        [WebInvoke(UriTemplate = "startWorker", Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(FaultReasonText))]
        [FaultContract(typeof(NotImplemented))]
        void StartWorker(string worker);

        [OperationContract]
        [WebInvoke(UriTemplate = "hello", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare)]
        [FaultContract(typeof(FaultReasonText))]
        [FaultContract(typeof(NotImplemented))]
        void Hello();
    }

    /// <summary>
    /// Implementation of the WCF service contract and aggregator of the methods how the WindowsService
    /// class can interact with its Worker classes. Currently aimed for inter process communication,
    /// but could also just be made available for in-process communication without WCF.
    /// </summary>
    internal class IntraServiceChannel : IIntraServiceChannel
    {
        // Singleton access to the tested object
        private static volatile IntraServiceChannel _instance;
        /// <summary>
        /// Created on first use by ClearJobSchedule or InsertJobSchedule; until then
        /// GetJobScheduler returns null.
        /// </summary>
        private JobScheduler _jobSchedule;

        //needed to serialize some critical sections
        private static readonly object _singletonLock = new object();


        /// <summary>
        /// Protected so that callers outside the class and its subclasses go through Instance.
        /// </summary>
        protected IntraServiceChannel()
        {
        }

        public static IntraServiceChannel Instance
        {
            get
            {
                // The first check skips the lock once the instance exists; the second check, under
                // the lock, keeps two threads from each creating one.
                if (_instance == null)
                {
                    lock (_singletonLock)
                    {
                        if (_instance == null) _instance = new IntraServiceChannel();
                    }
                }

                return _instance;
            }
        }

        public JobScheduler GetJobScheduler()
        {
            // Null until ClearJobSchedule or InsertJobSchedule has run at least once.
            return _jobSchedule;
        }

        public void SendUninstallMessage()
        {
            // Workers are stopped before the service removes itself.
            WindowsService.Instance.StopAllWorkers();
            WindowsService.Instance.SelfUninstall();
        }

        public void SendJobSchedulerMessage()
        {
            // Runs the worker task of JobScheduler.Instance once, after the service's cron span
            // and with null state. The returned token is not kept, so this run cannot be cancelled
            // through this class.
            TaskScheduler.Instance.Schedule(new TimerCallback(JobScheduler.Instance._WorkerTask), null,
                WindowsService.Instance.GetCronTaskSpan());
        }

        public void ClearJobSchedule()
        {
            // The first call creates an empty scheduler; later calls empty the existing one, so
            // GetJobScheduler keeps returning the same object.
            if (_jobSchedule == null)
                _jobSchedule = new JobScheduler();
            else
                _jobSchedule.ClearItems();
        }

        public void InsertJobSchedule(int hour, int minute, JobItem jobItem)
        {
            // Inserting works even if no clear came first.
            if (_jobSchedule == null)
                _jobSchedule = new JobScheduler();
            _jobSchedule.InsertItem(hour, minute, jobItem);
        }

        public void StopWorker(string worker)
        {
            // worker must not be null, because Equals is called on it; names other than the two
            // known workers do nothing.
            if (worker.Equals(WindowsService.ConfigWorkerName))
                WindowsService.Instance.StopConfigWorker();
            else if (worker.Equals(WindowsService.ScheduleWorkerName))
                WindowsService.Instance.StopScheduleWorker();
        }

        public void StartWorker(string worker)
        {
            // The same name matching as in StopWorker applies, and unknown names are ignored.
            if (worker.Equals(WindowsService.ConfigWorkerName))
                WindowsService.Instance.StartConfigWorker();
            else if (worker.Equals(WindowsService.ScheduleWorkerName))
                WindowsService.Instance.StartScheduleWorker();
        }

        public void SendKillMessage()
        {
            LogFactory.Instance.Info("Gracefully killing Probe Agent service");
            // All workers are stopped before the channel is closed.
            WindowsService.Instance.StopAllWorkers();
            WindowsService.Instance.CloseChannel();
        }

        public void SendRecipeMessage(Recipe recipe, Site site)
        {
            LogFactory.Instance.Info("Received new recipe for monitoring");
            // Persisting is left to the recipe, for the given site; nothing else is done with it
            // here.
            recipe.SaveRecipeToRegistry(site);
        }

        public bool IsRunning(string worker)
        {
            if (worker.Equals(WindowsService.ConfigWorkerName))
                return WindowsService.Instance.IsConfigWorkerRunning();
            if (worker.Equals(WindowsService.ScheduleWorkerName))
                return WindowsService.Instance.IsScheduleWorkerRunning();

            // Unknown worker names report false rather than throwing.
            return false;
        }

        public bool IsUpgrade()
        {
            return WindowsService.Instance.IsUpgrade();
        }

        public void Hello()
        {
            LogFactory.Instance.Info("Hello message received");
        }

        public void ToggleConfigCheck(bool isEnabled)
        {
            WindowsService.Instance.ToggleConfigCheck(isEnabled);
        }
    }
}
