using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WISE_Utility.Tests
{
    /// <summary>
    /// Drives the real windows: finds their controls, pumps their messages while worker threads
    /// report, and works inside a dialog while it is shown.
    /// </summary>
    static class Ui
    {
        internal const string Password = "pw";
        internal const string Rule = "<?xml version=\"1.0\" encoding=\"utf-8\"?><WISE><NOTE><ITEM id=\"1\">Pump 1</ITEM></NOTE><RULE id=\"1\"/></WISE>";

        internal static string Text(string key)
        {
            return LanResource.Locale.GetString(key);
        }

        internal static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        internal static DataGridView Grid(Form1 main)
        {
            return Find<DataGridView>(main, "Dev_Grid");
        }

        internal static string Cell(Form1 main, int row, string column)
        {
            return Convert.ToString(Grid(main).Rows[row].Cells[column].Value);
        }

        /// <summary>
        /// A shown main window whose list holds the given modules, ticked, with the stand-in's password.
        /// </summary>
        internal static Form1 Main(params string[] ips)
        {
            Form1 main = new Form1();
            main.Show();
            foreach (string ip in ips) Grid(main).Rows.Add(true, ip, Password);
            return main;
        }

        internal static void Click(Form form, string button)
        {
            Find<Button>(form, button).PerformClick();
        }

        internal static void Pump(Func<bool> done, int seconds = 60)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Waits until every listed module's action has ended.
        /// </summary>
        internal static void PumpUntilDone(Form1 main)
        {
            Pump(() => Grid(main).Rows.Cast<DataGridViewRow>().All(r => r.IsNewRow || Convert.ToString(r.Cells["Progress"].Value) == "100 %"));
        }

        /// <summary>
        /// Clicks a Change IP dialog's button and waits until its action has ended.
        /// </summary>
        internal static void ClickAndWait(Form1 main, int row, Form dialog, string button)
        {
            Grid(main).Rows[row].Cells["Progress"].Value = "";
            Click(dialog, button);
            Pump(() => Cell(main, row, "Progress") == "100 %");
        }

        /// <summary>
        /// Clicks the button that shows dialog T and runs act in the dialog while it is shown.
        /// </summary>
        internal static void InDialog<T>(Form owner, string button, Action<T> act) where T : Form
        {
            Exception error = null;
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                    if (dialog == null) return;
                    timer.Stop();
                    try { act(dialog); }
                    catch (Exception e) { error = e; }
                    dialog.Close();
                };
                timer.Start();
                Click(owner, button);
            }
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }
    }
}
