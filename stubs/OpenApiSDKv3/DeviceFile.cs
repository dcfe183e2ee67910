// Stand-in for the device maker's OpenAPI SDK: the simulated device, one XML file per address,
// read again on every call. See README.md for the file's form.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using DRADEVIO.OpenApiSDKv3.Outer.Struct;

namespace DRADEVIO.OpenApiSDKv3.Outer
{
    /// <summary>
    /// Reads a device file and turns its elements into the SDK's records. Words (job type, state,
    /// result...) are given as the device says them: they go to the record's string twin, and to
    /// its enum member of the same name (any case), else to the enum's unknown member.
    /// </summary>
    internal static class DeviceFile
    {
        /// <summary>
        /// Held while a file is read or written.
        /// </summary>
        public static readonly object Sync = new object();

        /// <summary>
        /// The control types by their number, as DevInfoManager names them.
        /// </summary>
        private static readonly string[] controlTypes = { "", "String", "Numeric", "Toggle", "DateAndTime", "Text", "StaticSelection", "StaticMultipleSelection", "DynamicSelection", "StringSelection", "SearchString" };

        public static string PathOf(string address)
        {
            string dir = Environment.GetEnvironmentVariable("PSN_DEVICE_DIR");
            if (string.IsNullOrEmpty(dir))
            {
                dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "devices");
            }
            return Path.Combine(dir, address + ".xml");
        }

