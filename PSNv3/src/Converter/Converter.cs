/*
 * Moves settings and the device list from the two older data formats into the current
 * configuration and device stores, then saves both to XML. Convert reads v1 and v2 data, with v2
 * values overwriting v1 for the settings both carry. It merges devices from both into one table
 * keyed by device name, and then copies everything into AppConfig and DevInfoManager before each
 * is saved.
 */
using System;
using System.Collections;

namespace PSNv3.Converter
{
    public class Converter
    {
        private stConvertData userData;
        private Hashtable prnList = new Hashtable();

        /// <summary>
        /// These values are the result when neither old format yields data; userData.PrnList and
        /// prnList refer to the same Hashtable, which Convert fills.
        /// </summary>
        public Converter()
        {
            userData.beep = false;
            userData.popup = true;
            userData.soundFilePath = "";
            userData.topmost = true;
            userData.PrnList = prnList;
        }

        /// <summary>
        /// 旧バージョンのデータを変換する
        /// </summary>
        public void Convert()
        {
            V1Converter v1Converter = new V1Converter();
            V2Converter v2Converter = new V2Converter();

            stConvertData v1CData = new stConvertData();
            stConvertData v2CData = new stConvertData();

            bool v1 = v1Converter.GetV1Data(ref v1CData);
            bool v2 = v2Converter.GetV2Data(ref v2CData);

            // v1 is applied before v2, so when both exist v2's popup and topmost win; beep and
            // soundFilePath only ever come from v2.
            if (v1)
            {
                this.userData.popup = v1CData.popup;
                this.userData.topmost = v1CData.topmost;

                foreach (DevInfo dev in v1CData.PrnList.Values)
                {
                    // The first device stored under a name is kept, so a v1 device hides a v2
                    // device with the same devName.
                    if (!this.prnList.ContainsKey(dev.devName))
                        this.prnList.Add(dev.devName, dev);
                }
            }

            if (v2)
            {
                this.userData.popup = v2CData.popup;
                this.userData.topmost = v2CData.topmost;
                this.userData.beep = v2CData.beep;
                this.userData.soundFilePath = v2CData.soundFilePath;


                foreach (DevInfo dev in v2CData.PrnList.Values)
                {
                    if (!prnList.ContainsKey(dev.devName))
                        prnList.Add(dev.devName, dev);
                }
            }

            // Each store is filled before its SetDataToXML call, so the saved XML holds the merged
            // values.
            SetAppConfig();
            AppConfig.Instance.SetDataToXML();

            SetDevInfoList();
            DevInfoManager.Instance.SetDataToXML();
        }

        private void SetAppConfig()
        {
            AppConfig.Instance.Beep = userData.beep;
            AppConfig.Instance.Popup = userData.popup;
            AppConfig.Instance.SoundFilePath = userData.soundFilePath;
            AppConfig.Instance.TopMost = userData.topmost;
        }

        private void SetDevInfoList()
        {
            foreach (DevInfo dev in prnList.Values)
            {
                DevInfoManager.Instance.AddRegisterdDevInfo(dev);
            }
        }
    }
}
