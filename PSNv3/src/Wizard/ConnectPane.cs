/*
 * Shows a six-frame busy animation while a background thread connects to a device and logs in,
 * then records the outcome on the wizard controller and closes the pane. ConnectPane_Load loads
 * the frames and starts two background threads. The animation thread advances the shared frame
 * index and marshals SetImage onto the UI thread. DevAccess does the device work and clears
 * IsConnecting on each outcome, which ends the animation loop. It sets controller.ConnectStatus
 * and controller.bType before it marshals Close, and ConnectPane_Closing then disposes the frames.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;
using DRADEVIO.OpenApiSDKv3.Inner;
using DRADEVIO.OpenApiSDKv3.Outer.Struct;

namespace PSNv3.Wizard
{
    /// <summary>
    /// Summary description for ConnectPane.
    /// </summary>
    public class ConnectPane : WizardBase
    {
        private Container components;
        /// <summary>
        /// Both delegates are passed to Invoke or BeginInvoke so that work started on a background
        /// thread runs on the UI thread that owns the form.
        /// </summary>
        private delegate void CloseDialogDelegate();
        private delegate void SetImageDelegate();
        /// <summary>
        /// Animation frames filled by GetBMP, chosen by SetImage according to num, and disposed in
        /// ConnectPane_Closing.
        /// </summary>
        private Bitmap i1;
        private Bitmap i2;
        private Bitmap i3;
        private Bitmap i4;
        private Bitmap i5;
        private Bitmap i6;
        private Bitmap CurrentBMP;
        /// <summary>
        /// Created anew from pictureBox1 on each SetImage call and disposed after the draw, so it
        /// keeps a reference to the last Graphics used.
        /// </summary>
        private Graphics g;
        /// <summary>
        /// Static, so every ConnectPane instance shares it, and a new pane starts from the frame
        /// where the previous one left off.
        /// </summary>
        private static int num;
        /// <summary>
        /// Written by DevAccess and by the Connecting setter, and read by the animation thread as
        /// its loop condition.
        /// </summary>
        private Boolean IsConnecting = true;
        private Label lab_Explain;
        private PictureBox pictureBox1;
        private Thread TextThre;

        /// <summary>
        /// Constructor
        /// </summary>
        public ConnectPane(WizardPanelController controller, DevInfo devinfo)
            : base(controller, devinfo)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Next and Back are disabled so that, while the connection runs, the pane only closes
            // through DevAccess or Cancel.
            this.controller = controller;
            paneType = WizardPaneType.ConnectPane;
            NextButtunEnable = false;
            BackButtunEnable = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            // Only designer components are released here. The frames and g are disposed in
            // ConnectPane_Closing.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ConnectPane));
            this.lab_Explain = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // btn_Next
            // 
            this.btn_Next.Location = ((System.Drawing.Point)(resources.GetObject("btn_Next.Location")));
            this.btn_Next.Name = "btn_Next";
            // 
            // btn_Back
            // 
            this.btn_Back.Location = ((System.Drawing.Point)(resources.GetObject("btn_Back.Location")));
            this.btn_Back.Name = "btn_Back";
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Location = ((System.Drawing.Point)(resources.GetObject("btn_Cancel.Location")));
            this.btn_Cancel.Name = "btn_Cancel";
            // 
            // groupBox1
            // 
            this.groupBox1.Location = ((System.Drawing.Point)(resources.GetObject("groupBox1.Location")));
            this.groupBox1.Name = "groupBox1";
            // 
            // lab_MainTitle
            // 
            this.lab_MainTitle.Name = "lab_MainTitle";
            this.lab_MainTitle.Text = resources.GetString("lab_MainTitle.Text");
            // 
            // lab_SubTitle
            // 
            this.lab_SubTitle.Name = "lab_SubTitle";
            this.lab_SubTitle.Text = resources.GetString("lab_SubTitle.Text");
            // 
            // lab_Explain
            // 
            this.lab_Explain.AccessibleDescription = resources.GetString("lab_Explain.AccessibleDescription");
            this.lab_Explain.AccessibleName = resources.GetString("lab_Explain.AccessibleName");
            this.lab_Explain.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lab_Explain.Anchor")));
            this.lab_Explain.AutoSize = ((bool)(resources.GetObject("lab_Explain.AutoSize")));
            this.lab_Explain.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lab_Explain.Dock")));
            this.lab_Explain.Enabled = ((bool)(resources.GetObject("lab_Explain.Enabled")));
            this.lab_Explain.Font = ((System.Drawing.Font)(resources.GetObject("lab_Explain.Font")));
            this.lab_Explain.Image = ((System.Drawing.Image)(resources.GetObject("lab_Explain.Image")));
            this.lab_Explain.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lab_Explain.ImageAlign")));
            this.lab_Explain.ImageIndex = ((int)(resources.GetObject("lab_Explain.ImageIndex")));
            this.lab_Explain.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lab_Explain.ImeMode")));
            this.lab_Explain.Location = ((System.Drawing.Point)(resources.GetObject("lab_Explain.Location")));
            this.lab_Explain.Name = "lab_Explain";
            this.lab_Explain.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lab_Explain.RightToLeft")));
            this.lab_Explain.Size = ((System.Drawing.Size)(resources.GetObject("lab_Explain.Size")));
            this.lab_Explain.TabIndex = ((int)(resources.GetObject("lab_Explain.TabIndex")));
            this.lab_Explain.Text = resources.GetString("lab_Explain.Text");
            this.lab_Explain.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lab_Explain.TextAlign")));
            this.lab_Explain.Visible = ((bool)(resources.GetObject("lab_Explain.Visible")));
            // 
            // pictureBox1
            // 
            this.pictureBox1.AccessibleDescription = resources.GetString("pictureBox1.AccessibleDescription");
            this.pictureBox1.AccessibleName = resources.GetString("pictureBox1.AccessibleName");
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pictureBox1.Anchor")));
            this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
            this.pictureBox1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pictureBox1.Dock")));
            this.pictureBox1.Enabled = ((bool)(resources.GetObject("pictureBox1.Enabled")));
            this.pictureBox1.Font = ((System.Drawing.Font)(resources.GetObject("pictureBox1.Font")));
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pictureBox1.ImeMode")));
            this.pictureBox1.Location = ((System.Drawing.Point)(resources.GetObject("pictureBox1.Location")));
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pictureBox1.RightToLeft")));
            this.pictureBox1.Size = ((System.Drawing.Size)(resources.GetObject("pictureBox1.Size")));
            this.pictureBox1.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("pictureBox1.SizeMode")));
            this.pictureBox1.TabIndex = ((int)(resources.GetObject("pictureBox1.TabIndex")));
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Text = resources.GetString("pictureBox1.Text");
            this.pictureBox1.Visible = ((bool)(resources.GetObject("pictureBox1.Visible")));
            this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
            // 
            // ConnectPane
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lab_Explain);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "ConnectPane";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ConnectPane_Closing);
            this.Load += new System.EventHandler(this.ConnectPane_Load);
            this.Controls.SetChildIndex(this.lab_Explain, 0);
            this.Controls.SetChildIndex(this.pictureBox1, 0);
            this.Controls.SetChildIndex(this.btn_Next, 0);
            this.Controls.SetChildIndex(this.btn_Back, 0);
            this.Controls.SetChildIndex(this.btn_Cancel, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.ResumeLayout(false);

        }
        #region private method
        /// <summary>
        /// Each bitmap is read from a resource embedded in the executing assembly, so a renamed
        /// resource makes the Bitmap constructor throw, and ConnectPane_Load logs the exception.
        /// </summary>
        private void GetBMP()
        {
            System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();

            i1 = new Bitmap(myAssembly.GetManifestResourceStream("PSNv3.Icon._g.01_g.bmp"));
            // The colour of the top-left pixel is treated as the background and made transparent,
            // so the frame blends with whatever is behind the picture box.
            i1.MakeTransparent(i1.GetPixel(0, 0));
            i2 = new Bitmap(myAssembly.GetManifestResourceStream("PSNv3.Icon._g.02_g.bmp"));
            i2.MakeTransparent(i2.GetPixel(0, 0));
            i3 = new Bitmap(myAssembly.GetManifestResourceStream("PSNv3.Icon._g.03_g.bmp"));
            i3.MakeTransparent(i3.GetPixel(0, 0));
            i4 = new Bitmap(myAssembly.GetManifestResourceStream("PSNv3.Icon._g.04_g.bmp"));
            i4.MakeTransparent(i4.GetPixel(0, 0));
            i5 = new Bitmap(myAssembly.GetManifestResourceStream("PSNv3.Icon._g.05_g.bmp"));
            i5.MakeTransparent(i5.GetPixel(0, 0));
            i6 = new Bitmap(myAssembly.GetManifestResourceStream("PSNv3.Icon._g.06_g.bmp"));
            i6.MakeTransparent(i6.GetPixel(0, 0));

        }
        private void SetString()
        {
        }
        #endregion

        #region public method
        /// <summary>
        /// Write-only switch for the animation: setting false ends ConnectingDisplayThread after
        /// its current 200 ms sleep.
        /// </summary>
        public Boolean Connecting
        {
            set
            {
                IsConnecting = value;
            }
        }
        #endregion

        #region private event
        /// <summary>
        /// Cycles num through 0,1,2,3,4,5,0,… and draws one frame about every 200 ms, roughly five
        /// per second.
        /// </summary>
        private void ConnectingDisplayThread()
        {
            try
            {
                while (IsConnecting)
                {
                    if (this != null && !(this.IsDisposed))
                    {
                        // With num at 5 the index wraps to 0; otherwise it moves up by one, so the
                        // index stays within the six frames.
                        if (num >= 5)
                        {
                            num = 0;
                        }
                        else
                        {
                            num++;
                        }
                        // Invoke blocks this thread until SetImage has run on the UI thread, so
                        // frames are never queued up.
                        this.Invoke(new SetImageDelegate(SetImage));
                    }
                    System.Threading.Thread.Sleep(200);
                }
            }
            catch
            {
                // Any exception, such as an Invoke on a form that is closing, ends the loop for
                // good and is only logged.
                CLogWriter.WriteLog("Exception in ConnectionDisplayThread");
            }

        }
        /// <summary>
        /// Runs on the UI thread. Close raises Closing, which disposes the frames.
        /// </summary>
        private void CloseDialog()
        {
            Close();
        }
        private void ConnectPane_Load(object sender, EventArgs e)
        {
            try
            {
                // Resetting the flag lets a reused pane animate again after an earlier run cleared
                // it.
                IsConnecting = true;
                // Cancel stays recorded unless DevAccess replaces it with Next before it closes
                // the pane.
                controller.bType = eButtunType.Cancel;
                #region
                // The frames must be loaded before the animation thread starts, or SetImage draws
                // a null frame and only logs the resulting exception.
                this.GetBMP();
                this.SetString();
                #endregion
                TextThre = new Thread(new ThreadStart(ConnectingDisplayThread));
                // As background threads, neither the animation nor the device access keeps the
                // process alive after the UI exits.
                TextThre.IsBackground = true;
                TextThre.Start();
                Thread accessThre = new Thread(new ThreadStart(DevAccess));
                accessThre.IsBackground = true;
                accessThre.Start();
            }
            catch (System.Exception ex)
            {
                CLogWriter.WriteLog(ex.Message);
                CLogWriter.WriteLog(ex.StackTrace);
            }
        }
        /// <summary>
        /// Executes on the UI thread and draws straight onto the picture box surface; the empty
        /// Paint handler does not redraw it. The default case maps any num outside 0–5 to the first
        /// frame.
        /// </summary>
        private void SetImage()
        {
            try
            {
                g = pictureBox1.CreateGraphics();
                switch (num)
                {
                    case 0:
                        CurrentBMP = i1;
                        break;
                    case 1:
                        CurrentBMP = i2;
                        break;
                    case 2:
                        CurrentBMP = i3;
                        break;
                    case 3:
                        CurrentBMP = i4;
                        break;
                    case 4:
                        CurrentBMP = i5;
                        break;
                    case 5:
                        CurrentBMP = i6;
                        break;
                    default:
                        CurrentBMP = i1;
                        break;
                }
                g.DrawImage(CurrentBMP, 0, 0);
                g.Dispose();
            }
            catch (System.Exception ex)
            {
                CLogWriter.WriteLog(ex.Message);
                CLogWriter.WriteLog(ex.StackTrace);
            }
        }
        /// <summary>
        /// Returning from UserAuthPane or MiddleServerAuth, the existing device object is reused
        /// and only Login runs. On any other path, a device object is created first.
        /// </summary>
        private void DevAccess()
        {
            try
            {
                //UserAuthPane、MiddleServerAuth
                if (controller.PreviousPaneType == WizardPaneType.UserAuthPane
                    || controller.PreviousPaneType == WizardPaneType.MiddleServerAuth)
                {
                    if (Login())
                    {
                        this.IsConnecting = false;
                        controller.ConnectStatus = ConnectStatusType.Logined;
                    }
                    else
                    {
                        this.IsConnecting = false;
                        controller.ConnectStatus = ConnectStatusType.LoginError;
                    }
                    // Every branch first clears IsConnecting and fills ConnectStatus and bType,
                    // and only then closes, so whatever reads the controller after the close sees
                    // the outcome.
                    Thread.Sleep(100);
                    controller.bType = eButtunType.Next;
                    this.Invoke(new CloseDialogDelegate(CloseDialog));
                }
                else
                {
                    // NoExist stays the result if the creation code maps to no listed case.
                    ConnectStatusType connectStatus = ConnectStatusType.NoExist;
                    //Existed in this session
                    if (devInfo.devComInstance != null)
                    {
                        //new dev--->release--->create
                        if (!DevInfoManager.Instance.CheckRegistedFromAddress(devInfo.devComInstance.DevAddress))
                        {
                            // An instance whose address is not registered with DevInfoManager
                            // belongs only to this pane, so it is disconnected before being
                            // dropped. A registered one is only dereferenced.
                            devInfo.devComInstance.Disconnect();
                            devInfo.devComInstance = null;
                        }
                        else//existed in table,and this session is regited
                        {
                            //just set null
                            devInfo.devComInstance = null;
                        }
                        // Because devComInstance was just nulled, CreateDevCom always builds a new
                        // object here.
                        connectStatus = ToConnectStatusType(CreateDevCom());
                    }
                    //New
                    else
                    {
                        connectStatus = ToConnectStatusType(CreateDevCom());
                    }
                    if (connectStatus == ConnectStatusType.Connected)
                    {
                        //need authentication dialog
                        if (NeedAuthDlg())
                        {
                            // A device that asks for authentication is not logged in here.
                            // LoginError is recorded without any Login call.
                            IsConnecting = false;
                            controller.ConnectStatus = ConnectStatusType.LoginError;
                        }
                        else
                        {
                            //do login
                            if (Login())
                            {
                                IsConnecting = false;
                                controller.ConnectStatus = ConnectStatusType.Logined;
                            }
                            else
                            {
                                IsConnecting = false;
                                controller.ConnectStatus = ConnectStatusType.LoginError;
                            }
                        }
                        Thread.Sleep(100);
                        controller.bType = eButtunType.Next;
                        this.Invoke(new CloseDialogDelegate(CloseDialog));
                    }
                    else
                    {
                        IsConnecting = false;
                        controller.ConnectStatus = connectStatus;
                        Thread.Sleep(100);
                        controller.bType = eButtunType.Next;
                        this.Invoke(new CloseDialogDelegate(CloseDialog));
                    }
                }
            }
            catch (System.Exception ex)
            {
                CLogWriter.WriteLog(ex.Message);
                CLogWriter.WriteLog(ex.StackTrace);
                // The wizard goes on to its error pane rather than waiting on this one.
                IsConnecting = false;
                controller.ConnectStatus = ConnectStatusType.NoExist;
                controller.bType = eButtunType.Next;
                if (this.IsHandleCreated)
                    this.BeginInvoke(new CloseDialogDelegate(CloseDialog));
            }
        }
        /// <summary>
        /// True when either the auth type or the tracking type is anything other than None. An
        /// exception returns false, which sends DevAccess straight to Login.
        /// </summary>
        private Boolean NeedAuthDlg()
        {
            try
            {
                cAuthCapability capability = this.devInfo.devComInstance.AuthCapability;
                if (capability.AuthType == eComAuthType.None
                    && capability.TrackType == eComAuthTrackType.None)
                {
                    return false;
                }
                return true;
            }
            catch (System.Exception ex)
            {
                CLogWriter.WriteLog(ex.Message);
                CLogWriter.WriteLog(ex.StackTrace);
                return false;
            }
        }
        /// <summary>
        /// Looks up a registered DevInfo by this pane's devAddress; if one exists, its settings are
        /// copied in and the result is true. Lookup failures are logged and give false.
        /// </summary>
        private Boolean CheckDevComAlreadyExist()
        {
            Boolean result = false;
            try
            {
                //打開裝置時,裝置產生的一定是新的，需檢查是否已經在內存存在
                DevInfo registedDev = DevInfoManager.Instance.GetRegDevInfoFromAddress(this.devInfo.devAddress);
                if (registedDev != null)
                {
                    SetCopyDevInfo(registedDev);
                    return true;
                }
            }
            catch (System.Exception ex)
            {
                CLogWriter.WriteLog(ex.Message);
                CLogWriter.WriteLog(ex.StackTrace);
                return result;
            }
            return result;
        }
        /// <summary>
        /// Field-by-field assignment, so devComInstance afterwards refers to the same object as the
        /// registered record and both drive one connection.
        /// </summary>
        private void SetCopyDevInfo(DevInfo devinfo)
        {
            try
            {
                devInfo.devComInstance = devinfo.devComInstance;
                devInfo.accountTrackEnable = devinfo.accountTrackEnable;
                devInfo.authServerIndex = devinfo.authServerIndex;
                devInfo.authServerName = devinfo.authServerName;
                devInfo.authType = devinfo.authType;
                devInfo.departmentName = devinfo.departmentName;
                devInfo.departmentPassword = devinfo.departmentPassword;
                devInfo.isPublicUser = devinfo.isPublicUser;
                devInfo.isSupporedtDevJobMonitor = devinfo.isSupporedtDevJobMonitor;
                devInfo.isSupportedJobDelete = devinfo.isSupportedJobDelete;
                devInfo.isSupportedOpenAPI = devinfo.isSupportedOpenAPI;
                devInfo.macAddress = devinfo.macAddress;
                devInfo.modelName = devinfo.modelName;
                devInfo.openApiAuthEnable = devinfo.openApiAuthEnable;
                devInfo.openApiLoginName = devinfo.openApiLoginName;
                devInfo.openApiLoginPassword = devinfo.openApiLoginPassword;
                devInfo.permitSaveAuthInfo = devinfo.permitSaveAuthInfo;
                devInfo.serverList = devinfo.serverList;
                devInfo.userAuthEnable = devinfo.userAuthEnable;
                devInfo.userName = devinfo.userName;
                devInfo.userPassword = devinfo.userPassword;
            }
            catch (System.Exception ex)
            {
                CLogWriter.WriteLog(ex.Message);
                CLogWriter.WriteLog(ex.StackTrace);
            }
        }

        /// <summary>
        /// Only builds a device object when none exists, via DevObjectFactory.Create, whose code is
        /// returned. With an existing instance, or if Create throws, the initial 0 is returned.
        /// </summary>
        private Int32 CreateDevCom()
        {
            Int32 connectError = 0;
            try
            {
                if (this.devInfo.devComInstance == null)
                {
                    ObjectFactory ctDevObj = new DevObjectFactory();
                    connectError = ctDevObj.Create(devInfo);
                }
                return connectError;
            }
            catch (System.Exception ex)
            {
                CLogWriter.WriteLog(ex.Message);
                CLogWriter.WriteLog(ex.StackTrace);
                return connectError;
            }
        }

        /// <summary>
        /// Calls Connect on the existing device object and maps its code with the same table as
        /// ToConnectStatusType. Unlisted codes and exceptions give NoExist.
        /// </summary>
        private ConnectStatusType Connect()
        {
            ConnectStatusType devstatus = ConnectStatusType.NoExist;
            try
            {
                Int32 errCode = devInfo.devComInstance.Connect();
                switch (errCode)
                {
                    case (Int32)ConnectError.AddressInvalid:
                        devstatus = ConnectStatusType.NotSupport;
                        break;
                    case (Int32)ConnectError.Normal:
                        devstatus = ConnectStatusType.Connected;
                        break;
                    case (Int32)ConnectError.MethodNotSupport:
                        devstatus = ConnectStatusType.NotSupport;
                        break;
                    case (Int32)ConnectError.OpenAPIAuthFail:
                        devstatus = ConnectStatusType.OpenApiLoginError;
                        break;
                    case (Int32)ConnectError.VersionNG:
                        devstatus = ConnectStatusType.NotSupport;
                        break;
                }
                return devstatus;
            }
            catch (System.Exception ex)
            {
                CLogWriter.WriteLog(ex.Message);
                CLogWriter.WriteLog(ex.StackTrace);
                return devstatus;
            }
        }

        /// <summary>
        /// Maps a creation code to a status. For example, OpenAPIAuthFail gives OpenApiLoginError,
        /// Normal gives Connected, and AddressInvalid, MethodNotSupport and VersionNG all give
        /// NotSupport. Any other code keeps NoExist.
        /// </summary>
        private ConnectStatusType ToConnectStatusType(Int32 connectError)
        {
            ConnectStatusType devstatus = ConnectStatusType.NoExist;
            try
            {
                switch (connectError)
                {
                    case (Int32)ConnectError.AddressInvalid:
                        devstatus = ConnectStatusType.NotSupport;
                        break;
                    case (Int32)ConnectError.Normal:
                        devstatus = ConnectStatusType.Connected;
                        break;
                    case (Int32)ConnectError.MethodNotSupport:
                        devstatus = ConnectStatusType.NotSupport;
                        break;
                    case (Int32)ConnectError.OpenAPIAuthFail:
                        devstatus = ConnectStatusType.OpenApiLoginError;
                        break;
                    case (Int32)ConnectError.VersionNG:
                        devstatus = ConnectStatusType.NotSupport;
                        break;
                }
                return devstatus;
            }
            catch (System.Exception ex)
            {
                CLogWriter.WriteLog(ex.Message);
                CLogWriter.WriteLog(ex.StackTrace);
                return devstatus;
            }
        }

        /// <summary>
        /// Succeeds only when the device login code equals Form1.CERR_SUCCESS. Any other code, or
        /// an exception (for example a null devComInstance), gives false.
        /// </summary>
        private Boolean Login()
        {
            try
            {
                Int32 loginError = this.devInfo.devComInstance.Login();
                if (loginError == Form1.CERR_SUCCESS)
                {
                    return true;
                }
                return false;
            }
            catch (System.Exception ex)
            {
                CLogWriter.WriteLog(ex.Message);
                CLogWriter.WriteLog(ex.StackTrace);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Frames are drawn by SetImage, not here, so this handler draws nothing.
        /// </summary>
        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void ConnectPane_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // The frames and the Graphics object are disposed here. An exception, such as when
                // no frame was drawn yet, is only logged.
                foreach (Bitmap frame in new Bitmap[] { i1, i2, i3, i4, i5, i6 })
                    frame.Dispose();
                g.Dispose();
            }
            catch (System.Exception ex)
            {
                CLogWriter.WriteLog(ex.Message);
                CLogWriter.WriteLog(ex.StackTrace);
            }
        }
    }
}
