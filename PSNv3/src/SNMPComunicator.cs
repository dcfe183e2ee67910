/*
 * Tracks print jobs on one device by polling the device's job list and turning each job's state
 * into JobInfo fields and message IDs. MonitorJobStatus and Resume register a job by driver job
 * ID, make sure a Polling thread runs, queue the JobInfo and start a watcher thread that takes it.
 * Polling refreshes a shared copy of the device list every MIBPolling milliseconds while any job
 * is registered. Each watcher finds its job in that copy and runs CheckJobStatus to decide whether
 * to report through PutJobInfo. lockObje guards the registered-job table and nowPolling;
 * devjobLock guards the stored list.
 */
using System;
using System.Collections;
using System.Threading;
using System.Configuration;
using System.Text;
using DRADEVIO.OpenApiSDKv3.Outer.Struct;
using System.Collections.Generic;

namespace PSNv3
{
    /// <summary>
    /// Reports only through the JobInfo objects it is given. Connect, Logout, JobDelete,
    /// GetJobList, SetJobIDReport, GetMonitoringJobNumber and GetMiddleServerSettings return fixed
    /// values without contacting the device.
    /// </summary>
    public class SNMPComunicator : DevCommunicator
    {

        #region 定数
        /// <summary>
        /// Status codes compared with the device job's JobStatus in CheckJobStatus. S_COMPLETE and
        /// S_PENDING_HELD finish a job as Complete, and S_ABORT and S_CANCEL finish it as Abort.
        /// S_PRINTING, S_PROCESSTOP and S_SEND update a job that is still running.
        /// </summary>
        private const int S_COMPLETE = 30;  // ジョブ完了
        private const int S_PENDING_HELD = 11;  // リモートでジョブ終了要求していて、現在結果待ち状態
        private const int S_ABORT = 32;  // ジョブ中断
        private const int S_PROCESSTOP = 25;  // パネル指示によるジョブ一時停止(ジョブの一部は印刷される)
        private const int S_CANCEL = 33;  // ジョブキャンセル
        private const int S_PRINTING = 23;  // 印刷中
        private const int S_SEND = 21;  // 送信開始
        private const int S_RECIEVE = 22;  // 受信中
        /// <summary>
        /// Type codes compared with the device job's Type, both in GetJobType to pick the eJobType
        /// and in CheckJobStatus to pick the completion message.
        /// </summary>
        private const int T_NORMAL_PRINT = 20;  // 印刷
        private const int T_PRINT_TO_HDD = 24;  // ボックスへ蓄積
        private const int T_SECURE_PRINT = 22;  // セキュア印刷
        private const int T_PROOF_AND_PRINT = 25;  // 部数指定印刷
        private const int T_PC_FAX = 18;  // FAX送信
        /// <summary>
        /// Whole StatusDetails texts that select the message for an aborted job; any other text,
        /// including one that merely contains these words, yields MES_UNKNOWN.
        /// </summary>
        private const string D_MEMORY_OVER = "Data Exceed Capacity";  // スプール数オーバー
        private const string D_DELETE_JOB = "Disable Print to selected Tray";  // 機器操作キャンセル
        private const string D_OTHER_DELETE = "Job Deleted";  // その他
        private const string D_AUTH_FAILED = "Auth Failed";  // ユーザー認証エラー
        /// <summary>
        /// Alert detail codes matched as whole strings in SetAlertMessageID. A code not listed in
        /// this region only gets a message through that method's length and prefix rules.
        /// </summary>
        private const string D_PARTS_MISSING_IU = "2205101";  // 感光体ユニット（黒）未装着
        private const string D_LIFE_LIMIT_IU = "3205101";  // 感光体ユニット（黒）期限切れ
        private const string D_STAPLE_JAM = "2309410";  // ステープルジャム
        private const string D_PAPER_JAM = "2300000";  // 用紙ジャム
        private const string D_COVER_OPEN = "2000000";  // カバー開放
        private const string D_SIZE_MEDIA_ERROR = "3100000";  // サイズ/料質エラー
        private const string D_TONER_EMPTY_BK = "3205110";  // トナーエンプティ黒
        private const string D_STAPLE_EMPTY = "3409410";  // ステープル未装着
        private const string D_PUNCH_DUST_FULL = "3409420";  // パンチ屑容器満杯
        private const string D_PAPER_REMAINING_OUTPUTTRAY = "2509100";  // 排紙トレイバーンアウト
        private const string D_COUNTER_LIMIT_OVER = "3901500";  // 排紙トレイエラー
        private const string D_COUNTER_KEY_UNSET = "2201500";  // 集計機未装着
        private const string D_SET_UP_ERROR = "2100000";  // 装置セットアップエラー

        /// <summary>
        /// Each code below is paired with the MessageID constant on the next line, and
        /// SetAlertMessageID maps one to the other.
        /// </summary>
        private const string TB_C_Missing = "2205410"; // トナー未装着（シアン）
        private const string MES_TB_C_Missing = "TonerBottoleUnsetCyan"; // トナー未装着（シアン）
        private const string TB_M_Missing = "2205310"; // トナー未装着（マゼンタ）
        private const string MES_TB_M_Missing = "TonerBottoleUnsetMagenta"; // トナー未装着（マゼンタ）
        private const string TB_Y_Missing = "2205210"; // トナー未装着（イエロー）
        private const string MES_TB_Y_Missing = "TonerBottoleUnsetYellow"; // トナー未装着（イエロー）
        private const string TB_K_Missing = "2205110"; // トナー未装着（黒）
        private const string MES_TB_K_Missing = "TonerBottoleUnsetBlack"; // トナー未装着（黒）
        // 0x8031
        private const string IU_C_Missing = "2205401"; // 現像機未装着（シアン）
        private const string MES_IU_C_Missing = "IuUnsetCyan"; // 現像機未装着（シアン）
        private const string IU_M_Missing = "2205301"; // 現像機未装着（マゼンタ）
        private const string MES_IU_M_Missing = "IuUnsetMagenta"; // 現像機未装着（マゼンタ）
        private const string IU_Y_Missing = "2205201"; // 現像機未装着（イエロー）
        private const string MES_IU_Y_Missing = "IuUnsetYellow"; // 現像機未装着（イエロー）
        // 0x2902
        private const string IC_C_Missing = "2205402"; // オプションポケット（シアン用）未装着
        private const string MES_IC_C_Missing = "ImagingCartridgMissing_C"; // オプションポケット（シアン用）未装着
        private const string IC_M_Missing = "2205302"; // オプションポケット（マゼンタ用）未装着
        private const string MES_IC_M_Missing = "ImagingCartridgMissing_M"; // オプションポケット（マゼンタ用）未装着
        private const string IC_Y_Missing = "2205202"; // オプションポケット（イエロー用）未装着
        private const string MES_IC_Y_Missing = "ImagingCartridgMissing_Y"; // オプションポケット（イエロー用）未装着
        private const string IC_K_Missing = "2205102"; // オプションポケット（黒用）未装着
        private const string MES_IC_K_Missing = "ImagingCartridgMissing_K"; // オプションポケット（黒用）未装着

