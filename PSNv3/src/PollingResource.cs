/*
 * Keeps the latest polled job-history snapshot and active-job-list snapshot, and looks up a single
 * job in either of them. A poller hands in a whole new snapshot through WriteHistory or WriteList,
 * and readers search the current one under a reader lock, so a lookup always sees one complete
 * snapshot. Each lookup matches by JobID, or by DriverJobID when JobID is 0, and takes the first
 * match. The Mirage readers also rewrite the type and send mode of a matched job whose paper
 * output tray is unknown.
 */
using DRADEVIO.OpenApiSDKv3.Outer.Struct;
using System.Threading;


namespace PSNv3
{
    public class PollingResource
    {
        /// <summary>
        /// Lock wait in milliseconds for every acquire. If a lock is not granted within 3000 ms,
        /// the acquire throws instead of blocking, and the lookup or replacement does not happen.
        /// </summary>
        private int timeout = 3000;

        /// <summary>
        /// There is one lock per snapshot, so a history read never waits on a list write and a list
        /// read never waits on a history write.
        /// </summary>
        private ReaderWriterLock rwLockHistory = new ReaderWriterLock();
        private ReaderWriterLock rwLockList = new ReaderWriterLock();

        /// <summary>
        /// Starts as an empty object, so reads made before the first WriteHistory or WriteList have
        /// something to loop over.
        /// </summary>
        private cGetJobhistoryListOPData jobHistroyListPolling = new cGetJobhistoryListOPData();
        private cGetJobListOPData activeJobListPolling = new cGetJobListOPData();

        public PollingResource()
        {
        }

