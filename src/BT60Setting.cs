/*
 * Runs a Windows Forms dialog that reads and changes the serial settings and mode of a Bluetooth
 * serial adapter over a COM port, using short ASCII commands answered by CRLF-terminated replies.
 * On load, SerialOpen configures and opens the port from the public m* fields, sends "$$$", and on
 * a CMD reply GetSetting queries each value in turn to fill the controls. Every exchange goes
 * through fnc_Write on the UI thread, which waits on hEvent while SerialPort_DataReceived, on the
 * port's worker thread, gathers the reply, parses it according to fSend, sets fRecv and signals
 * hEvent; fSend must therefore be assigned before each fnc_Write call. The m* fields hold the
 * values last accepted by the device, and the change handlers enable the Set button from the
 * difference between them and the controls. On exit the handlers send a reboot command and close
 * the port, asking first when controls hold unsent changes.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace BT60Setting
{
    public partial class BT60Setting : Form
    {
        /// <summary>
        /// Companion form that supplies the progress bar and the COM port list; both exit paths
        /// close it and set it to null, and BT60Setting_FormClosing treats null as an exit that was
        /// already confirmed.
        /// </summary>
        public ComSetting ComForm;

        /// <summary>
        /// Outcome of the last reply, written by the receive handler before it signals hEvent and
        /// read by fnc_Write only after the wait ends.
        /// </summary>
        public const byte Recv_OK = 0;
        public const byte Recv_NG = 1;

        /// <summary>
        /// Identify the command in flight: fnc_Write and the receive handler both switch on fSend,
        /// so the caller stores the matching value before each send. Every value from 0 to 18 has
        /// its own parse branch in SerialPort_DataReceived.
        /// </summary>
        public const byte Send_CmdModeStart = 0;
        public const byte Send_CmdModeStop = 1;
        public const byte Send_GetSetting = 2;
        public const byte Send_GetBluetoothAdrs = 3;
        public const byte Send_GetMode = 4;
        public const byte Send_GetBaudRate = 5;
        public const byte Send_GetDataBits = 6;
        public const byte Send_GetParity = 7;
        public const byte Send_GetStopBits = 8;
        public const byte Send_GetBluetoothAdrs_Master = 9;
        public const byte Send_SetMode = 10;
        public const byte Send_SetBaudRate = 11;
        public const byte Send_SetDataBits = 12;
        public const byte Send_SetParity = 13;
        public const byte Send_SetStopBits = 14;
        public const byte Send_SetBluetoothAdrs_Master = 15;
        public const byte Send_Reboot = 16;
        public const byte Send_GetFirmVersion = 17;
        public const byte Send_GetDIPSW = 18;

        /// <summary>
        /// No reply expected: the receive loop stops at the first chunk that arrives and no parse
        /// branch matches, so hEvent is not signalled. fnc_Write also sets it after a timeout.
        /// </summary>
        public const byte Send_None = 255;


        //###################################################
        //### 送信用パケットフレーム
        //###################################################
        private static System.Threading.ManualResetEvent hEvent;
        /// <summary>
        /// Shared between the UI thread, which sets it before each fnc_Write, and the receive
        /// handler, which reads it to decide how long to keep reading and how to parse.
        /// </summary>
        private byte fSend;     //送信フラグ

        private byte fRecv;     //受信フラグ
        /// <summary>
        /// Firmware version as a number: 477 by default from Load, 615 or 630 when the version
        /// reply says so. It decides whether data bits are queried and written (only 477) and which
        /// mode commands are sent.
        /// </summary>
        private long fVersion;  //ファームウェアバージョンチェックフラグ

        /// <summary>
        /// Set true after a successful settings write or mode change.
        /// </summary>
        private bool fSetting;  //設定変更ダイアログフラグ
        /// <summary>
        /// Set from the DIP switch reply; when true after SerialOpen, Load shows the Msg dialog.
        /// </summary>
        private bool fDipSw;    //ディップスイッチ状態フラグ

        //通信データ保持
        public string mComNo;
        /// <summary>
        /// When true, SerialOpen opens the port at 9600 whatever mBaudRate holds.
        /// </summary>
        public bool chkBaudRate;
        /// <summary>
        /// Index into the Cmb_BaudRate list (0 is 1200, 9 is 230400); SerialOpen uses it for the
        /// port speed, the change handlers compare it with the selection, and SetSetting stores the
        /// new index after the device accepts it.
        /// </summary>
        public byte mBaudRate;
        /// <summary>
        /// 0 opens the port with 8 data bits and any other value with 7; also the last accepted
        /// Cmb_DataBits index.
        /// </summary>
        public byte mDataBits;
        /// <summary>
        /// 0 is none, 1 even and any other value odd, the same order as Cmb_Parity.
        /// </summary>
        public byte mParity;
        /// <summary>
        /// 0 is one stop bit and anything else two; the stop-bits reply also writes this field
        /// directly.
        /// </summary>
        public byte mStopBits;
        /// <summary>
        /// 0 selects no handshake and 1 RequestToSend; any other value leaves the port's Handshake
        /// as it was.
        /// </summary>
        public byte mHandShake;
        /// <summary>
        /// Remote address held by the device, empty when the reply reports none set; compared with
        /// the text box to detect changes and written back into it when sending a new address
        /// fails.
        /// </summary>
        public string mBluetoothAdrs_Master;
        /// <summary>
        /// True once SetSetting has completed; Btn_Exit_Click then skips the prompt that offers to
        /// restore HID mode.
        /// </summary>
        public bool fSetFinish;

        //######################################
        //### 初期化処理
        //######################################
        public BT60Setting()
        {
            // Only builds the controls and wires their events; port setup waits until the Load
            // handler.
            InitializeComponent();
        }

        //######################################
        //### コンポート初期化
        //######################################
        private void SerialOpen()
        {
            // Attempt counter: a failed open is retried up to five attempts in all, and a
            // successful open sets it to 10 to leave the loop.
            byte i = 0;
            do
            {
                try
                {
                    switch (chkBaudRate)
                    {
                        case false:     //ボーレート切り替えUSB経由の場合
                            // mBaudRate is the combo index, so for example 7 opens at 57600; an
                            // index outside 0 to 9 leaves BaudRate unchanged.
                            switch (mBaudRate)
                            {
                                case 0: SerialPort.BaudRate = 1200; break;
                                case 1: SerialPort.BaudRate = 2400; break;
                                case 2: SerialPort.BaudRate = 4800; break;
                                case 3: SerialPort.BaudRate = 9600; break;
                                case 4: SerialPort.BaudRate = 19200; break;
                                case 5: SerialPort.BaudRate = 28800; break;
                                case 6: SerialPort.BaudRate = 38400; break;
                                case 7: SerialPort.BaudRate = 57600; break;
                                case 8: SerialPort.BaudRate = 115200; break;
                                case 9: SerialPort.BaudRate = 230400; break;
                            }
                            break;
                        case true:      //USB-シリアル変換対応
                            // Forced speed for this case, ignoring mBaudRate.
                            SerialPort.BaudRate = 9600;
                            break;
                    }
                    switch (mDataBits)
                    {
                        case 0: SerialPort.DataBits = 8; break;
                        default: SerialPort.DataBits = 7; break;
                    }
                    switch (mParity)
                    {
                        case 0: SerialPort.Parity = System.IO.Ports.Parity.None; break;
                        case 1: SerialPort.Parity = System.IO.Ports.Parity.Even; break;
                        default: SerialPort.Parity = System.IO.Ports.Parity.Odd; break;
                    }
                    switch (mStopBits)
                    {
                        case 0: SerialPort.StopBits = System.IO.Ports.StopBits.One; break;
                        default: SerialPort.StopBits = System.IO.Ports.StopBits.Two; break;
                    }
                    switch (mHandShake)
                    {
                        case 0: SerialPort.Handshake = System.IO.Ports.Handshake.None; break;
                        case 1: SerialPort.Handshake = System.IO.Ports.Handshake.RequestToSend; break;
                    }
                    // Blocking reads and writes give up after five seconds with a
                    // TimeoutException.
                    SerialPort.ReadTimeout = 5000;
                    SerialPort.WriteTimeout = 5000;
                    SerialPort.PortName = mComNo;

                    // Open throws if the port cannot be opened; the catch below counts the
                    // attempt, waits a second and shows the message before the next try.
                    SerialPort.Open();
                    // Dropping buffered bytes before the first command keeps earlier traffic out
                    // of the CMD check.
                    SerialPort.DiscardInBuffer();
                    SerialPort.DiscardOutBuffer();

                    // Set before the write so the receive handler looks for the CMD reply.
                    fSend = Send_CmdModeStart;
                    // This returns true only when the reply contains CMD followed by CRLF; then
                    // the settings are read, otherwise the Set button stays disabled.
                    if (fnc_Write("$$$", 3) == true)
                    {
                        // Pause after entering command mode before the first query is sent.
                        System.Threading.Thread.Sleep(500);
                        Btn_Set.Enabled = true;
                        GetSetting();
                    }
                    else
                    {
                        Btn_Set.Enabled = false;
                    }

                    // Leaves the loop after one successful open, whether or not the CMD exchange
                    // succeeded.
                    i = 10;
                }
                catch (Exception exc)
                {
                    // After five failures i reaches 5 and the loop gives up, so the user can see
                    // up to five error boxes.
                    i++;

                    System.Threading.Thread.Sleep(1000);

                    MessageBox.Show(exc.Message, "オープンエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            } while (i < 5);
        }

        //######################################
        //### 各コントロール初期化
        //######################################
        private void BT60Setting_Load(object sender, EventArgs e)
        {
            // Start state: no command pending, last reply counted as failed, firmware assumed to
            // be 4.77 until the version reply says otherwise.
            fSend = Send_None;
            fRecv = Recv_NG;
            fVersion = 477;
            fSetting = false;
            fDipSw = false;
            // Must exist before SerialOpen, since fnc_Write resets it and waits on it; it starts
            // unsignalled.
            hEvent = new System.Threading.ManualResetEvent(false);

            //ウィンドウサイズ固定
            MaximizeBox = false;
            // Hidden while the port opens and the settings are read; shown again at the end
            // however the open went.
            Visible = false;

            fSetFinish = false;

            // Index 0 is slave and 1 master, the order used by the mode parser and Btn_Mode_Click.
            Cmb_Mode.Items.Add("スレーブ");
            Cmb_Mode.Items.Add("マスター");
            // Setting SelectedIndex fires Cmb_Mode_SelectedIndexChanged, which hides the remote
            // address box and its label for slave mode.
            Cmb_Mode.SelectedIndex = 0;
            Cmb_Mode.Hide();

            // The order must match the switch in SerialOpen and the SU commands in SetSetting;
            // index 3 is 9600, the default selected below.
            Cmb_BaudRate.Items.Add("1200");
            Cmb_BaudRate.Items.Add("2400");
            Cmb_BaudRate.Items.Add("4800");
            Cmb_BaudRate.Items.Add("9600");
            Cmb_BaudRate.Items.Add("19200");
            Cmb_BaudRate.Items.Add("28800");
            Cmb_BaudRate.Items.Add("38400");
            Cmb_BaudRate.Items.Add("57600");
            Cmb_BaudRate.Items.Add("115200");
            Cmb_BaudRate.Items.Add("230400");
            Cmb_BaudRate.SelectedIndex = 3;

            // Index 0 is 8 bits and 1 is 7; for firmware 6.15 and 6.30 the version reply later
            // hides this combo and shows a fixed 8 in Lbl_DataBits.
            Cmb_DataBits.Items.Add("8");
            Cmb_DataBits.Items.Add("7");
            Cmb_DataBits.SelectedIndex = 0;
            Cmb_DataBits.Show();
            Lbl_DataBits.Hide();

            // Index 0 none, 1 even, 2 odd, matching the SL,N, SL,E and SL,O commands.
            Cmb_Parity.Items.Add("なし");
            Cmb_Parity.Items.Add("偶数");
            Cmb_Parity.Items.Add("奇数");
            Cmb_Parity.SelectedIndex = 0;

            // Index 0 is one stop bit and 1 is two.
            Cmb_StopBits.Items.Add("1");
            Cmb_StopBits.Items.Add("2");
            Cmb_StopBits.SelectedIndex = 0;

            try
            {
                //*****************
                //****  OPEN  *****
                //*****************
                SerialOpen();

                //------------------
                //ディップスイッチが
                //ON の場合
                //------------------
                if (fDipSw == true)
                {
                    // Shown after the settings have been read, only when the DIP switch reply was
                    // ON.
                    Msg MsgForm = new Msg();
                    MsgForm.ShowDialog();
                }
            }
            catch (System.TimeoutException TimeoutExc)
            {
                // Disables writing when the open sequence ended in a timeout.
                Btn_Set.Enabled = false;

                //マルチスレッドタイムアウトエラー時表示
                MessageBox.Show(TimeoutExc.Message, "タイムアウトエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception exc)
            {
                Btn_Set.Enabled = false;

                //マルチスレッドエラー時表示
                MessageBox.Show(exc.Message, "受信エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Shows the form and restores it from the minimized state the designer gives it.
            Visible = true;
            this.WindowState = FormWindowState.Normal;
        }

        //######################################
        //### データ送信
        //######################################
        private bool fnc_Write(string strData, int DataLength)
        {
            // Commands are ASCII, so shift_jis gives one byte per character and DataLength equals
            // the string length; for example "GB\r\n" is 4 bytes.
            Encoding enc = Encoding.GetEncoding("shift_jis");
            byte[] data = enc.GetBytes(strData);

            //受信バッファ初期化
            SerialPort.DiscardInBuffer();
            // Clearing both buffers keeps bytes left from an earlier reply from being taken as
            // this one.
            SerialPort.DiscardOutBuffer();

            // Reset before writing, because the reply can arrive while Write is still returning; a
            // signal left over from the previous command would otherwise end the wait at once.
            hEvent.Reset();
            // Only the first DataLength bytes of the encoded command are sent.
            SerialPort.Write(data, 0, DataLength);

            string strmsg;

            //データ受信待ち(ダウンロード中の場合はタイムアウトなし)
            if (fSend == Send_GetSetting || fSend == Send_GetStopBits)
            {
                // The settings dump and the stop-bits query wait with no time limit; if their
                // reply never signals hEvent, the UI thread stays blocked here.
                hEvent.WaitOne();
            }
            else if (fSend == Send_Reboot)
            {
                // A reboot never checks fRecv: it waits one second at 1200 or 2400 baud and two
                // seconds otherwise, then reports success whether or not "Reboot" came back.
                switch (SerialPort.BaudRate)
                {
                    case (1200):
                    case (2400):
                        hEvent.WaitOne(1000);
                        System.Threading.Thread.Sleep(100);
                        return true;
                    default:
                        hEvent.WaitOne(2000);
                        System.Threading.Thread.Sleep(100);
                        return true;
                }
            }
            else
            {
                // All other commands wait up to 50 seconds. On timeout fSend is set to Send_None,
                // so a late reply makes the receive loop stop at its first chunk.
                if (hEvent.WaitOne(50000) == false)
                {
                    // The message carries the numeric fSend, for example 11 for a baud-rate write.
                    strmsg = string.Format("タイムアウトエラー({0:D})", fSend);
                    fSend = Send_None;
                    MessageBox.Show(strmsg, "REX-BT60HID", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            //データ受信エラーチェック
            if (fRecv == Recv_NG)
            {
                // fRecv is read only after the signal, so it reflects the parse of this reply; the
                // number shows which command failed.
                strmsg = string.Format("受信データエラー({0:D})", fSend);
                MessageBox.Show(strmsg, "REX-BT60HID", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Short gap before the caller sends its next command.
            System.Threading.Thread.Sleep(100);
            return true;
        }

        //######################################
        //### 初期値取得
        //######################################
        public void GetSetting()
        {
            try
            {
                // Progress moves in steps of 12 per query, from 0 through 96, then jumps to the
                // bar's Maximum.
                ComForm.SetProg(ComForm.Prg_Bar, 0);    //プログレスバー表示

                //*****************************
                //***  Firmware version取得 ***
                //*****************************
                fSend = Send_GetFirmVersion;
                // The version is read first because fVersion, set by its reply, decides below
                // whether data bits are queried. Any failed query jumps to ExitM and skips the
                // rest.
                if (fnc_Write("V,\r\n", 4) == false) goto ExitM;

                ComForm.SetProg(ComForm.Prg_Bar, 12);    //プログレスバー表示

                //*******************************
                //***  BluetoothAdrs1取得      ***
                //*******************************
                fSend = Send_GetBluetoothAdrs;
                if (fnc_Write("GB\r\n", 4) == false) goto ExitM;

                ComForm.SetProg(ComForm.Prg_Bar, 24);    //プログレスバー表示

                //*******************************
                //***  Mode取得                ***
                //*******************************
                fSend = Send_GetMode;
                if (fnc_Write("GM\r\n", 4) == false) goto ExitM;

                ComForm.SetProg(ComForm.Prg_Bar, 36);    //プログレスバー表示

                //*******************************
                //***  BaudRate取得            ***
                //*******************************
                fSend = Send_GetBaudRate;
                if (fnc_Write("GU\r\n", 4) == false) goto ExitM;

                ComForm.SetProg(ComForm.Prg_Bar, 48);    //プログレスバー表示

                //*******************************
                //***  DataBits取得            ***
                //*******************************
                if (fVersion == 477)
                {
                    // Only asked when fVersion is 477, which also covers a version reply that was
                    // not recognised.
                    fSend = Send_GetDataBits;
                    if (fnc_Write("G7\r\n", 4) == false) goto ExitM;
                }
                ComForm.SetProg(ComForm.Prg_Bar, 60);    //プログレスバー表示

                //*******************************
                //***  Parity取得              ***
                //*******************************
                fSend = Send_GetParity;
                if (fnc_Write("GL\r\n", 4) == false) goto ExitM;

                ComForm.SetProg(ComForm.Prg_Bar, 72);    //プログレスバー表示

                //*******************************
                //***  StopBits取得            ***
                //*******************************
                fSend = Send_GetStopBits;
                // This query waits without a timeout inside fnc_Write.
                if (fnc_Write("GQ\r\n", 4) == false) goto ExitM;

                ComForm.SetProg(ComForm.Prg_Bar, 84);    //プログレスバー表示

                //*******************************
                //***  BluetoothAdrs1取得(接続先）
                //*******************************
                fSend = Send_GetBluetoothAdrs_Master;
                if (fnc_Write("GR\r\n", 4) == false) goto ExitM;

                ComForm.SetProg(ComForm.Prg_Bar, 96);    //プログレスバー表示

                //*******************************
                //***  ディップスイッチ取得     ***
                //*******************************
                fSend = Send_GetDIPSW;
                // The reply sets fDipSw, which Load checks once SerialOpen returns.
                if (fnc_Write("&\r\n", 3) == false) goto ExitM;

                ComForm.SetProg(ComForm.Prg_Bar, ComForm.Prg_Bar.Maximum);    //プログレスバー表示
            }
            catch (System.TimeoutException TimeoutExc)
            {
                //マルチスレッドタイムアウトエラー時表示
                MessageBox.Show(TimeoutExc.Message, "タイムアウトエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception exc)
            {
                //マルチスレッドエラー時表示
                MessageBox.Show(exc.Message, "受信エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        // Reached by fall-through after a complete read as well as by goto, so the Set button is
        // disabled when this returns; the combo updates queued by the receive handler run
        // afterwards, and their change handlers may enable it again.
        ExitM:
            Btn_Set.Enabled = false;
        }

        //######################################
        //### 通信設定処理
        //######################################
        private void SetSetting(System.Object sender, System.EventArgs e)
        {
            //---------------------------------
            //FW Ver4.77では 7/n/1の設定はできない
            //---------------------------------
            if ((fVersion == 477) && (Cmb_DataBits.SelectedIndex == 1) && (Cmb_Parity.SelectedIndex == 0) && (Cmb_StopBits.SelectedIndex == 0))
            {
                // Checked before anything is sent: 7 data bits (index 1) with no parity (index 0)
                // and one stop bit (index 0) is refused on firmware 4.77.
                MessageBox.Show("ファームウェアVer4.77では\n[データビット:7][パリティ:なし][ストップビット:1]\nの組み合わせはご使用いただけません。", "設定エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            try
            {
                //*******************************
                //***  ボーレート設定          ***
                //*******************************
                bool flg = false;
                // Each write below follows one pattern: set fSend, send, and on failure put the
                // control back to the stored value and stop; on success store the new index. A
                // failure part way leaves the earlier settings written and the later ones unsent.
                fSend = Send_SetBaudRate;
                // Each SU command is 5 characters plus CRLF, hence 7 bytes; for example index 4
                // sends "SU,19" and index 8 sends "SU,11".
                switch (Cmb_BaudRate.SelectedIndex)
                {
                    case 0: flg = fnc_Write("SU,12\r\n", 7); break;
                    case 1: flg = fnc_Write("SU,24\r\n", 7); break;
                    case 2: flg = fnc_Write("SU,48\r\n", 7); break;
                    case 3: flg = fnc_Write("SU,96\r\n", 7); break;
                    case 4: flg = fnc_Write("SU,19\r\n", 7); break;
                    case 5: flg = fnc_Write("SU,28\r\n", 7); break;
                    case 6: flg = fnc_Write("SU,38\r\n", 7); break;
                    case 7: flg = fnc_Write("SU,57\r\n", 7); break;
                    case 8: flg = fnc_Write("SU,11\r\n", 7); break;
                    case 9: flg = fnc_Write("SU,23\r\n", 7); break;
                }
                if (flg == false)
                {
                    // Rolling back fires Cmb_BaudRate_SelectedIndexChanged, which recomputes the
                    // Set button.
                    Cmb_BaudRate.SelectedIndex = mBaudRate;
                    goto ExitM;
                }
                // Stored only after AOK, so mBaudRate follows what the device accepted.
                mBaudRate = Convert.ToByte(Cmb_BaudRate.SelectedIndex);

                //*******************************
                //***  DataBits設定            ***
                //*******************************
                if (fVersion == 477)
                {
                    // Skipped on 6.15 and 6.30, where the data-bits combo is disabled and the
                    // value is fixed at 8.
                    flg = false;
                    fSend = Send_SetDataBits;
                    switch (Cmb_DataBits.SelectedIndex)
                    {
                        case 0: flg = fnc_Write("S7,0\r\n", 6); break;
                        case 1: flg = fnc_Write("S7,1\r\n", 6); break;
                    }
                    if (flg == false)
                    {
                        Cmb_DataBits.SelectedIndex = mDataBits;
                        goto ExitM;
                    }
                    mDataBits = Convert.ToByte(Cmb_DataBits.SelectedIndex);
                }

                //*******************************
                //***  Parity設定              ***
                //*******************************
                flg = false;
                fSend = Send_SetParity;
                switch (Cmb_Parity.SelectedIndex)
                {
                    case 0: flg = fnc_Write("SL,N\r\n", 6); break;
                    case 1: flg = fnc_Write("SL,E\r\n", 6); break;
                    case 2: flg = fnc_Write("SL,O\r\n", 6); break;
                }
                if (flg == false)
                {
                    Cmb_Parity.SelectedIndex = mParity;
                    goto ExitM;
                }
                mParity = Convert.ToByte(Cmb_Parity.SelectedIndex);

                //*******************************
                //***  StopBits設定            ***
                //*******************************
                flg = false;
                fSend = Send_SetStopBits;
                switch (Cmb_StopBits.SelectedIndex)
                {
                    case 0: flg = fnc_Write("SQ,0\r\n", 6); break;
                    // Two stop bits are sent as "SQ,256", 8 bytes with CRLF; the query side maps a
                    // "100" reply to the same index.
                    case 1: flg = fnc_Write("SQ,256\r\n", 8); break;
                }
                if (flg == false)
                {
                    Cmb_StopBits.SelectedIndex = mStopBits;
                    goto ExitM;
                }
                mStopBits = Convert.ToByte(Cmb_StopBits.SelectedIndex);

                //*******************************
                //***  BluetoothAdrs2設定      ***
                //***  接続先
                //*******************************
                if ((Cmb_Mode.SelectedIndex == 1) && (Txt_BluetoothAdrs_Master.Text.Length > 0) && (Txt_BluetoothAdrs_Master.Text != "NONE SET"))
                {
                    // Sent only in master mode (index 1) with a non-empty box that does not read
                    // "NONE SET". The length is 3 for "SR," plus the text plus 2 for CRLF, for
                    // example 17 bytes for a 12-character address.
                    fSend = Send_SetBluetoothAdrs_Master;
                    if (fnc_Write("SR," + Txt_BluetoothAdrs_Master.Text + "\r\n", 3 + Txt_BluetoothAdrs_Master.TextLength + 2) == false)
                    {
                        Txt_BluetoothAdrs_Master.Text = mBluetoothAdrs_Master;
                        goto ExitM;
                    }
                    mBluetoothAdrs_Master = Txt_BluetoothAdrs_Master.Text;
                }


                //*******************************
                //***  630多進出力HID設定      ***
                //*******************************
                //---------------
                //***HID有効化***
                //---------------
                if (fVersion == 630)
                {
                    // On 6.30 the settings write ends with the two mode commands, each judged by
                    // AOK like any Send_SetMode.
                    fSend = Send_SetMode;
                    if (fnc_Write("S~,6\r\n", 6) == false) goto ExitM;

                    //---------------
                    //***HIDﾓｰﾄﾞ設定***
                    //---------------
                    fSend = Send_SetMode;
                    if (fnc_Write("SM,6\r\n", 6) == false) goto ExitM;
                }

                fSetting = true;
                fSetFinish = true;
                MessageBox.Show("REX-BT60HIDの設定を変更しました", "REX-BT60HID", MessageBoxButtons.OK);
                // The stored values now equal the controls, so Btn_Exit_Click takes its unchanged
                // branch, skips the HID prompt because fSetFinish is true, reboots, closes the
                // port and closes both forms.
                Btn_Exit_Click(sender, e);
            }
            catch (System.TimeoutException TimeoutExc)
            {
                //マルチスレッドタイムアウトエラー時表示
                MessageBox.Show(TimeoutExc.Message, "タイムアウトエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception exc)
            {
                //マルチスレッドエラー時表示
                MessageBox.Show(exc.Message, "受信エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        // Also reached by fall-through after success; the exit path has closed the port by then,
        // so the button is left as it is.
        ExitM:
            if (SerialPort.IsOpen == true)
            {
                Btn_Set.Enabled = false;
            }
        }

        //######################################
        //### 設定ボタン
        //######################################
        private void Btn_Set_Click(object sender, EventArgs e)
        {
            // Both buttons stay disabled while commands run so a second click cannot start another
            // exchange.
            Btn_Set.Enabled = false;
            Btn_Exit.Enabled = false;

            //---------------------
            //RS232 設定変更時
            //---------------------
            DialogResult dlgresult = MessageBox.Show("HIDモードへ変更を行います。\nこの設定を行うと、このREX-BT60HIDとの通信は切断されます。\n以降の設定変更を行う場合は、\n本製品の初期化から始める必要があります。\n設定を完了しますか？", "REX-BT60HID", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            if (dlgresult == DialogResult.No)
            {
                // Declining sends nothing and restores both buttons.
                Btn_Set.Enabled = true;
                Btn_Exit.Enabled = true;
                return;
            }
            SetSetting(sender, e);
            // The Set button is left in whatever state SetSetting leaves it.
            Btn_Exit.Enabled = true;
        }

        //######################################
        //### 終了ボタン
        //######################################
        private void Btn_Exit_Click(object sender, EventArgs e)
        {
            // Records that HID mode was restored here, the only case on this branch where the
            // reset dialog is shown.
            bool flg = false;

            // Unchanged means every control equals its stored m* value; the remote address is
            // compared as text.
            if ((mBaudRate == Cmb_BaudRate.SelectedIndex) &&
                (mDataBits == Cmb_DataBits.SelectedIndex) &&
                (mParity == Cmb_Parity.SelectedIndex) &&
                (mStopBits == Cmb_StopBits.SelectedIndex) &&
                (mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text))
            {
                //------------------
                //通信設定未変更
                //------------------
                if (SerialPort.IsOpen == true)
                {
                    if (fSetFinish == false)
                    { //設定変更完了していない場合、コマンドモードからの終了確認ダイアログ

                        // Without a completed setting, the user can still send S~,6 and SM,6 to
                        // put the adapter back into HID before the reboot.
                        DialogResult dlgresult = MessageBox.Show("設定変更していませんが\nHIDに戻しますか？", "REX-BT60HID", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                        if (dlgresult == DialogResult.Yes)
                        { //HIDにModeを戻してコマンドモード終了
                            fSend = Send_SetMode;
                            fnc_Write("S~,6\r\n", 6);
                            fSend = Send_SetMode;
                            fnc_Write("SM,6\r\n", 6);
                            flg = true;
                        }
                    }
                    // The reboot is sent on this branch whether or not HID was restored, then the
                    // port closes.
                    fSend = Send_Reboot;
                    fnc_Write("R,1\r\n", 5);

                    SerialPort.Close();
                }

                if (flg == true)
                { //変更完了していない場合、リセット確認ダイアログ
                    MsgHIDReset MsgForm = new MsgHIDReset();
                    MsgForm.ShowDialog();
                    // A Return of 0 cancels the exit; the port has already been closed at this
                    // point.
                    if (MsgForm.Return == 0)
                    {
                        MsgForm.Close();
                        return;
                    }
                    MsgForm.Close();
                }
                // ComForm is cleared before Close so that BT60Setting_FormClosing, which runs
                // inside this.Close, does not ask again.
                if (ComForm != null) ComForm.Close();
                ComForm = null;
                //親フォームクローズ
                this.Close();
            }
            else
            { //通信設定面の項目が変更されている場合

                // After Yes the adapter is put back into HID mode and rebooted; the unsent control
                // values are not written.
                DialogResult dlgresult = MessageBox.Show("通信設定が反映されていません。\n(変更箇所を反映させるには[設定]をクリックしてください。)\n終了してもよろしいですか？", "REX-BT60HID", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                if (dlgresult == DialogResult.Yes)
                {
                    //---------------------------
                    //シリアル経由でポートOPEN時
                    //---------------------------
                    if (SerialPort.IsOpen == true)
                    {
                        //HIDにModeを戻してオープン
                        fSend = Send_SetMode;
                        fnc_Write("S~,6\r\n", 6);
                        fSend = Send_SetMode;
                        fnc_Write("SM,6\r\n", 6);

                        fSend = Send_Reboot;
                        fnc_Write("R,1\r\n", 5);

                        //COMポートクローズ
                        SerialPort.Close();
                    }

                    //変更完了していない場合、リセット確認ダイアログ
                    MsgHIDReset MsgForm = new MsgHIDReset();
                    // Unlike the unchanged branch, the reset dialog is shown on every confirmed
                    // exit here.
                    MsgForm.ShowDialog();
                    if (MsgForm.Return == 0)
                    {
                        MsgForm.Close();
                        return;
                    }
                    MsgForm.Close();
                    if (ComForm != null) ComForm.Close();
                    ComForm = null;
                    //親フォームクローズ
                    this.Close();
                }
            }
        }

        private delegate void SetTextCallback(TextBox textBox, string text);
        /// <summary>
        /// Called from the receive thread: off the UI thread the call is re-posted to the form with
        /// BeginInvoke and returns at once. BeginInvoke matters because while a command is pending
        /// the UI thread is blocked in fnc_Write's wait on hEvent; the posted update runs after
        /// that wait ends.
        /// </summary>
        private void SetText(TextBox textBox, string text)
        {
            // InvokeRequiredが変更を求めている場合 
            if (textBox.InvokeRequired)
            {
                SetTextCallback d = new SetTextCallback(SetText);
                this.BeginInvoke(d, new object[] { textBox, text });
            }
            else
            {
                textBox.Text = text;
            }
        }

        private delegate void SetLblCallback(Label Lbl, string text);
        /// <summary>
        /// Same BeginInvoke pattern as SetText, for a label's text.
        /// </summary>
        private void SetLbl(Label Lbl, string text)
        {
            // InvokeRequiredが変更を求めている場合 
            if (Lbl.InvokeRequired)
            {
                SetLblCallback d = new SetLblCallback(SetLbl);
                this.BeginInvoke(d, new object[] { Lbl, text });
            }
            else
            {
                Lbl.Text = text;
            }
        }

        private delegate void VisableTextCallback(TextBox textBox, bool fVisible);
        /// <summary>
        /// Same BeginInvoke pattern, for a text box's visibility.
        /// </summary>
        private void VisableText(TextBox textBox, bool fVisible)
        {
            // InvokeRequiredが変更を求めている場合 
            if (textBox.InvokeRequired)
            {
                VisableTextCallback d = new VisableTextCallback(VisableText);
                this.BeginInvoke(d, new object[] { textBox, fVisible });
            }
            else
            {
                textBox.Visible = fVisible;
            }
        }

        private delegate void VisableLabelCallback(Label LabelBox, bool fVisible);
        /// <summary>
        /// Same BeginInvoke pattern, for a label's visibility.
        /// </summary>
        private void VisableLabel(Label LabelBox, bool fVisible)
        {
            // InvokeRequiredが変更を求めている場合 
            if (LabelBox.InvokeRequired)
            {
                VisableLabelCallback d = new VisableLabelCallback(VisableLabel);
                this.BeginInvoke(d, new object[] { LabelBox, fVisible });
            }
            else
            {
                LabelBox.Visible = fVisible;
            }
        }

        private delegate void VisableComboCallback(ComboBox CmbBox, bool fVisible);
        /// <summary>
        /// Same BeginInvoke pattern, for a combo box's visibility.
        /// </summary>
        private void VisableCmb(ComboBox CmbBox, bool fVisible)
        {
            // InvokeRequiredが変更を求めている場合 
            if (CmbBox.InvokeRequired)
            {
                VisableComboCallback d = new VisableComboCallback(VisableCmb);
                this.BeginInvoke(d, new object[] { CmbBox, fVisible });
            }
            else
            {
                CmbBox.Visible = fVisible;
            }
        }

        private delegate void SetComboCallback(ComboBox CmbBox, int index);
        /// <summary>
        /// Same BeginInvoke pattern; 255 is a sentinel that disables the combo instead of selecting
        /// an item, used for the fixed data bits of 6.15 and 6.30.
        /// </summary>
        private void SetCombo(ComboBox CmbBox, int index)
        {
            // InvokeRequiredが変更を求めている場合 
            if (CmbBox.InvokeRequired)
            {
                SetComboCallback d = new SetComboCallback(SetCombo);
                this.BeginInvoke(d, new object[] { CmbBox, index });
            }
            else
            {
                if (index == 255)
                {
                    CmbBox.Enabled = false;
                }
                else
                {
                    // Setting SelectedIndex fires the combo's change handler on the UI thread,
                    // which may toggle the Set button.
                    CmbBox.SelectedIndex = index;
                }
            }
        }

        /// <summary>
        /// Runs on the port's worker thread, not the UI thread, so every control update goes
        /// through the SetText/SetLbl/SetCombo/Visable* helpers. It collects one reply, judges it
        /// by the current fSend, sets fRecv and then signals hEvent so that fnc_Write stops
        /// waiting. A rejected command ("?") or an exception also signals hEvent, with fRecv NG. A
        /// settings dump without "Rem=" is not signalled and leaves fnc_Write waiting forever.
        /// </summary>
        private void SerialPort_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            try
            {
                //送受信データ格納場所指定
                byte[] byteRxData = new byte[256];
                // Write position in the 256-byte buffer; each poll appends after the previous
                // chunk.
                byte byteRxPoint = 0;
                byte byteRxByte = 0;
                int index = 0;
                int s = 0;
                string strmsg;
                string strtemp;

                // Counts chunks that end in LF during a settings dump; the dump is treated as
                // complete at 11.
                byte lineFeeds = 0;
                // Counts consecutive empty polls while waiting for the DIP switch reply.
                byte emptyPolls = 0;

                while (true)
                {
                    //*********************************
                    //***      データ取得
                    //*********************************
                    byteRxByte = (byte)SerialPort.BytesToRead;
                    // Takes only the bytes already buffered, appending them at byteRxPoint.
                    SerialPort.Read(byteRxData, byteRxPoint, byteRxByte);
                    byteRxPoint += byteRxByte;
                    // A reply is treated as complete when a poll 50 ms after the last one finds
                    // nothing new; for example "AOK\r\n" in one chunk followed by an empty poll
                    // ends the loop after about 100 ms.
                    System.Threading.Thread.Sleep(50);
                    if (byteRxByte > 0)
                    {
                        emptyPolls = 0;
                        // A settings dump keeps reading through pauses until the 11th chunk ending
                        // in LF.
                        if (fSend == Send_GetSetting)
                        {
                            if (byteRxData[byteRxPoint - 1] == 0x0A)
                            {
                                lineFeeds++;
                            }
                            if (lineFeeds == 11)
                            {
                                break;
                            }
                        }
                        else if (fSend == Send_None)
                        {
                            // With no command pending or after a timeout, the loop stops at the
                            // first chunk without waiting for more.
                            break;

                        }

                    }
                    else
                    {
                        // The DIP switch reply tolerates up to 20 empty polls, about one second of
                        // silence, before the loop stops; every other command stops at the first
                        // empty poll.
                        if (fSend == Send_GetDIPSW)
                        {
                            emptyPolls++;
                            if (emptyPolls == 20)
                            {
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                //*********************************
                //***   受信データ解析
                //*********************************
                //---------------------
                //受信データチェック
                //---------------------
                fRecv = Recv_NG;
                // Decodes the whole 256-byte buffer, so the string is 256 characters with NUL
                // padding after the reply; the fixed-length Substring checks below have room even
                // for short replies.
                strmsg = Encoding.GetEncoding("shift_jis").GetString(byteRxData);
                // Single-value replies are taken from the start of the buffer up to the first
                // CRLF.
                const byte StartPoint = 0;

                // A lone "?" line is the adapter rejecting the command. hEvent is signalled with
                // fRecv still NG, so fnc_Write reports a receive error at once.
                if ((strmsg.Substring(0, 3) == "?\r\n") && (byteRxPoint == 3))
                {
                    hEvent.Set();
                    return;
                }
                // fRecv was set to NG just above, so a branch has to recognise the reply to make
                // it OK.
                switch (fSend)
                {
                    case Send_CmdModeStart:
                        if (strmsg.Substring(0, 5) == "CMD\r\n")
                        {
                            fRecv = Recv_OK;
                        }
                        else
                        {
                            fRecv = Recv_NG;
                            // CMD may follow other bytes; a match at index 0 was already handled
                            // above, so only a later match is checked.
                            index = strmsg.IndexOf("CMD");
                            if (index > 0)
                            {
                                strtemp = strmsg.Substring(index, strmsg.Length - index);
                                if (strtemp.Substring(0, 5) == "CMD\r\n")
                                {
                                    fRecv = Recv_OK;
                                }
                            }

                        }
                        hEvent.Set();
                        break;

                    case Send_CmdModeStop:
                        if (strmsg.Substring(0, 5) == "END\r\n")
                        {
                            fRecv = Recv_OK;
                        }
                        else
                        {
                            fRecv = Recv_NG;
                            // Same search as for CMD, this time for END.
                            index = strmsg.IndexOf("END");
                            if (index > 0)
                            {
                                strtemp = strmsg.Substring(index, strmsg.Length - index);
                                if (strtemp.Substring(0, 5) == "END\r\n")
                                {
                                    fRecv = Recv_OK;
                                }
                            }

                        }
                        hEvent.Set();
                        break;

                    case Send_GetSetting:

                        // Each field is found by its key, and its value runs from the end of the
                        // key to the next CRLF; for "BTA=XYZ\r\n", s is 7 and the value is the 3
                        // characters after "BTA=".
                        index = strmsg.IndexOf("BTA=");
                        if (index > 0)
                        {
                            strtemp = strmsg.Substring(index, strmsg.Length - index);
                            s = strtemp.IndexOf("\r\n");
                            strtemp = strmsg.Substring(index + 4, s - 4);
                            SetLbl(Lbl_BluetoothAdrs, strtemp);
                        }

                        //ボーレート取得
                        index = strmsg.IndexOf("Baudrt(SW4)=");
                        // Speeds above 9600 are reported in short forms such as "19.2" or "115K",
                        // each mapped to its combo index.
                        if (index > 0)
                        {
                            strtemp = strmsg.Substring(index, strmsg.Length - index);
                            s = strtemp.IndexOf("\r\n");
                            strtemp = strmsg.Substring(index + 12, s - 12);
                            if (strtemp == "1200")
                            {
                                SetCombo(Cmb_BaudRate, 0);
                            }
                            else if (strtemp == "2400")
                            {
                                SetCombo(Cmb_BaudRate, 1);
                            }
                            else if (strtemp == "4800")
                            {
                                SetCombo(Cmb_BaudRate, 2);
                            }
                            else if (strtemp == "9600")
                            {
                                SetCombo(Cmb_BaudRate, 3);
                            }
                            else if (strtemp == "19.2")
                            {
                                SetCombo(Cmb_BaudRate, 4);
                            }
                            else if (strtemp == "28.8")
                            {
                                SetCombo(Cmb_BaudRate, 5);
                            }
                            else if (strtemp == "38.4")
                            {
                                SetCombo(Cmb_BaudRate, 6);
                            }
                            else if (strtemp == "57.6")
                            {
                                SetCombo(Cmb_BaudRate, 7);
                            }
                            else if (strtemp == "115K")
                            {
                                SetCombo(Cmb_BaudRate, 8);
                            }
                            else if (strtemp == "230K")
                            {
                                SetCombo(Cmb_BaudRate, 9);
                            }
                        }
                        else
                        {
                            index = strmsg.IndexOf("Baudrt=");
                            // Fallback key when the dump has no "(SW4)" form; the mapping is the
                            // same.
                            if (index > 0)
                            {
                                strtemp = strmsg.Substring(index, strmsg.Length - index);
                                s = strtemp.IndexOf("\r\n");
                                strtemp = strmsg.Substring(index + 7, s - 7);
                                if (strtemp == "1200")
                                {
                                    SetCombo(Cmb_BaudRate, 0);
                                }
                                else if (strtemp == "2400")
                                {
                                    SetCombo(Cmb_BaudRate, 1);
                                }
                                else if (strtemp == "4800")
                                {
                                    SetCombo(Cmb_BaudRate, 2);
                                }
                                else if (strtemp == "9600")
                                {
                                    SetCombo(Cmb_BaudRate, 3);
                                }
                                else if (strtemp == "19.2")
                                {
                                    SetCombo(Cmb_BaudRate, 4);
                                }
                                else if (strtemp == "28.8")
                                {
                                    SetCombo(Cmb_BaudRate, 5);
                                }
                                else if (strtemp == "38.4")
                                {
                                    SetCombo(Cmb_BaudRate, 6);
                                }
                                else if (strtemp == "57.6")
                                {
                                    SetCombo(Cmb_BaudRate, 7);
                                }
                                else if (strtemp == "115K")
                                {
                                    SetCombo(Cmb_BaudRate, 8);
                                }
                                else if (strtemp == "230K")
                                {
                                    SetCombo(Cmb_BaudRate, 9);
                                }
                            }

                        }

                        //パリティ＆データビット取得
                        index = strmsg.IndexOf("Parity=");
                        // Parity and data bits share one line: a " - 7BIT" suffix selects 7 bits,
                        // and odd is padded as "Odd " so the match includes the spaces.
                        if (index > 0)
                        {
                            strtemp = strmsg.Substring(index, strmsg.Length - index);
                            s = strtemp.IndexOf("\r\n");
                            strtemp = strmsg.Substring(index + 7, s - 7);
                            if (strtemp == "None")
                            {
                                SetCombo(Cmb_Parity, 0);
                                SetCombo(Cmb_DataBits, 0);
                            }
                            else if (strtemp == "Even")
                            {
                                SetCombo(Cmb_Parity, 1);
                                SetCombo(Cmb_DataBits, 0);
                            }
                            else if (strtemp == "Odd ")
                            {
                                SetCombo(Cmb_Parity, 2);
                                SetCombo(Cmb_DataBits, 0);
                            }
                            else if (strtemp == "None - 7BIT")
                            {
                                SetCombo(Cmb_Parity, 0);
                                SetCombo(Cmb_DataBits, 1);
                            }
                            else if (strtemp == "Even - 7BIT")
                            {
                                SetCombo(Cmb_Parity, 1);
                                SetCombo(Cmb_DataBits, 1);
                            }
                            else if (strtemp == "Odd  - 7BIT")
                            {
                                SetCombo(Cmb_Parity, 2);
                                SetCombo(Cmb_DataBits, 1);
                            }
                        }

                        //モード取得
                        index = strmsg.IndexOf("Mode  =");
                        // The key has two spaces before "="; "Slav" maps to slave and "Auto" to
                        // master.
                        if (index > 0)
                        {
                            strtemp = strmsg.Substring(index, strmsg.Length - index);
                            s = strtemp.IndexOf("\r\n");
                            strtemp = strmsg.Substring(index + 7, s - 7);
                            if (strtemp == "Slav")
                            {
                                SetCombo(Cmb_Mode, 0);
                                SetLbl(Lbl_Mode, "スレーブ");
                            }
                            else if (strtemp == "Auto")
                            {
                                SetCombo(Cmb_Mode, 1);
                                SetLbl(Lbl_Mode, "マスター");
                            }
                        }

                        //BluetoothAdrs1取得(接続先）
                        index = strmsg.IndexOf("Rem=");
                        if (index > 0)
                        {
                            strtemp = strmsg.Substring(index, strmsg.Length - index);
                            s = strtemp.IndexOf("\r\n");
                            strtemp = strmsg.Substring(index + 4, s - 4);
                            // "NONE SET" becomes an empty box and an empty stored value, so an
                            // unset address compares equal in the change checks.
                            if (strtemp == "NONE SET")
                            {
                                SetText(Txt_BluetoothAdrs_Master, "");
                                mBluetoothAdrs_Master = "";
                            }
                            else
                            {
                                SetText(Txt_BluetoothAdrs_Master, strtemp);
                                mBluetoothAdrs_Master = strtemp;
                            }

                            fRecv = Recv_OK;
                            hEvent.Set();
                        }
                        break;

                    case Send_GetFirmVersion:
                        {
                            // The version is the first 8 characters, such as "Ver 6.15"; any other
                            // text still counts as OK but leaves fVersion unchanged.
                            strtemp = strmsg.Substring(StartPoint, 8);
                            SetLbl(Lbl_FirmVersion, strtemp);
                            if (strtemp.Substring(0, 8) == "Ver 4.77")
                            {
                                fVersion = 477;
                                VisableCmb(Cmb_DataBits, true);
                                VisableLabel(Lbl_DataBits, false);
                            }
                            else if (strtemp.Substring(0, 8) == "Ver 6.15")
                            {
                                fVersion = 615;
                                // 255 disables the data-bits combo, which the fixed label then
                                // replaces.
                                SetCombo(Cmb_DataBits, 255);
                                VisableCmb(Cmb_DataBits, false);
                                VisableLabel(Lbl_DataBits, true);
                                SetLbl(Lbl_DataBits, "8");
                            }
                            else if (strtemp.Substring(0, 8) == "Ver 6.30")
                            {
                                fVersion = 630;
                                SetCombo(Cmb_DataBits, 255);
                                VisableCmb(Cmb_DataBits, false);
                                VisableLabel(Lbl_DataBits, true);
                                SetLbl(Lbl_DataBits, "8");
                            }
                            fRecv = Recv_OK;
                            hEvent.Set();
                        }
                        break;

                    case Send_GetBluetoothAdrs:
                        {
                            index = StartPoint;
                            strtemp = strmsg.Substring(index, strmsg.Length - index);
                            // If the reply has no CRLF, IndexOf returns -1, Substring throws, and
                            // the outer catch shows an error, then signals hEvent with fRecv NG.
                            s = strtemp.IndexOf("\r\n");
                            strtemp = strmsg.Substring(index, s);
                            SetLbl(Lbl_BluetoothAdrs, strtemp);
                            fRecv = Recv_OK;
                            hEvent.Set();
                        }
                        break;

                    case Send_GetMode:
                        {
                            index = StartPoint;
                            strtemp = strmsg.Substring(index, strmsg.Length - index);
                            s = strtemp.IndexOf("\r\n");
                            strtemp = strmsg.Substring(index, s);

                            fRecv = Recv_OK;
                            // "Auto" and "Pair" both show as master with the remote address
                            // visible; any other text is an error and hides it.
                            if (strtemp == "Slav")
                            {
                                SetCombo(Cmb_Mode, 0);
                                SetLbl(Lbl_Mode, "スレーブ");
                                VisableText(Txt_BluetoothAdrs_Master, false);
                                VisableLabel(label8, false);
                            }
                            else if (strtemp == "Auto")
                            {
                                SetCombo(Cmb_Mode, 1);
                                SetLbl(Lbl_Mode, "マスター");
                                VisableText(Txt_BluetoothAdrs_Master, true);
                                VisableLabel(label8, true);
                            }
                            else if (strtemp == "Pair")
                            {
                                SetCombo(Cmb_Mode, 1);
                                SetLbl(Lbl_Mode, "マスター");
                                VisableText(Txt_BluetoothAdrs_Master, true);
                                VisableLabel(label8, true);
                            }
                            else
                            {
                                fRecv = Recv_NG;
                                VisableText(Txt_BluetoothAdrs_Master, false);
                                VisableLabel(label8, false);
                            }
                            hEvent.Set();
                        }
                        break;

                    case Send_GetBaudRate:
                        {
                            index = StartPoint;
                            strtemp = strmsg.Substring(index, strmsg.Length - index);
                            s = strtemp.IndexOf("\r\n");
                            strtemp = strmsg.Substring(index, s);

                            fRecv = Recv_OK;
                            if (strtemp == "1200")
                            {
                                SetCombo(Cmb_BaudRate, 0);
                            }
                            else if (strtemp == "2400")
                            {
                                SetCombo(Cmb_BaudRate, 1);
                            }
                            else if (strtemp == "4800")
                            {
                                SetCombo(Cmb_BaudRate, 2);
                            }
                            else if (strtemp == "9600")
                            {
                                SetCombo(Cmb_BaudRate, 3);
                            }
                            else if (strtemp == "19.2")
                            {
                                SetCombo(Cmb_BaudRate, 4);
                            }
                            else if (strtemp == "28.8")
                            {
                                SetCombo(Cmb_BaudRate, 5);
                            }
                            else if (strtemp == "38.4")
                            {
                                SetCombo(Cmb_BaudRate, 6);
                            }
                            else if (strtemp == "57.6")
                            {
                                SetCombo(Cmb_BaudRate, 7);
                            }
                            else if (strtemp == "115K")
                            {
                                SetCombo(Cmb_BaudRate, 8);
                            }
                            else if (strtemp == "230K")
                            {
                                SetCombo(Cmb_BaudRate, 9);
                            }
                            else if (strtemp == "(0) raw")
                            {
                                // A "(0) raw" reply is shown as index 8, 115200.
                                SetCombo(Cmb_BaudRate, 8);
                            }
                            else
                            {
                                fRecv = Recv_NG;
                            }
                            hEvent.Set();
                        }
                        break;

                    case Send_GetDataBits:
                        {
                            index = StartPoint;
                            strtemp = strmsg.Substring(index, strmsg.Length - index);
                            s = strtemp.IndexOf("\r\n");
                            strtemp = strmsg.Substring(index, s);

                            // "0" is index 0 (8 bits) and "1" index 1 (7 bits), the same values
                            // SetSetting writes with S7.
                            fRecv = Recv_OK;
                            if (strtemp == "0")
                            {
                                SetCombo(Cmb_DataBits, 0);
                            }
                            else if (strtemp == "1")
                            {
                                SetCombo(Cmb_DataBits, 1);
                            }
                            else
                            {
                                fRecv = Recv_NG;
                            }
                            hEvent.Set();
                        }
                        break;

                    case Send_GetParity:
                        {
                            index = StartPoint;
                            strtemp = strmsg.Substring(index, strmsg.Length - index);
                            s = strtemp.IndexOf("\r\n");
                            strtemp = strmsg.Substring(index, s);

                            // The reply uses the same padded forms as the dump, so odd must read
                            // "Odd " with its trailing space.
                            fRecv = Recv_OK;
                            if (strtemp == "None")
                            {
                                SetCombo(Cmb_Parity, 0);
                            }
                            else if (strtemp == "Even")
                            {
                                SetCombo(Cmb_Parity, 1);
                            }
                            else if (strtemp == "Odd ")
                            {
                                SetCombo(Cmb_Parity, 2);
                            }
                            else
                            {
                                fRecv = Recv_NG;
                            }
                            hEvent.Set();
                        }
                        break;

                    case Send_GetStopBits:
                        {
                            // mStopBits is written here directly, unlike the other m* fields that
                            // change only in SetSetting; an unrecognised reply leaves it 0 and
                            // fRecv NG.
                            mStopBits = 0;
                            index = StartPoint;
                            strtemp = strmsg.Substring(index, strmsg.Length - index);
                            s = strtemp.IndexOf("\r\n");
                            strtemp = strmsg.Substring(index, s);

                            if (strtemp == "0")
                            {
                                mStopBits = 0;
                                fRecv = Recv_OK;
                                SetCombo(Cmb_StopBits, 0);
                            }
                            else if (strtemp == "100")
                            {
                                mStopBits = 1;
                                fRecv = Recv_OK;
                                SetCombo(Cmb_StopBits, 1);
                            }
                            hEvent.Set();
                        }
                        break;

                    case Send_GetBluetoothAdrs_Master:
                        {
                            index = StartPoint;
                            strtemp = strmsg.Substring(index, strmsg.Length - index);
                            s = strtemp.IndexOf("\r\n");
                            strtemp = strmsg.Substring(index, s);
                            // This query reports an empty address as "NOT SET", unlike the "NONE
                            // SET" used in the settings dump.
                            if (strtemp == "NOT SET")
                            {
                                SetText(Txt_BluetoothAdrs_Master, "");
                                mBluetoothAdrs_Master = "";
                            }
                            else
                            {
                                SetText(Txt_BluetoothAdrs_Master, strtemp);
                                mBluetoothAdrs_Master = strtemp;
                            }
                            fRecv = Recv_OK;
                            hEvent.Set();
                        }
                        break;

                    case Send_GetDIPSW:
                        // The value sits between "4=" and the next CRLF; without "4=" after the
                        // start, fRecv stays NG but hEvent is still signalled.
                        index = strmsg.IndexOf("4=");
                        if ((index > 0) && (strmsg.Length > index))
                        {
                            strtemp = strmsg.Substring(index, strmsg.Length - index);
                            s = strtemp.IndexOf("\r\n");
                            // When the CRLF is missing or directly after "4=", strtemp keeps the
                            // whole tail, which matches neither ON nor OFF and gives NG.
                            if (s > 2)
                            {
                                strtemp = strmsg.Substring(index + 2, s - 2);
                            }

                            fRecv = Recv_OK;
                            if (strtemp == "ON")
                            {
                                fDipSw = true;
                            }
                            else if (strtemp == "OFF")
                            {
                                fDipSw = false;
                            }
                            else
                            {
                                fRecv = Recv_NG;
                            }
                        }
                        hEvent.Set();
                        break;

                    case Send_SetMode:
                        // Every write command is judged the same way: the reply must start with
                        // AOK and CRLF.
                        if (strmsg.Substring(0, 5) == "AOK\r\n")
                        {
                            fRecv = Recv_OK;
                        }
                        else
                        {
                            fRecv = Recv_NG;
                        }
                        hEvent.Set();
                        break;

                    case Send_SetBaudRate:
                        if (strmsg.Substring(0, 5) == "AOK\r\n")
                        {
                            fRecv = Recv_OK;
                        }
                        else
                        {
                            fRecv = Recv_NG;
                        }
                        hEvent.Set();
                        break;

                    case Send_SetDataBits:
                        if (strmsg.Substring(0, 5) == "AOK\r\n")
                        {
                            fRecv = Recv_OK;
                        }
                        else
                        {
                            fRecv = Recv_NG;
                        }
                        hEvent.Set();
                        break;

                    case Send_SetParity:
                        if (strmsg.Substring(0, 5) == "AOK\r\n")
                        {
                            fRecv = Recv_OK;
                        }
                        else
                        {
                            fRecv = Recv_NG;
                        }
                        hEvent.Set();
                        break;

                    case Send_SetStopBits:
                        if (strmsg.Substring(0, 5) == "AOK\r\n")
                        {
                            fRecv = Recv_OK;
                        }
                        else
                        {
                            fRecv = Recv_NG;
                        }
                        hEvent.Set();
                        break;

                    case Send_SetBluetoothAdrs_Master:
                        if (strmsg.Substring(0, 5) == "AOK\r\n")
                        {
                            fRecv = Recv_OK;
                        }
                        else
                        {
                            fRecv = Recv_NG;
                        }
                        hEvent.Set();
                        break;

                    case Send_Reboot:
                        // fnc_Write does not check fRecv after a reboot, so this outcome is never
                        // reported.
                        if (strmsg.Substring(0, 6) == "Reboot")
                        {
                            fRecv = Recv_OK;
                        }
                        else
                        {
                            fRecv = Recv_NG;
                        }
                        hEvent.Set();
                        break;

                }
            }
            catch (System.TimeoutException TimeoutExc)
            {
                //マルチスレッドタイムアウトエラー時表示
                MessageBox.Show(TimeoutExc.Message, "タイムアウトエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // MessageBox.Show blocks this thread until dismissed, so fnc_Write keeps waiting
                // or times out meanwhile; signalling with fRecv NG then makes it report a receive
                // error.
                fRecv = Recv_NG;
                hEvent.Set();
            }
            catch (Exception exc)
            {
                //マルチスレッドエラー時表示
                MessageBox.Show(exc.Message, "受信エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                fRecv = Recv_NG;
                hEvent.Set();
            }

        }

        private void Cmb_Mode_SelectedIndexChanged(object sender, EventArgs e)
        {
            //スレーブ→マスター：接続先入力可能
            //マスター→スレーブ：接続先入力不可能
            //初期値(スレーブ)
            if (Cmb_Mode.SelectedIndex == 0)
            {
                // Runs on the UI thread, so the helpers take their direct branch; slave hides the
                // remote address box and its label, master shows them.
                SetLbl(Lbl_Mode, "スレーブ");
                VisableText(Txt_BluetoothAdrs_Master, false);
                VisableLabel(label8, false);
            }
            else
            {
                SetLbl(Lbl_Mode, "マスター");
                VisableText(Txt_BluetoothAdrs_Master, true);
                VisableLabel(label8, true);
            }
        }

        private void Btn_Mode_Click(object sender, EventArgs e)
        {
            // Exit stays disabled until the end of the method re-enables it.
            Btn_Exit.Enabled = false;
            bool flg = false;

            try
            {
                // Index 0 means the adapter is shown as slave, so the click offers a switch to
                // master.
                if (Cmb_Mode.SelectedIndex == 0)
                {//スレーブ→マスター
                    // The selected port item's Blue flag only picks which warning text is shown;
                    // OK on either leads to ExecM.
                    MyComboBoxItem item = (MyComboBoxItem)ComForm.Cmb_COMPort.SelectedItem;
                    if (item.Blue == false)
                    {
                        if (MessageBox.Show(
                            "スレーブモードからマスターモードへ変更を行います。\n継続しますか?",
                            "REX-BT60HID",
                            MessageBoxButtons.OKCancel,
                            MessageBoxIcon.Exclamation,
                            MessageBoxDefaultButton.Button2) == DialogResult.OK)
                        {
                            goto ExecM;
                        }
                    }
                    else
                    {
                        if (MessageBox.Show(
                            "スレーブモードからマスターモードへ変更を行います。\nこの設定を行うと、このREX-BT60HIDとの通信は切断されます。\n以降の設定変更作業はシリアルポートを経由して\nアクセスする必要があります。継続しますか？",
                            "REX-BT60HID",
                            MessageBoxButtons.OKCancel,
                            MessageBoxIcon.Exclamation,
                            MessageBoxDefaultButton.Button2) == DialogResult.OK)
                        {
                            goto ExecM;
                        }
                    }

                    // Cancel sends nothing; flg stays false, so the combo is not toggled.
                    goto ExitM;
                }
                else
                {//マスター→スレーブ
                    // Master to slave is a single SM,0 write followed by the common success path.
                    fSend = Send_SetMode;
                    if (fnc_Write("SM,0\r\n", 6) == false) goto ExitM;
                    goto FinishM;
                }

            ExecM:
                //------------
                //FW Ver4.77
                //------------
                if (fVersion == 477)
                {
                    //----------
                    //接続先BTset
                    //----------
                    if (Txt_BluetoothAdrs_Master.Text.Length == 0)
                    {
                        // On 4.77 an empty remote address is first set to this fixed 12-digit
                        // value, the box's full MaxLength, and stored as the device value.
                        fSend = Send_SetBluetoothAdrs_Master;
                        if (fnc_Write("SR,012345678901\r\n", 17) == false) goto ExitM;
                        Txt_BluetoothAdrs_Master.Text = "012345678901";
                        mBluetoothAdrs_Master = Txt_BluetoothAdrs_Master.Text;
                    }

                    //----------
                    //マスタ-設定
                    //----------
                    fSend = Send_SetMode;
                    // 4.77 uses mode value 3 for master, whereas 6.15 and 6.30 use 6.
                    if (fnc_Write("SM,3\r\n", 6) == false) goto ExitM;
                }
                //------------
                //FW Ver6.15
                //------------
                else if (fVersion == 615)
                {
                    //--------
                    //ﾏｽﾀｰﾓｰﾄﾞ
                    //--------
                    fSend = Send_SetMode;
                    if (fnc_Write("SM,6\r\n", 6) == false) goto ExitM;

                    //----------
                    //自動ペア作成
                    //----------
                    fSend = Send_SetMode;
                    // On 6.15 the mode write is followed by SA,0.
                    if (fnc_Write("SA,0\r\n", 6) == false) goto ExitM;

                }
                //------------
                //FW Ver6.30
                //------------
                else if (fVersion == 630)
                {
                    //-------
                    //HID有効
                    //-------
                    fSend = Send_SetMode;
                    // On 6.30 S~,6 comes before SM,6, the same pair Btn_Exit_Click sends to
                    // restore HID.
                    if (fnc_Write("S~,6\r\n", 6) == false) goto ExitM;

                    //--------
                    //ﾏｽﾀｰﾓｰﾄﾞ
                    //--------
                    fSend = Send_SetMode;
                    if (fnc_Write("SM,6\r\n", 6) == false) goto ExitM;
                }

            // Also reached with no commands sent when fVersion is not 477, 615 or 630, and success
            // is still reported.
            FinishM:
                fSetting = true;
                flg = true;
                MessageBox.Show("REX-BT60HIDのモードを変更しました", "REX-BT60HID", MessageBoxButtons.OK);
            }
            catch (System.TimeoutException TimeoutExc)
            {
                //マルチスレッドタイムアウトエラー時表示
                MessageBox.Show(TimeoutExc.Message, "タイムアウトエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception exc)
            {
                //マルチスレッドエラー時表示
                MessageBox.Show(exc.Message, "受信エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        // Only after success with the port open is the combo toggled, 0 to 1 or 1 to 0; that fires
        // Cmb_Mode_SelectedIndexChanged, which updates the label and address box.
        ExitM:
            if (SerialPort.IsOpen == true)
            {
                if (flg == true)
                {//スレーブ→マスター
                    if (Cmb_Mode.SelectedIndex == 0)
                    { //モードを戻す
                        Cmb_Mode.SelectedIndex = 1;
                    }
                    else
                    {
                        Cmb_Mode.SelectedIndex = 0;
                    }
                }
            }
            Btn_Exit.Enabled = true;
        }

        private void Cmb_BaudRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Two checks: all five values matching disables Set, then this combo differing from
            // its stored value enables it. If only another control differs, neither applies and
            // the button keeps its state. For example with mBaudRate 3, selecting 4 enables it,
            // and going back to 3 with nothing else changed disables it.
            if ((mBaudRate == Cmb_BaudRate.SelectedIndex) &&
                (mDataBits == Cmb_DataBits.SelectedIndex) &&
                (mParity == Cmb_Parity.SelectedIndex) &&
                (mStopBits == Cmb_StopBits.SelectedIndex) &&
                (mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text))
            {
                Btn_Set.Enabled = false;
            }
            if (mBaudRate != Cmb_BaudRate.SelectedIndex)
            {
                Btn_Set.Enabled = true;
            }
        }

        private void Cmb_DataBits_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same two checks as the baud-rate handler, applied to data bits.
            if ((mBaudRate == Cmb_BaudRate.SelectedIndex) &&
                (mDataBits == Cmb_DataBits.SelectedIndex) &&
                (mParity == Cmb_Parity.SelectedIndex) &&
                (mStopBits == Cmb_StopBits.SelectedIndex) &&
                (mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text))
            {
                Btn_Set.Enabled = false;
            }
            if (mDataBits != Cmb_DataBits.SelectedIndex)
            {
                Btn_Set.Enabled = true;
            }
        }

        private void Cmb_Parity_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same two checks as the baud-rate handler, applied to parity.
            if ((mBaudRate == Cmb_BaudRate.SelectedIndex) &&
                (mDataBits == Cmb_DataBits.SelectedIndex) &&
                (mParity == Cmb_Parity.SelectedIndex) &&
                (mStopBits == Cmb_StopBits.SelectedIndex) &&
                (mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text))
            {
                Btn_Set.Enabled = false;
            }
            if (mParity != Cmb_Parity.SelectedIndex)
            {
                Btn_Set.Enabled = true;
            }
        }

        private void Cmb_StopBits_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same two checks as the baud-rate handler, applied to stop bits.
            if ((mBaudRate == Cmb_BaudRate.SelectedIndex) &&
                (mDataBits == Cmb_DataBits.SelectedIndex) &&
                (mParity == Cmb_Parity.SelectedIndex) &&
                (mStopBits == Cmb_StopBits.SelectedIndex) &&
                (mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text))
            {
                Btn_Set.Enabled = false;
            }
            if (mStopBits != Cmb_StopBits.SelectedIndex)
            {
                Btn_Set.Enabled = true;
            }
        }

        private void Txt_BluetoothAdrs_Master_TextChanged(object sender, EventArgs e)
        {
            // Unlike the combo handlers, a difference in any of the five values enables Set.
            if ((mBaudRate == Cmb_BaudRate.SelectedIndex) &&
                (mDataBits == Cmb_DataBits.SelectedIndex) &&
                (mParity == Cmb_Parity.SelectedIndex) &&
                (mStopBits == Cmb_StopBits.SelectedIndex) &&
                (mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text))
            {
                Btn_Set.Enabled = false;
            }
            else
            {
                Btn_Set.Enabled = true;
            }
        }

        /// <summary>
        /// Runs on every close, including the one started from Btn_Exit_Click. Before closing the
        /// port it sends a reboot when the port is still open. If there are unsaved changes and the
        /// user answers No, e.Cancel keeps the form open; after Btn_Exit_Click has confirmed the
        /// exit and cleared ComForm, it does not ask again.
        /// </summary>
        private void BT60Setting_FormClosing(object sender, FormClosingEventArgs e)
        {
            // After Btn_Exit_Click has run, the port is already closed and ComForm null, so this
            // branch only lets the close go on.
            if ((mBaudRate == Cmb_BaudRate.SelectedIndex) &&
                (mDataBits == Cmb_DataBits.SelectedIndex) &&
                (mParity == Cmb_Parity.SelectedIndex) &&
                (mStopBits == Cmb_StopBits.SelectedIndex) &&
                (mBluetoothAdrs_Master == Txt_BluetoothAdrs_Master.Text))
            {
                //------------------
                //通信設定未変更
                //------------------
                if (SerialPort.IsOpen == true)
                {
                    fSend = Send_Reboot;
                    fnc_Write("R,1\r\n", 5);

                    SerialPort.Close();
                }
                if (ComForm != null) ComForm.Close();
                ComForm = null;
                return;
            }
            else if (ComForm != null)
            {

                // Asked only while ComForm is set; with unsent changes and ComForm null the close
                // goes ahead without a prompt or a reboot.
                DialogResult dlgresult = MessageBox.Show("通信設定が反映されていません。\n(変更箇所を反映させるには[設定]をクリックしてください。)\n終了してもよろしいですか？", "REX-BT60HID", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                if (dlgresult == DialogResult.Yes)
                {
                    //---------------------------
                    //シリアル経由でポートOPEN時
                    //---------------------------
                    if (SerialPort.IsOpen == true)
                    {
                        // Unlike Btn_Exit_Click, this path reboots without first restoring HID
                        // mode.
                        fSend = Send_Reboot;
                        fnc_Write("R,1\r\n", 5);

                        //COMポートクローズ
                        SerialPort.Close();
                    }

                    if (ComForm != null) ComForm.Close();
                    ComForm = null;
                    return;
                }
                // Answering No cancels the close, leaving the port open and ComForm set.
                e.Cancel = true;
            }
        }

    }
}