        // 0x00A6
        private const string TonerEmpty_C = "3205410"; // トナーエンプティ（シアン） 
        private const string MES_TonerEmpty_C = "TonerEmptyStopCyan"; // トナーエンプティ（シアン）
        private const string TonerEmpty_M = "3205310"; // トナーエンプティ（マゼンタ）
        private const string MES_TonerEmpty_M = "TonerEmptyStopMagenta"; // トナーエンプティ（マゼンタ）
        private const string TonerEmpty_Y = "3205210"; // トナーエンプティ（イエロー）
        private const string MES_TonerEmpty_Y = "TonerEmptyStopYellow"; // トナーエンプティ（イエロー）
        // 0x00A7
        private const string TonerDead_C = "3205415"; // トナー使用限度終了（シアン）
        /// <summary>
        /// Several message IDs repeat the same text, so the empty code and the use-limit code of
        /// one color produce the same MessageID.
        /// </summary>
        private const string MES_TonerDead_C = "TonerEmptyStopCyan"; // トナー使用限度終了（シアン）
        private const string TonerDead_M = "3205315"; // トナー使用限度終了（マゼンタ）
        private const string MES_TonerDead_M = "TonerEmptyStopMagenta"; // トナー使用限度終了（マゼンタ）
        private const string TonerDead_Y = "3205215"; // トナー使用限度終了（イエロー）
        private const string MES_TonerDead_Y = "TonerEmptyStopYellow"; // トナー使用限度終了（イエロー）
        private const string TonerDead_K = "3205115"; // トナー使用限度終了（黒）
        private const string MES_TonerDead_K = "TonerEmptyStopBlack"; // トナー使用限度終了（黒）
        // 0x00B1
        private const string IUDead_C = "3205405"; // 感光体ユニット使用限度終了（シアン）
        private const string MES_IUDead_C = "IuLifeCyan"; // 感光体ユニット使用限度終了（シアン）
        private const string IUDead_M = "3205305"; // 感光体ユニット使用限度終了（マゼンタ）
        private const string MES_IUDead_M = "IuLifeMagenta"; // 感光体ユニット使用限度終了（マゼンタ）
        private const string IUDead_Y = "3205205"; // 感光体ユニット使用限度終了（イエロー）
        private const string MES_IUDead_Y = "IuLifeYellow"; // 感光体ユニット使用限度終了（イエロー）
        private const string IUDead_K = "3205105"; // 感光体ユニット使用限度終了（黒）
        private const string MES_IUDead_K = "IuLifeBlack"; // 感光体ユニット使用限度終了（黒）
        // 0x008B
        private const string IU_C_LifeLimit = "3205401"; // 感光体ユニット使用限度終了（シアン）
        private const string MES_IU_C_LifeLimit = "IuLifeCyan"; // 感光体ユニット使用限度終了（シアン）
        private const string IU_M_LifeLimit = "3205301"; // 感光体ユニット使用限度終了（マゼンタ）
        private const string MES_IU_M_LifeLimit = "IuLifeMagenta"; // 感光体ユニット使用限度終了（マゼンタ）
        private const string IU_Y_LifeLimit = "3205201"; // 感光体ユニット使用限度終了（イエロー）
        private const string MES_IU_Y_LifeLimit = "IuLifeYellow"; // 感光体ユニット使用限度終了（イエロー）
        // 0x007C
        private const string WT_Missing = "2205900"; // 廃トナー容器未装着
        private const string MES_WasteTonerMissing = "Unset"; // 廃トナー容器未装着
        // 0x0004
        private const string WT_Full = "3405900"; // 廃トナー容器満杯
        private const string MES_WasteTonerFull = "UsedTonerBottleFull"; // 廃トナー容器満杯
        // 0x0007
        private const string FU_Life = "3206100"; // 定着器使用限度終了（検出機構：フルカウンター）
        private const string MES_FuserUnitLife = "FuserUnitLife"; // 定着器使用限度終了（検出機構：フルカウンター）
        // 0x0007
        private const string TB_Life = "3205A10"; // 転写ベルト使用限度終了（検出機構：フルカウンター）
        private const string MES_TransferBeltLife = "TransBeltUnitLife"; // 転写ベルト使用限度終了（検出機構：フルカウンター）

        /// <summary>
        /// Fallback MessageID for a finished job whose device Type or abort detail is not
        /// recognized.
        /// </summary>
        private const string MES_UNKNOWN = "Unknown";  // パネルステータス不明

        private const string MES_NO_EVENT = "NoJob";  // 待機状態
        private const string MES_END_PRINT = "PrintComplete";  // 印刷完了
        private const string MES_NOD_STRAGE = "StrageComplete";  // ボックス保存完了
        private const string MES_END_SECUREPRINT = "StrageComplete";  // セキュア印刷完了
        private const string MES_END_PROOFPRINT = "PrintComplete";  // 部数指定印刷完了
        private const string MES_END_FAXSEND = "FaxComplete";  // FAX送信完了
        private const string MES_MEMMORY_OVER = "MemOver";  // メモリーオーバー
        private const string MES_DELETE_JOB = "Job_Deleted";  // ジョブ削除
        private const string MES_OTHER_DELETE = "UserCanceled";  // その他の原因(ユーザー停止含む)
        private const string MES_AUTH_FAILED = "LoginError";  // ユーザー認証失敗
        private const string MES_SERVICE_CALL = "PrinterFatal";  // サービスコールが発生した場合

        private const string MES_PARTS_MISSING_IU = "IuUnsetBlack";  // IUユニット未設置
        private const string MES_LIFE_LIMIT_IU = "IuLifeBlack";  // IU寿命終了
        private const string MES_STAPLE_JAM = "StapleJam";  // ステープルジャム
        private const string MES_PAPER_JAM = "PrinterJamFeedTray1";  // 用紙ジャム
        private const string MES_COVER_OPEN = "PrinterUnsetFront";  // カバー開放
        private const string MES_SIZE_MEDIA_ERROR = "SizeChanged";  // サイズ/料質エラー
        private const string MES_TONER_EMPTY_BK = "TonerEmptyStopBlack";  // トナーエンプティ（黒）
        private const string MES_STAPLE_EMPTY = "ErrorStapleEmpty";  // ステープル切れ 
        private const string MES_PUNCH_DUST_FULL = "ErrorPunchScrapsFullUser";  // パンチ屑容器満杯
        private const string MES_PAPER_REMAINING_OUTPUTTRAY = "ErrorBinOver";  // 排紙トレイフル
        private const string MES_COUNTER_LIMIT_OVER = "CounterLimitOver";  // カウンタ超過
        private const string MES_COUNTER_KEY_UNSET = "ErrorKeyCounterUnset";  // カウンタ未接続
        private const string MES_SET_UP_ERROR = "JOB_ERROR";  // ジョブエラー

        /// <summary>
        /// Set by TimeoutSet when a watcher runs out of passes. SetAlertMessageID also accepts a
        /// detail equal to this text without changing the message.
        /// </summary>
        private const string MES_TIMEOUT = "TimeOut";  // タイムアウト
        /// <summary>
        /// Used for alert details of length eight whose first two characters pick a tray, as traced
        /// in SetAlertMessageID.
        /// </summary>
        private const string MES_NO_PAPER = "ErrorPaperEmpty";  // 紙詰まり
        private const string MES_NO_PAPER_TRAY1 = "PaperEmptyTray1";  // トレイ1用紙切れ
        private const string MES_NO_PAPER_TRAY2 = "PaperEmptyTray2";  // トレイ2用紙切れ
        private const string MES_NO_PAPER_TRAY3 = "PaperEmptyTray3";  // トレイ3用紙切れ
        private const string MES_NO_PAPER_TRAY4 = "PaperEmptyTray4";  // トレイ4用紙切れ
        private const string MES_NO_PAPER_TRAY_LCT = "PaperEmptyLCT";  // LCT用紙切れ
        private const string MES_NO_PAPER_TRAY_MBT = "PaperEmptyManual";  // マルチ用紙切れ
        /// <summary>
        /// MessageID written by NoConnectSet when a watcher gives up after the stored device list
        /// stays missing.
        /// </summary>
        private const string MES_NO_PRINTER = "NoDevice"; // 接続切れ
        #endregion
                        
