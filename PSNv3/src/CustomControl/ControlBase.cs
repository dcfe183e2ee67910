using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADEVIO.OpenApiSDKv3.Outer.Struct;

namespace PSNv3.CustomControl
{
	/// <summary>
	/// Summary description for ControlBase.
	/// </summary>
	public class ControlBase : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.Container components;

        /// <summary>
        /// Stays empty until a subclass assigns it. CreateControl matches saved values to controls
        /// by this id, so an empty id matches no saved value that has a non-empty id.
        /// </summary>
        protected string controlId = "";
        protected string stringValue = "";


		public ControlBase()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}

	
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Name = "ControlBase";
			this.Size = new System.Drawing.Size(500, 40);

		}
		#endregion
        /// <summary>
        /// 中間サーバーデバイス情報から、enqGetMiddleServerConfigureコマンドの
        /// OPDataに渡されるcControlValueListを作成する
        /// </summary>
        /// <returns>作成したcControlValueList</returns>
        public virtual cControlValueList GetControlValueList()
        {
            // A subclass that doesn't override this returns an empty list with no id.
            cControlValueList ret = new cControlValueList();

            return ret;
        }

        /// <summary>
        /// コントロールのEnable状態を決定
        /// </summary>
        public virtual void SetControlEnable(bool enable)
        {
        }

        public virtual bool CheckValue()
        {
            // A subclass that doesn't override this fails every check, so CheckValueEachControl
            // stops at it.
            MessageBox.Show("No impliment");
            return false;
        }
        public string ControlId
        {
            get { return this.controlId; }
        }

        public virtual void SetValue(cControlValueList valList)
        {
        }

        public virtual void SetFocusControl()
        {

        }
	}
}
