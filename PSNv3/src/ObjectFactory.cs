using PSNv3.Wizard;

namespace PSNv3
{
    /// <summary>
    /// Makes the communicator for a device and keeps it in DevInfo.devComInstance.
    /// </summary>
    public abstract class ObjectFactory
    {
        /// <summary>At start: the communicator the device was registered with; an eConnResult.</summary>
        public abstract int Create(DevInfo devInfo, bool openApi);

        /// <summary>In the registration wizard: OpenAPI first, else SNMP; a ConnectError.</summary>
        public abstract int Create(DevInfo devInfo);
    }

    public class DevObjectFactory : ObjectFactory
    {
        public override int Create(DevInfo devInfo, bool openApi)
        {
            if (!openApi)
            {
                devInfo.devComInstance = new SNMPComunicator(devInfo);
                return devInfo.devComInstance.Connect() == (int)ConnectError.Normal
                    ? (int)eConnResult._NoError : (int)eConnResult._ConnectError;
            }
            devInfo.devComInstance = new OpenAPIComunicator(devInfo);
            int result = devInfo.devComInstance.Connect();
            if (result == (int)ConnectError.Normal)
                return (int)eConnResult._NoError;
            if (result == Form1.CERR_CONNECT_PASSWORD)
                return (int)eConnResult._ApiLoginError;
            return (int)eConnResult._ConnectError;
        }

        public override int Create(DevInfo devInfo)
        {
            OpenAPIComunicator openApi = new OpenAPIComunicator(devInfo);
            int result = openApi.Connect();
            if (result == (int)ConnectError.Normal || result == Form1.CERR_CONNECT_PASSWORD)
            {
                devInfo.isSupportedOpenAPI = true;
                devInfo.isSupportedJobDelete = true;
                devInfo.devComInstance = openApi;
                return result;
            }
            openApi.Disconnect();
            // No OpenAPI answer: a device that answers SNMP is monitored through SNMP.
            if (KMPSNBDRapper.IsDevceExist(devInfo.devAddress))
            {
                devInfo.isSupportedOpenAPI = false;
                devInfo.devComInstance = new SNMPComunicator(devInfo);
                return (int)ConnectError.Normal;
            }
            return result;
        }
    }
}