        /// <summary>
        /// OpenAPIジョブ監視スレッドで監視されるジョブID。
        /// </summary>
        private Hashtable needMonitorJobList;

        /// <summary>
        /// OpenAPIジョブ監視スレッドのポーリング間隔
        /// </summary>
        private int pollingTime;

        /// <summary>
        /// OpenAPIジョブ監視スレッドのポーリングタイムアウト時間
        /// </summary>
        private int timeoutNum;

        /// <summary>
        /// TCPスレッドシーケンスの排他的ロック用プロパティ
        /// </summary>
        private object lockObje = new object();

        /// <summary>
        /// OpenAPIジョブ監視スレッドのポーリング中か否か。
        /// </summary>
        private bool nowPolling;

        /// <summary>
        /// 装置ジョブ情報 構造体
        /// </summary>
        public struct SNMPJOBINFO
        {
            /// <summary>
            /// ジョブの経過時間
            /// </summary>
            public int time;

            /// <summary>
            /// ジョブ
            /// </summary>
            public JobInfo jobinfo;
        }

        /// <summary>
        /// KODL層より取得したジョブ情報のリスト
        /// </summary>
        private ArrayList DeviceJobHistory = new ArrayList();
        /// <summary>
        /// 装置ジョブ情報リスト の排他的ロック用プロパティ
        /// </summary>
        private object devjobLock = new object();

        /// <summary>
        /// Hand-off from MonitorJobStatus and Resume to JobStatusWatcher. Each call enqueues one
        /// JobInfo and starts one watcher, which dequeues the head item, so each queued job is
        /// taken by one of the watchers started.
        /// </summary>
        private Queue jobinfoPool = new Queue();
       

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SNMPComunicator(DevInfo info)
        {
            this.devInfo = info;
            this.devAddress = info.devAddress;
            this.needMonitorJobList = new Hashtable();
            // Int32.Parse throws if the MIBPolling or MIBTimeout setting is absent or not an
            // integer, so construction fails without both. MIBPolling is a Thread.Sleep interval
            // in milliseconds used by both threads, while MIBTimeout counts watcher passes rather
            // than time.
            this.pollingTime = Int32.Parse(ConfigurationManager.AppSettings["MIBPolling"]);
            this.timeoutNum = Int32.Parse(ConfigurationManager.AppSettings["MIBTimeout"]);
            this.oapiMajorVer = 0;
           
        }

        /// <summary>
        /// 接続試験
        /// </summary>
        /// <returns>常に0</returns>
        public override int Connect()
        {
            // Performs no device check; success is reported unconditionally.
            int ret = 0;
            return ret;
        }

        /// <summary>
        /// API(MIB)利用に際して認証が必要な治具のアップデート用メソッド。
        /// </summary>
        /// <returns>常に1</returns>
        public override int Login()
        {
            int state = 1;
            // This is the only device call in the login path. It fills devInfo.modelName from the
            // device address, and 1 is returned whatever that call yields.
            this.devInfo.modelName = KMPSNBDRapper.GetDevName(this.devInfo.devAddress);
            return state;
        }

        /// <summary>
        /// API(MIB)利用に際して認証が必要な治具のアップデート用メソッド。
        /// MIB(APIでは"OpenAPI")にログインしません。
        /// </summary>
        /// <returns>常に成功</returns>
        public override int Logout()
        {
            return 0;
        }

        public override int GetDeviceStatus()
        {
            // Passes the device status straight through for this communicator's address, without
            // touching the job-monitoring state.
            return KMPSNBDRapper.GetDevStatus(this.devAddress);
        }


        /// <summary>
        /// ジョブ情報監視(Job Monitoring)スレッドを開始する。
        /// </summary>
        /// <returns>常にtrue</returns> 
        public override bool MonitorJobStatus(JobInfo jobInfo, bool full)
        {
            // Registration must come before StartPolling. A Polling thread that finds the table
            // empty clears nowPolling under the same lock, so registering first means either the
            // running thread sees this job or StartPolling starts a new one.
            this.AddNeedMonitorJobInfo(jobInfo);

			StartPolling();

            // The queued JobInfo is the object the new watcher dequeues and updates in place. This
            // method returns true without waiting for any result.
            Queue que = Queue.Synchronized(this.jobinfoPool);
            que.Enqueue(jobInfo);
            WatcherStart();
            return true;
        }

        /// <summary>
        /// ジョブ再開
        /// </summary>
        /// <param name="jobinfo"></param>
        public override void Resume(JobInfo jobinfo)
        {
             // Same sequence as MonitorJobStatus. The difference comes from the ResumeFlag carried
             // by jobinfo, which makes the watcher drop the job after its first pass if the device
             // list does not contain it.
             this.AddNeedMonitorJobInfo(jobinfo);

			StartPolling();

            Queue que = Queue.Synchronized(this.jobinfoPool);
            que.Enqueue(jobinfo);
            WatcherStart();
        }


        /// <summary>
        /// 印刷ジョブ停止要求 
        /// </summary>
        /// <param name="jobID"></param>
        /// <returns></returns>
        public override int JobDelete(long jobID)
        {
            // Sends nothing to the device; the job ID is ignored and 0 is returned.
            int ret = 0;
            return ret;
        }

        /// <summary>
        /// ハードＤからのジョブ情報群取得 
        /// </summary>
        /// <param name="jobList"></param>
        /// <returns></returns>
        public override int GetJobList(ref ArrayList jobList)
        {
            // Leaves jobList as passed.
            return 0;
        }

        /// <summary>
        /// ジョブID報告機能の有効無効を設定する
        /// </summary>
        /// <param name="enable">TRUE:ジョブID報告有効にする/FALSE:ジョブID報告無効にする</param>
        /// <param name="overWrite">TRUE:最大ジョブ数を超えた場合に指定ジョブIDを上書きする/FALSE:最大ジョブ数を超えた場合に指定ジョブIDを上書きしない</param>
        /// <returns></returns>
        public override int SetJobIDReport(bool enable, bool overWrite)
        {
            // Both flags are ignored, and nothing is configured on the device.
            return 0;
        }

        /// <summary>
        /// 全印刷ジョブの予約印刷を解除する
        /// </summary>
        public override void AllReserveCancel()
        {
            // 3.1では不要
        }

        /// <summary>
        /// 印刷中ジョブを監視対象オブジェクトリストに保持しているか否か。
        /// </summary>
        /// <returns>TRUE:1以上の印刷中ジョブを保持しているとき,FALSE:それ以外</returns>
        private bool ExistNeedJob()
        {
            // API OpenAPIジョブ監視スレッドリストにジョブが存在するか確認
            bool ret = false;
            bool lockTaken = false;
            try
            {
                // Monitor is reentrant, so Polling can call this while already holding lockObje.
                // lockTaken makes sure Exit runs only if Enter succeeded.
                Monitor.Enter(this.lockObje, ref lockTaken);
                if (this.needMonitorJobList.Count != 0)
                {
                    ret = true;
                }
            }
            finally
            {
                if (lockTaken)
                { Monitor.Exit(lockObje); }
            }

            return ret;
        }

