// Stand-in for the device maker's OpenAPI SDK: the client of one device. See README.md.
using DRADEVIO.OpenApiSDKv3.Outer.Struct;

namespace DRADEVIO.OpenApiSDKv3.Outer
{
    public class OpenApiSDKv3
    {
        public event EVENT_CALLBACK EventCallback;
        public event JOBID_CALLBACK JobIDCallback;

        public void Initialize()
        {
        }

        public int Connect(cConnectionInf p0, ref cConnectOPData p1, ref int p2, bool p3)
        {
            return CConstDefine.FALSE;
        }

        public int Get_LastOpenAPIError(ref cLastOpenAPIError p0)
        {
            return CConstDefine.FALSE;
        }

        public int DevRptNotifyJobId(int p0, bool p1, int p2, bool p3)
        {
            return CConstDefine.FALSE;
        }

        public int DevRptNotifyJobTrace(int p0, bool p1, int p2, bool p3)
        {
            return CConstDefine.FALSE;
        }

        public int DeleteDevReptNotifyJobId(int p0)
        {
            return CConstDefine.FALSE;
        }

        public int DeleteDevReptNotifyJobTrace(int p0)
        {
            return CConstDefine.FALSE;
        }

        public bool Login(cLoginInf p0, ref cLoginOPData p1, ref int p2)
        {
            return false;
        }

        public int Logout(ref int p0)
        {
            return CConstDefine.FALSE;
        }

        public int DisConnect(ref int p0)
        {
            return CConstDefine.FALSE;
        }

        public int Set_JobID_Report(bool p0, bool p1, string p2, int p3, ref int p4)
        {
            return CConstDefine.FALSE;
        }

        public int Get_DeviceStatus(ref cGetDeviceStatusOPData p0, ref int p1)
        {
            return CConstDefine.FALSE;
        }

        public int Reserve_EventReport(cTargetStatus p0, string p1, int p2, ref int p3, ref CFault p4)
        {
            return CConstDefine.FALSE;
        }

        public bool Delete_Job(eDeleteFactor p0, cComDeleteFlg p1, ref int p2)
        {
            return false;
        }

        public int Get_MiddleServer_Setting(cGetMiddleServerSettingIPData p0, ref cGetMiddleServerSettingOPData p1, ref int p2)
        {
            return CConstDefine.FALSE;
        }

        public int Get_Job_List(cGetJobListIPData p0, ref cGetJobListOPData p1, ref int p2)
        {
            return CConstDefine.FALSE;
        }

        public int Get_Job_historyList(cGetJobhistoryListIPData p0, ref cGetJobhistoryListOPData p1, ref int p2)
        {
            return CConstDefine.FALSE;
        }

        public int Get_Job_Status(cGetJobStatusIPData p0, ref cGetJobStatusOPData p1, ref int p2)
        {
            return CConstDefine.FALSE;
        }

        public int Get_Device_General(ref cGetDeviceGeneralOPData p0, ref int p1)
        {
            return CConstDefine.FALSE;
        }

        public int Get_Interface_Setting(ref cGetInterfaceSettingOPData p0, ref int p1)
        {
            return CConstDefine.FALSE;
        }
    }
}
