// Stand-in for System.IO.Ports.SerialPort and for the Bluetooth HID adapter behind it.
// Compiled into the program only where the build is not on Windows (see BT60Setting.csproj),
// where it takes the place of the framework's class: Mono's SerialPort on Linux never raises
// DataReceived and cannot open a pseudo-terminal, and these machines have no adapter.
// Each adapter is a text file named after its port in the folder that BT60_PORTS names, holding
// what the adapter remembers as key=value lines (see README.md). Write() takes one command of
// the adapter's command mode and queues the adapter's answer, computed from that state; a
// setting command writes the file back. The line itself is not simulated: no line errors.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;

namespace System.IO.Ports
{
    public class SerialPort : Component
    {
        // The setting commands S?,value and the keys of the adapter file they set.
        private static readonly Dictionary<char, string> SettingKeys = new Dictionary<char, string>
        {
            { 'U', "baud" }, { '7', "7bit" }, { 'L', "parity" }, { 'Q', "stopbits" },
            { 'R', "remote" }, { 'M', "mode" }, { 'A', "autopair" }, { '~', "hid" },
        };
        // What GU answers for each SU code.
        private static readonly Dictionary<string, string> BaudRates = new Dictionary<string, string>
        {
            { "12", "1200" }, { "24", "2400" }, { "48", "4800" }, { "96", "9600" }, { "19", "19.2" },
            { "28", "28.8" }, { "38", "38.4" }, { "57", "57.6" }, { "11", "115K" }, { "23", "230K" },
        };
        private static readonly Dictionary<string, string> Modes = new Dictionary<string, string>
        {
            { "0", "Slav" }, { "3", "Auto" }, { "6", "Pair" },
        };
        private static readonly Dictionary<string, string> Parities = new Dictionary<string, string>
        {
            { "N", "None" }, { "E", "Even" }, { "O", "Odd " },
        };

        private readonly Queue<byte> received = new Queue<byte>();
        private Dictionary<string, string> adapter;     // null while the port is closed
        private string adapterFile;

        public SerialPort(IContainer container)
        {
            container.Add(this);
        }

        public int BaudRate { get; set; }
        public int DataBits { get; set; }
        public Parity Parity { get; set; }
        public StopBits StopBits { get; set; }
        public Handshake Handshake { get; set; }
        public int ReadTimeout { get; set; }
        public int WriteTimeout { get; set; }
        public string PortName { get; set; }
        public bool IsOpen { get { return adapter != null; } }

        public event SerialDataReceivedEventHandler DataReceived;

        public static string[] GetPortNames()
        {
            string folder = Environment.GetEnvironmentVariable("BT60_PORTS");
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)) return new string[0];
            return Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(name => name).ToArray();
        }

        public void Open()
        {
            if (IsOpen) throw new InvalidOperationException("The port is already open.");
            string folder = Environment.GetEnvironmentVariable("BT60_PORTS");
            if (string.IsNullOrEmpty(folder) || string.IsNullOrEmpty(PortName) || !File.Exists(Path.Combine(folder, PortName)))
                throw new IOException("The port '" + PortName + "' does not exist.");
            adapterFile = Path.Combine(folder, PortName);
            adapter = File.ReadAllLines(adapterFile).Where(line => line.Contains("="))
                .ToDictionary(line => line.Substring(0, line.IndexOf('=')), line => line.Substring(line.IndexOf('=') + 1));
        }

        public void Close()
        {
            adapter = null;
            DiscardInBuffer();
        }

        public int BytesToRead
        {
            get { lock (received) return received.Count; }
        }

        public void DiscardInBuffer()
        {
            lock (received) received.Clear();
        }

        public void DiscardOutBuffer()
        {
            // Every write is answered at once: nothing waits to be sent.
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            lock (received)
            {
                int n = Math.Min(count, received.Count);
                for (int i = 0; i < n; i++) buffer[offset + i] = received.Dequeue();
                return n;
            }
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            if (!IsOpen) throw new InvalidOperationException("The port is closed.");
            string command = Encoding.ASCII.GetString(buffer, offset, count).TrimEnd('\r', '\n');
            byte[] answer = Encoding.ASCII.GetBytes(Answer(command) + "\r\n");
            lock (received)
            {
                foreach (byte b in answer) received.Enqueue(b);
            }
            // As the framework does, the event comes on a worker thread once the answer is queued.
            ThreadPool.QueueUserWorkItem(delegate { RaiseDataReceived(); });
        }

        private void RaiseDataReceived()
        {
            SerialDataReceivedEventHandler handler = DataReceived;
            if (handler == null || BytesToRead == 0) return;
            // The framework's event argument has no public constructor.
            var args = (SerialDataReceivedEventArgs)Activator.CreateInstance(typeof(SerialDataReceivedEventArgs),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { SerialData.Chars }, null);
            handler(this, args);
        }

        // The adapter's answer to one command, without its CRLF.
        private string Answer(string command)
        {
            string value;
            if (command == "$$$") return "CMD";
            if (command == "R,1") return "Reboot!";
            if (command.Length > 2 && command[0] == 'S' && command[2] == ',' && SettingKeys.ContainsKey(command[1]))
            {
                adapter[SettingKeys[command[1]]] = command.Substring(3);
                File.WriteAllLines(adapterFile, adapter.Select(pair => pair.Key + "=" + pair.Value).ToArray());
                return "AOK";
            }
            switch (command)
            {
                case "V,": return Get("version");
                case "GB": return Get("address");
                case "G7": return Get("7bit");
                case "GR": return Get("remote") == "" ? "NOT SET" : Get("remote");
                case "GM": return Modes.TryGetValue(Get("mode"), out value) ? value : "?";
                case "GU": return BaudRates.TryGetValue(Get("baud"), out value) ? value : "?";
                case "GL": return Parities.TryGetValue(Get("parity"), out value) ? value : "?";
                case "GQ":
                    int stopBits;
                    return int.TryParse(Get("stopbits"), out stopBits) ? stopBits.ToString("X") : "?";
                case "&":
                    // One line a switch, numbered from 1: "1=OFF", "2=OFF", ...
                    return string.Join("\r\n", Get("dipsw").Split(',').Select((state, i) => (i + 1) + "=" + state).ToArray());
            }
            return "?";
        }

        private string Get(string key)
        {
            string value;
            return adapter.TryGetValue(key, out value) ? value : "";
        }
    }
}