        /// <summary>
        /// ジョブ情報監視スレッド(OpenAPI専用)を開始する。
        /// </summary>
        private void WatcherStart()
        {
            // Starts a new background thread on every call, so several jobs are watched in
            // parallel and watchers do not keep the process alive.
            Thread thr = new Thread(new ThreadStart(this.JobStatusWatcher));
            thr.IsBackground = true;
            thr.Start();
        }

        /// <summary>
        /// ジョブ情報監視スレッド(OpenAPI専用)の実体。
        /// </summary>
        private void JobStatusWatcher()
        {
            // Counts completed passes. With MIBTimeout set to 10 and MIBPolling set to 1000, the
            // timeout check fires on the 11th pass, roughly 11 seconds after the watcher starts.
            int timeout = 0;
            JobInfo jobinfo;
            Queue que;

            // キューからジョブを取得する
            if (this.jobinfoPool.Count > 0)
            {
                que = Queue.Synchronized(this.jobinfoPool);
                jobinfo = (JobInfo)que.Dequeue();
            }
            else
            {
                // An empty queue ends the thread without watching anything.
                return;
            }

            bool loop = true;
            // Counts consecutive passes on which the stored device list was missing; any pass that
            // finds the list resets it to 0.
            int no_response = 0;

            while (loop)
            {
                // Sleeping first gives the Polling thread a chance to fetch a fresh list before
                // the first lookup.
                System.Threading.Thread.Sleep(this.pollingTime);

                BDCDEVJOBINFO DevJobData = new BDCDEVJOBINFO();
                // Reads the snapshot that Polling fills instead of asking the device, so watchers
                // make no device calls of their own.
                int ret = this.GetJobInfoFromDeviceJobList(jobinfo.DriverJobID, ref DevJobData);
                switch (ret)
                {
                    // Tolerates three missing-list passes. no_response moves from 0 to 1, 2 and 3,
                    // and the fourth consecutive -1 ends watching.
                    case -1:
                        {
                            // API(MIB)未応答
                            if (no_response > 2)
                            {
                                // ジョブ監視を継続しない
                                if (!(jobinfo.ResumeFlag))
                                {
                                    // プローブ接続に失敗した場合  
                                    this.NoConnectSet(jobinfo);         // 接続切れ
                                    // The abort is reported before the job leaves the table. A
                                    // resumed job skips this and is dropped by the ResumeFlag
                                    // block at the end of the pass, without a report.
                                    this.PutJobInfo(jobinfo);
                                    this.RemoveNeedMonitorJobInfo(jobinfo);
                                }
                                loop = false;
                                break;
                            }
                            else
                            {
                                no_response++;
                            }
                            break;
                        }
                    // The list exists but has no entry for this driver job ID yet. The watcher
                    // keeps waiting, and only the timeout or the ResumeFlag block ends it.
                    case 0:
                        {
                            // 該当ジョブが存在しない
                            // MIB応答はある
                            no_response = 0;
                            break;
                        }
                    case 1:
                        {
                            no_response = 0;

                            jobinfo.ResumeFlag = false; // 複写機操作キャンセルしたときなど、開始時点でジョブ情報が見つからない可能性があるので、初期化しておく。

                            // ジョブ情報がとれた場合  
                            if (this.CheckJobStatus(DevJobData, ref jobinfo) == true)
                            {
                                // Reports only when CheckJobStatus saw a change or the job had
                                // never been displayed. Finished jobs always count as changed, so
                                // Complete and Abort are always reported before the thread exits.
                                this.PutJobInfo(jobinfo);
                                if ((jobinfo.JobStatus == eJobStatus.Abort) || (jobinfo.JobStatus == eJobStatus.Complete))
                                {
                                    //ジョブの終了
                                    this.RemoveNeedMonitorJobInfo(jobinfo);
                                    // Unregistering the job lets Polling stop once this was the
                                    // last registered job.
                                    loop = false;
                                }
                            }
                            break;
                        }
                    default:
                        {

                            break;
                        }
                }


                // Every pass counts, including passes where the job was found and still running. A
                // job that stays active longer than the pass limit is therefore reported as
                // TimeOut.
                timeout++;

                // ジョブ情報監視スレッドのタイムアウト確認
                // A job that ended on this pass has been reported already, and is not timed out.
                if (loop && this.timeoutNum < timeout)
                {
                    this.TimeoutSet(jobinfo);          // タイムアウトにセットする
                    // Reported as an Abort with MessageID TimeOut, then unregistered so that
                    // Polling can stop once no jobs remain.
                    this.PutJobInfo(jobinfo);
                    this.RemoveNeedMonitorJobInfo(jobinfo);
                    loop = false;
                    return;
                }

                // The flag is still set here only when the first pass did not find the job,
                // because case 1 clears it, or when the missing-list limit was hit. The resumed
                // job is then removed from JobMonitor and JobInfoManager as well as from this
                // table, and no report is made.
                if (jobinfo.ResumeFlag)
                {
                    JobMonitor.Instance.RemoveMonitorJob(jobinfo);//監視スレッドから削除
                    JobInfoManager.Instance.RemoveJobInfo(jobinfo.ID);//外部スレッドプールから削除

                    this.RemoveNeedMonitorJobInfo(jobinfo);
                    loop = false;
                    return;
                }

            }
        }

        /// <summary>
        /// 文字列変換
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private string ConvertName(byte[] name)
        {
            // Decodes the bytes as UTF-8 and cuts at the first NUL, dropping fixed-width padding.
            // For example, the bytes of "Report" followed by three zero bytes give "Report". A
            // null array gives an empty string.
            string convertName = "";
            if (name != null)
            {
                Encoding enc = Encoding.UTF8;
                convertName = enc.GetString(name);

                int idx = convertName.IndexOf("\0");
                if (idx != -1)
                {
                    convertName = convertName.Remove(idx, convertName.Length - idx);
                }
            }
            return convertName;
        }

        /// <summary>
        /// プローブが接続できない時にジョブのステータスの切れ項目を設定する
        /// </summary>
        /// <param name="jobinfo"></param>
        private void TimeoutSet(JobInfo jobinfo)
        {
            // Marks the job as ended: Abort status with its text form, Display set so it is shown,
            // the current time in the general "G" format, and UncompFlag cleared. The caller still
            // has to call PutJobInfo.
            jobinfo.JobStatus = eJobStatus.Abort;
            jobinfo.strJobStatus = eJobStatus.Abort.ToString();
            jobinfo.Display = true;
            jobinfo.EventTime = DateTime.Now.ToString("G");
            jobinfo.MessageID = MES_TIMEOUT;
            jobinfo.UncompFlag = false;
        }

        /// <summary>
        /// プローブが接続切れの時にジョブのステータスの切れ項目を設定する
        /// </summary>
        /// <param name="jobinfo"></param>
        private void NoConnectSet(JobInfo jobinfo)
        {
            // Sets the same fields as TimeoutSet and differs only in MessageID.
            jobinfo.JobStatus = eJobStatus.Abort;
            jobinfo.strJobStatus = eJobStatus.Abort.ToString();
            jobinfo.Display = true;
            jobinfo.EventTime = DateTime.Now.ToString("G");

            // プリンタ切れ表記
            jobinfo.MessageID = MES_NO_PRINTER;

            jobinfo.UncompFlag = false;
        }

