/*
 * Shows every registered device in a list view with its name, status text and address, and keeps
 * the statuses current by polling. Load reads the polling interval from configuration and calls
 * RefleshWindow. RefleshWindow fills devList with Checking entries from DevInfoManager, draws the
 * rows and, if the static flag says no timer exists, starts a System.Threading.Timer. Each tick
 * starts a background thread running GetDevStatus, which asks each device for its status and then
 * passes RefleshItem back to the UI thread with Invoke. Toolbar buttons and menu items share the
 * same actions, and Closing stops the timer and clears the flag.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;


namespace PSNv3
{
  /// <summary>
  /// DevStatusDlg の概略の説明です。
  /// </summary>
  public class DevStatusDlg : System.Windows.Forms.Form
  {
    private object lockObject = new object();
    /// <summary>
    /// Matches RefleshItem so GetDevStatus can hand it to Invoke.
    /// </summary>
    delegate void RefreshDevStatusDelegate();
    private const int	DevStatusPollingTime = 2000;

    private System.Windows.Forms.ImageList toolImageList;
    private System.Windows.Forms.ImageList devLargeImageList;
    private System.Windows.Forms.ImageList devSmallImageList;
    private System.Windows.Forms.ContextMenu contextMenu2;
    private System.Windows.Forms.MenuItem m_Icon2;
    private System.Windows.Forms.MenuItem m_Detailes2;
    private System.Windows.Forms.ContextMenu contextMenu1;
    private System.Windows.Forms.MenuItem m_Settings;
    private System.Windows.Forms.MenuItem menuItem4;
    private System.Windows.Forms.MenuItem m_PSWC;
    private System.Windows.Forms.MenuItem menuItem6;
    private System.Windows.Forms.MenuItem menuItem1;
    private System.Windows.Forms.MenuItem m_Icon;
    private System.Windows.Forms.MenuItem m_Detailes;
    private System.Windows.Forms.MenuItem menuItem5;
    private System.Windows.Forms.ListView lv_devList;
    private System.Windows.Forms.ColumnHeader c_devName;
    private System.Windows.Forms.ColumnHeader c_devStatus;
    private System.Windows.Forms.ColumnHeader c_Address;
    /// <summary>
    /// 必要なデザイナ変数です。
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Static, so one polling timer is shared by every instance of this dialog. Closing resets it
    /// so the next dialog creates a fresh timer.
    /// </summary>
    private static bool timerCreated = false;
    private System.Threading.Timer getStatusTimer;

    /// <summary>
    /// Holds DevStatusInfo objects only. RefleshDevList rebuilds it on the UI thread, GetDevStatus
    /// updates its entries from worker threads, and RefleshItem and LaunchPSWC read it.
    /// </summary>
    ArrayList devList = new ArrayList();
    /// <summary>
    /// Static, so the icon/detail choice carries over to the next dialog; Load syncs the menu
    /// checks to it.
    /// </summary>
    private static bool DetailView;
    private System.Windows.Forms.ToolBarButton toolButtonView;
    private System.Windows.Forms.ToolBarButton toolButtonReflesh;
    private System.Windows.Forms.ToolBarButton toolButtonPSWC;
    private System.Windows.Forms.ToolBarButton toolButtonSetting;
    private System.Windows.Forms.ToolBar toolBar1;
    private System.Windows.Forms.HelpProvider helpProvider1;
    /// <summary>
    /// Timer period in milliseconds. It is read only when RefleshWindow creates the timer, so the
    /// period in force is the value from the Load that created it.
    /// </summary>
    private int poolinigTime;

    public DevStatusDlg()
    {
      //
      // Windows フォーム デザイナ サポートに必要です。
      //
      InitializeComponent();

      // Default of 2000 * 5 = 10000 ms. Load always replaces it with the config value.
      poolinigTime = DevStatusPollingTime*5;
    }

    /// <summary>
    /// 使用されているリソースに後処理を実行します。
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        // components is the container the three image lists were created with in
        // InitializeComponent, so disposing it releases them.
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }



    #region Windows Form Designer generated code

    /// <summary>
    /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
    /// コード エディタで変更しないでください。
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DevStatusDlg));
      this.toolImageList = new System.Windows.Forms.ImageList(this.components);
      this.devLargeImageList = new System.Windows.Forms.ImageList(this.components);
      this.devSmallImageList = new System.Windows.Forms.ImageList(this.components);
      this.contextMenu2 = new System.Windows.Forms.ContextMenu();
      this.m_Icon2 = new System.Windows.Forms.MenuItem();
      this.m_Detailes2 = new System.Windows.Forms.MenuItem();
      this.contextMenu1 = new System.Windows.Forms.ContextMenu();
      this.m_Settings = new System.Windows.Forms.MenuItem();
      this.menuItem4 = new System.Windows.Forms.MenuItem();
      this.m_PSWC = new System.Windows.Forms.MenuItem();
      this.menuItem6 = new System.Windows.Forms.MenuItem();
      this.menuItem1 = new System.Windows.Forms.MenuItem();
      this.m_Icon = new System.Windows.Forms.MenuItem();
      this.m_Detailes = new System.Windows.Forms.MenuItem();
      this.menuItem5 = new System.Windows.Forms.MenuItem();
      this.lv_devList = new System.Windows.Forms.ListView();
      this.c_devName = new System.Windows.Forms.ColumnHeader();
      this.c_devStatus = new System.Windows.Forms.ColumnHeader();
      this.c_Address = new System.Windows.Forms.ColumnHeader();
      this.toolButtonView = new System.Windows.Forms.ToolBarButton();
      this.toolButtonReflesh = new System.Windows.Forms.ToolBarButton();
      this.toolButtonPSWC = new System.Windows.Forms.ToolBarButton();
      this.toolButtonSetting = new System.Windows.Forms.ToolBarButton();
      this.toolBar1 = new System.Windows.Forms.ToolBar();
      this.helpProvider1 = new System.Windows.Forms.HelpProvider();
      this.SuspendLayout();
      // 
      // toolImageList
      // 
      this.toolImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolImageList.ImageStream")));
      this.toolImageList.TransparentColor = System.Drawing.Color.Transparent;
      this.toolImageList.Images.SetKeyName(0, "");
      this.toolImageList.Images.SetKeyName(1, "");
      this.toolImageList.Images.SetKeyName(2, "");
      this.toolImageList.Images.SetKeyName(3, "");
      this.toolImageList.Images.SetKeyName(4, "");
      // 
      // devLargeImageList
      // 
      this.devLargeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("devLargeImageList.ImageStream")));
      this.devLargeImageList.TransparentColor = System.Drawing.Color.Transparent;
      this.devLargeImageList.Images.SetKeyName(0, "");
      this.devLargeImageList.Images.SetKeyName(1, "");
      this.devLargeImageList.Images.SetKeyName(2, "");
      this.devLargeImageList.Images.SetKeyName(3, "");
      this.devLargeImageList.Images.SetKeyName(4, "");
      // 
      // devSmallImageList
      // 
      this.devSmallImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("devSmallImageList.ImageStream")));
      this.devSmallImageList.TransparentColor = System.Drawing.Color.Transparent;
      this.devSmallImageList.Images.SetKeyName(0, "");
      this.devSmallImageList.Images.SetKeyName(1, "");
      this.devSmallImageList.Images.SetKeyName(2, "");
      this.devSmallImageList.Images.SetKeyName(3, "");
      this.devSmallImageList.Images.SetKeyName(4, "");
      // 
      // contextMenu2
      // 
      this.contextMenu2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				  this.m_Icon2,
																				  this.m_Detailes2});
      resources.ApplyResources(this.contextMenu2, "contextMenu2");
      // 
      // m_Icon2
      // 
      this.m_Icon2.Checked = true;
      resources.ApplyResources(this.m_Icon2, "m_Icon2");
      this.m_Icon2.Index = 0;
      this.m_Icon2.RadioCheck = true;
      this.m_Icon2.Click += new System.EventHandler(this.m_Icon2_Click);
      // 
      // m_Detailes2
      // 
      resources.ApplyResources(this.m_Detailes2, "m_Detailes2");
      this.m_Detailes2.Index = 1;
      this.m_Detailes2.Click += new System.EventHandler(this.m_Detailes2_Click);
      // 
      // contextMenu1
      // 
      this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				  this.m_Settings,
																				  this.menuItem4,
																				  this.m_PSWC,
																				  this.menuItem6,
																				  this.menuItem1,
																				  this.menuItem5});
      resources.ApplyResources(this.contextMenu1, "contextMenu1");
      this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
      // 
      // m_Settings
      // 
      resources.ApplyResources(this.m_Settings, "m_Settings");
      this.m_Settings.Index = 0;
      this.m_Settings.Click += new System.EventHandler(this.m_Settings_Click);
      // 
      // menuItem4
      // 
      resources.ApplyResources(this.menuItem4, "menuItem4");
      this.menuItem4.Index = 1;
      // 
      // m_PSWC
      // 
      resources.ApplyResources(this.m_PSWC, "m_PSWC");
      this.m_PSWC.Index = 2;
      this.m_PSWC.Click += new System.EventHandler(this.m_PSWC_Click);
      // 
      // menuItem6
      // 
      resources.ApplyResources(this.menuItem6, "menuItem6");
      this.menuItem6.Index = 3;
      // 
      // menuItem1
      // 
      resources.ApplyResources(this.menuItem1, "menuItem1");
      this.menuItem1.Index = 4;
      this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																			   this.m_Icon,
																			   this.m_Detailes});
      // 
      // m_Icon
      // 
      this.m_Icon.Checked = true;
      resources.ApplyResources(this.m_Icon, "m_Icon");
      this.m_Icon.Index = 0;
      this.m_Icon.RadioCheck = true;
      this.m_Icon.Click += new System.EventHandler(this.m_Icon_Click);
      // 
      // m_Detailes
      // 
      resources.ApplyResources(this.m_Detailes, "m_Detailes");
      this.m_Detailes.Index = 1;
      this.m_Detailes.Click += new System.EventHandler(this.m_Detailes_Click);
      // 
      // menuItem5
      // 
      resources.ApplyResources(this.menuItem5, "menuItem5");
      this.menuItem5.Index = 5;
      this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
      // 
      // lv_devList
      // 
      resources.ApplyResources(this.lv_devList, "lv_devList");
      this.lv_devList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lv_devList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																				  this.c_devName,
																				  this.c_devStatus,
																				  this.c_Address});
      this.helpProvider1.SetHelpKeyword(this.lv_devList, resources.GetString("lv_devList.HelpKeyword"));
      this.helpProvider1.SetHelpNavigator(this.lv_devList, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lv_devList.HelpNavigator"))));
      this.helpProvider1.SetHelpString(this.lv_devList, resources.GetString("lv_devList.HelpString"));
      this.lv_devList.LargeImageList = this.devLargeImageList;
      this.lv_devList.Name = "lv_devList";
      this.helpProvider1.SetShowHelp(this.lv_devList, ((bool)(resources.GetObject("lv_devList.ShowHelp"))));
      this.lv_devList.SmallImageList = this.devSmallImageList;
      this.lv_devList.UseCompatibleStateImageBehavior = false;
      this.lv_devList.View = System.Windows.Forms.View.Details;
      this.lv_devList.SelectedIndexChanged += new System.EventHandler(this.lv_devList_SelectedIndexChanged);
      this.lv_devList.DoubleClick += new System.EventHandler(this.lv_devList_DoubleClick);
      // 
      // c_devName
      // 
      resources.ApplyResources(this.c_devName, "c_devName");
      // 
      // c_devStatus
      // 
      resources.ApplyResources(this.c_devStatus, "c_devStatus");
      // 
      // c_Address
      // 
      resources.ApplyResources(this.c_Address, "c_Address");
      // 
      // toolButtonView
      // 
      this.toolButtonView.DropDownMenu = this.contextMenu2;
      resources.ApplyResources(this.toolButtonView, "toolButtonView");
      this.toolButtonView.Name = "toolButtonView";
      this.toolButtonView.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
      this.toolButtonView.Tag = "view";
      // 
      // toolButtonReflesh
      // 
      resources.ApplyResources(this.toolButtonReflesh, "toolButtonReflesh");
      this.toolButtonReflesh.Name = "toolButtonReflesh";
      this.toolButtonReflesh.Tag = "reflesh";
      // 
      // toolButtonPSWC
      // 
      resources.ApplyResources(this.toolButtonPSWC, "toolButtonPSWC");
      this.toolButtonPSWC.Name = "toolButtonPSWC";
      this.toolButtonPSWC.Tag = "pswc";
      // 
      // toolButtonSetting
      // 
      resources.ApplyResources(this.toolButtonSetting, "toolButtonSetting");
      this.toolButtonSetting.Name = "toolButtonSetting";
      this.toolButtonSetting.Tag = "setting";
      // 
      // toolBar1
      // 
      resources.ApplyResources(this.toolBar1, "toolBar1");
      this.toolBar1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																				 this.toolButtonView,
																				 this.toolButtonReflesh,
																				 this.toolButtonPSWC,
																				 this.toolButtonSetting});
      this.helpProvider1.SetHelpKeyword(this.toolBar1, resources.GetString("toolBar1.HelpKeyword"));
      this.helpProvider1.SetHelpNavigator(this.toolBar1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("toolBar1.HelpNavigator"))));
      this.helpProvider1.SetHelpString(this.toolBar1, resources.GetString("toolBar1.HelpString"));
      this.toolBar1.ImageList = this.toolImageList;
      this.toolBar1.Name = "toolBar1";
      this.helpProvider1.SetShowHelp(this.toolBar1, ((bool)(resources.GetObject("toolBar1.ShowHelp"))));
      this.toolBar1.TabStop = true;
      this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
      // 
      // helpProvider1
      // 
      resources.ApplyResources(this.helpProvider1, "helpProvider1");
      // 
      // DevStatusDlg
      // 
      resources.ApplyResources(this, "$this");
      this.ContextMenu = this.contextMenu1;
      this.Controls.Add(this.lv_devList);
      this.Controls.Add(this.toolBar1);
      this.helpProvider1.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
      this.helpProvider1.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
      this.helpProvider1.SetHelpString(this, resources.GetString("$this.HelpString"));
      this.KeyPreview = true;
      this.Name = "DevStatusDlg";
      this.helpProvider1.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.Closing += new System.ComponentModel.CancelEventHandler(this.DevStatusDlg_Closing);
      this.Load += new System.EventHandler(this.DevStatusDlg_Load);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DevStatusDlg_KeyDown);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    private void DevStatusDlg_Load(object sender, System.EventArgs e)
    {
					// int.Parse throws if DevStatusPolling is missing or not a number, so the key
					// must be present.
					poolinigTime = int.Parse( System.Configuration.ConfigurationManager.AppSettings["DevStatusPolling"] );
      // The parse must come first, because RefleshWindow may create the timer with poolinigTime as
      // its period.
      RefleshWindow();

      // The designer checks the Icon items. These lines bring both menus in line with the static
      // DetailView, which RefleshWindow has already applied to the list view.
      m_Icon.Checked = !DetailView;
      m_Icon.RadioCheck = !DetailView;
      m_Icon2.Checked = !DetailView;
      m_Icon2.RadioCheck = !DetailView;

      m_Detailes.Checked = DetailView;
      m_Detailes.RadioCheck = DetailView;
      m_Detailes2.Checked = DetailView;
      m_Detailes2.RadioCheck = DetailView;

    }



    /// <summary>
    /// Runs on a background thread started by GetDevStatusThread, never on the UI thread, so it
    /// touches the list view only through Invoke.
    /// </summary>
    private void GetDevStatus()
    {
      // An InvalidOperationException drops this poll. It can arise when RefleshDevList clears
      // devList during the loop, or from Invoke when the form has no usable handle, as after
      // closing (ObjectDisposedException derives from it).
      try
      {
	DevInfo	devInfo;

	foreach(object wk in this.devList)
	{
	  DevStatusInfo devStatus = (DevStatusInfo)wk;
	  // The cast below trusts GetDeviceStatus to return a DevStatus value. Any other number gets
	  // an empty status text and image 0 in RefleshItem.
	  devInfo = DevInfoManager.Instance.GetRegDevInfoFromDevName( devStatus.devName );
	  if ( devInfo != null )
	  {
	    // Updates the shared DevStatusInfo in place. A device no longer registered keeps its
	    // previous status.
	    devStatus.status = (DevStatus)devInfo.devComInstance.GetDeviceStatus();
	  }
	}

	// Polling runs off the UI thread, so the list view is rebuilt through Invoke.
	this.Invoke(new RefreshDevStatusDelegate(RefleshItem));
      }

      catch (System.InvalidOperationException)
      {
      }
    }

    /// <summary>
    /// Has the TimerCallback signature and ignores state. Each call starts a new thread, and
    /// IsBackground keeps these threads from holding the process open when the application exits.
    /// </summary>
    private void GetDevStatusThread(Object state)
    {
      Thread thread = new Thread(new ThreadStart(this.GetDevStatus));
      thread.IsBackground = true;
      thread.Start();
    }
    

    /// <summary>
    /// Called from Load, the refresh toolbar button and menuItem5. It applies the stored view mode,
    /// rebuilds devList, redraws, and then either starts the polling timer or asks for one
    /// immediate poll.
    /// </summary>
    private void RefleshWindow()
    {
      if (DetailView == true)
      {
	lv_devList.View = View.Details;
      }
      else
      {
	lv_devList.View = View.LargeIcon;
      }

      // Resets every row to Checking, so the list shows "Connecting" until the first poll returns.
      RefleshDevList();

      RefleshItem();

      // Makes the check-and-create atomic with the teardown in Closing.
      lock(lockObject)
      {
	if (!timerCreated)
	{
	  TimerCallback timerDelegate = new TimerCallback(GetDevStatusThread);
	  // Due time 0 polls at once; after that the timer fires every poolinigTime milliseconds on a
	  // pool thread. Each tick starts its own background thread, so a slow device can overlap the
	  // next tick.
	  getStatusTimer = new System.Threading.Timer(timerDelegate, null, 0, poolinigTime);
	  timerCreated = true;
	}
	else
	{
	  // The timer already exists, so only one extra poll runs now; the state argument is ignored.
	  GetDevStatusThread(new object());
	}
      }
    }

    /// <summary>
    /// Replaces all entries, so statuses from earlier polls are discarded until the next poll
    /// returns. An InvalidOperationException while reading the registry leaves devList holding only
    /// the devices added before it.
    /// </summary>
    private void RefleshDevList()
    {
      try
      {
	devList.Clear();
	foreach( DevInfo devInfo in DevInfoManager.Instance.GetRegDevInfoList().Values )
	{
	  DevStatusInfo	devStatus = new DevStatusInfo();
	  devStatus.status = DevStatus.Checking;
	  devStatus.devName = devInfo.devName;
	  devStatus.devAddress = devInfo.devAddress;
	  devList.Add(devStatus);
	}
      }
      catch (System.InvalidOperationException)
      {
      }
    }

    /// <summary>
    /// Must run on the UI thread: RefleshWindow calls it directly and GetDevStatus reaches it
    /// through Invoke. For example, an entry with status Caution becomes a row whose second column
    /// is the ID_DevStatus_Alert text and whose image index is 2.
    /// </summary>
    private void RefleshItem()
    {
      string[] tmpDevStatus;
      string tmpString;

      // Rows are rebuilt on every poll, so the selection does not survive a refresh.
      lv_devList.Items.Clear();

      foreach( object wk in this.devList)
      {
				ListViewItem low;
				DevStatusInfo devStatus = (DevStatusInfo)wk;
				// Column order matches c_devName, c_devStatus and c_Address as added to the list
				// view.
				tmpDevStatus = new string[3];

				tmpDevStatus[0] = devStatus.devName;
				tmpString = "";
				switch (devStatus.status) {
				// Attention shares the Ready text, and Unknown shares the NoConnect text. A status
				// not listed gets an empty string.
				case DevStatus.Attention:
					tmpString = Form1.rs.GetString("ID_DevStatus_Ready");	
					break;
				
				case DevStatus.Caution:
					tmpString = Form1.rs.GetString("ID_DevStatus_Alert");
					break;

				case DevStatus.Checking:
					tmpString = Form1.rs.GetString("ID_DevStatus_Connecting");
					break;

				case DevStatus.Error:
					tmpString = Form1.rs.GetString("ID_DevStatus_Error");
					break;

				case DevStatus.NoConnect:
					tmpString = Form1.rs.GetString("ID_DevStatus_NoConnect");
					break;

				case DevStatus.Ready:
					tmpString = Form1.rs.GetString("ID_DevStatus_Ready");
					break;

				case DevStatus.Unknown:
					tmpString = Form1.rs.GetString("ID_DevStatus_NoConnect");
					break;
				}
				tmpDevStatus[1] = tmpString;
				tmpDevStatus[2] = devStatus.devAddress;

				// Both image lists are indexed alike, so the same index serves the large icon view
				// and the details view.
				low = new ListViewItem(tmpDevStatus, GetImageIndex(devStatus.status));
				this.lv_devList.Items.Add(low);
			}

    }

    /// <summary>
    /// Index into both device image lists (0 to 4). A status not listed falls back to 0, the
    /// Checking image.
    /// </summary>
    private int GetImageIndex(DevStatus status)
    {
      int imageIndex = 0;

      // The pairs here follow the text choice in RefleshItem: Ready and Attention share image 1,
      // and NoConnect and Unknown share image 4.
      switch(status)
      {
      case DevStatus.Unknown:
	imageIndex = 4;
	break;
      case DevStatus.Ready:
        imageIndex = 1;
        break;
      case DevStatus.Attention:
        imageIndex = 1;
        break;
      case DevStatus.Caution:
        imageIndex = 2;
        break;
      case DevStatus.Error:
        imageIndex = 3;
        break;
      case DevStatus.NoConnect:
        imageIndex = 4;
        break;
      case DevStatus.Checking:
        imageIndex = 0;
        break;
      }

      return imageIndex;
    }

    private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
    {
      // The Tag strings set in InitializeComponent drive this switch and must match these cases.
      string selectBtn = e.Button.Tag.ToString();

      switch(selectBtn)
      {
      case "view":
	this.ChangeViewType();
	break;
      case "pswc":
	this.LaunchPSWC();
	break;
      case "reflesh":
	this.RefleshWindow();
	break;
      case "setting":
	this.DisplaySettingDlg();
	break;
      default:
	break;
      }
    }

    /// <summary>
    /// Toggles the static DetailView. It keeps the check marks in the toolbar drop-down (m_Icon2,
    /// m_Detailes2) and the context submenu (m_Icon, m_Detailes) in step, so either menu shows the
    /// current view.
    /// </summary>
    public void ChangeViewType()
    {
      if (DetailView == true)
      {
	lv_devList.View = View.LargeIcon;
	m_Icon.Checked = true;
	m_Icon.RadioCheck = true;
	m_Icon2.Checked = true;
	m_Icon2.RadioCheck = true;
	m_Detailes.Checked = false;
	m_Detailes.RadioCheck = false;
	m_Detailes2.Checked = false;
	m_Detailes2.RadioCheck = false;
	DetailView = false;
      }
      else
      {
	lv_devList.View = View.Details;
	m_Icon.Checked = false;
	m_Icon.RadioCheck = false;
	m_Icon2.Checked = false;
	m_Icon2.RadioCheck = false;
	m_Detailes.Checked = true;
	m_Detailes.RadioCheck = true;
	m_Detailes2.Checked = true;
	m_Detailes2.RadioCheck = true;
	DetailView = true;
      }
    }

    /// <summary>
    /// Rows are matched to devList by name, the first column. Each matching entry opens its address
    /// as an http URL in the default browser.
    /// </summary>
    public void LaunchPSWC()
    {
      string devAddress;

      System.Windows.Forms.ListView.SelectedListViewItemCollection items = lv_devList.SelectedItems;
      
      // Each selected row is compared with every entry, so two entries with the same name open two
      // browser windows.
      for (int i = 0; i < items.Count; i++)
      {
	foreach(object wk in this.devList)
	{
	  DevStatusInfo devStatus = (DevStatusInfo)wk;
	  if (devStatus.devName == items[i].Text)
	  {
	    // The stored address is used as the host part as it is, with no port or path added.
	    devAddress = "http://" + devStatus.devAddress;
	    // As in Form1.LaunchPSWC, an error from starting the browser shows in a message box
	    // instead of ending the program. The poll may rebuild the list while the box is open,
	    // so the selection is not read again after it.
	    try
	    {
	      Process.Start(devAddress);
	    }
	    catch (Exception ex)
	    {
	      MessageBox.Show(ex.Message);
	      return;
	    }
	  }
	}
      }
    }

    /// <summary>
    /// Reuses the main form's settings handler through the static Form1.instance, so this dialog
    /// and the main form open settings the same way.
    /// </summary>
    private void DisplaySettingDlg()
    {
      Form1.instance.mItem_Setting_Click(this, EventArgs.Empty);
    }

    /// <summary>
    /// Keeps the toolbar button in step with the selection; contextMenu1_Popup does the same for
    /// m_PSWC when the menu opens.
    /// </summary>
    private void lv_devList_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // Opening a device page needs a selected row.
      if (lv_devList.SelectedItems.Count > 0)
      {
	toolButtonPSWC.Enabled = true;
      }
      else
      {
	toolButtonPSWC.Enabled = false;
      }
    }

    private void m_Icon2_Click(object sender, System.EventArgs e)
    {
      // Acts only when the view really changes, because ChangeViewType toggles rather than sets.
      if (lv_devList.View == View.Details)
      {
	ChangeViewType();
      }
    }

    /// <summary>
    /// Mirror of m_Icon2_Click: it toggles only when leaving the large icon view.
    /// </summary>
    private void m_Detailes2_Click(object sender, System.EventArgs e)
    {
      if (lv_devList.View == View.LargeIcon)
      {
	ChangeViewType();
      }
    }

    private void m_Settings_Click(object sender, System.EventArgs e)
    {
      DisplaySettingDlg();
    }

    private void m_PSWC_Click(object sender, System.EventArgs e)
    {
      LaunchPSWC();
    }

    /// <summary>
    /// The context submenu items follow the same guard as the toolbar drop-down items.
    /// </summary>
    private void m_Icon_Click(object sender, System.EventArgs e)
    {
      if (lv_devList.View == View.Details)
      {
	ChangeViewType();
      }
    }

    private void m_Detailes_Click(object sender, System.EventArgs e)
    {
      if (lv_devList.View == View.LargeIcon)
      {
	ChangeViewType();
      }
    }

    /// <summary>
    /// Same action as the refresh toolbar button.
    /// </summary>
    private void menuItem5_Click(object sender, System.EventArgs e)
    {
      RefleshWindow();
    }

    /// <summary>
    /// Double-clicking a row opens its page, the same as the toolbar button and m_PSWC.
    /// </summary>
    private void lv_devList_DoubleClick(object sender, System.EventArgs e)
    {
      LaunchPSWC();
    }

    private void DevStatusDlg_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Stops polling and clears the static flag under the same lock used when the timer is
      // created.
      lock(lockObject)
      {
	// The null check covers a dialog that closes without having created the timer itself.
	if (getStatusTimer != null)
	{
	  getStatusTimer.Dispose();
	  getStatusTimer = null;
	}
	timerCreated = false;
      }
    }

    private void DevStatusDlg_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      // KeyPreview lets Escape reach the form even while the list has focus.
      if (e.KeyCode == Keys.Escape)
      {
	Close();
      }
    }

    /// <summary>
    /// Checked each time the menu opens, since the selection can change while the menu is closed.
    /// </summary>
    private void contextMenu1_Popup(object sender, System.EventArgs e)
    {
      if (lv_devList.SelectedItems.Count > 0)
      {
	m_PSWC.Enabled = true;
      }
      else
      {
	m_PSWC.Enabled = false;
      }
    }
  }

  /// <summary>
  /// One row of the dialog. It is written by the polling thread and read on the UI thread.
  /// </summary>
  public class DevStatusInfo
  {
    /// <summary>
    /// Key for the registry lookup in GetDevStatus and for matching selected rows in LaunchPSWC.
    /// </summary>
    public string devName;
    public string devAddress;
    /// <summary>
    /// Starts as Checking in RefleshDevList; later values come from GetDeviceStatus.
    /// </summary>
    public DevStatus status;
  }


}
