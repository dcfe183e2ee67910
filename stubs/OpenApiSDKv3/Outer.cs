// Stand-in for the device maker's OpenAPI SDK: constants, fault record and callbacks.
// Written from how the program uses each name; see README.md.
using DRADEVIO.OpenApiSDKv3.Outer.Struct;

namespace DRADEVIO.OpenApiSDKv3.Outer
{
    public static class CConstDefine
    {
        public const int FALSE = 0;
        public const int TRUE = 1;
        public const int CERR_SUCCESS = 1;
        public const int CERR_LOGIN_PASSWD_MISMATCH = 2;
        public const int CERR_LOGIN_ALREADY = 3;
        public const int CERR_LOGIN_COUNT_OUT = 5;
    }

    public struct cFaultResult
    {
        public string ErrorDetails;
    }

    public class CFaultDetail
    {
        public cFaultResult Result;
    }

    public class CFault
    {
        public CFaultDetail detail = new CFaultDetail();
    }

    public delegate int EVENT_CALLBACK(object sender, cEventArgs_Event e);

    public delegate int JOBID_CALLBACK(object sender, cEventArgs_JobID e);
}
