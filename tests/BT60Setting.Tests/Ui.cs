/*
 * Gives the xUnit tests a fake adapter file and a harness that drives the program's real forms.
 * Adapter writes key=value lines into a fresh temporary folder, points BT60_PORTS at that folder,
 * and reads the lines back by key. Ui.Run runs a test's steps on its own STA thread while a 100 ms
 * timer answers each new modal dialog from a queue of results. It then disposes every form still
 * open. Click and Connect pump messages after each action so that later checks see the updated
 * controls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

// The tests drive real forms on one display.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BT60Setting.Tests
{
    // An adapter of the serial port stand-in: its file in a temporary folder that BT60_PORTS names.
    sealed class Adapter : IDisposable
    {
        /// <summary>
        /// The random name gives each Adapter its own folder, and Dispose removes the folder with
        /// its contents.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private string PortFile { get { return Path.Combine(folder, "ttyUSB0"); } }

        public Adapter(string version = "Ver 4.77", string baud = "96", string parity = "N", string stopBits = "0", string dipSwitches = "OFF,OFF,OFF,OFF")
        {
            Directory.CreateDirectory(folder);
            File.WriteAllLines(PortFile, new[] { "version=" + version + " HID", "address=0012F3A1B2C4", "mode=0", "baud=" + baud, "7bit=0",
                "parity=" + parity, "stopbits=" + stopBits, "remote=", "hid=0", "dipsw=" + dipSwitches });
            // The variable is process-wide, so it names the folder of the most recent Adapter.
            // Tests run one at a time, so they do not overwrite each other's value.
            Environment.SetEnvironmentVariable("BT60_PORTS", folder);
        }

        public string Text { get { return File.ReadAllText(PortFile); } }

        public string this[string key]
        {
            // Single throws if the key is missing or appears twice. For example, this["baud"] on
            // the default file returns "96".
            get { return File.ReadAllLines(PortFile).Single(line => line.StartsWith(key + "=")).Substring(key.Length + 1); }
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }
    }

    // Runs a test's steps on a UI thread of its own and answers the program's dialogs in turn.
    sealed class Ui
    {
        private readonly Queue<DialogResult> answers;
        private readonly HashSet<Form> answered = new HashSet<Form>();
        // Each dialog answered: the program's own by its class, a message box by its title.
        public readonly List<string> Dialogs = new List<string>();
        public ComSetting Com;

        private Ui(DialogResult[] answers)
        {
            this.answers = new Queue<DialogResult>(answers);
        }

        /// <summary>
        /// The steps' exception is captured on the UI thread and rethrown here with its original
        /// stack trace.
        /// </summary>
        public static void Run(Action<Ui> steps, params DialogResult[] answers)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                var ui = new Ui(answers);
                // A Forms timer fires only while this thread pumps messages, such as inside a
                // ShowDialog loop or DoEvents. That lets dialogs be answered while a step is
                // blocked on them.
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (sender, e) => ui.AnswerDialogs();
                timer.Start();
                try
                {
                    steps(ui);
                }
                catch (Exception e)
                {
                    error = e;
                }
                timer.Dispose();
                // The list is copied first because disposing a form changes OpenForms.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
            });
            // Windows Forms needs a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (!thread.Join(TimeSpan.FromMinutes(2))) throw new TimeoutException("The program did not come back.");
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        private void AnswerDialogs()
        {
            // The answered set keeps a dialog that is still closing from getting a second answer
            // on a later tick.
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(form => form.Modal && !answered.Contains(form)).ToList())
            {
                answered.Add(form);
                Dialogs.Add(form.GetType().Assembly == typeof(Msg).Assembly ? form.GetType().Name : form.Text);
                // Once the queue is empty, every further dialog gets Cancel. With Run(steps,
                // DialogResult.OK), the first dialog gets OK and the second gets Cancel.
                DialogResult answer = answers.Count > 0 ? answers.Dequeue() : DialogResult.Cancel;
                // Clicking the matching button runs its Click handler. If no button matches,
                // setting DialogResult closes the dialog without running any handler.
                Button button = form.Controls.OfType<Button>().FirstOrDefault(b => b.DialogResult == answer);
                if (button != null) button.PerformClick();
                else form.DialogResult = answer;
            }
        }

        // The COM port screen with the adapter's port, the given baud rate and parity, then 接続.
        public BT60Setting Connect(int baudRate = 3, int parity = 0)
        {
            Com = new ComSetting();
            Com.Show();
            // These are list positions, not values: the defaults pick the fourth baud item and the
            // first parity item.
            Find<ComboBox>(Com, "Cmb_BaudRate").SelectedIndex = baudRate;
            Find<ComboBox>(Com, "Cmb_Parity").SelectedIndex = parity;
            Click(Com, "Btn_Connect");
            // This throws unless exactly one undisposed BT60Setting is open after the click.
            return Application.OpenForms.OfType<BT60Setting>().Single(form => !form.IsDisposed);
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            // The search includes nested controls and throws unless exactly one control has that
            // name.
            return (T)form.Controls.Find(name, true).Single();
        }

        public static void Click(Form form, string name)
        {
            Find<Button>(form, name).PerformClick();
            Settle();
        }

        // Lets the updates that the serial receive thread posted reach the controls.
        public static void Settle()
        {
            // Twenty rounds of DoEvents with a 25 ms sleep pump messages for about half a second.
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                Thread.Sleep(25);
            }
        }
    }
}
