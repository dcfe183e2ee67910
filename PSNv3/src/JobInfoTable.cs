/*
 * Provides one process-wide blocking queue of JobInfo objects for handing jobs between threads.
 * put adds a job and wakes waiting threads, and take blocks until a job is available; both use
 * lockObject as the queue's monitor.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PSNv3
{
    public class JobInfoTable
    {
        private static volatile JobInfoTable instance;
        private static object syncRoot = new System.Object();

        private readonly System.Collections.Queue queue = new System.Collections.Queue();
        private readonly object lockObject = new object();

        protected JobInfoTable() { }

        public static JobInfoTable Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            instance = new JobInfoTable();
                        }
                    }
                }
                return instance;
            }
        }
        public void put(JobInfo jobInfo)
        {
            lock (lockObject)
            {
                try
                {
                    queue.Enqueue(jobInfo);
                    // PulseAll wakes every thread blocked in take, and each one re-checks the
                    // count.
                    System.Threading.Monitor.PulseAll(lockObject);
                }
                catch { }
            }
        }
        public JobInfo take()
        {
            // Stays null if the wait is interrupted, because the exception is swallowed.
            JobInfo jobInfo = null;
            lock (lockObject)
            {
                try
                {
                    // A loop, not an if, because a woken thread may find the queue already emptied
                    // by another taker. Wait releases the lock while sleeping.
                    while (queue.Count == 0)
                    {
                        System.Threading.Monitor.Wait(lockObject);
                    }
                    jobInfo = queue.Dequeue() as JobInfo;
                    System.Threading.Monitor.PulseAll(lockObject);
                }
                catch { }
            }
            return jobInfo;
        }
    }
}
