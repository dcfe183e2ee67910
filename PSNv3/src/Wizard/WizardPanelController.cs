/*
 * Runs the device registration wizard as a sequence of panes that all share one DevInfo. ShowPane
 * repeats while bType is Next or Back. Each pane sets bType and its position before closing;
 * NextOrder then picks the next pane type from the current pane and connectStatus. GetNextPane
 * returns a cached pane, or builds one when it is missing or disposed. Visited panes except
 * ConnectPane go on PaneStack so Back can return to them. Complete adds the DevInfo to the
 * settings dialog; Cancel, or the application exit flag, ends the loop without registering.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PSNv3.Wizard
{
  /// <summary>
  /// ShowPane keeps looping on Next and Back and stops on Complete or Cancel; each pane sets the
  /// value before it closes.
  /// </summary>
  public enum eButtunType
  {
    Complete = 0,  //装置登録画mのOKボタンが押された
    Back,          //装置登録画mの戻るボタンが押された
    Next,          //装置登録画mの次へボタンが押された
    Cancel         //中止が選択された
  }

  /// <summary>
  /// 機器情報登録の画面遷位
  /// </summary>
  public class WizardPanelController
  {

    /// <summary>
    /// wizard pane delegate.
    /// </summary>
    protected delegate void ShowDelegate();

    private WizardBase CurrentPane;

    private SettingDlg setting = null;
    DevInfoManager devInfoManager;
    /// <summary>
    /// These start at the settings dialog's position and are updated by SetLocation, so each pane
    /// opens where the previous one was left.
    /// </summary>
    private int x, y;  //画面を出すポジション
    /// <summary>
    /// Set by UserAuthPane's button1; when true, a LoginError leads to the authentication server
    /// pane.
    /// </summary>
    public bool bAuthToMiddleServer;

    /// <summary>
    /// The one DevInfo handed to every pane and registered at the end.
    /// </summary>
    private DevInfo devInfo = new DevInfo();
    /// <summary>
    /// Read by NextOrder only when leaving ConnectPane; set through ConnectStatus.
    /// </summary>
    private ConnectStatusType connectStatus = ConnectStatusType.Connected;

    private WizardPaneType previousType = WizardPaneType.None;


    private PrnSelectPane prnSelectPane;
    private SpecifyAddressPane specifyAddressPane;
    private CompletePane completePane;
    private ConfirmationPane confirmationPane;
    private ErrorPane errorPane;
    private OpenApiLoginPane openApiLoginPane;
    private SpecifyDevNamePane specifyDevNamePane;
    private UserAuthPane userAuthPane;
    private ConnectPane connectPane;
    private MiddleServerAuthPane middeleServerAuthPane;


    /// <summary>
    /// Holds the visited panes but never ConnectPane; the first pane is pushed twice.
    /// </summary>
    private Stack PaneStack = new Stack();

    /// <summary>
    /// Starts at Next so the first ShowPane pass shows a pane.
    /// </summary>
    public eButtunType bType = eButtunType.Next;

    public WizardPanelController(SettingDlg setting)
    {
      this.setting = setting;
      x = this.setting.Location.X;
      y = this.setting.Location.Y;
      //内部状態の初期化
      prnSelectPane =  new PrnSelectPane(this, devInfo);
      // NextOrder and ShowNextPane read CurrentPane.PaneType before any pane is shown, so it
      // starts as the pane list.
      CurrentPane = prnSelectPane;
      devInfoManager = DevInfoManager.Instance;
    }

    /// <summary>
    /// 前のペインタイプへのプロパティ
    /// </summary>
    public WizardPaneType PreviousPaneType
    {
      get { return previousType; }
    }

    /// <summary>
    /// 画面遷移処理の起点
    /// </summary>
    public void ShowPane()
    {
      //Cancel・Complete以外の間は当メソッドで繰り返す
      while (bType != eButtunType.Cancel && bType != eButtunType.Complete)
      {
        // Checked once per pass, so an application exit ends the wizard as Cancel before another
        // pane opens.
        if (Form1.AppExit == true)
        {
          bType = eButtunType.Cancel;
          break;
        }
        //画面遷移のタイプに従って،ｦ理を行なう
        switch (bType)
        {
          case eButtunType.Next:
            ShowNextPane();
            break;
          case eButtunType.Back:
            ShowBackPane();
            break;
        }
      }
      //コンプリートならdevinfoをV規登録
      if (bType == eButtunType.Complete)
      {
        // Registration happens only here, after the loop ends with Complete; the tree and list
        // views are then refreshed to show the new device.
        setting.AddRegDevInfo(devInfo);
        setting.RefleshTreeNode();
        setting.RefleshDevListView();

      }
    }

    /// <summary>
    /// Orderにそって次に表示する画面を指定
    /// </summary>
    private WizardPaneType NextOrder()
    {
      // デフォルトは機器リストパネル
      WizardPaneType ret = WizardPaneType.PrnSelectPane;

      WizardPaneType type = CurrentPane.PaneType;
      // An empty stack means nothing has been shown yet, so the first call returns PrnSelectPane
      // even though CurrentPane is already that pane.
      if (PaneStack.Count == 0)
      {
        type = WizardPaneType.None;
      }
      switch (type)
      {
        //何もない場合は機器リストパネル
        case WizardPaneType.None:
          ret = WizardPaneType.PrnSelectPane;
          break;
        //機器リストパネルから機器アドレスパネル
        case WizardPaneType.PrnSelectPane:
          ret = WizardPaneType.SpecifyAddressPane;
          break;
        //機器アドレスパネルから接続パネル
        case WizardPaneType.SpecifyAddressPane:
          ret = WizardPaneType.ConnectPane;
          break;
        //ユーザー認証パネルから接続パネル
        case WizardPaneType.UserAuthPane:
          ret = WizardPaneType.ConnectPane;
          break;
        //openAPI認証パネルから接続パネル
        case WizardPaneType.OpenApiLoginPane:
          ret = WizardPaneType.ConnectPane;
          break;
        //認証サーバー認証パネルから接続パネル
        case WizardPaneType.MiddleServerAuth:
          ret = WizardPaneType.ConnectPane;
          break;
        //コネクトステータスを見て次の画面へ
        case WizardPaneType.ConnectPane:
          // Statuses not listed here, such as the initial Connected, leave the PrnSelectPane
          // default.
          switch (connectStatus)
          {
            //ログインができたら装置名設定パネル
            case ConnectStatusType.Logined:
              ret = WizardPaneType.SpecifyDevNamePane;
              break;
            //意図的にログインエラーが起こされた場合にはユーザー認証パネルを表示する
            case ConnectStatusType.LoginError:
              // 装置認証が必要な場合とサーバ認証が必要な場合で画面遷移を変える
              if (devInfo.EnableMidleServer == true || bAuthToMiddleServer == true)
              {
                // Either the device flag EnableMidleServer or the controller flag set by
                // UserAuthPane's button1 sends a login failure to MiddleServerAuth; otherwise the
                // user retries on UserAuthPane.
                ret = WizardPaneType.MiddleServerAuth;
              }
              else
              {
                ret = WizardPaneType.UserAuthPane;
              }
              break;
            //存在しなかったらエラー画面
            case ConnectStatusType.NoExist:
              ret = WizardPaneType.ErrorPane;
              break;
            //サポートしていなかったらエラー画面
            case ConnectStatusType.NotSupport:
              ret = WizardPaneType.ErrorPane;
              break;
            //OpenAPI認証⊥ﾛ場合にはOpenAPI認証画面渡
            case ConnectStatusType.OpenApiLoginError:
              ret = WizardPaneType.OpenApiLoginPane;
              break;
            case ConnectStatusType.OpenApiVersionError:
              ret = WizardPaneType.ErrorPane;
              break;
          }
          break;
        //機器名設定パネル
        case WizardPaneType.SpecifyDevNamePane:
          ret = WizardPaneType.ConfirmationPane;  //確認パネル
          break;
        //確認ペイン
        case WizardPaneType.ConfirmationPane:
          ret = WizardPaneType.CompletePane;  //完了パネル
          break;
      }
      // Types without a case, such as ErrorPane and CompletePane, return PrnSelectPane.
      return ret;
    }

    /// <summary>
    /// 次のページへ
    /// </summary>
    /// <param name="type">現在の画面タイプ</param>
    private WizardBase GetNextPane(WizardPaneType type)
    {
      //デフォルトは機器リスト画面
      WizardBase ret = prnSelectPane;
      // Each pane is created once and reused, so a revisited pane keeps the state of its controls.
      // A pane is rebuilt only when its field is null or the form has been disposed. A type with
      // no case returns prnSelectPane as it stands.
      switch (type)
      {
        //機器リスト画面
        case WizardPaneType.PrnSelectPane:
          if (prnSelectPane == null || prnSelectPane.IsDisposed == true)
          {
            prnSelectPane = new PrnSelectPane(this, devInfo);
          }
          ret = prnSelectPane;
          break;
              //機器アドレス指定画面
        case WizardPaneType.SpecifyAddressPane:
          if (specifyAddressPane == null || specifyAddressPane.IsDisposed == true)
          {
            specifyAddressPane = new SpecifyAddressPane(this, devInfo);
          }
          ret = specifyAddressPane;
          break;
        //ユーザー認証画面
        case WizardPaneType.UserAuthPane:
          if (userAuthPane == null || userAuthPane.IsDisposed == true)
          {
            userAuthPane = new UserAuthPane(this, devInfo);
          }
          ret = userAuthPane;
          break;
        //openAPI認証画面
        case WizardPaneType.OpenApiLoginPane:
          if (openApiLoginPane == null || openApiLoginPane.IsDisposed == true)
          {
            openApiLoginPane = new OpenApiLoginPane(this, devInfo);
          }
          ret = openApiLoginPane;
          break;
        //確認画面
        case WizardPaneType.ConfirmationPane:
          if (confirmationPane == null || confirmationPane.IsDisposed == true)
          {
            confirmationPane = new ConfirmationPane(this, devInfo);
          }
          ret = confirmationPane;
          break;
        //完了画面
        case WizardPaneType.CompletePane:
          if (completePane == null || completePane.IsDisposed == true)
          {
            completePane = new CompletePane(this, devInfo);
          }
          ret = completePane;
          break;
        //エラー画面
        case WizardPaneType.ErrorPane:
          if (errorPane == null || errorPane.IsDisposed == true)
          {
            errorPane = new ErrorPane(this, devInfo);
          }
          ret = errorPane;
          break;
        //機器名設定画面
        case WizardPaneType.SpecifyDevNamePane:
          if (specifyDevNamePane == null || specifyDevNamePane.IsDisposed == true)
          {
            specifyDevNamePane = new SpecifyDevNamePane(this, devInfo);
          }
          ret = specifyDevNamePane;
          break;
        //コネクトペイン
        case WizardPaneType.ConnectPane:
          if (connectPane == null || connectPane.IsDisposed)
          {
            connectPane = new ConnectPane(this, devInfo);
          }
          ret = connectPane;
          break;
        // 認証サーバー認証パネル
        case WizardPaneType.MiddleServerAuth:
          if (middeleServerAuthPane == null || middeleServerAuthPane.IsDisposed)
          {
            middeleServerAuthPane = new MiddleServerAuthPane(this, devInfo);
          }
          ret = middeleServerAuthPane;
          break;
         }

      return ret;
    }

    /// <summary>
    /// 次の画面を出力
    /// </summary>
    private void ShowNextPane()
    {
      //次にでる画面を取得
      WizardBase nextPane = GetNextPane(NextOrder());
      if (nextPane != null)
      {
        //出すポジションの設定
        nextPane.StartPosition = FormStartPosition.Manual;
        // The pane opens at x, y, the last position reported through SetLocation. It is stacked
        // before CurrentPane changes, and previousType is saved before being overwritten so the
        // new pane can read PreviousPaneType.
        nextPane.Location = new System.Drawing.Point(x, y);

        // 最初の一回はPaneStackに積んでおく
        SetPaneInPaneStack(nextPane);

        //表示前のペインタイプ保存
        previousType = CurrentPane.PaneType;
        //現在のペインを更新
        CurrentPane = nextPane;
        nextPane.Owner = setting;
        nextPane.Focus();
        // The pane decides the next step by setting bType, and ShowPane acts on it in its next
        // pass.
        nextPane.ShowDlg(setting);
      }
      else
      {
        MessageBox.Show("GetNextPane() return null");
      }
    }

    /// <summary>
    /// 画面スタック情報を更新する
    /// </summary>
    private void SetPaneInPaneStack(WizardBase pane)
    {
      // ConnectPane is never stacked, so Back skips over it.
      if (pane is ConnectPane)
      {
        return;
      }
      // A pane already on top is not pushed again. For example, UserAuthPane, then ConnectPane
      // with LoginError, then UserAuthPane leaves a single UserAuthPane on top.
      if((PaneStack.Count != 0) 
        && PaneStack.Peek().Equals(pane))
      {
        return;
      }
      // The first pane is pushed twice, so GetBackPane, which pops before peeking, still finds it
      // after going back to it.
      if (PaneStack.Count == 0)
      {
        PaneStack.Push(pane);
      }
      PaneStack.Push(pane);
    }

    /// <summary>
    /// 戻った場合の画面表示
    /// </summary>
    private void ShowBackPane()
    {
      //現在の状態を保持
      previousType = CurrentPane.PaneType;
      // previousType is saved before CurrentPane changes. The returned pane is not pushed again
      // because it is already on the stack.
      WizardBase backPane = GetBackPane();
      CurrentPane = backPane;
      if (backPane != null)
      {
        backPane.StartPosition = FormStartPosition.Manual;
        backPane.Location = new System.Drawing.Point(x, y);
        backPane.ShowDlg(setting);
      }
      else
      {
        MessageBox.Show("GetBackPane() return null");
      }
    }

    /// <summary>
    /// 戻った場合に表示する画面の取得
    /// </summary>
    private WizardBase GetBackPane()
    {
      WizardBase returnPane = null;
      do
      {
        // Pops the pane being left, then peeks at the one beneath. With [PrnSelect, PrnSelect,
        // SpecifyAddress, UserAuth], Back from UserAuth shows SpecifyAddress, and Back from there
        // shows PrnSelect from the remaining copy.
        PaneStack.Pop();
        returnPane = (WizardBase)PaneStack.Peek();
      } while (returnPane is ConnectPane);

      return returnPane;
    }

    /// <summary>
    /// 出力場所の設定
    /// </summary>
    public void SetLocation(int x, int y)
    {
      // Panes call this before closing so the next pane opens at the same spot.
      this.x = x;
      this.y = y;
    }

    /// <summary>
    /// 接続状態プロパティ
    /// </summary>
    public ConnectStatusType ConnectStatus
    {
      get { return connectStatus; }
      // Set from outside this class; NextOrder reads it when leaving ConnectPane.
      set { connectStatus = value; }
    }

    /// <summary>
    /// The Settings dialog that the wizard registers into.
    /// </summary>
    public SettingDlg Setting
    {
      get { return setting; }
    }

    /// <summary>
    /// デバイスインフォマネージャーのゲット
    /// </summary>
    public DevInfoManager DevInfoManagerInstance
    {
      get
      {
        return devInfoManager;
      }
    }
  }
}