        /// <summary>
        /// 装置ジョブ情報のポーリングスレッドを開始する（実行中でない場合のみ）。
        /// </summary>
        private void StartPolling()
        {
            Thread thr;
            bool lockTaken = false;
            try
            {
                // Checking and setting nowPolling under lockObje means concurrent calls start at
                // most one Polling thread. Polling clears the flag under the same lock when it
                // exits.
                Monitor.Enter(this.lockObje, ref lockTaken);
                if (!this.nowPolling)
                {
                    this.nowPolling = true;
                    thr = new Thread(new ThreadStart(this.Polling));
                    thr.IsBackground = true;
                    thr.Start();
                }
            }
            finally
            {
                if (lockTaken)
                { Monitor.Exit(lockObje); }
            }
        }

        /// <summary>
        /// 監視対象ジョブが存在する間、装置のジョブ情報リストを定期的に取得する。
        /// </summary>
        private void Polling()
        {
            // The list is reused across passes and cleared before each fetch, which is why
            // SetDeviceJobInfo stores a copy rather than this object.
            ArrayList devJobList = new ArrayList();
            bool lockTaken;
            while (true)
            {
                lockTaken = false;
                try
                {
                    // The exit decision and the clearing of nowPolling happen in one lock hold. A
                    // job registered afterwards therefore makes StartPolling launch a new thread
                    // instead of relying on this one.
                    Monitor.Enter(this.lockObje, ref lockTaken);
                    if (!this.ExistNeedJob())
                    {
                        this.nowPolling = false;
                        break;
                    }
                }
                finally
                {
                    if (lockTaken)
                    { Monitor.Exit(lockObje); }
                }

                if (devJobList == null)
                {
                    devJobList = new ArrayList();
                }
                else
                {
                    devJobList.Clear();
                }

                // A failed fetch keeps the previous snapshot, so watchers keep seeing the last
                // successful list until a later fetch succeeds.
                if (KMPSNBDRapper.GetJobInfoList(this.devAddress, ref devJobList))
                {
                    this.SetDeviceJobInfo(devJobList);
                }
                // Polls at the same interval the watchers use between lookups.
                Thread.Sleep(this.pollingTime);
            }
        }

        /// <summary>
        /// 装置から取得したジョブ情報リストを保持する。
        /// </summary>
        /// <param name="devjoblist">ジョブ情報リスト</param>
        private void SetDeviceJobInfo(ArrayList devjoblist)
        {
            bool lockTaken = false;
            try
            {
                // Replaces the whole reference under devjobLock. ArrayList.Clone is a shallow
                // copy, so the later Clear on Polling's list does not empty the stored one. A null
                // input stores null, which GetJobInfoFromDeviceJobList reports as -1.
                Monitor.Enter(this.devjobLock, ref lockTaken);
                if (devjoblist == null)
                {
                    this.DeviceJobHistory = null;
                }
                else
                {
                    this.DeviceJobHistory = (ArrayList)devjoblist.Clone();
                }
            }
            finally
            {
                if (lockTaken)
                { Monitor.Exit(devjobLock); }
            }
        }

        /// <summary>
        /// 保持している装置ジョブ情報リストからドライバジョブIDに該当するジョブを取得する。
        /// </summary>
        /// <param name="driverJobID">ドライバジョブID</param>
        /// <param name="job">該当ジョブ情報</param>
        /// <returns>1:該当あり/0:該当なし/-1:リスト未取得</returns>
        private int GetJobInfoFromDeviceJobList(string driverJobID, ref BDCDEVJOBINFO job)
        {
            // Scans the snapshot linearly for an exact DriverJobID string match and copies the
            // first matching entry into job. Returns -1 when the stored list is null, 0 when the
            // list is present but lacks the ID, and 1 when found. job is left unchanged unless the
            // result is 1.
            int ret = 0;
            if (this.DeviceJobHistory == null)
            {
                return -1;
            }
            foreach (BDCDEVJOBINFO data in this.DeviceJobHistory)
            {
                if (data.DriverJobID == driverJobID)
                {
                    job = data;
                    ret = 1;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// JobInfoをジョブ監視中のジョブのリストに格納する。
        /// </summary>
        /// <param name="jobinfo">ジョブ情報</param>
        private void AddNeedMonitorJobInfo(JobInfo jobinfo)
        {
            // OpenAPIジョブ監視スレッドリストに追加
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this.lockObje, ref lockTaken);
                // The table is keyed by DriverJobID. A second registration with the same ID keeps
                // the first JobInfo in the table, though a watcher is still started for the
                // second.
                if (!this.needMonitorJobList.ContainsKey(jobinfo.DriverJobID))
                {
                    this.needMonitorJobList.Add(jobinfo.DriverJobID, jobinfo);
                }

            }
            finally
            {
                if (lockTaken)
                { Monitor.Exit(lockObje); }
            }
        }

        /// <summary>
        /// ジョブ情報(JobInfo)をジョブ監視中のジョブのリストから削除する。
        /// </summary>
        /// <param name="jobinfo">ジョブ情報</param>
        private void RemoveNeedMonitorJobInfo(JobInfo jobinfo)
        {
            // OpenAPIジョブ監視スレッドリストから削除
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this.lockObje, ref lockTaken);
                // Removing an ID that is absent, for example after Disconnect cleared the table,
                // does nothing.
                if (this.needMonitorJobList.ContainsKey(jobinfo.DriverJobID))
                {
                    this.needMonitorJobList.Remove(jobinfo.DriverJobID);
                }

            }
            finally
            {
                if (lockTaken)
                { Monitor.Exit(lockObje); }
            }
        }

        /// <summary>
        /// 監視中のジョブ(JobInfo)のリストを全削除する。
        /// </summary>
        private void RemoveAllNeedMonitoringJobInfo()
        {
            // OpenAPIのジョブ監視対象リスト
            bool lockTaken = false;
            try
            {
                // Emptying the table makes Polling stop on its next pass. Running watchers are not
                // stopped by this and end through their own conditions.
                Monitor.Enter(this.lockObje, ref lockTaken);
                // OpenAPIジョブ監視スレッドリストから削除
                this.needMonitorJobList.Clear();
            }
            finally
            {
                if (lockTaken)
                { Monitor.Exit(lockObje); }
            }
        }

		/// <summary>
		/// 監視中のジョブ数を返す（常に0）
		/// </summary>
		public override int GetMonitoringJobNumber()
		{
			// Reports 0 even while needMonitorJobList holds jobs.
			return 0;
		}

        /// <summary>
        /// KODL層から提供されるジョブ状態をプローブのジョブ監視スレッドで取り扱うジョブ状態eJobTypeに一応揃えます。
        /// 複写機と複合機が別のSOを使うため、一応一致さそています。
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private eJobType GetJobType(UInt32 type)
        {
            // Any type code not listed falls back to Print, and proof-and-print also maps to
            // Print. For example, Type 24 gives SaveInUserBox and Type 19 gives Print.
            eJobType eType = eJobType.Print;
            switch (type)
            {
                case T_NORMAL_PRINT:                         // 印刷
                    eType = eJobType.Print;
                    break;
                case T_PRINT_TO_HDD:                         // ボックスへ蓄積
                    eType = eJobType.SaveInUserBox;
                    break;
                case T_SECURE_PRINT:                         // セキュア印刷
                    eType = eJobType.LockPrint;
                    break;
                case T_PROOF_AND_PRINT:                         // 部数指定印刷
                    eType = eJobType.Print;
                    break;
                case T_PC_FAX:                            // FAX送信
                    eType = eJobType.PcFax;
                    break;
                default:
                    break;
            }
            return eType;
        }

        



