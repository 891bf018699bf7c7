/*
 * A port list entry that shows its name and flags rfcomm ports.
 */
using System.Text.RegularExpressions;

namespace BT60Setting
{
    //######################################
    //### COMポート一覧の項目
    //######################################
    public class MyComboBoxItem
    {
        public string PortName;
        public bool Blue;   //Bluetoothシリアル(rfcommN)の場合 true

        public MyComboBoxItem(string portName)
        {
            PortName = portName;
            // Anchored only at the end: "rfcomm0" and "/dev/rfcomm12" match, but "rfcomm" and
            // "rfcomm0x" do not.
            Blue = Regex.IsMatch(portName, @"rfcomm\d+$");
        }

        public override string ToString()
        {
            return PortName;
        }
    }
}
