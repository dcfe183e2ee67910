/*
 * Keeps one process-wide registry of print jobs in three Hashtables and mirrors it to an XML file.
 * The single instance picks the file path and loads the file once, in its constructor. The
 * CreateJobInfo overloads add jobs to the full and unfinished tables. NotifyJobStatusChange moves
 * aborted or completed jobs to the finished table. After each of these, RefleshXML rewrites the
 * file from the full table. Every method here that locks uses syncRoot, the same static object
 * that SyncRoot exposes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Collections;
using System.Reflection;


namespace PSNv3
{
    public class JobInfoManager
    {
        /// <summary>
        /// Volatile so that the unlocked null check in Instance sees a fully built instance.
        /// </summary>
        private static volatile JobInfoManager instance;
        private static object syncRoot = new Object();

        /// <summary>
        /// Full path of the job file, set once by SetFilePath before LoadXMLData reads it.
        /// </summary>
        private String XMLPath;
        private readonly String _FILENAME = "TorbeRixH.xml";
        /// <summary>
        /// Next ID to hand out, shared by all callers. It is overwritten from the file's root id
        /// attribute on load and written back by each RefleshXML, so numbering continues across
        /// restarts.
        /// </summary>
        private static int count = 1;

        private ArrayList tempList = new ArrayList();

        /// <summary>
        /// Each table maps the job ID as a string (ID 5 becomes "5") to a JobInfo. allJobList holds
        /// every job, while unEndJobList and endJobList split them into unfinished and finished.
        /// </summary>
        private Hashtable allJobList = new Hashtable();
        private Hashtable unEndJobList = new Hashtable();
        private Hashtable endJobList = new Hashtable();

        /// <summary>
        /// SetFilePath must run first, because LoadXMLData reads from XMLPath.
        /// </summary>
        private JobInfoManager()
        {
            SetFilePath();
            LoadXMLData();
        }

        /// <summary>
        /// Double-checked locking: the outer check skips the lock once the instance exists, and the
        /// inner check stops two threads that both saw null from each building one.
        /// </summary>
        public static JobInfoManager Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            instance = new JobInfoManager();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Exposes the lock the manager's methods take, so callers can hold it while reading a
        /// table returned by GetJobList.
        /// </summary>
        public static object SyncRoot
        {
            get
            {
                return syncRoot;
            }
        }

        /// <summary>
        /// Registers a PC print job unless one with the same device name and driver job ID is still
        /// unfinished, and created reports which case happened. On a duplicate, the caller gets a
        /// fresh empty JobInfo that is stored nowhere. Example: with count at 5, the job gets ID 5
        /// under key "5" in allJobList and unEndJobList, and count becomes 6.
        /// </summary>
        public JobInfo CreateJobInfo(DevInfo devInfo, String driverJobID, ref bool created)
        {
            JobInfo info = new JobInfo();
            lock (syncRoot)
            {
                // The check and the insert run under one lock, so two threads cannot both pass the
                // check for the same job. IsAlreadyExist locks syncRoot again, which works because
                // the monitor is re-entrant.
                created = !IsAlreadyExist(devInfo.devName, driverJobID);

                if (created)
                {
                    info.ID = count;
                    count++;
                    info.JobType = eJobType.Print;
                    info.strJobType = eJobType.Print.ToString();
                    info.PrnName = devInfo.prnName;
                    info.DevName = devInfo.devName;
                    info.Comment = devInfo.comment;
                    info.DevAddress = devInfo.devAddress;
                    info.DriverJobID = driverJobID;
                    // Both times use the general date/time pattern of the current culture.
                    info.EventTime = DateTime.Now.ToString("G");
                    info.CreateTime = DateTime.Now.ToString("G");
                    info.PcJob = true;

                    allJobList.Add(info.ID.ToString(), info);
                    tempList.Add(info);
                    unEndJobList.Add(info.ID.ToString(), info);
                }
            }

            // Runs outside the lock, and even when nothing was added; RefleshXML takes the lock
            // itself.
            RefleshXML();
            return info;
        }

        /// <summary>
        /// Works like the other overload, with these differences: the duplicate check also needs
        /// the numeric job ID to match, JobID is stored, and PcJob is false. JobType and strJobType
        /// keep whatever JobInfo gives them by default.
        /// </summary>
        public JobInfo CreateJobInfo(DevInfo devInfo, String driverjobid, Int64 jobID, ref bool created)
        {
            JobInfo info = new JobInfo();
            lock (syncRoot)
            {
                created = !IsAlreadyExist(devInfo.devName, driverjobid, jobID);
                if (created)
                {
                    info.ID = count;
                    count++;
                    info.PrnName = devInfo.prnName;
                    info.DevName = devInfo.devName;
                    info.Comment = devInfo.comment;
                    info.DevAddress = devInfo.devAddress;
                    info.JobID = jobID;
                    info.DriverJobID = driverjobid;
                    info.EventTime = DateTime.Now.ToString("G");
                    info.CreateTime = DateTime.Now.ToString("G");
                    info.PcJob = false;

                    allJobList.Add(info.ID.ToString(), info);
                    tempList.Add(info);
                    unEndJobList.Add(info.ID.ToString(), info);
                }
            }

            RefleshXML();
            return info;
        }

        /// <summary>
        /// Searches only unfinished jobs, so a finished job with the same device and driver job ID
        /// does not block a new one.
        /// </summary>
        public Boolean IsAlreadyExist(String devname, String driverjobid)
        {
            Boolean result = false;

            lock (syncRoot)
            {
                foreach (JobInfo info in unEndJobList.Values)
                {
                    if (info.DevName == devname && info.DriverJobID == driverjobid)
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// All three values must match, so a job that differs only in JobID counts as new.
        /// </summary>
        public Boolean IsAlreadyExist(String devname, String driverjobid, Int64 jobid)
        {
            Boolean result = false;

            lock (syncRoot)
            {

                foreach (JobInfo info in unEndJobList.Values)
                {
                    if (info.DevName == devname && info.JobID == jobid && driverjobid == info.DriverJobID)
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Matches on JobID alone, across every device, and again only among unfinished jobs.
        /// </summary>
        public Boolean CheckJobInfoExist(Int64 jobid)
        {
            Boolean result = false;

            lock (syncRoot)
            {
                foreach (JobInfo info in unEndJobList.Values)
                {
                    if (info.JobID == jobid)
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Only Abort and Complete end a job; any other status leaves the tables and the file
        /// alone. The job stays in allJobList. Its UncompFlag is not changed here, although
        /// LoadXMLData uses that flag to choose the table on the next start.
        /// </summary>
        public void NotifyJobStatusChange(JobInfo jobInfo)
        {
            if (jobInfo.JobStatus == eJobStatus.Abort || jobInfo.JobStatus == eJobStatus.Complete)
            {
                lock (syncRoot)
                {
                    // Lookup is by ID, and endJobList receives the object passed in, while
                    // allJobList keeps the object stored at creation. The two are the same only if
                    // the caller passes that object back.
                    if (unEndJobList.ContainsKey(jobInfo.ID.ToString()))
                    {
                        unEndJobList.Remove(jobInfo.ID.ToString());
                        endJobList.Add(jobInfo.ID.ToString(), jobInfo);
                    }
                }
                RefleshXML();
            }
        }

        /// <summary>
        /// Returns the live table, not a copy, without locking; an unlisted type gives null.
        /// </summary>
        public Hashtable GetJobList(eJobListType type)
        {
            Hashtable result = null;
            switch (type)
            {
                case eJobListType.All:
                    result = allJobList;
                    break;
                case eJobListType.End:
                    result = endJobList;
                    break;
                case eJobListType.UnEnd:
                    result = unEndJobList;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Forgets every finished job in memory but does not call RefleshXML, so the file keeps
        /// those records until the next save.
        /// </summary>
        public void ClearEndJob()
        {
            lock (syncRoot)
            {
                // Removing from allJobList while enumerating endJobList is allowed because they
                // are different tables; endJobList is cleared only after the loop.
                foreach (String id in endJobList.Keys)
                {
                    allJobList.Remove(id);
                }
                endJobList.Clear();
            }
        }

        /// <summary>
        /// Rebuilds all three tables from the file. A job goes to unEndJobList when UncompFlag is
        /// true, and to endJobList otherwise. Any error, such as a missing file, is swallowed; a
        /// record with a missing attribute or a bad number is skipped and the others load.
        /// </summary>
        private void LoadXMLData()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, loading cannot pull in external entities or DTDs.
                doc.XmlResolver = null;
                doc.Load(XMLPath);

                XmlNode root = doc.DocumentElement;

                lock (syncRoot)
                {
                    // A missing or non-numeric root id attribute throws here, before any record is
                    // read, so the tables stay empty and count keeps its starting value of 1.
                    count = Int32.Parse(root.Attributes["id"].Value.ToString());

                    foreach (XmlNode node in root)
                    {
                        // A record that cannot be read is skipped, and the rest still load.
                        try
                        {
                            JobInfo info = new JobInfo();

                            info.Comment = node.Attributes["Comment"].Value.ToString();
                            info.CopyNum = Int32.Parse(node.Attributes["CopyNum"].Value.ToString());
                            info.CreateTime = node.Attributes["CreateTime"].Value.ToString();
                            info.Destination = node.Attributes["Destination"].Value.ToString();
                            info.DevAddress = node.Attributes["DevAddress"].Value.ToString();
                            info.DevName = node.Attributes["DevName"].Value.ToString();
                            info.Display = Boolean.Parse(node.Attributes["Display"].Value.ToString());
                            info.DocName = node.Attributes["DocName"].Value.ToString();
                            info.DriverJobID = node.Attributes["DriverJobID"].Value.ToString();
                            info.EventTime = node.Attributes["EventTime"].Value.ToString();
                            info.ForceMessageID = node.Attributes["ForceMessageID"].Value.ToString();
                            info.ID = Int32.Parse(node.Attributes["ID"].Value.ToString());
                            info.JobID = Int64.Parse(node.Attributes["JobID"].Value.ToString());
                            // JobStatus and JobType are stored as integers. The string fields get
                            // that numeric text, not the enum name that CreateJobInfo puts in
                            // strJobType.
                            info.JobStatus = (eJobStatus)Int32.Parse(node.Attributes["JobStatus"].Value.ToString());
                            info.strJobStatus = node.Attributes["JobStatus"].Value.ToString();
                            info.JobType = (eJobType)Int32.Parse(node.Attributes["JobType"].Value.ToString());
                            info.strJobType = node.Attributes["JobType"].Value.ToString();
                            info.LockPrint = Boolean.Parse(node.Attributes["LockPrint"].Value.ToString());
                            info.ManualMonitoring = Boolean.Parse(node.Attributes["ManualMonitoring"].Value.ToString());
                            info.MessageID = node.Attributes["MessageID"].Value.ToString();
                            info.Monitoring = Boolean.Parse(node.Attributes["Monitoring"].Value.ToString());
                            info.OriginalNum = Int32.Parse(node.Attributes["OriginalNum"].Value.ToString());
                            info.PcJob = Boolean.Parse(node.Attributes["PcJob"].Value.ToString());
                            info.PrnName = node.Attributes["PrnName"].Value.ToString();
                            info.StatusDetail = Int32.Parse(node.Attributes["StatusDetail"].Value.ToString());
                            info.UncompFlag = Boolean.Parse(node.Attributes["UncompFlag"].Value.ToString());
                            info.WithPrint = Boolean.Parse(node.Attributes["WithPrint"].Value.ToString());

                            if (info.UncompFlag)
                            {
                                unEndJobList.Add(info.ID.ToString(), info);
                            }
                            else
                            {
                                endJobList.Add(info.ID.ToString(), info);
                            }

                            allJobList.Add(info.ID.ToString(), info);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rewrites the whole file from allJobList. It loads the existing file rather than building
        /// a new document, so a missing or unreadable file makes the save fail silently.
        /// </summary>
        public void RefleshXML()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(XMLPath);

                XmlNode root = doc.DocumentElement;

                lock (syncRoot)
                {
                    // RemoveAll drops both the child records and the root's attributes, which is
                    // why the id attribute is recreated below.
                    root.RemoveAll();

                    // Hashtable enumeration order is unspecified, so records may be written in any
                    // order; LoadXMLData does not depend on it.
                    foreach (JobInfo info in allJobList.Values)
                    {
                        AddDataToXML(doc, info);
                    }

                    XmlAttribute att = doc.CreateAttribute("id");
                    // Saving count lets the next start resume numbering: with count at 7, the
                    // first job after a restart gets ID 7.
                    att.Value = JobInfoManager.count.ToString();
                    root.Attributes.Append(att);

                    // Saved under the lock, so two concurrent calls cannot interleave their writes
                    // to the same file.
                    doc.Save(XMLPath);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Appends one JobInfo element to the root, with one attribute per field, named as
        /// LoadXMLData expects. Booleans are written with ToString, giving True or False, which
        /// Boolean.Parse reads back. The return value is always 0.
        /// </summary>
        private int AddDataToXML(XmlDocument doc, JobInfo jobinfo)
        {

            XmlNode node_root = doc.DocumentElement;

            XmlElement node_node = doc.CreateElement("JobInfo");

            XmlAttribute node_Comment = doc.CreateAttribute("Comment");
            node_Comment.Value = jobinfo.Comment;
            node_node.Attributes.Append(node_Comment);

            XmlAttribute node_CopyNum = doc.CreateAttribute("CopyNum");
            node_CopyNum.Value = jobinfo.CopyNum.ToString();
            node_node.Attributes.Append(node_CopyNum);

            XmlAttribute node_CreateTime = doc.CreateAttribute("CreateTime");
            node_CreateTime.Value = jobinfo.CreateTime.ToString();
            node_node.Attributes.Append(node_CreateTime);

            XmlAttribute node_Destination = doc.CreateAttribute("Destination");
            node_Destination.Value = jobinfo.Destination;
            node_node.Attributes.Append(node_Destination);

            XmlAttribute node_DevAddress = doc.CreateAttribute("DevAddress");
            node_DevAddress.Value = jobinfo.DevAddress;
            node_node.Attributes.Append(node_DevAddress);

            XmlAttribute node_DevName = doc.CreateAttribute("DevName");
            node_DevName.Value = jobinfo.DevName;
            node_node.Attributes.Append(node_DevName);

            XmlAttribute node_Display = doc.CreateAttribute("Display");
            node_Display.Value = jobinfo.Display.ToString();
            node_node.Attributes.Append(node_Display);

            XmlAttribute node_DocName = doc.CreateAttribute("DocName");
            node_DocName.Value = jobinfo.DocName;
            node_node.Attributes.Append(node_DocName);

            XmlAttribute node_DriverJobID = doc.CreateAttribute("DriverJobID");
            node_DriverJobID.Value = jobinfo.DriverJobID;
            node_node.Attributes.Append(node_DriverJobID);

            XmlAttribute node_EventTime = doc.CreateAttribute("EventTime");
            node_EventTime.Value = jobinfo.EventTime;
            node_node.Attributes.Append(node_EventTime);

            XmlAttribute node_ForceMessageID = doc.CreateAttribute("ForceMessageID");
            node_ForceMessageID.Value = jobinfo.ForceMessageID;
            node_node.Attributes.Append(node_ForceMessageID);

            XmlAttribute node_ID = doc.CreateAttribute("ID");
            node_ID.Value = jobinfo.ID.ToString();
            node_node.Attributes.Append(node_ID);

            XmlAttribute node_JobID = doc.CreateAttribute("JobID");
            node_JobID.Value = jobinfo.JobID.ToString();
            node_node.Attributes.Append(node_JobID);

            XmlAttribute node_JobStatus = doc.CreateAttribute("JobStatus");
            // Enums are written as their integer values to match the Int32.Parse casts in
            // LoadXMLData.
            node_JobStatus.Value = ((Int32)jobinfo.JobStatus).ToString();
            node_node.Attributes.Append(node_JobStatus);

            XmlAttribute node_JobType = doc.CreateAttribute("JobType");
            node_JobType.Value = ((Int32)jobinfo.JobType).ToString();
            node_node.Attributes.Append(node_JobType);

            XmlAttribute node_LockPrint = doc.CreateAttribute("LockPrint");
            node_LockPrint.Value = jobinfo.LockPrint.ToString();
            node_node.Attributes.Append(node_LockPrint);

            XmlAttribute node_ManualMonitoring = doc.CreateAttribute("ManualMonitoring");
            node_ManualMonitoring.Value = jobinfo.ManualMonitoring.ToString();
            node_node.Attributes.Append(node_ManualMonitoring);

            XmlAttribute node_MessageID = doc.CreateAttribute("MessageID");
            node_MessageID.Value = jobinfo.MessageID;
            node_node.Attributes.Append(node_MessageID);

            XmlAttribute node_Monitoring = doc.CreateAttribute("Monitoring");
            node_Monitoring.Value = jobinfo.Monitoring.ToString();
            node_node.Attributes.Append(node_Monitoring);

            XmlAttribute node_OriginalNum = doc.CreateAttribute("OriginalNum");
            node_OriginalNum.Value = jobinfo.OriginalNum.ToString();
            node_node.Attributes.Append(node_OriginalNum);

            XmlAttribute node_PcJob = doc.CreateAttribute("PcJob");
            node_PcJob.Value = jobinfo.PcJob.ToString();
            node_node.Attributes.Append(node_PcJob);

            XmlAttribute node_PrnName = doc.CreateAttribute("PrnName");
            node_PrnName.Value = jobinfo.PrnName;
            node_node.Attributes.Append(node_PrnName);

            XmlAttribute node_StatusDetail = doc.CreateAttribute("StatusDetail");
            node_StatusDetail.Value = jobinfo.StatusDetail.ToString();
            node_node.Attributes.Append(node_StatusDetail);

            XmlAttribute node_UncompFlag = doc.CreateAttribute("UncompFlag");
            node_UncompFlag.Value = jobinfo.UncompFlag.ToString();
            node_node.Attributes.Append(node_UncompFlag);

            XmlAttribute node_WithPrint = doc.CreateAttribute("WithPrint");
            node_WithPrint.Value = jobinfo.WithPrint.ToString();
            node_node.Attributes.Append(node_WithPrint);

            node_root.AppendChild(node_node);

            return 0;
        }

        /// <summary>
        /// On Windows NT-family systems, the file lives in the per-user application data folder and
        /// is seeded from the copy beside the executable. Elsewhere, the file beside the executable
        /// is used directly, still joined with a backslash.
        /// </summary>
        private void SetFilePath()
        {
            if (System.Environment.OSVersion.Platform == System.PlatformID.Win32NT)
            {
                String path = GetUserPath();
                XMLPath = path + "\\" + _FILENAME;
                CheckFileExist();
                return;
            }
            String mypath = GetMyPath();
            XMLPath = mypath + "\\" + _FILENAME;
        }

        private string GetMyPath()
        {
            // Directory of the running assembly, where the template file is expected.
            string path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            return path;
        }

        private String GetUserPath()
        {
            // The result is the ApplicationData folder, then Form1._COMPANYNAME, then
            // Form1._PRODUCTNAME, joined with backslashes.
            String path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            path = path + "\\" + Form1._COMPANYNAME + "\\" + Form1._PRODUCTNAME;
            return path;
        }

        /// <summary>
        /// Copies the template only when the user file is missing, so an existing job history is
        /// not replaced. If the template is missing, File.Copy throws, and the exception leaves the
        /// constructor, so Instance throws.
        /// </summary>
        private void CheckFileExist()
        {
            if (!System.IO.File.Exists(XMLPath))
            {
                if (!System.IO.Directory.Exists(GetUserPath()))
                {
                    System.IO.Directory.CreateDirectory(GetUserPath());
                }
                System.IO.File.Copy(GetMyPath() + "\\" + _FILENAME, XMLPath);
            }
        }

        /// <summary>
        /// Does not save the file.
        /// </summary>
        public void RemoveJobInfo(int id)
        {
            // Uses the same string key form as the other methods, so ID 3 is looked up as "3".
            String _id = id.ToString();

            lock (syncRoot)
            {
                if(allJobList.ContainsKey(_id))
                {
                    allJobList.Remove(_id);
                }

                if (unEndJobList.ContainsKey(_id))
                {
                    unEndJobList.Remove(_id);
                }

                if (endJobList.ContainsKey(_id))
                {
                    endJobList.Remove(_id);
                }
            }
        }
    }
}
