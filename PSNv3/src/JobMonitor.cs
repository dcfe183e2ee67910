/*
 * Keeps a single shared record of the print jobs being watched and turns their status changes into
 * user notices. Creating the instance subscribes to print-start notices and starts two background
 * threads. The first thread takes jobs from JobIdTable and starts monitoring them on a matching
 * device. The second takes status updates from JobInfoTable, refreshes the job list dialog, then
 * shows a dialog or sound. Watched jobs live in jobList, keyed by job ID and guarded by lockObje;
 * adding one calls ChangeDefaultIcon(false), and emptying the list calls ChangeDefaultIcon(true).
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using jp.dradevio.BT.PSN.PSRcvr;

namespace PSNv3
{
	public class JobMonitor
	{
	    private const int SND_SYNC = 0;
	    private const int SND_ASYNC = 1;
	    private const int SND_MEMORY = 4;
	    private const int SND_LOOP = 8;
	    private const int SND_NOSTOP = 16;
	    private const int SND_NOWAIT = 8192;
		/// <summary>
		/// Volatile, so the double-checked lock in Instance never hands out a reference before the
		/// constructor has finished.
		/// </summary>
		private static volatile JobMonitor instance;
		private static object syncRoot = new Object();
		private DevInfoManager devInfoManager;
		private JobStatusDlgController jsdCtroller;
		private JobListDlg jobListDlg;
		/// <summary>
		/// The first access to Instance runs this constructor, which starts the receiver and both
		/// threads.
		/// </summary>
		private JobMonitor()
		{
			devInfoManager = DevInfoManager.Instance;
			jsdCtroller = JobStatusDlgController.Instance;
			RecieverStart();
		}
		/// <summary>
		/// Set only after StartReceiver returns without throwing, so a failed start leaves it
		/// false.
		/// </summary>
		private bool PSRStarted;
		public static JobMonitor Instance
		{
			get 
			{
				if (instance == null) 
				{
					lock (syncRoot) 
					{
						if (instance == null) 
							instance = new JobMonitor();
					}
				}
				return instance;
			}
		}
		public void SetJobListDlgInstance(JobListDlg jobListDlg)
		{
			this.jobListDlg = jobListDlg;
		}
		[DllImport("winmm.dll", EntryPoint = "PlaySound")]
		public static extern long PlaySound(string lpszName, IntPtr hModule, int dwFlags);

		public void RecieverStart()
		{
			try
			{
				if (!this.PSRStarted)
				{
					PrintStartReceiver.PrintStart += new PrintStartReceiver.PrintStartEventHandler(PrintStartReceiver_PrintStart);
					PrintStartReceiver.StartReceiver();
					this.PSRStarted = true;
					JobIdReciverStart();
					JobInfoRecieverStart();
				}
			}
			catch (System.DllNotFoundException exp)
			{
				MessageBox.Show(exp.Message + " Please re-install.");
			}
			catch (System.Net.Sockets.SocketException exp)
			{
				// The notices' port (PrintStartPort) is taken, by another copy of the program.
				MessageBox.Show(exp.Message);
			}
		}

		private void PrintStartReceiver_PrintStart(PrintStartEventArgs e)
		{
			DevInfo devinfo = devInfoManager.GetRegDevInfoFromPrnName(e.PrinterName);
			if (devinfo != null)
			{
				// CERR_LOGIN_NOAUTHED stops monitoring for this printer; the user is told and no
				// job record is created. A device not yet connected at start has no communicator:
				// its job is recorded, and ResumeStart follows it once the devices are connected.
				if (devinfo.devComInstance != null && devinfo.devComInstance.CheckLoginError() == Form1.CERR_LOGIN_NOAUTHED)
				{
					string msg = Form1.rs.GetString("ID_M_LoginErrorMonitorFail");
					msg = msg.Replace("##DEVNAME##", devinfo.devName);
					msg = msg.Replace("##CR##", "\r\n");
					MessageBox.Show(msg, Form1.rs.GetString("ID_MessageTitle"));
					return;
				}
				bool newJobInfo = false;
				// The call sets newJobInfo; only a newly created record is marked as a PC job and
				// given monitoring.
				JobInfo jobinfo = JobInfoManager.Instance.CreateJobInfo(devinfo, e.DriverJobID, ref newJobInfo);
				if (newJobInfo)
				{
					// PC印刷!!
					jobinfo.PcJob = true;
					// With no communicator yet, the job is only recorded; ResumeStart attaches it
					// later.
					if (devinfo.devComInstance != null)
					{
						AddMonitorJob(jobinfo);
						devinfo.devComInstance.MonitorJobStatus(jobinfo, true);
					}
				}
			}

		}
		public void ResumeStart()
		{
			Hashtable ht = JobInfoManager.Instance.GetJobList(eJobListType.UnEnd);
			// Enumerates a copy, so the loop is unaffected by changes to the manager's table while
			// jobs resume.
			ht = (Hashtable)ht.Clone();
			Hashtable devht = devInfoManager.GetRegDevInfoList();
			foreach (JobInfo jobinfo in ht.Values)
			{
				// Jobs whose device is no longer registered are skipped and keep their current
				// flags.
				if (devht.ContainsKey(jobinfo.DevName))
				{
					AddMonitorJob(jobinfo);
					jobinfo.UncompFlag = false;
					jobinfo.ResumeFlag = true;
					((DevInfo)devht[jobinfo.DevName]).devComInstance.Resume(jobinfo);
				}
			}
		}
		private void JobInfoRecieverStart()
		{
			Thread th = new Thread(new ThreadStart(JobInfoReciever));
			th.Name = "JobInfoReciever";
			th.IsBackground = true;
			th.Start();
		}
		public void JobListDlgReflesh()
		{
			try
			{
				// Refreshes only a live, visible dialog; the empty catch keeps the receiver
				// thread's caller from seeing any failure.
				if (jobListDlg != null && jobListDlg.IsDisposed == false && jobListDlg.Visible == true)
				{
					jobListDlg.RefleshList();
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Runs for the process lifetime on a background thread; the empty catch lets one failing
		/// job leave the loop running.
		/// </summary>
		private void JobInfoReciever()
		{
			while (true)
			{
				try
				{
					JobInfo jobinfo = JobInfoTable.Instance.take();
					JobInfoManager.Instance.NotifyJobStatusChange(jobinfo);
					JobListDlgReflesh();

					// Suppresses repeats: a second update with the same ID and MessageID as the
					// last notified one is skipped, and status Other is never notified.
					if (NeedNotify(jobinfo))
					{
						SetLatestJobInfo(jobinfo);
						// Shows the dialog when popups are enabled or one is already open;
						// otherwise the status value drives the icon timer and the job is kept as
						// LatestJobInfo for later.
						if (AppConfig.Instance.Popup || jsdCtroller.DialogDisplaying())
						{
							jsdCtroller.ShowJobStatusDlg(jobinfo);
						}
						else
						{
							Form1.instance.StartChangeIconTimer((int)(jobinfo.JobStatus));
							jsdCtroller.LatestJobInfo = jobinfo;
						}
						if (AppConfig.Instance.Beep)
						{
							// SND_ASYNC returns at once, so playback does not hold up the next
							// update.
							JobMonitor.PlaySound(AppConfig.Instance.SoundFilePath, IntPtr.Zero, SND_ASYNC);
						}

						// Abort and Complete jobs leave jobList only on this notified path.
						if (jobinfo.JobStatus == eJobStatus.Abort || jobinfo.JobStatus == eJobStatus.Complete)
						{
							RemoveMonitorJob(jobinfo);
						}
					}
				}
				catch
				{ 
				}
			}
		}
      private void SetLatestJobInfo(JobInfo jobinfo)
      {
          latestID = jobinfo.ID;
          latestMesID = jobinfo.MessageID;
      }
		private bool NeedNotify(JobInfo jobinfo)
		{
			bool notify = false;
			if (jobinfo.JobStatus != eJobStatus.Other)
			{
				if (jobinfo.ID != latestID || (jobinfo.MessageID != latestMesID))
					notify = true;
			}
			return notify;
		}
		private Hashtable jobList = new Hashtable();
		private object lockObje = new object();
		string latestMesID = "" ;
		/// <summary>
		/// Written only by SetLatestJobInfo, which runs on the JobInfoReciever thread.
		/// </summary>
		int latestID = 0;
		private void JobIdReciverStart()
		{
			Thread th = new Thread(new ThreadStart(JobIdReciever));
			th.Name = "JobIdReciver";
			th.IsBackground = true;
			th.Start();
		}
		private void JobIdReciever()
		{
			while (true)
			{
				JobInfo jobinfo = JobIdTable.Instance.take();
				ArrayList devlist = new ArrayList();
				// Fills devlist with registered devices that share an address and user name with
				// the job's device.
				devInfoManager.GetDevInfoListSameAddressAndUserName(jobinfo.DevName, ref devlist);
				foreach (DevInfo devifo in devlist)
				{
					if (devifo.monitorDevJob)
					{
						AddMonitorJob(jobinfo);
						devifo.devComInstance.MonitorJobStatus(jobinfo, true);
						// Only the first device with monitorDevJob set monitors the job.
						break;
					}
				}
			}
		}
		public void AddMonitorJob(JobInfo jobinfo)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(lockObje, ref lockTaken);
				// A duplicate ID is ignored, but the icon call still runs each time.
				if (!jobList.ContainsKey(jobinfo.ID))
					jobList.Add(jobinfo.ID, jobinfo);
				Form1.instance.ChangeDefaultIcon(false);
			}
			finally
			{
				if (lockTaken) Monitor.Exit(lockObje);
			}
		}
		public bool IsExistDriverJobID(string driverjobid)
		{
			bool exist = false;
			bool lockTaken = false;
			try
			{
				Monitor.Enter(lockObje, ref lockTaken);
				// Scans every watched job, so the cost grows with jobList.
				foreach (JobInfo jobinfo in jobList.Values)
				{
					if (driverjobid == jobinfo.DriverJobID)
						exist = true;
				}
			}
			finally
			{
				if (lockTaken) Monitor.Exit(lockObje);
			}
			return exist;
		}
		public void RemoveMonitorJob(JobInfo jobinfo)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(lockObje, ref lockTaken);
				if (jobList.ContainsKey(jobinfo.ID))
					jobList.Remove(jobinfo.ID);
				// The default icon returns only when the last watched job is removed.
				if (jobList.Count == 0)
					Form1.instance.ChangeDefaultIcon(true);
			}
			finally
			{
				if (lockTaken) Monitor.Exit(lockObje);
			}
		}
		public void CancelMonitor(string devName)
		{
			// The job list is cloned, under its lock, because RemoveMonitorJob changes jobList
			// inside the loop.
			Hashtable ht;
			lock (lockObje)
				ht = (Hashtable)jobList.Clone();
			foreach (JobInfo jobinfo in ht.Values)
			{
				if (jobinfo.DevName == devName)
				{
					RemoveMonitorJob(jobinfo);
					// Also drops the job from JobInfoManager, so cancelled jobs vanish from the
					// job list.
					JobInfoManager.Instance.RemoveJobInfo(jobinfo.ID);
				}
			}
			if (jobListDlg != null && jobListDlg.IsDisposed == false && jobListDlg.Disposing == false)
			{
				jobListDlg.RefleshList();
			}
		}
		/// <summary>
		/// Matches on device address and device-side JobID, not on the ID key used by jobList.
		/// </summary>
		public bool CheckJobMonitor(JobInfo jobinfo)
		{
			bool ret = false;
			lock (lockObje)
			{
				foreach (JobInfo tmpjobinfo in jobList.Values)
				{
					if (jobinfo.DevAddress == tmpjobinfo.DevAddress && tmpjobinfo.JobID == jobinfo.JobID)
					{
						ret = true;
						break;
					}
				}
			}
			return ret;
		}
	}
}
