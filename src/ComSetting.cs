/*
 * Lists the serial ports, preselects a line setting, and on connect opens a new BT60Setting
 * window, then hides itself. The window gets the chosen port name, the USB flag, the combo box
 * indexes as bytes and a reference to this form. SetProg lets code on any thread set a progress
 * bar on this form's thread.
 */
using System;
using System.Windows.Forms;

namespace BT60Setting
{
    public partial class ComSetting : Form
    {
        //######################################
        //### 初期化処理
        //######################################
        public ComSetting()
        {
            InitializeComponent();
        }

        //######################################
        //### 各コントロール初期化
        //######################################
        private void ComSetting_Load(object sender, EventArgs e)
        {
            // GetPortNames may return an empty array. Each name is wrapped so the item also
            // records whether it is an rfcomm port, while the list still shows the plain name.
            foreach (string PortName in System.IO.Ports.SerialPort.GetPortNames())
            {
                Cmb_COMPort.Items.Add(new MyComboBoxItem(PortName));
            }
            // With no ports nothing is selected, SelectedIndexChanged never fires, and the connect
            // button stays disabled as the designer left it.
            if (Cmb_COMPort.Items.Count > 0)
            {
                Cmb_COMPort.SelectedIndex = 0;
            }

            // The items are those of BT60Setting_Load, in the same order: the indexes are the m* values.
            Cmb_BaudRate.SelectedIndex = 3;     //9600
            Cmb_DataBits.SelectedIndex = 0;     //8
            Cmb_Parity.SelectedIndex = 0;       //なし
            Cmb_StopBits.SelectedIndex = 0;     //1
            Cmb_HandShake.SelectedIndex = 0;    //なし
        }

        private void Cmb_COMPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The lists are DropDownLists, so once an item is selected it can't be cleared; this
            // is what lets the click handler cast SelectedItem.
            Btn_Connect.Enabled = (Cmb_COMPort.SelectedIndex >= 0);
        }

        //######################################
        //### 接続ボタン
        //######################################
        private void Btn_Connect_Click(object sender, EventArgs e)
        {
            BT60Setting SettingForm = new BT60Setting();
            SettingForm.ComForm = this;
            // The cast holds because the load handler adds only MyComboBoxItem objects.
            SettingForm.mComNo = ((MyComboBoxItem)Cmb_COMPort.SelectedItem).PortName;
            SettingForm.chkBaudRate = chkBaudRate.Checked;
            // An index, not a rate: 9600 is item 3, so mBaudRate is 3.
            SettingForm.mBaudRate = Convert.ToByte(Cmb_BaudRate.SelectedIndex);
            SettingForm.mDataBits = Convert.ToByte(Cmb_DataBits.SelectedIndex);
            SettingForm.mParity = Convert.ToByte(Cmb_Parity.SelectedIndex);
            SettingForm.mStopBits = Convert.ToByte(Cmb_StopBits.SelectedIndex);
            SettingForm.mHandShake = Convert.ToByte(Cmb_HandShake.SelectedIndex);

            //設定画面表示(設定画面の終了時にこの画面も閉じられる)
            SettingForm.Show();
            // Hidden, not closed: closing the form given to Application.Run would end the message
            // loop and the settings window with it.
            this.Hide();
        }

        private delegate void SetProgCallback(ProgressBar Prg, int value);
        /// <summary>
        /// On another thread the call is posted with BeginInvoke and returns without waiting. On
        /// the UI thread the value is set directly, and a value outside Minimum..Maximum throws.
        /// </summary>
        public void SetProg(ProgressBar Prg, int value)
        {
            // InvokeRequiredが変更を求めている場合 
            if (Prg.InvokeRequired)
            {
                SetProgCallback d = new SetProgCallback(SetProg);
                this.BeginInvoke(d, new object[] { Prg, value });
            }
            else
            {
                Prg.Value = value;
                // The UI thread is waiting for the adapter while this is called, so the bar is
                // repainted here rather than by the message loop.
                Prg.Refresh();
            }
        }
    }
}
