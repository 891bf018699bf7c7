/*
 * Runs the whole program against adapters built by Adapter with chosen settings. Each test
 * connects through the port window and works the settings window. It then checks the dialogs
 * shown, the controls, and the values the adapter stores. In most tests the DialogResult list
 * after the body has one entry per expected dialog, in the same order.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace BT60Setting.Tests
{
    public class SettingToolTests
    {
        /// <summary>
        /// Short names, so each test's dialog answers read as a plain list.
        /// </summary>
        private const DialogResult Yes = DialogResult.Yes, No = DialogResult.No, OK = DialogResult.OK, Cancel = DialogResult.Cancel;

        [Fact]
        public void Connect_ShowsTheAdaptersSettings()
        {
            // The settings are picked to differ from the defaults on screen: baud code "19", even
            // parity, and stop bits "256".
            using (var adapter = new Adapter(baud: "19", parity: "E", stopBits: "256"))
            {
                Ui.Run(ui =>
                {
                    BT60Setting screen = ui.Connect(baudRate: 4, parity: 1);
                    Assert.Equal("Ver 4.77", Ui.Find<Label>(screen, "Lbl_FirmVersion").Text);
                    Assert.Equal("0012F3A1B2C4", Ui.Find<Label>(screen, "Lbl_BluetoothAdrs").Text);
                    // Code "19" appears as 19200, item 4 of the baud list.
                    Assert.Equal("19200", Ui.Find<ComboBox>(screen, "Cmb_BaudRate").Text);
                    Assert.Equal("8", Ui.Find<ComboBox>(screen, "Cmb_DataBits").Text);
                    Assert.Equal("偶数", Ui.Find<ComboBox>(screen, "Cmb_Parity").Text);
                    // The stored "256" is answered by GQ in hex as "100" and shown as 2 stop bits.
                    Assert.Equal("2", Ui.Find<ComboBox>(screen, "Cmb_StopBits").Text);
                    Assert.Equal("スレーブ", Ui.Find<Label>(screen, "Lbl_Mode").Text);
                    Assert.False(Ui.Find<Button>(screen, "Btn_Set").Enabled);
                    // After a clean connect the bar stands at its maximum, and the port window is
                    // hidden rather than closed.
                    Assert.Equal(ui.Com.Prg_Bar.Maximum, ui.Com.Prg_Bar.Value);
                    Assert.True(screen.Visible);
                    Assert.False(ui.Com.Visible);
                    Assert.Empty(ui.Dialogs);
                });
            }
            // GQ rejected ("?"): a receive error at once, then the screen.
            using (var adapter = new Adapter(stopBits: "x"))
            {
                Ui.Run(ui =>
                {
                    BT60Setting screen = ui.Connect();
                    Assert.Equal(new[] { "REX-BT60HID" }, ui.Dialogs);
                    // After the receive error the bar stays at 72, short of its maximum, yet the
                    // screen still opens.
                    Assert.Equal(72, ui.Com.Prg_Bar.Value);
                    Assert.True(screen.Visible);
                }, OK);
            }
        }

        [Fact]
        public void Connect_Firmware630_ShowsFixedDataBits()
        {
            using (var adapter = new Adapter(version: "Ver 6.30"))
            {
                Ui.Run(ui =>
                {
                    BT60Setting screen = ui.Connect();
                    Assert.Equal("Ver 6.30", Ui.Find<Label>(screen, "Lbl_FirmVersion").Text);
                    // On Ver 6.30 the data bits show as a fixed label reading 8 instead of the
                    // combo box.
                    Assert.False(Ui.Find<ComboBox>(screen, "Cmb_DataBits").Visible);
                    Assert.True(Ui.Find<Label>(screen, "Lbl_DataBits").Visible);
                    Assert.Equal("8", Ui.Find<Label>(screen, "Lbl_DataBits").Text);
                });
            }
        }

        [Fact]
        public void Connect_DipSwitch4On_ShowsMsg()
        {
            // With the fourth switch ON, the & answer ends in 4=ON. Connecting then shows Msg,
            // which is answered OK.
            using (var adapter = new Adapter(dipSwitches: "OFF,OFF,OFF,ON"))
            {
                Ui.Run(ui =>
                {
                    ui.Connect();
                    Assert.Equal(new[] { "Msg" }, ui.Dialogs);
                }, OK);
            }
        }

        [Fact]
        public void Set_WritesTheChangedSettingsAndEnds()
        {
            using (var adapter = new Adapter())
            {
                Ui.Run(ui =>
                {
                    BT60Setting screen = ui.Connect();
                    // Baud index 6 is 38400 and parity index 2 is odd; they are expected to be
                    // stored as codes "38" and "O".
                    Ui.Find<ComboBox>(screen, "Cmb_BaudRate").SelectedIndex = 6;
                    Ui.Find<ComboBox>(screen, "Cmb_Parity").SelectedIndex = 2;
                    Ui.Click(screen, "Btn_Set");
                    // Two dialogs are answered Yes then OK. Afterwards both windows are disposed,
                    // so the program has ended.
                    Assert.Equal(new[] { "REX-BT60HID", "REX-BT60HID" }, ui.Dialogs);
                    Assert.True(ui.Com.IsDisposed);
                    Assert.True(screen.IsDisposed);
                }, Yes, OK);
                Assert.Equal("38", adapter["baud"]);
                Assert.Equal("O", adapter["parity"]);
            }
        }

        [Fact]
        public void Set_AnsweredNoOrSevenNoneOneOn477_LeavesTheAdapter()
        {
            using (var adapter = new Adapter())
            {
                string before = adapter.Text;
                Ui.Run(ui =>
                {
                    BT60Setting screen = ui.Connect();
                    // Index 1 is 7 data bits, which with no parity and one stop bit is refused on
                    // Ver 4.77.
                    Ui.Find<ComboBox>(screen, "Cmb_DataBits").SelectedIndex = 1;
                    // The first Set is answered No and leaves the button enabled. The second is
                    // answered Yes and ends in a 設定エラー dialog, answered OK.
                    Ui.Click(screen, "Btn_Set");
                    Assert.True(Ui.Find<Button>(screen, "Btn_Set").Enabled);
                    Ui.Click(screen, "Btn_Set");
                    Assert.Equal(new[] { "REX-BT60HID", "REX-BT60HID", "設定エラー" }, ui.Dialogs);
                    Assert.False(screen.IsDisposed);
                }, No, Yes, OK);
                // Neither attempt changes the adapter's whole stored text.
                Assert.Equal(before, adapter.Text);
            }
        }

        [Fact]
        public void Set_Firmware630_AlsoPutsTheAdapterInHidMode()
        {
            using (var adapter = new Adapter(version: "Ver 6.30"))
            {
                Ui.Run(ui =>
                {
                    BT60Setting screen = ui.Connect();
                    // Stop bits index 1 is 2, stored as "256". On 6.30 the same Set must also
                    // write hid 6, mode 6 and 7bit 0.
                    Ui.Find<ComboBox>(screen, "Cmb_StopBits").SelectedIndex = 1;
                    Ui.Click(screen, "Btn_Set");
                    Assert.True(screen.IsDisposed);
                }, Yes, OK);
                Assert.Equal("256", adapter["stopbits"]);
                Assert.Equal("6", adapter["hid"]);
                Assert.Equal("6", adapter["mode"]);
                Assert.Equal("0", adapter["7bit"]);
            }
        }

        [Fact]
        public void Connect_PortWithoutAdapter_TriesFiveTimesThenShowsTheScreen()
        {
            var adapter = new Adapter();
            Ui.Run(ui =>
            {
                ui.Com = new ComSetting();
                // Shown before the dispose, so the port is listed at load but has no adapter by
                // the time Connect is clicked.
                ui.Com.Show();
                adapter.Dispose();
                Ui.Click(ui.Com, "Btn_Connect");
                BT60Setting screen = Application.OpenForms.OfType<BT60Setting>().Single();
                // Five open errors, one per try, then the settings window still opens; no answers
                // are passed.
                Assert.Equal(Enumerable.Repeat("オープンエラー", 5), ui.Dialogs);
                Assert.True(screen.Visible);
            });
        }

        [Fact]
        public void Exit_ReturnsToHidAndAsksToReset()
        {
            using (var adapter = new Adapter())
            {
                Ui.Run(ui =>
                {
                    BT60Setting screen = ui.Connect();
                    // Exit writes hid and mode 6 and shows MsgHIDReset. Answered Cancel, the
                    // screen stays open.
                    Ui.Click(screen, "Btn_Exit");
                    Assert.Equal(new[] { "REX-BT60HID", "MsgHIDReset" }, ui.Dialogs);
                    Assert.True(screen.Visible);
                    Assert.Equal("6", adapter["hid"]);
                    Assert.Equal("6", adapter["mode"]);

                    // Closed without a change: no question, and the program ends.
                    screen.Close();
                    // Closing the settings window with nothing changed also disposes the hidden
                    // port window.
                    Assert.True(ui.Com.IsDisposed);
                }, Yes, Cancel);
                Ui.Run(ui =>
                {
                    // A second run answers OK in MsgHIDReset, which ends the program.
                    BT60Setting screen = ui.Connect();
                    Ui.Click(screen, "Btn_Exit");
                    Assert.Equal(new[] { "REX-BT60HID", "MsgHIDReset" }, ui.Dialogs);
                    Assert.True(ui.Com.IsDisposed);
                    Assert.True(screen.IsDisposed);
                }, Yes, OK);
            }
        }

        [Fact]
        public void Exit_WithUnappliedChange_YesThenOk_EndsWithoutAskingAgain()
        {
            using (var adapter = new Adapter())
            {
                Ui.Run(ui =>
                {
                    BT60Setting screen = ui.Connect();
                    // An unapplied parity change before Exit still gives just two dialogs, and hid
                    // is still written.
                    Ui.Find<ComboBox>(screen, "Cmb_Parity").SelectedIndex = 1;
                    Ui.Click(screen, "Btn_Exit");
                    Assert.Equal(new[] { "REX-BT60HID", "MsgHIDReset" }, ui.Dialogs);
                    Assert.True(ui.Com.IsDisposed);
                    Assert.True(screen.IsDisposed);
                }, Yes, OK);
                Assert.Equal("6", adapter["hid"]);
            }
        }

        [Fact]
        public void ModeChange_SlaveToMasterOn477_SetsRemoteAddressFirst_AndBack()
        {
            using (var adapter = new Adapter())
            {
                Ui.Run(ui =>
                {
                    BT60Setting screen = ui.Connect();
                    // Btn_Mode_Click is private, so it is reached by reflection with a null
                    // sender.
                    MethodInfo modeClick = typeof(BT60Setting).GetMethod("Btn_Mode_Click", BindingFlags.Instance | BindingFlags.NonPublic);
                    modeClick.Invoke(screen, new object[] { null, EventArgs.Empty });
                    Ui.Settle();
                    Assert.Equal(new[] { "REX-BT60HID", "REX-BT60HID" }, ui.Dialogs);
                    Assert.Equal("マスター", Ui.Find<Label>(screen, "Lbl_Mode").Text);
                    Assert.False(Ui.Find<GroupBox>(screen, "groupBox2").Visible);
                    // Going from slave to master on 4.77 stores the remote address 012345678901
                    // and mode 3, which GM answers as Auto.
                    Assert.Equal("012345678901", adapter["remote"]);
                    Assert.Equal("3", adapter["mode"]);

                    // Master back to slave: no warning, SM,0.
                    modeClick.Invoke(screen, new object[] { null, EventArgs.Empty });
                    Ui.Settle();
                    Assert.Equal("スレーブ", Ui.Find<Label>(screen, "Lbl_Mode").Text);
                    // Going back to slave stores mode 0. One more dialog brings the count to 3,
                    // matching the third OK.
                    Assert.Equal("0", adapter["mode"]);
                    Assert.Equal(3, ui.Dialogs.Count);
                }, OK, OK, OK);
            }
        }

        [Fact]
        public void Close_WithUnappliedChange_No_KeepsTheScreen()
        {
            using (var adapter = new Adapter())
            {
                Ui.Run(ui =>
                {
                    BT60Setting screen = ui.Connect();
                    // Parity is changed but not applied. Closing shows one dialog, and No keeps
                    // the window open and visible.
                    Ui.Find<ComboBox>(screen, "Cmb_Parity").SelectedIndex = 1;
                    screen.Close();
                    Ui.Settle();
                    Assert.Equal(new[] { "REX-BT60HID" }, ui.Dialogs);
                    Assert.False(screen.IsDisposed);
                    Assert.True(screen.Visible);
                }, No);
            }
        }
    }
}