        /// <summary>
        /// ジョブ状態をジョブ情報格納域(jobinfo)に格納する。
        /// </summary>
        /// <param name="DevJobData">ジョブ情報</param>
        /// <param name="jobinfo">ジョブ情報管理領域</param>
        /// <returns>true:見たジョブ(=ジョブ状態が更新された)/false:見てないジョブ(=ジョブ状態が更新されていない)</returns>
        private bool CheckJobStatus(BDCDEVJOBINFO DevJobData, ref JobInfo jobinfo)
        {

            int devstatus = 0;
            // Records whether the job had been displayed before this call. If it had not, the
            // final check forces a true result, so the first successful lookup is always reported
            // even without a status change.
            bool sendFlag = jobinfo.Display;
            bool updated = false;
            jobinfo.Display = true;

            // JobID, type and name are refreshed on every call, whatever the status. A LockPrint
            // job gets a masked name instead of the decoded one.
            jobinfo.JobID = DevJobData.JobIndex;
            devstatus = (int)DevJobData.JobStatus;
            string detail = DevJobData.StatusDetails;

            jobinfo.JobType = this.GetJobType(DevJobData.Type);
            jobinfo.strJobType = jobinfo.JobType.ToString();
            if (jobinfo.JobType == eJobType.LockPrint)
            {
                jobinfo.DocName = "********";
            }
            else
            {
                jobinfo.DocName = this.ConvertName(DevJobData.Name);
            }

            //枚数処理

            if (0 < DevJobData.DocCopyNumbers && DevJobData.DocCopyNumbers < 1000)
            {
                // Counts are taken only in the range 1 to 999. A device count of 0 or 1500 leaves
                // the previous CopyNum or OriginalNum in place.
                jobinfo.CopyNum = (int)DevJobData.DocCopyNumbers;
            }

            if (0 < DevJobData.DocPageNumbers && DevJobData.DocPageNumbers < 1000)
            {
                jobinfo.OriginalNum = (int)DevJobData.DocPageNumbers;
            }

            // An empty destination from the device leaves a known one in place, as in the terminal
            // cases below.
            if (DevJobData.Destination != "")
            {
                jobinfo.Destination = DevJobData.Destination;
            }


            // Terminal statuses set Monitoring to false and a final Complete or Abort status,
            // which JobStatusWatcher uses to stop. Running statuses report only when something
            // visible changed.
            switch (devstatus)
            {
                //正常完了
                case S_COMPLETE:                  
                    {
                        updated = true;
                        jobinfo.UncompFlag = false;
                        jobinfo.Monitoring = false;  //オブジェクトから外す
                        jobinfo.JobStatus = eJobStatus.Complete;
                        jobinfo.strJobStatus = eJobStatus.Complete.ToString();
                        // The completion message depends on the device Type. For example, Type 24
                        // gives StrageComplete, while a secure or proof job finishing under this
                        // status gets Unknown, because those types are matched only under
                        // S_PENDING_HELD.
                        if (DevJobData.Type == T_NORMAL_PRINT)                 // 印刷
                        {
                            jobinfo.MessageID = MES_END_PRINT;
                        }
                        else if (DevJobData.Type == T_PRINT_TO_HDD)            // ボックスへ蓄積
                        {
                            jobinfo.MessageID = MES_NOD_STRAGE;
                        }
                        else if (DevJobData.Type == T_PC_FAX)                    // FAX送信
                        {
                            jobinfo.MessageID = MES_END_FAXSEND;
                            // A completed fax forces the PcFax type, which GetJobType would
                            // already give for the same Type code.
                            jobinfo.JobType = eJobType.PcFax;
                            jobinfo.strJobType = eJobType.PcFax.ToString();
                        }
                        else
                        {
                            jobinfo.MessageID = MES_UNKNOWN;
                        }
                        jobinfo.EventTime = DateTime.Now.ToString("G");
                 
                        if (DevJobData.DocCopyNumbers >0 && DevJobData.DocCopyNumbers < 1000)
                        {
                            jobinfo.CopyNum = (int)DevJobData.DocCopyNumbers;
                        }
                        if (DevJobData.DocPageNumbers >0 && DevJobData.DocPageNumbers < 1000)
                        {
                            jobinfo.OriginalNum = (int)DevJobData.DocPageNumbers;
                        }
                        if (DevJobData.Destination != "")
                        {
                            jobinfo.Destination = DevJobData.Destination;
                        }

                        break;
                    }
                //セキュリティ印刷時
                case S_PENDING_HELD:                  
                    {
                        // Treated as finished: the Complete status stops the watcher. Only Type 22
                        // or 25 gets a specific message; any other type gets Unknown.
                        updated = true;
                        jobinfo.UncompFlag = false;
                        jobinfo.Monitoring = false;  //オブジェクトから外す
                        jobinfo.JobStatus = eJobStatus.Complete;
                        jobinfo.strJobStatus = eJobStatus.Complete.ToString();
                        if (DevJobData.Type == T_SECURE_PRINT)                 // セキュア印刷
                        {
                            jobinfo.MessageID = MES_END_SECUREPRINT;
                        }
                        else if (DevJobData.Type == T_PROOF_AND_PRINT)                    // 部数指定印刷
                        {
                            jobinfo.MessageID = MES_END_PROOFPRINT;
                        }
                        else
                        {
                            jobinfo.MessageID = MES_UNKNOWN;
                        }
                        jobinfo.EventTime = DateTime.Now.ToString("G");
                        if (0 < DevJobData.DocCopyNumbers && DevJobData.DocCopyNumbers < 1000)
                        {
                            jobinfo.CopyNum = (int)DevJobData.DocCopyNumbers;
                        }
                        if (0 < DevJobData.DocPageNumbers && DevJobData.DocPageNumbers < 1000)
                        {
                            jobinfo.OriginalNum = (int)DevJobData.DocPageNumbers;
                        }
                        if (DevJobData.Destination != "")
                        {
                            jobinfo.Destination = DevJobData.Destination;
                        }
                        
                        break;
                    }
                //異常終了時
                case S_ABORT:                         
                    {
                        updated = true;
                        // Monitoring is cleared and the status set to Abort before the detail is
                        // read, so the job ends even when the detail is not recognized.
                        jobinfo.Monitoring = false;  // オブジェクトから外す

                        jobinfo.JobStatus = eJobStatus.Abort;
                        jobinfo.strJobStatus = eJobStatus.Abort.ToString();
                        jobinfo.UncompFlag = false;

                        // Relies on StatusDetails being non-null. Matching uses the whole text, so
                        // a detail that only contains one of these phrases falls through to
                        // Unknown.
                        if (detail.CompareTo(D_MEMORY_OVER) == 0)  // メモリーオーバー
                        {
                            jobinfo.MessageID = MES_MEMMORY_OVER;
                        }
                        else if (detail.CompareTo(D_DELETE_JOB) == 0)  // 印刷データ削除
                        {
                            jobinfo.MessageID = MES_DELETE_JOB;
                        }
                        else if (detail.CompareTo(D_OTHER_DELETE) == 0)  // ユーザー停止を含むその他の原因
                        {
                            jobinfo.MessageID = MES_OTHER_DELETE;
                        }
                        else if (detail.CompareTo(D_AUTH_FAILED) == 0) // ユーザー認証失敗
                        {
                            jobinfo.MessageID = MES_AUTH_FAILED;
                        }
                        else
                        {
                            jobinfo.MessageID = MES_UNKNOWN;
                        }
                        jobinfo.EventTime = DateTime.Now.ToString("G");
                        if (0 < DevJobData.DocCopyNumbers && DevJobData.DocCopyNumbers < 1000)
                        {
                            jobinfo.CopyNum = (int)DevJobData.DocCopyNumbers;
                        }
                        if (0 < DevJobData.DocPageNumbers && DevJobData.DocPageNumbers < 1000)
                        {
                            jobinfo.OriginalNum = (int)DevJobData.DocPageNumbers;
                        }
                        if (DevJobData.Destination != "")
                        {
                            jobinfo.Destination = DevJobData.Destination;
                        }
                        break;
                    }
                case S_CANCEL:                        // ジョブキャンセル
                    {
                        // Unlike S_ABORT, this case does not examine the detail, and every cancel
                        // yields UserCanceled.
                        updated = true;
                        jobinfo.JobStatus = eJobStatus.Abort;
                        jobinfo.strJobStatus = eJobStatus.Abort.ToString();
                        jobinfo.UncompFlag = false;
                        jobinfo.Monitoring = false;  //オブジェクトから外す

                        jobinfo.MessageID = MES_OTHER_DELETE; // その他
                        jobinfo.EventTime = DateTime.Now.ToString("G");
                        if (0 < DevJobData.DocCopyNumbers && DevJobData.DocCopyNumbers < 1000)
                        {
                            jobinfo.CopyNum = (int)DevJobData.DocCopyNumbers;
                        }
                        if (0 < DevJobData.DocPageNumbers && DevJobData.DocPageNumbers < 1000)
                        {
                            jobinfo.OriginalNum = (int)DevJobData.DocPageNumbers;
                        }
                        if (DevJobData.Destination != "")
                        {
                            jobinfo.Destination = DevJobData.Destination;
                        }
                        break;
                    }
                //印刷中
                case S_PRINTING:                      
                    {
                        updated = true; 

                        // An empty detail means no alert: updated becomes false and JobStatus
                        // stays as it was. A non-empty detail sets Alert, but only a detail that
                        // differs from the stored AlertDetaile stamps a new time and message. For
                        // example, "2300000" on two polls in a row is reported once, with
                        // PrinterJamFeedTray1.
                        if (detail.CompareTo("") == 0)
                        {
                            updated = false;
                        }
                        else
                        {
                            jobinfo.JobStatus = eJobStatus.Alert;
                            jobinfo.strJobStatus = eJobStatus.Alert.ToString();
                            if (detail.CompareTo(jobinfo.AlertDetaile) == 0)
                            {
                                updated = false;
                            }
                            else
                            {
                                jobinfo.EventTime = DateTime.Now.ToString("G");
                                jobinfo.AlertDetaile = detail;
                                this.SetAlertMessageID(jobinfo);
                            }
                        }
                        //枚数攻勢を追加
                        if (1000 > DevJobData.DocCopyNumbers && DevJobData.DocCopyNumbers > 0)
                        {
                            jobinfo.CopyNum = (int)DevJobData.DocCopyNumbers;
                        }
                        if (1000 > DevJobData.DocPageNumbers && DevJobData.DocPageNumbers > 0)
                        {
                            jobinfo.OriginalNum = (int)DevJobData.DocPageNumbers;
                        }
                        // Destination is overwritten here even when the device sends an empty
                        // value.
                        jobinfo.Destination = DevJobData.Destination;
                        if (DevJobData.Type == T_PC_FAX)                    // FAX送信
                        {
                            // Keeps a fax job typed as PcFax while it is printing, matching the
                            // S_SEND and completion handling.
                            jobinfo.JobType = eJobType.PcFax;
                            jobinfo.strJobType = eJobType.PcFax.ToString();
                        }
                        break;
                    }
                //アラートが出たとき
                case S_PROCESSTOP:                    
                    {
                        // Same alert handling as S_PRINTING, without the fax type change.
                        updated = true; 

                        if (detail.CompareTo("") == 0)
                        {
                            updated = false;
                        }
                        else
                        {
                            jobinfo.JobStatus = eJobStatus.Alert;
                            jobinfo.strJobStatus = eJobStatus.Alert.ToString();
                            if (detail.CompareTo(jobinfo.AlertDetaile) == 0)
                            {
                                updated = false;
                            }
                            else
                            {
                                jobinfo.EventTime = DateTime.Now.ToString("G");
                                jobinfo.AlertDetaile = detail;
                                this.SetAlertMessageID(jobinfo);
                            }
                        }
                        //枚数攻勢を追加
                        if (1000 > DevJobData.DocCopyNumbers && DevJobData.DocCopyNumbers > 0)
                        {
                            jobinfo.CopyNum = (int)DevJobData.DocCopyNumbers;
                        }
                        if (1000 > DevJobData.DocPageNumbers && DevJobData.DocPageNumbers > 0)
                        {
                            jobinfo.OriginalNum = (int)DevJobData.DocPageNumbers;
                        }
                        jobinfo.Destination = DevJobData.Destination;
                        break;
                    }
                //送信開始
                case S_SEND:                          
                    {
                        // Remembers type, destination and page count so that a send is reported
                        // only when one of them changes; a change in CopyNum alone does not count.
                        eJobType oldJobType = jobinfo.JobType;
                        string oldDestination = jobinfo.Destination;
                        int oldOriginalNum = jobinfo.OriginalNum;

                        if (DevJobData.Type == T_PC_FAX)                    // FAX送信
                        {
                            jobinfo.JobType = eJobType.PcFax;
                            jobinfo.strJobType = eJobType.PcFax.ToString();
                        }
                        //枚数攻勢を追加                       
                        if (1000 > DevJobData.DocCopyNumbers && DevJobData.DocCopyNumbers > 0)
                        {
                            jobinfo.CopyNum = (int)DevJobData.DocCopyNumbers;
                        }
                        if (1000 > DevJobData.DocPageNumbers && DevJobData.DocPageNumbers > 0)
                        {
                            jobinfo.OriginalNum = (int)DevJobData.DocPageNumbers;
                        }
                        jobinfo.Destination = DevJobData.Destination;

                        // Example: a first S_SEND that sets Destination from an empty value to a
                        // number reports once; later polls with the same values return false
                        // unless the job was never displayed.
                        if (oldJobType != jobinfo.JobType || oldDestination != jobinfo.Destination || oldOriginalNum != jobinfo.OriginalNum)
                        {
                            updated = true;
                        }

                        break;
                    }
                //受信中
                case S_RECIEVE:                       
                // These statuses, like any code not listed, change nothing in the switch. Only the
                // Display rule below can make the call return true.
                case T_PRINT_TO_HDD:            
                case 31:
                    {
                        break;
                    }
                default:
                    break;
            }

            if (!sendFlag)
            {
                updated = true;
            }

            return updated;
        }

