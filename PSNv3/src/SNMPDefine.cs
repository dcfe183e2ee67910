/*
 * Runs per-id timeout watchers. Each started id gets a background thread that sleeps for the
 * configured JobMonitorTimeOut milliseconds and then raises TimeOutEvent with that id, unless
 * EndThread or EndAllThread aborts it first. A Hashtable guarded by lockObj maps ids to their
 * threads so callers can cancel them. Access goes through the lazily created Instance.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Collections;
using System.Configuration;

namespace PSNv3
{
    public class SNMPDefine
    {
        public SNMPDefine()
        {
        }
    }

    public class TimeOutEventArgs : System.EventArgs
    {
        public int id;

        public TimeOutEventArgs()
        {
        }
    }


    public class TimeOutThreadManager
    {
        private static volatile TimeOutThreadManager instance;
        private static object syncRoot = new Object();
        public delegate void ThreadEventHandler(object sender, TimeOutEventArgs e);
        public event ThreadEventHandler TimeOutEvent;

        private Hashtable threadList = new Hashtable();
        private int timeout;
        private object lockObj = new object();
       

        public TimeOutThreadManager()
        {
            // int.Parse throws if the setting is missing or not a number, so construction fails.
            timeout = int.Parse(ConfigurationManager.AppSettings["JobMonitorTimeOut"]);
        }

        public static TimeOutThreadManager Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        // The second check stops two callers that both saw null from each creating
                        // an instance.
                        if (instance == null)
                            instance = new TimeOutThreadManager();
                    }
                }

                return instance;
            }
        }

        public void EndAllThread()
        {
            lock (lockObj)
            {
                foreach (Thread th in threadList.Values)
                {
                    th.Abort();
                }
                threadList.Clear();
            }  
        }


        public void EndThread(int id)
        {
            Thread th;
            lock (lockObj)
            {
                if (threadList.ContainsKey(id))
                {
                    th = (Thread)threadList[id];
                    th.Abort();
                    threadList.Remove(id);
                }
            }
        }

        public void StartNewTimeoutThread(int id)
        {
            Thread th = new Thread(new ParameterizedThreadStart(TimeOutMethod));
            th.IsBackground = true;

            lock (lockObj)
            {
                // Hashtable.Add throws on a duplicate id, so an id cannot be restarted until its
                // watcher has finished or been ended, and in that case the new thread is never
                // started.
                threadList.Add(id, th);
            }

            // Each waiter is handed the id it was started for.
            th.Start(id);
        }


        private void TimeOutMethod(object id)
        {
            TimeOutEventArgs args = new TimeOutEventArgs();
            args.id = (int)id;
            
            System.Threading.Thread.Sleep(this.timeout);

            // The entry is removed before the event fires, so calling EndThread for this id from a
            // handler finds nothing and does not abort the running thread.
            lock (lockObj)
            {
                if (threadList.ContainsKey(args.id))
                {
                    threadList.Remove(args.id);
                }
            }

            // Copying to a local keeps an unsubscribe between the null check and the call from
            // causing a null invocation.
            ThreadEventHandler handler = this.TimeOutEvent;
            if (handler != null)
                handler(this, args);     
        }

    }
}
