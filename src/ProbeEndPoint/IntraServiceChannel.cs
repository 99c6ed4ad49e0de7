using System.Collections.Generic;

namespace ProbeEndPoint
{
    /// <summary>
    /// Process-wide hand-off between job scheduling and result publishing: jobs are keyed by hour
    /// and minute, results wait in a FIFO queue.
    /// </summary>
    public class IntraServiceChannel
    {
        private static readonly object _singletonLock = new object();
        private static readonly object _resultsQueueLock = new object();                             //For Job Result
        private static volatile IntraServiceChannel _instance;

        public static IntraServiceChannel Instance
        {
            get
            {
                // Double-checked lock: the volatile field lets the unlocked read see a fully built
                // instance, and the second check inside the lock stops two threads from each
                // creating one.
                if (_instance == null)
                {
                    lock (_singletonLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new IntraServiceChannel();
                        }
                    }
                }
                return _instance;
            }
        }

        // 1. First we have a jobschedule Data construct that Agent Control will populate
        //    It holds a combination of hours and minutes. It is a dictionary since multiple sites will have same hours and minutes
        private readonly Dictionary<System.Tuple<int, int>, List<JobItem>> _JobSchedule;

        // 2. Then we have a Results Construct which holds ResultItem entries
        //    It is a queue since one Agent Control can take multiple site onboarding and job results will get queued.
        private readonly Queue<ResultItem> _ResultsQueue;

        /// <summary>
        /// Public, so callers can still build separate channels that do not share state with
        /// Instance.
        /// </summary>
        public IntraServiceChannel()
        {
            _JobSchedule = new Dictionary<System.Tuple<int, int>, List<JobItem>>();
            _ResultsQueue = new Queue<ResultItem>();
        }

        /// <summary>
        /// Jobs that share the same hour and minute go into one list. The schedule is not locked,
        /// so inserts must not run at the same time as reads or ClearJobSchedule.
        /// </summary>
        public void InsertJobSchedule(int hour, int minute, JobItem item)
        {
            // Tuple compares by value, so a freshly created (hour, minute) key finds the existing
            // entry.
            if (!_JobSchedule.ContainsKey(System.Tuple.Create(hour, minute)))
            {
                List<JobItem> list = new List<JobItem>() { item };
                _JobSchedule.Add(new System.Tuple<int, int>(hour, minute), list);
            }
            else
            {
                _JobSchedule[new System.Tuple<int, int>(hour, minute)].Add(item);
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when no job is due at that time. The live list is
        /// returned, so later inserts for that slot show up in it.
        /// </summary>
        public List<JobItem> RetrieveJobSchedule(int hour, int minute)
        {
            if (!_JobSchedule.ContainsKey(System.Tuple.Create(hour, minute)))
                return null;

            return _JobSchedule[System.Tuple.Create(hour, minute)];
        }

        public void ClearJobSchedule()
        {
            _JobSchedule.Clear();
        }

        /// <summary>
        /// Results are enqueued and dequeued under their own lock, separate from the schedule, so
        /// producers and the consumer can run on different threads.
        /// </summary>
        public void InsertResults(ResultItem item)
        {
            lock (_resultsQueueLock)
            {
                _ResultsQueue.Enqueue(item);
            }
        }

        /// <summary>
        /// Returns null when the queue is empty rather than throwing.
        /// </summary>
        public ResultItem RetrieveResults()
        {
            ResultItem item = null;
            lock (_resultsQueueLock)
            {
                if (_ResultsQueue.Count > 0)
                {
                    item = _ResultsQueue.Dequeue();
                }
            }
            return item;
        }

        /// <summary>
        /// The count is only a snapshot; other threads may change the queue right after the lock is
        /// released.
        /// </summary>
        public int GetResultsCount()
        {
            int count = 0;
            lock (_resultsQueueLock)
            {
                count = _ResultsQueue.Count;
            }
            return count;
        }
    }
}
