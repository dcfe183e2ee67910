/*
 * Keeps one process-wide controller that shows a job-status dialog for each reported job and lets
 * the user page back and forth through earlier jobs. A new job enters through
 * ShowJobStatusDlg(JobInfo). That method closes the open dialog on Form1's thread, records the job
 * in PageList and queues its dialog on that thread. The parameterless overload and the paging
 * methods rebuild currentDlg from stored JobInfo entries. lockObje guards the page list and the
 * page counters shared by these callers.
 */
namespace PSNv3
{
	using System;
	using System.Collections;
	using System.Windows.Forms;

	public class JobStatusDlgController
	{
		/// <summary>
		/// Volatile, so that the unlocked null check in Instance sees a fully built object created
		/// by another thread.
		/// </summary>
		private static volatile JobStatusDlgController instance;
		private static readonly object syncRoot = new Object();
		
		/// <summary>
		/// Static busy flag: the parameterless ShowJobStatusDlg waits in 100 ms steps while it is
		/// set, then sets it itself.
		/// </summary>
		public static bool Viewing = false;

		private JobStatusDlg currentDlg;
		/// <summary>
		/// Holds JobInfo entries in arrival order, with page N at index N-1 and at most one entry
		/// per job (see AddPageList).
		/// </summary>
		private ArrayList PageList = new ArrayList();

		private int pageCount = 1;
		private int currentPageNum = 1;
		private int locationX;
		private int locationY;
		private JobInfo latestJobInfo = new JobInfo();
		
		private object lockObje = new Object();

		private delegate void CloseJSDlg();
		private delegate void ShowJSDlg(JobInfo jobinfo);

		//構築
		private JobStatusDlgController()
		{
			// A placeholder job with status Complete and MessageID "NoJob", so the parameterless
			// show has something to display before any job has been reported.
			latestJobInfo.JobStatus = eJobStatus.Complete;
			latestJobInfo.strJobStatus = eJobStatus.Complete.ToString();
			latestJobInfo.MessageID = "NoJob";
		}
		
		public static JobStatusDlgController Instance
	    {
		    get 
		    {
				if (instance == null)
				{
					lock (syncRoot)
					{
		               // Checked again inside the lock because another thread may have created the
		               // instance between the first check and taking the lock.
		               if (instance == null) 
		               {
		                   instance = new JobStatusDlgController();
					   }
					}
				}

				return instance;
		    }
	    }
 
		public void SetLocation(int x, int y){
			locationX = x;
			locationY = y;
			return;
		}
		public int PageCount
		{
			get{return pageCount;}
		}
		
		public int CurrentPageNum
		{
			get{return currentPageNum;}
		}
		
		public JobInfo LatestJobInfo{
			set{latestJobInfo = value;}
		}
		
		//ダイアログ表示有無
		public bool DialogDisplaying()
		{
			bool ret = false;
			
			// A closed dialog stays referenced in currentDlg, so a non-null value alone does not
			// mean it is on screen.
			if (currentDlg != null && !currentDlg.IsDisposed) ret = true;
			
			return ret;
		}

		//ダイアログ非表示から表示時コール
		public void ShowJobStatusDlg(JobInfo jobinfo)
		{
			// Invoke is synchronous, so the old dialog is closed on the UI thread before the page
			// list changes. It runs before the lock is taken, since the UI thread takes the lock
			// itself when it pages. BeginInvoke then shows the new one without holding the lock
			// until it appears.
			Form1.instance.Invoke( new CloseJSDlg(CloseDlg));
			lock(lockObje){
				
				latestJobInfo = jobinfo;
				AddPageList(jobinfo);
				object[] obj = new object[1] {jobinfo};
				Form1.instance.BeginInvoke( new ShowJSDlg(ShowDlg), obj );
			}
		}

		private void ShowDlg(JobInfo jobinfo)
		{

			currentDlg = CreateInstance(jobinfo.JobStatus, jobinfo.strJobStatus, jobinfo);
			currentDlg.ShowJobStatusDlg(jobinfo, this.locationX, this.locationY);
			
		}