        /// <summary>
        /// The device element of the file, or null when no device answers at the address.
        /// </summary>
        public static XmlElement Load(string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                return null;
            }
            lock (Sync)
            {
                string path = PathOf(address);
                if (!File.Exists(path))
                {
                    return null;
                }
                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.Load(path);
                }
                catch (XmlException)
                {
                    return null;
                }
                catch (IOException)
                {
                    return null;
                }
                return doc.DocumentElement;
            }
        }

        public static void Save(XmlElement device, string address)
        {
            lock (Sync)
            {
                device.OwnerDocument.Save(PathOf(address));
            }
        }

        public static string Text(XmlNode node, string name)
        {
            XmlElement e = node as XmlElement;
            return e == null ? "" : e.GetAttribute(name);
        }

        public static bool Flag(XmlNode node, string name)
        {
            return string.Equals(Text(node, name), "true", StringComparison.OrdinalIgnoreCase);
        }

        public static long Number(XmlNode node, string name)
        {
            long value;
            return long.TryParse(Text(node, name), out value) ? value : 0;
        }

        public static T Word<T>(string word, T unknown) where T : struct
        {
            foreach (string name in Enum.GetNames(typeof(T)))
            {
                if (string.Equals(name.Replace("_", ""), word.Replace("_", ""), StringComparison.OrdinalIgnoreCase))
                {
                    return (T)Enum.Parse(typeof(T), name);
                }
            }
            return unknown;
        }

        /// <summary>
        /// The job of a list ("Jobs" or "History") with the JobID, or with the DriverJobID.
        /// </summary>
        public static XmlElement FindJob(XmlElement device, string list, bool byDriverJobID, long jobID, string driverJobID)
        {
            foreach (XmlElement job in device.SelectNodes(list + "/Job"))
            {
                if (byDriverJobID ? !string.IsNullOrEmpty(driverJobID) && Text(job, "DriverJobID") == driverJobID : Number(job, "JobID") == jobID)
                {
                    return job;
                }
            }
            return null;
        }

        public static cAuthCapability AuthCapability(XmlElement device)
        {
            cAuthCapability cap = new cAuthCapability();
            cap.AuthType = Word(Text(device, "AuthType"), eComAuthType.None);
            cap.TrackType = Word(Text(device, "TrackType"), eComAuthTrackType.None);
            cap.strTrackType = Text(device, "TrackType");
            cap.Public = Flag(device, "Public");
            cap.SimpleAuthenticationForApplication = Word(Text(device, "SimpleAuthentication"), eComOnOffEnabled.Off);
            cap.strSimpleAuthenticationForApplication = Text(device, "SimpleAuthentication");
            List<cAuthenticationServerInfo> servers = new List<cAuthenticationServerInfo>();
            foreach (XmlElement e in device.SelectNodes("Server"))
            {
                cAuthenticationServerInfo server = new cAuthenticationServerInfo();
                server.Index = (short)Number(e, "Index");
                server.ServerName = Text(e, "Name");
                servers.Add(server);
            }
            cap.AuthenticationServerInfoList.ArraySize = (short)servers.Count;
            cap.AuthenticationServerInfoList.AuthenticationServerInfo = servers.ToArray();
            return cap;
        }

        public static cPrinterStatus Printer(XmlNode e)
        {
            cPrinterStatus status = new cPrinterStatus();
            status.strState = Text(e, "State");
            status.State = Word(status.strState, eDevicePrinterStatus.Unidentified);
            status.strDetail = Text(e, "Detail");
            status.Detail = Word(status.strDetail, eComDeviceStatusDetail.Unidentified);
            return status;
        }

        public static cScannerStatus Scanner(XmlNode e)
        {
            cScannerStatus status = new cScannerStatus();
            status.strState = Text(e, "State");
            status.State = Word(status.strState, eDeviceScannerStatus.Unidentified);
            status.strDetail = Text(e, "Detail");
            status.Detail = Word(status.strDetail, eComDeviceStatusDetail.Unidentified);
            return status;
        }

        public static cKindOfJob Kind(XmlElement e)
        {
            cKindOfJob kind = new cKindOfJob();
            kind.strJobType = Text(e, "Type");
            switch (kind.strJobType)
            {
                case "FaxSend":
                    kind.JobType = eComJobType.FAX_TRANSMIT;
                    break;
                case "Scan":
                    kind.JobType = eComJobType.SCAN_TO_ME;
                    break;
                default:
                    kind.JobType = Word(kind.strJobType, eComJobType.JTID_Unknown);
                    break;
            }
            kind.JobDetail.strSendMode = Text(e, "SendMode");
            switch (kind.JobDetail.strSendMode)
            {
                case "None":
                    kind.JobDetail.SendMode = eComSendMode.UNDEFINED;
                    break;
                case "ScanServer":
                    kind.JobDetail.SendMode = eComSendMode.SCAN_SERVER;
                    break;
                default:
                    kind.JobDetail.SendMode = Word(kind.JobDetail.strSendMode, eComSendMode.Unidentified);
                    break;
            }
            kind.JobDetail.SubSendMode = eComSendMode.Unidentified;
            kind.JobDetail.strSubSendMode = eComSendMode.Unidentified.ToString();
            kind.JobDetail.DriverJobID = Text(e, "DriverJobID");
            kind.JobDetail.LockJob = Flag(e, "Locked");
            return kind;
        }

        public static cJobStatus Status(XmlElement e)
        {
            cJobStatus status = new cJobStatus();
            status.Status = Word(Text(e, "Status"), eComJobStatus.Unidentified);
            status.strJobDetail = Text(e, "Detail");
            status.JobDetail = Word(status.strJobDetail, eJobStatusDetail.Unidentified);
            return status;
        }

        /// <summary>
        /// An active job: its destination is a direct address.
        /// </summary>
        public static cJob Job(XmlElement e)
        {
            cJob job = new cJob();
            job.JobID = Number(e, "JobID");
            job.KindOfJob = Kind(e);
            job.JobCommonMode.JobName = Text(e, "DocName");
            job.JobNumber.CopyNumber = (int)Number(e, "Copies");
            job.JobNumber.DocumentNumber = (int)Number(e, "Pages");
            job.SendDestination.Kind = eSendDestinationKind.DIRECT;
            job.SendDestination.strKind = eSendDestinationKind.DIRECT.ToString();
            job.SendDestination.DirectAddress = Text(e, "Destination");
            job.strPaperOutput = Text(e, "Tray");
            job.PaperOutput = Word(job.strPaperOutput, eComOutputTrayID.Unidentified);
            string[] created = (Text(e, "Created") + ":").Split(':');
            short.TryParse(created[0], out job.JobTime.CreateTime.Hour);
            short.TryParse(created[1], out job.JobTime.CreateTime.Minute);
            job.WithPrint.Enable = eComOnOffEnabled.Off;
            job.WithPrint.strEnable = eComOnOffEnabled.Off.ToString();
            job.JobStatus = Status(e);
            return job;
        }

        public static cJobHistory History(XmlElement e)
        {
            cJobHistory job = new cJobHistory();
            job.JobID = Number(e, "JobID");
            job.KindOfJob = Kind(e);
            job.JobCommonMode.JobName = Text(e, "DocName");
            job.JobNumber.CopyNumber = (int)Number(e, "Copies");
            job.JobNumber.DocumentNumber = (int)Number(e, "Pages");
            job.Destination = Text(e, "Destination");
            job.strPaperOutput = Text(e, "Tray");
            job.PaperOutput = Word(job.strPaperOutput, eComOutputTrayID.Unidentified);
            job.JobResult.strResult = Text(e, "Result");
            job.JobResult.Result = Word(job.JobResult.strResult, eComJobResult.Unidentified);
            job.JobResult.strDeleteCause = Text(e, "DeleteCause");
            job.JobResult.DeleteCause = Word(job.JobResult.strDeleteCause, eJobDeleteCause.Unidentified);
            job.JobResult.ForceEndCause = eJobForceEndCause.Unidentified;
            job.JobResult.strForceEndCause = "";
            return job;
        }

        /// <summary>
        /// The middle-server screen, in the form that DevInfoManager writes for MiddleServerInfo.
        /// </summary>
        public static cMiddleServerInf MiddleServer(XmlElement device)
        {
            cMiddleServerInf inf = new cMiddleServerInf();
            XmlNode screen = device.SelectSingleNode("MiddleServerInfo/ScreenInfo");
            inf.ScreenInf.Id = Text(screen, "id");
            inf.ScreenInf.Message = Text(screen, "message");
            inf.ScreenInf.Type = (short)Number(screen, "type");
            inf.ScreenInf.Authentication.Title = Text(device.SelectSingleNode("MiddleServerInfo/ScreenInfo/AuthenticationInfo"), "title");
            List<cMiddleServerControl> controls = new List<cMiddleServerControl>();
            foreach (XmlElement e in device.SelectNodes("MiddleServerInfo/Control"))
            {
                controls.Add(Control(e));
            }
            inf.MiddleServerList.ArraySize = (short)controls.Count;
            inf.MiddleServerList.MiddleServerControl = controls.ToArray();
            return inf;
        }

        private static cMiddleServerControl Control(XmlElement e)
        {
            cMiddleServerControl c = new cMiddleServerControl();
            c.Id = Text(e, "id");
            c.CustomName = Text(e, "customName");
            c.Message = Text(e, "message");
            c.EditType = (short)Number(e, "editType");
            c.UsageType = (short)Number(e, "usageType");
            c.MeaningType = (short)Number(e, "MeaningType");
            c.Type = (short)Array.IndexOf(controlTypes, Text(e, "type"));
            XmlNode v = e.SelectSingleNode("*");
            switch (c.Type)
            {
                case 1:
                    c.StringControl.Value = Text(v, "value");
                    c.StringControl.DisplayType = (short)Number(v, "displayType");
                    c.StringControl.KeyBoardType = (short)Number(v, "keybordType");
                    c.StringControl.Min = (short)Number(v, "min");
                    c.StringControl.Max = (short)Number(v, "max");
                    break;
                case 2:
                    c.NumericControl.Value = Number(v, "value");
                    c.NumericControl.DisplayType = (short)Number(v, "displayType");
                    c.NumericControl.Min = Number(v, "min");
                    c.NumericControl.Max = Number(v, "max");
                    break;
                case 3:
                    c.ToggleControl.Value = Flag(v, "value");
                    c.ToggleControl.TrueButtonName = Text(v, "trueButtunName");
                    c.ToggleControl.FalseButtonName = Text(v, "falseButtunName");
                    break;
                case 4:
                    // The device's own date and time unless the file gives one.
                    DateTime now = DateTime.Now;
                    c.DateAndTimeControl.DisplayType = (short)Number(v, "displayType");
                    c.DateAndTimeControl.DefaultType = (short)Number(v, "defaultType");
                    c.DateAndTimeControl.Value.Year = (short)(Text(v, "Year") == "" ? now.Year : Number(v, "Year"));
                    c.DateAndTimeControl.Value.Month = (short)(Text(v, "Month") == "" ? now.Month : Number(v, "Month"));
                    c.DateAndTimeControl.Value.Day = (short)(Text(v, "Day") == "" ? now.Day : Number(v, "Day"));
                    c.DateAndTimeControl.Value.Hour = (short)(Text(v, "Hour") == "" ? now.Hour : Number(v, "Hour"));
                    c.DateAndTimeControl.Value.Minute = (short)(Text(v, "Minute") == "" ? now.Minute : Number(v, "Minute"));
                    c.DateAndTimeControl.Value.TimeZone.Hour = (short)Number(v, "TimeZoneHour");
                    c.DateAndTimeControl.Value.TimeZone.Minute = (short)Number(v, "TimeZoneMinute");
                    break;
                case 5:
                    c.TextControl.Value = Text(v, "value");
                    break;
                case 6:
                    c.StaticSelectionControl.Value = Text(v, "value");
                    List<cStaticSelectionData> selection = new List<cStaticSelectionData>();
                    foreach (XmlElement s in v.SelectNodes("SelectionList/SelectionData"))
                    {
                        cStaticSelectionData data = new cStaticSelectionData();
                        data.Id = Text(s, "id");
                        data.Name = Text(s, "name");
                        selection.Add(data);
                    }
                    c.StaticSelectionControl.SelectionList.ArraySize = (short)selection.Count;
                    c.StaticSelectionControl.SelectionList.Selection = selection.ToArray();
                    break;
                case 9:
                    c.StringSelectionControl.Value = Text(v, "value");
                    c.StringSelectionControl.KeyBoardType = (short)Number(v, "keybordType");
                    c.StringSelectionControl.Min = (short)Number(v, "min");
                    c.StringSelectionControl.Max = (short)Number(v, "max");
                    break;
                case 10:
                    c.SearchStringControl.Value = Text(v, "value");
                    c.SearchStringControl.KeyBoardType = (short)Number(v, "keybordType");
                    c.SearchStringControl.Min = (short)Number(v, "min");
                    c.SearchStringControl.Max = (short)Number(v, "max");
                    break;
            }
            return c;
        }
    }
}