        /// <summary>
        /// Alertメッセージ情報を解析し文言に変える
        /// </summary>
        /// <param name="jobinfo"></param>
        private void SetAlertMessageID(JobInfo jobinfo)
        {
            // Called only after AlertDetaile has been set to a new non-empty detail. A matched
            // code overwrites MessageID; an unmatched one can leave the MessageID from an earlier
            // alert in place.
            switch (jobinfo.AlertDetaile)
            {
                case D_PARTS_MISSING_IU:            // 感光体ユニット未設置
                    jobinfo.MessageID = MES_PARTS_MISSING_IU;
                    break;
                case D_LIFE_LIMIT_IU:               // 感光体ユニット寿命終了
                    // Uses the black IU life constant from the color group, whose text equals
                    // MES_LIFE_LIMIT_IU.
                    jobinfo.MessageID = MES_IUDead_K;
                    break;
                case D_STAPLE_JAM:                  // ステープルジャム
                    jobinfo.MessageID = MES_STAPLE_JAM;
                    break;
                case D_PAPER_JAM:                   // 用紙ジャム
                    jobinfo.MessageID = MES_PAPER_JAM;
                    break;
                case D_COVER_OPEN:                  // カバー開放
                    jobinfo.MessageID = MES_COVER_OPEN;
                    break;
                case D_SIZE_MEDIA_ERROR:            // サイズ/料質エラー
                    jobinfo.MessageID = MES_SIZE_MEDIA_ERROR;
                    break;
                case D_TONER_EMPTY_BK:              // トナーエンプティ（黒）
                    jobinfo.MessageID = MES_TONER_EMPTY_BK;
                    break;
                case D_STAPLE_EMPTY:                // ステープル切れ
                    jobinfo.MessageID = MES_STAPLE_EMPTY;
                    break;
                case D_PUNCH_DUST_FULL:             // パンチ屑容器満杯
                    jobinfo.MessageID = MES_PUNCH_DUST_FULL;
                    break;
                case D_PAPER_REMAINING_OUTPUTTRAY:  // 排紙トレイフル 
                    jobinfo.MessageID = MES_PAPER_REMAINING_OUTPUTTRAY;
                    break;
                case D_COUNTER_LIMIT_OVER:          // カウンタ超過
                    jobinfo.MessageID = MES_COUNTER_LIMIT_OVER;
                    break;
                case D_COUNTER_KEY_UNSET:           // カウンタ未接続
                    jobinfo.MessageID = MES_COUNTER_KEY_UNSET;
                    break;
                case D_SET_UP_ERROR:                  // ジョブエラー
                    jobinfo.MessageID = MES_SET_UP_ERROR;
                    break;

                // The color codes from here on map one-to-one to the paired message constants
                // declared with them.
                case TB_C_Missing:
                    jobinfo.MessageID = MES_TB_C_Missing;
                    break;
                case TB_M_Missing:
                    jobinfo.MessageID = MES_TB_M_Missing;
                    break;
                case TB_Y_Missing:
                    jobinfo.MessageID = MES_TB_Y_Missing;
                    break;
                case TB_K_Missing:
                    jobinfo.MessageID = MES_TB_K_Missing;
                    break;
                // 0x8031
                case IU_C_Missing:
                    jobinfo.MessageID = MES_IU_C_Missing;
                    break;
                case IU_M_Missing:
                    jobinfo.MessageID = MES_IU_M_Missing;
                    break;
                case IU_Y_Missing:
                    jobinfo.MessageID = MES_IU_Y_Missing;
                    break;
                // 0x2902
                case IC_C_Missing:
                    jobinfo.MessageID = MES_IC_C_Missing;
                    break;
                case IC_M_Missing:
                    jobinfo.MessageID = MES_IC_M_Missing;
                    break;
                case IC_Y_Missing:
                    jobinfo.MessageID = MES_IC_Y_Missing;
                    break;
                case IC_K_Missing:
                    jobinfo.MessageID = MES_IC_K_Missing;
                    break;

                // 0x00A6
                case TonerEmpty_C:
                    jobinfo.MessageID = MES_TonerEmpty_C;
                    break;
                case TonerEmpty_M:
                    jobinfo.MessageID = MES_TonerEmpty_M;
                    break;
                case TonerEmpty_Y:
                    jobinfo.MessageID = MES_TonerEmpty_Y;
                    break;
                // 0x00A7
                case TonerDead_C:
                    jobinfo.MessageID = MES_TonerDead_C;
                    break;
                case TonerDead_M:
                    jobinfo.MessageID = MES_TonerDead_M;
                    break;
                case TonerDead_Y:
                    jobinfo.MessageID = MES_TonerDead_Y;
                    break;
                case TonerDead_K:
                    jobinfo.MessageID = MES_TonerDead_K;
                    break;
                // 0x00B1
                case IUDead_C:
                    jobinfo.MessageID = MES_IUDead_C;
                    break;
                case IUDead_M:
                    jobinfo.MessageID = MES_IUDead_M;
                    break;
                case IUDead_Y:
                    jobinfo.MessageID = MES_IUDead_Y;
                    break;
                case IUDead_K:
                    jobinfo.MessageID = MES_IUDead_K;
                    break;
                // 0x008B
                case IU_C_LifeLimit:
                    jobinfo.MessageID = MES_IU_C_LifeLimit;
                    break;
                case IU_M_LifeLimit:
                    jobinfo.MessageID = MES_IU_M_LifeLimit;
                    break;
                case IU_Y_LifeLimit:
                    jobinfo.MessageID = MES_IU_Y_LifeLimit;
                    break;
                // 0x007C
                case WT_Missing:
                    jobinfo.MessageID = MES_WasteTonerMissing;
                    break;
                // 0x0004
                case WT_Full:
                    jobinfo.MessageID = MES_WasteTonerFull;
                    break;
                // 0x0007
                case FU_Life:
                    jobinfo.MessageID = MES_FuserUnitLife;
                    break;
                // 0x0007
                case TB_Life:
                    jobinfo.MessageID = MES_TransferBeltLife;
                    break;

                // Details equal to these texts are accepted without changing MessageID.
                case MES_TIMEOUT:
                case "NoPrinter":
                    break;

                default:
                    // Codes of other lengths, and seven-character codes not starting with "100",
                    // leave MessageID unchanged.
                    int alertDetaileLen = jobinfo.AlertDetaile.Length;
                    // サービスコールの判定
                    if (alertDetaileLen == 7)
                    {
                        // A seven-character code starting with "100", such as "1001234", is
                        // reported as PrinterFatal.
                        if (jobinfo.AlertDetaile.Substring(0, 3).CompareTo("100") == 0)
                        {
                            jobinfo.MessageID = MES_SERVICE_CALL;
                        }
                    }
                    // 用紙切れ電文判定 
                    else if (alertDetaileLen == 8)
                    {
                        // For eight characters, the first two choose the message. For example,
                        // "32000000" gives PaperEmptyTray2 and "38000000" gives PaperEmptyManual,
                        // while a prefix such as "35" matches nothing.
                        string detail = jobinfo.AlertDetaile.Substring(0, 2);

                        switch (detail)
                        {
                            case "30":
                                jobinfo.MessageID = MES_NO_PAPER;
                                break;
                            case "31":
                                jobinfo.MessageID = MES_NO_PAPER_TRAY1;
                                break;
                            case "32":
                                jobinfo.MessageID = MES_NO_PAPER_TRAY2;
                                break;
                            case "33":
                                jobinfo.MessageID = MES_NO_PAPER_TRAY3;
                                break;
                            case "34":
                                jobinfo.MessageID = MES_NO_PAPER_TRAY4;
                                break;
                            case "39":
                                jobinfo.MessageID = MES_NO_PAPER_TRAY_LCT;
                                break;
                            case "38":
                                jobinfo.MessageID = MES_NO_PAPER_TRAY_MBT;
                                break;

                            default:
                                break;
                        }
                    }

                    break;
            }

        }

        /// <summary>
        /// GetMiddleServerSettings ミドルウェア環境設定取得
        /// </summary>
        /// <param name="opdata"></param>
        /// <returns></returns>
        public override bool GetMiddleServerSettings(ref cGetMiddleServerSettingOPData opdata)
        {
            // Reports that no settings were obtained, and opdata is not touched.
            return false;
        }

        public override void Disconnect()
        {
            // Only unregisters jobs. The Polling thread stops on its next pass, watchers continue
            // until their own end conditions, and no device session is closed.
            this.RemoveAllNeedMonitoringJobInfo();
        }

    }
}
