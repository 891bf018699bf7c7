namespace BT60Setting
{
    partial class BT60Setting
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.IO.Ports.SerialPort SerialPort;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SerialPort = new System.IO.Ports.SerialPort(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.Cmb_Mode = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.Cmb_BaudRate = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.Cmb_DataBits = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.Cmb_Parity = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.Cmb_StopBits = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.Txt_BluetoothAdrs_Master = new System.Windows.Forms.TextBox();
            this.Btn_Set = new System.Windows.Forms.Button();
            this.Btn_Exit = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.Btn_Mode = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.Lbl_Mode = new System.Windows.Forms.Label();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.Lbl_FirmVersion = new System.Windows.Forms.Label();
            this.Lbl_BluetoothAdrs = new System.Windows.Forms.Label();
            this.Lbl_DataBits = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // SerialPort
            // 
            this.SerialPort.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(this.SerialPort_DataReceived);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 49);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "Bluetoothアドレス";
            // 
            // Cmb_Mode
            // 
            this.Cmb_Mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_Mode.FormattingEnabled = true;
            this.Cmb_Mode.Location = new System.Drawing.Point(38, 22);
            this.Cmb_Mode.Name = "Cmb_Mode";
            this.Cmb_Mode.Size = new System.Drawing.Size(108, 20);
            this.Cmb_Mode.TabIndex = 4;
            this.Cmb_Mode.SelectedIndexChanged += new System.EventHandler(this.Cmb_Mode_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 75);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(52, 12);
            this.label4.TabIndex = 2;
            this.label4.Text = "ボーレート";
            // 
            // Cmb_BaudRate
            // 
            this.Cmb_BaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_BaudRate.FormattingEnabled = true;
            this.Cmb_BaudRate.Location = new System.Drawing.Point(152, 71);
            this.Cmb_BaudRate.Name = "Cmb_BaudRate";
            this.Cmb_BaudRate.Size = new System.Drawing.Size(108, 20);
            this.Cmb_BaudRate.TabIndex = 4;
            this.Cmb_BaudRate.SelectedIndexChanged += new System.EventHandler(this.Cmb_BaudRate_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(15, 102);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 12);
            this.label5.TabIndex = 2;
            this.label5.Text = "データビット";
            // 
            // Cmb_DataBits
            // 
            this.Cmb_DataBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_DataBits.FormattingEnabled = true;
            this.Cmb_DataBits.Location = new System.Drawing.Point(152, 98);
            this.Cmb_DataBits.Name = "Cmb_DataBits";
            this.Cmb_DataBits.Size = new System.Drawing.Size(108, 20);
            this.Cmb_DataBits.TabIndex = 4;
            this.Cmb_DataBits.SelectedIndexChanged += new System.EventHandler(this.Cmb_DataBits_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(15, 129);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(38, 12);
            this.label6.TabIndex = 2;
            this.label6.Text = "パリティ";
            // 
            // Cmb_Parity
            // 
            this.Cmb_Parity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_Parity.FormattingEnabled = true;
            this.Cmb_Parity.Location = new System.Drawing.Point(152, 125);
            this.Cmb_Parity.Name = "Cmb_Parity";
            this.Cmb_Parity.Size = new System.Drawing.Size(108, 20);
            this.Cmb_Parity.TabIndex = 4;
            this.Cmb_Parity.SelectedIndexChanged += new System.EventHandler(this.Cmb_Parity_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(15, 156);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(61, 12);
            this.label7.TabIndex = 2;
            this.label7.Text = "ストップビット";
            // 
            // Cmb_StopBits
            // 
            this.Cmb_StopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_StopBits.FormattingEnabled = true;
            this.Cmb_StopBits.Location = new System.Drawing.Point(152, 152);
            this.Cmb_StopBits.Name = "Cmb_StopBits";
            this.Cmb_StopBits.Size = new System.Drawing.Size(108, 20);
            this.Cmb_StopBits.TabIndex = 4;
            this.Cmb_StopBits.SelectedIndexChanged += new System.EventHandler(this.Cmb_StopBits_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(6, 97);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(92, 12);
            this.label8.TabIndex = 2;
            this.label8.Text = "接続先BTアドレス";
            // 
            // Txt_BluetoothAdrs_Master
            // 
            this.Txt_BluetoothAdrs_Master.Location = new System.Drawing.Point(143, 94);
            this.Txt_BluetoothAdrs_Master.MaxLength = 12;
            this.Txt_BluetoothAdrs_Master.Name = "Txt_BluetoothAdrs_Master";
            this.Txt_BluetoothAdrs_Master.Size = new System.Drawing.Size(108, 19);
            this.Txt_BluetoothAdrs_Master.TabIndex = 3;
            this.Txt_BluetoothAdrs_Master.TextChanged += new System.EventHandler(this.Txt_BluetoothAdrs_Master_TextChanged);
            // 
            // Btn_Set
            // 
            this.Btn_Set.Location = new System.Drawing.Point(113, 184);
            this.Btn_Set.Name = "Btn_Set";
            this.Btn_Set.Size = new System.Drawing.Size(58, 21);
            this.Btn_Set.TabIndex = 5;
            this.Btn_Set.Text = "設定";
            this.Btn_Set.UseVisualStyleBackColor = true;
            this.Btn_Set.Click += new System.EventHandler(this.Btn_Set_Click);
            // 
            // Btn_Exit
            // 
            this.Btn_Exit.Location = new System.Drawing.Point(202, 184);
            this.Btn_Exit.Name = "Btn_Exit";
            this.Btn_Exit.Size = new System.Drawing.Size(58, 21);
            this.Btn_Exit.TabIndex = 5;
            this.Btn_Exit.Text = "終了";
            this.Btn_Exit.UseVisualStyleBackColor = true;
            this.Btn_Exit.Click += new System.EventHandler(this.Btn_Exit_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "ファームウェアバージョン";
            // 
            // Btn_Mode
            // 
            this.Btn_Mode.Location = new System.Drawing.Point(173, 22);
            this.Btn_Mode.Name = "Btn_Mode";
            this.Btn_Mode.Size = new System.Drawing.Size(58, 21);
            this.Btn_Mode.TabIndex = 8;
            this.Btn_Mode.Text = "変更";
            this.Btn_Mode.UseVisualStyleBackColor = true;
            this.Btn_Mode.Click += new System.EventHandler(this.Btn_Mode_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.Lbl_Mode);
            this.groupBox1.Controls.Add(this.Btn_Mode);
            this.groupBox1.Controls.Add(this.Cmb_Mode);
            this.groupBox1.Location = new System.Drawing.Point(8, 23);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(250, 57);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "モード設定";
            // 
            // Lbl_Mode
            // 
            this.Lbl_Mode.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Lbl_Mode.Location = new System.Drawing.Point(38, 25);
            this.Lbl_Mode.Name = "Lbl_Mode";
            this.Lbl_Mode.Size = new System.Drawing.Size(108, 17);
            this.Lbl_Mode.TabIndex = 9;
            this.Lbl_Mode.Text = "label3";
            this.Lbl_Mode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Lbl_FirmVersion
            // 
            this.Lbl_FirmVersion.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Lbl_FirmVersion.Location = new System.Drawing.Point(152, 19);
            this.Lbl_FirmVersion.Name = "Lbl_FirmVersion";
            this.Lbl_FirmVersion.Size = new System.Drawing.Size(108, 19);
            this.Lbl_FirmVersion.TabIndex = 10;
            this.Lbl_FirmVersion.Text = "label3";
            this.Lbl_FirmVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Lbl_BluetoothAdrs
            // 
            this.Lbl_BluetoothAdrs.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Lbl_BluetoothAdrs.Location = new System.Drawing.Point(152, 46);
            this.Lbl_BluetoothAdrs.Name = "Lbl_BluetoothAdrs";
            this.Lbl_BluetoothAdrs.Size = new System.Drawing.Size(108, 19);
            this.Lbl_BluetoothAdrs.TabIndex = 11;
            this.Lbl_BluetoothAdrs.Text = "label3";
            this.Lbl_BluetoothAdrs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Lbl_DataBits
            // 
            this.Lbl_DataBits.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Lbl_DataBits.Location = new System.Drawing.Point(152, 99);
            this.Lbl_DataBits.Name = "Lbl_DataBits";
            this.Lbl_DataBits.Size = new System.Drawing.Size(108, 19);
            this.Lbl_DataBits.TabIndex = 12;
            this.Lbl_DataBits.Text = "label3";
            this.Lbl_DataBits.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.Txt_BluetoothAdrs_Master);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.groupBox1);
            this.groupBox2.Location = new System.Drawing.Point(2, 175);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(103, 42);
            this.groupBox2.TabIndex = 13;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "630以外";
            this.groupBox2.Visible = false;
            // 
            // BT60Setting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(269, 218);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.Lbl_DataBits);
            this.Controls.Add(this.Lbl_BluetoothAdrs);
            this.Controls.Add(this.Lbl_FirmVersion);
            this.Controls.Add(this.Btn_Exit);
            this.Controls.Add(this.Btn_Set);
            this.Controls.Add(this.Cmb_StopBits);
            this.Controls.Add(this.Cmb_Parity);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.Cmb_DataBits);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.Cmb_BaudRate);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BT60Setting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "REX-BT60HID設定変更ツール";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BT60Setting_FormClosing);
            this.Load += new System.EventHandler(this.BT60Setting_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox Cmb_Mode;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox Cmb_BaudRate;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox Cmb_DataBits;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox Cmb_Parity;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox Cmb_StopBits;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox Txt_BluetoothAdrs_Master;
        private System.Windows.Forms.Button Btn_Set;
        private System.Windows.Forms.Button Btn_Exit;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button Btn_Mode;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.Label Lbl_Mode;
        private System.Windows.Forms.Label Lbl_FirmVersion;
        private System.Windows.Forms.Label Lbl_BluetoothAdrs;
        private System.Windows.Forms.Label Lbl_DataBits;
        private System.Windows.Forms.GroupBox groupBox2;
    }
}