        /// <summary>
        /// Finds the first history entry whose JobID equals jobInfo.JobID, or whose DriverJobID
        /// equals jobInfo.DriverJobID when jobInfo.JobID is 0. exist is only ever set to true, so
        /// the caller must pass false to tell a hit from a miss. On a miss the fresh cJobHistory
        /// below is returned.
        /// </summary>
        public cJobHistory ReadHistoryMirage(JobInfo jobInfo, ref bool exist)
        {
            cJobHistory jobHistory = new cJobHistory();

            // The acquire sits outside the try, so a timeout throws before the finally and never
            // releases a lock it did not get.
            rwLockHistory.AcquireReaderLock(timeout);
            try
            {
                // ArraySize, not the array length, bounds the scan. JobhistoryParaInf.JobHistory
                // is read at the same index i, so it has to line up entry for entry with
                // JobhistoryList.
                for (int i = 0; i < jobHistroyListPolling.JobhistoryList.ArraySize; ++i)
                {
                    // A JobID of 0 means no printer-side ID is known, so the search falls back to
                    // the driver-side ID.
                    if (jobInfo.JobID != 0)
                    {
                        if (jobHistroyListPolling.JobhistoryList.JobHistory[i].JobID == jobInfo.JobID)
                        {
                            jobHistory = jobHistroyListPolling.JobhistoryList.JobHistory[i];
                            exist = true;
                            // When the output tray is known, the entry is returned unchanged. The
                            // adjustments below apply only when PaperOutput is OTID_Unknown.
                            if (jobHistroyListPolling.JobhistoryParaInf.JobHistory[i].PaperOutput != eComOutputTrayID.OTID_Unknown)
                            {
                                break;
                            }
                            // Example: a match with tray OTID_Unknown and type JTID_PSprt comes
                            // back as JTID_Prt with SendMode SMID_Send, and both string fields are
                            // updated to match.
                            if (jobHistory.KindOfJob.JobType == eComJobType.JTID_PSprt)
                            {
                                jobHistory.KindOfJob.JobType = eComJobType.JTID_Prt;
                                jobHistory.KindOfJob.strJobType = eComJobType.JTID_Prt.ToString();
                                jobHistory.KindOfJob.JobDetail.SendMode = eComSendMode.SMID_Send;
                                jobHistory.KindOfJob.JobDetail.strSendMode = eComSendMode.SMID_Send.ToString();
                                break;
                            }
                            // An unknown job type keeps its type and gets only its send mode set
                            // to SMID_Send. Any other type is returned as found.
                            if (jobHistory.KindOfJob.JobType == eComJobType.JTID_Unknown)
                            {
                                jobHistory.KindOfJob.JobDetail.SendMode = eComSendMode.SMID_Send;
                                jobHistory.KindOfJob.JobDetail.strSendMode = eComSendMode.SMID_Send.ToString();
                                break;
                            }
                            break;
                        }
                    }
                    else
                    {
                        // This branch applies the same tray and type rules as the JobID branch
                        // above, with DriverJobID as the key.
                        if (jobHistroyListPolling.JobhistoryList.JobHistory[i].KindOfJob.JobDetail.DriverJobID == jobInfo.DriverJobID)
                        {
                            jobHistory = jobHistroyListPolling.JobhistoryList.JobHistory[i];
                            exist = true;
                            if (jobHistroyListPolling.JobhistoryParaInf.JobHistory[i].PaperOutput != eComOutputTrayID.OTID_Unknown)
                            {
                                break;
                            }
                            if (jobHistory.KindOfJob.JobType == eComJobType.JTID_PSprt)
                            {
                                jobHistory.KindOfJob.JobType = eComJobType.JTID_Prt;
                                jobHistory.KindOfJob.strJobType = eComJobType.JTID_Prt.ToString();
                                jobHistory.KindOfJob.JobDetail.SendMode = eComSendMode.SMID_Send;
                                jobHistory.KindOfJob.JobDetail.strSendMode = eComSendMode.SMID_Send.ToString();
                                break;
                            }
                            if (jobHistory.KindOfJob.JobType == eComJobType.JTID_Unknown)
                            {
                                jobHistory.KindOfJob.JobDetail.SendMode = eComSendMode.SMID_Send;
                                jobHistory.KindOfJob.JobDetail.strSendMode = eComSendMode.SMID_Send.ToString();
                                break;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                rwLockHistory.ReleaseReaderLock();
            }
            // Because of the break after the first match, when several entries share the key, the
            // earliest one is returned.
            return jobHistory;
        }

        /// <summary>
        /// Swaps in the whole new snapshot under the writer lock, so readers see either the old
        /// snapshot or the new one, never a mix of both.
        /// </summary>
        public void WriteHistory(cGetJobhistoryListOPData history)
        {
            rwLockHistory.AcquireWriterLock(timeout);
            try
            {
                jobHistroyListPolling = history;
            }
            finally
            {
                rwLockHistory.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Plain lookup in the active job list by JobID, or by DriverJobID when JobID is 0, with no
        /// tray-based rewriting. It returns a new cJob and leaves exist untouched when nothing
        /// matches.
        /// </summary>
        public cJob ReadList(JobInfo jobInfo, ref bool exist)
        {
            cJob jobInfoActive = new cJob();

            rwLockList.AcquireReaderLock(timeout);
            try
            {
                for (int i = 0; i < activeJobListPolling.JobList.ArraySize; ++i)
                {
                    if (jobInfo.JobID != 0)
                    {
                        if (activeJobListPolling.JobList.Job[i].JobID == jobInfo.JobID)
                        {
                            jobInfoActive = activeJobListPolling.JobList.Job[i];
                            exist = true;
                            break;
                        }
                    }
                    else
                    {
                        if (activeJobListPolling.JobList.Job[i].KindOfJob.JobDetail.DriverJobID == jobInfo.DriverJobID)
                        {
                            jobInfoActive = activeJobListPolling.JobList.Job[i];
                            exist = true;
                            break;
                        }
                    }
                }
            }
            finally
            {
                rwLockList.ReleaseReaderLock();
            }
            return jobInfoActive;
        }

        /// <summary>
        /// Performs the same search as ReadList, then applies the same tray and type rewriting as
        /// ReadHistoryMirage to the matched active job.
        /// </summary>
        public cJob ReadListMirage(JobInfo jobInfo, ref bool exist)
        {
            cJob jobInfoActive = new cJob();

            rwLockList.AcquireReaderLock(timeout);
            try
            {
                for (int i = 0; i < activeJobListPolling.JobList.ArraySize; ++i)
                {
                    if (jobInfo.JobID != 0)
                    {
                        if (activeJobListPolling.JobList.Job[i].JobID == jobInfo.JobID)
                        {
                            jobInfoActive = activeJobListPolling.JobList.Job[i];
                            exist = true;
                            // JobParaInf.Job is indexed with the same i as JobList.Job, so the two
                            // arrays have to stay aligned.
                            if (activeJobListPolling.JobParaInf.Job[i].PaperOutput != eComOutputTrayID.OTID_Unknown)
                            {
                                break;
                            }
                            if (jobInfoActive.KindOfJob.JobType == eComJobType.JTID_PSprt)
                            {
                                jobInfoActive.KindOfJob.JobType = eComJobType.JTID_Prt;
                                jobInfoActive.KindOfJob.strJobType = eComJobType.JTID_Prt.ToString();
                                jobInfoActive.KindOfJob.JobDetail.SendMode = eComSendMode.SMID_Send;
                                jobInfoActive.KindOfJob.JobDetail.strSendMode = eComSendMode.SMID_Send.ToString();
                                break;
                            }
                            if (jobInfoActive.KindOfJob.JobType == eComJobType.JTID_Unknown)
                            {
                                jobInfoActive.KindOfJob.JobDetail.SendMode = eComSendMode.SMID_Send;
                                jobInfoActive.KindOfJob.JobDetail.strSendMode = eComSendMode.SMID_Send.ToString();
                                break;
                            }
                            break;
                        }
                    }
                    else
                    {
                        if (activeJobListPolling.JobList.Job[i].KindOfJob.JobDetail.DriverJobID == jobInfo.DriverJobID)
                        {
                            jobInfoActive = activeJobListPolling.JobList.Job[i];
                            exist = true;
                            if (activeJobListPolling.JobParaInf.Job[i].PaperOutput != eComOutputTrayID.OTID_Unknown)
                            {
                                break;
                            }
                            if (jobInfoActive.KindOfJob.JobType == eComJobType.JTID_PSprt)
                            {
                                jobInfoActive.KindOfJob.JobType = eComJobType.JTID_Prt;
                                jobInfoActive.KindOfJob.strJobType = eComJobType.JTID_Prt.ToString();
                                jobInfoActive.KindOfJob.JobDetail.SendMode = eComSendMode.SMID_Send;
                                jobInfoActive.KindOfJob.JobDetail.strSendMode = eComSendMode.SMID_Send.ToString();
                                break;
                            }
                            if (jobInfoActive.KindOfJob.JobType == eComJobType.JTID_Unknown)
                            {
                                jobInfoActive.KindOfJob.JobDetail.SendMode = eComSendMode.SMID_Send;
                                jobInfoActive.KindOfJob.JobDetail.strSendMode = eComSendMode.SMID_Send.ToString();
                                break;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                rwLockList.ReleaseReaderLock();
            }
            return jobInfoActive;
        }

        /// <summary>
        /// Replaces the active-job snapshot under the writer lock, in the same way WriteHistory
        /// does for history.
        /// </summary>
        public void WriteList(cGetJobListOPData list)
        {
            rwLockList.AcquireWriterLock(timeout);
            try
            {
                activeJobListPolling = list;
            }
            finally
            {
                rwLockList.ReleaseWriterLock();
            }
        }
    }
}