		private void CloseDlg()
		{
			if (currentDlg != null && !currentDlg.IsDisposed)
			{
				// This runs on Form1's thread through Invoke, so polling CannotClose every 3 s
				// holds both that thread and the waiting ShowJobStatusDlg caller until closing is
				// allowed.
				while(currentDlg.CannotClose){
					System.Threading.Thread.Sleep(3000);
				}
				currentDlg.Close();
			}
		}
		//ダイアログ表示時コール
		public void ShowJobStatusDlg()
		{
			lock(lockObje){

				while(Viewing){
					System.Threading.Thread.Sleep(100);
				}
				Viewing = true;
				
		        if(currentDlg != null && !currentDlg.IsDisposed)
		        {
					//表示中
					bool topMost = currentDlg.TopMost;
					// Raising TopMost briefly and then restoring it brings the open dialog to the
					// front without leaving it pinned above other windows.
					currentDlg.TopMost = true;
					currentDlg.Activate();
					currentDlg.TopMost = topMost;
					
					Viewing = false;
					return;
				}
		        
				//キューにセット
				AddPageList(latestJobInfo);
				currentDlg = CreateInstance(latestJobInfo.JobStatus, latestJobInfo.strJobStatus, latestJobInfo);
				currentDlg.ShowJobStatusDlg(latestJobInfo, locationX, locationY);
			}
		}
		
		//前ページ表示
		public void ShowPageBack()
		{
			lock(lockObje){
				currentDlg.Close();
				// Pages are 1-based: with 3 pages at page 3, going back makes page 2 and reads
				// PageList[1].
				currentPageNum = currentPageNum - 1;
				JobInfo data = (JobInfo)(PageList[currentPageNum-1]);
				currentDlg = CreateInstance(data.JobStatus, data.strJobStatus, data);
				currentDlg.ShowJobStatusDlg(data, locationX, locationY);
			}
		}
		//次ページ表示
		public void ShowPageNext()
		{
			lock(lockObje){
				currentDlg.Close();
				currentPageNum = currentPageNum + 1;
				JobInfo data = (JobInfo)(PageList[currentPageNum-1]);
				currentDlg = CreateInstance(data.JobStatus, data.strJobStatus, data);
				currentDlg.ShowJobStatusDlg(data, locationX, locationY);
			}
		}

		//ダイアログ生成
		private JobStatusDlg CreateInstance(eJobStatus jobstatus, string sJobStatus, JobInfo jobinfo)
		{
			JobStatusDlg dlg = null;
			// The enum is tried first and the status string second; if neither matches a case,
			// null is returned.
			switch(jobstatus)
			{
				case eJobStatus.Complete:{dlg = new JobStatusDlgComplete(this, jobinfo);break;}
				case eJobStatus.Alert:{dlg = new JobStatusDlgAlert(this, jobinfo);break;}
				case eJobStatus.Abort:{dlg = new JobStatusDlgAbort(this, jobinfo);break;}
			}
			
			if (dlg == null)
			{
				switch(sJobStatus)
				{
					case "Complete":{dlg = new JobStatusDlgComplete(this, jobinfo);break;}
					case "Alert":{dlg = new JobStatusDlgAlert(this, jobinfo);break;}
					case "Abort":{dlg = new JobStatusDlgAbort(this, jobinfo);break;}
				}
			}
			return dlg;
		}
		
		//ページ履歴リスト追加
		private void AddPageList(JobInfo jobInfo)
		{
			int listCount = PageList.Count;
			for (int i = 0; i < listCount; i++)
			{
				// An entry counts as the same job when its ID matches, or when it has the same
				// device address and the same JobID or DriverJobID. Only the first match is
				// removed: for [A,B,C], adding an updated B gives [A,C,B'], with pageCount 3.
				if(((JobInfo)PageList[i]).ID == jobInfo.ID
				   || (((JobInfo)PageList[i]).DevAddress == jobInfo.DevAddress
			       && (((JobInfo)PageList[i]).JobID == jobInfo.JobID
				       || ((JobInfo)PageList[i]).DriverJobID == jobInfo.DriverJobID)))
				{
					
					//同一ジョブが含まれている場合
					PageList.RemoveAt(i);
					break;
				}
			}
			
			//ジョブリストに追加
			PageList.Add(jobInfo);
			
			//ページ数更新
			pageCount = PageList.Count;
			// Any new or moved job makes the newest page the current one.
			currentPageNum = pageCount;
		}
		
		//ページ履歴リストクリア
		public void ClearPage()
		{
			PageList.Clear();
			// The counters are reset to 1 even though the list is now empty.
			pageCount = 1;
			currentPageNum = 1;
		}
	}
	
	//完了通知・中止通知・緊急通知のイベント引数
	public class JobStatusEventArgs : EventArgs
	{
		public JobInfo jobInfo;
	}
	
	//キャンセル通知のイベント引数
	public class JobIDEventArgs : EventArgs 
	{
		public Int64 jobID;
	}
}
