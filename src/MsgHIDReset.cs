/*
 * Asks for confirmation and records the answer in Return. Both buttons also set DialogResult, so
 * callers may read either one.
 */
using System;
using System.Windows.Forms;

namespace BT60Setting
{
    //######################################
    //### HIDモード復帰(リセット)確認
    //######################################
    public partial class MsgHIDReset : Form
    {
        /// <summary>
        /// Stays 0 when the window is closed by its title bar.
        /// </summary>
        public int Return;  //0:終了しない 1:終了する

        public MsgHIDReset()
        {
            InitializeComponent();
        }

        private void Btn_OK_Click(object sender, EventArgs e)
        {
            Return = 1;
            this.Close();
        }

        private void Btn_Cancel_Click(object sender, EventArgs e)
        {
            Return = 0;
            this.Close();
        }
    }
}
