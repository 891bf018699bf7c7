/*
 * A notice dialog whose OK button, also the accept button for Enter, only closes it.
 */
using System;
using System.Windows.Forms;

namespace BT60Setting
{
    //######################################
    //### ディップスイッチ4 ON 通知
    //######################################
    public partial class Msg : Form
    {
        public Msg()
        {
            InitializeComponent();
        }

        private void Btn_OK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
