/*
 * Holds one device's settings for listing and authentication as public fields that callers read
 * and write directly. These cover names and addresses, capability and monitoring flags, MFP user
 * and department credentials, the OpenAPI login, the authentication-server choice, middle-server
 * data and a custom setting. DeepCopy duplicates an instance field by field and hands the custom
 * setting to DeepCopyCustomSetting, which rebuilds its nested value arrays so the copy does not
 * share them. Other reference fields, such as the communicator, the server list and the
 * middle-server data, stay shared between source and copy.
 */
using System.Collections;
using DRADEVIO.OpenApiSDKv3.Outer.Struct;

namespace PSNv3
{
    public class DevInfo
    {
        //Variables to show device list in LVMainDevList
        public string prnName = "";
        public string devName = "";
        public string devAddress = "";
        public string macAddress = "";
        public string modelName = "";

        public bool isSupporedtDevJobMonitor = false;

        public bool isSupportedJobDelete = false;

        //flag to identify device will monitor or not
        public bool monitorDevJob = false;

        public bool isManualRegisteredDev = false;

        //MFP Authentication Section
        public bool userAuthEnable = false;
        public bool accountTrackEnable = false;

        public string userName = "";
        public string userPassword = "";

        /// <summary>
        /// Starts true while the other flags start false, so a new instance counts as a public user
        /// until a caller sets it otherwise.
        /// </summary>
        public bool isPublicUser = true;

        public string departmentName = "";
        public string departmentPassword = "";

        public bool forPSDPDev = false;

        //OpenAPI Authentication Section
        public bool isSupportedOpenAPI = false;

        public bool openApiAuthEnable = false;
        public string openApiLoginName = "";
        public string openApiLoginPassword = "";

        public bool permitSaveAuthInfo = false;

        //ServerInfo
        public string comment = "";

        /// <summary>
        /// Left at zero by the constructor, and nothing here checks it against serverList's length.
        /// </summary>
        public short authServerIndex;

        public string authServerName = "";

        /// <summary>
        /// DeepCopy passes this same list to the copy, so adding or removing entries through either
        /// instance changes both.
        /// </summary>
        public ArrayList serverList = new ArrayList();

        /// <summary>
        /// D_Device communicator instance
        /// </summary>
        public IDeviceCommunicator devComInstance = null;

        public eAuthType authType;

        public bool EnableMidleServer = false;

        /// <summary>
        /// Created with each instance, so a fresh object never has it null.
        /// </summary>
        public cGetMiddleServerSettingOPData MiddleServerInfo = new cGetMiddleServerSettingOPData();

        /// <summary>
        /// Created with each instance, and DeepCopy gives the copy its own value arrays rather than
        /// this object's.
        /// </summary>
        public cCustomSetting customSetting = new cCustomSetting();

        public bool DevPublicEnable = false;

        public string SysObjectId = "";

        public bool bAuthToMiddleServer = false;

        public eComOnOffEnabled SimpleAuthenticationForApplication;

        public string strSimpleAuthenticationForApplication;

        public DevInfo()
        {
        }

        /// <summary>
        /// Builds a new DevInfo field by field. Value fields, strings and the custom setting end up
        /// independent, but the other reference fields are assigned directly, so the copy and the
        /// source share those objects.
        /// </summary>
        public DevInfo DeepCopy()
        {
            DevInfo di = new DevInfo();

            di.accountTrackEnable = this.accountTrackEnable;
            di.authServerIndex = this.authServerIndex;
            di.authServerName = this.authServerName;
            di.authType = this.authType;
            di.comment = this.comment;
            di.departmentName = this.departmentName;
            di.departmentPassword = this.departmentPassword;
            di.devAddress = this.devAddress;
            di.devComInstance = this.devComInstance;
            di.devName = this.devName;
            di.forPSDPDev = this.forPSDPDev;
            di.isManualRegisteredDev = this.isManualRegisteredDev;
            di.isPublicUser = this.isPublicUser;
            di.isSupporedtDevJobMonitor = this.isSupporedtDevJobMonitor;
            di.isSupportedJobDelete = this.isSupportedJobDelete;
            di.isSupportedOpenAPI = this.isSupportedOpenAPI;
            di.macAddress = this.macAddress;
            di.modelName = this.modelName;
            di.monitorDevJob = this.monitorDevJob;
            di.openApiAuthEnable = this.openApiAuthEnable;
            di.openApiLoginName = this.openApiLoginName;
            di.openApiLoginPassword = this.openApiLoginPassword;
            di.permitSaveAuthInfo = this.permitSaveAuthInfo;
            di.prnName = this.prnName;
            di.serverList = this.serverList;
            di.userAuthEnable = this.userAuthEnable;
            di.userName = this.userName;
            di.userPassword = this.userPassword;
            di.EnableMidleServer = this.EnableMidleServer;
            di.bAuthToMiddleServer = this.bAuthToMiddleServer;
            // MiddleServerInfo is a shared reference as well, so edits to its members show up in
            // the source; customSetting gets arrays of its own.
            di.MiddleServerInfo = this.MiddleServerInfo;
            di.customSetting = DeepCopyCustomSetting(this.customSetting);
            di.DevPublicEnable = this.DevPublicEnable;
            di.SysObjectId = this.SysObjectId;
            di.SimpleAuthenticationForApplication = this.SimpleAuthenticationForApplication;
            di.strSimpleAuthenticationForApplication = this.strSimpleAuthenticationForApplication;
            return di;
        }

        /// <summary>
        /// Builds a new setting with the same Id and, for each value list, a fresh Value array
        /// holding the source's strings. Sizes come from the ArraySize counts, not from the arrays'
        /// actual lengths. For example, two lists with ArraySize 3 and 1 give an outer array of 2
        /// and inner arrays of 3 and 1.
        /// </summary>
        private cCustomSetting DeepCopyCustomSetting(cCustomSetting cs)
        {
            cCustomSetting csnew = new cCustomSetting();
            csnew.Id = cs.Id;
            csnew.ValueListList.ArraySize = cs.ValueListList.ArraySize;
            // The length follows ArraySize, so a size of zero yields an empty array and the loop
            // body does not run.
            cControlValueList[] cvl = new cControlValueList[cs.ValueListList.ArraySize];
            for (int i = 0; i < cs.ValueListList.ArraySize; i++)
            {
                cvl[i].Id = cs.ValueListList.ValueList[i].Id;
                cvl[i].ArraySize = cs.ValueListList.ValueList[i].ArraySize;

                // Each inner array is allocated anew, so later edits to the copy's values leave
                // the source untouched.
                string[] strVals = new string[cvl[i].ArraySize];
                for (int j = 0; j < cvl[i].ArraySize; j++)
                {
                    // Strings are immutable, so copying the references is enough to keep the two
                    // settings independent.
                    strVals[j] = cs.ValueListList.ValueList[i].Value[j];
                }
                cvl[i].Value = strVals;
            }
            // The whole array is swapped in at the end, so the new setting never points at the
            // source's array.
            csnew.ValueListList.ValueList = cvl;
            return csnew;
        }
    }
}
