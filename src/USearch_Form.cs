/*
 * Scans for devices on a worker thread each time the dialog is shown or Retry is pressed, then
 * lists in the grid every scanned device whose IP is not already in the main form's settings list.
 * The scan leaves its results in lib.UdpHelper's parallel U_IP, U_Alias and U_MAC collections,
 * which fill_result reads back on the UI thread through Invoke. While a scan runs, Import and both
 * menu items are disabled and the scanning panel is shown. After it, Retry is shown and Import is
 * enabled only if at least one new row was added. Import gathers the IPs of checked rows and hands
 * them to the main form before closing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace WISE_Utility
{
    public partial class USearch_Form : Form
    {
        /// <summary>
        /// Started anew by each scan; stopped by USearch_Form_FormClosing if it is still running when
        /// the dialog closes.
        /// </summary>
        Thread Scan_Thread;
        /// <summary>
        /// Main form that supplies the IPs already in its settings and receives the imported ones.
        /// </summary>
        Form1 mainF;        

        /// <summary>
        /// Matches fill_result's signature so the worker thread can marshal that call with Invoke.
        /// </summary>
        private delegate void _fill_result();

        public USearch_Form(Form1 _main)
        {
            InitializeComponent();
            mainF = _main;
            // The form's handle exists by the time Shown fires, which the Invoke in fill_result
            // needs.
            this.Shown += new EventHandler(USearch_Form_Shown);
            this.FormClosing += new FormClosingEventHandler(USearch_Form_FormClosing);
        }

        /// <summary>
        /// Keeps the scan thread from calling back into the dialog after it is closed, whether by
        /// Close, Import or the window's close box.
        /// </summary>
        void USearch_Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Scan_Thread != null && Scan_Thread.IsAlive)
            {
                Scan_Thread.Abort();
            }
        }

        void USearch_Form_Shown(object sender, EventArgs e)
        {
            start_scan();
        }

        void start_scan()
        {
            // Also runs on Retry, so it resets the dialog to its scanning state and clears rows
            // from any earlier scan.
            Alarm_label.Visible = false;
            this.scan_p.Visible = true;
            this.Import_b.Enabled = false;
            this.enableAllToolStripMenuItem.Enabled = false;
            this.disableAllToolStripMenuItem.Enabled = false;
            this.Retry_b.Visible = false;
            this.IP_Grid.Rows.Clear();
            this.IP_Grid.Refresh();
            // A fresh Thread is created each time because a finished Thread cannot be started
            // again.
            Scan_Thread = new Thread(scan);
            Scan_Thread.Start();
        }

        void scan()
        {
            // Any scan exception is swallowed so fill_result still runs and reports whatever the
            // result lists hold.
            try
            {
                lib.UdpHelper.do_scan(true);
            }
            catch { }

            fill_result();
        }

        void fill_result()
        {
            // On the worker thread this re-enters itself on the UI thread; Invoke blocks the
            // worker until that call finishes.
            if (this.InvokeRequired)
            {
                this.Invoke(new _fill_result(fill_result));
                return;
            }

            try
            {
                this.scan_p.Visible = false;
                this.IP_Grid.Rows.Clear();
                this.IP_Grid.Refresh();
                int len = lib.UdpHelper.U_IP.Count;
                // Nothing was found, so only Retry is offered.
                if (len == 0)
                {
                    Alarm_label.Text = LanResource.Locale.GetString("UDPMSG_1");
                    Alarm_label.Visible = true;
                    Retry_b.Visible = true;
                    Import_b.Enabled = false;
                    enableAllToolStripMenuItem.Enabled = false;
                    disableAllToolStripMenuItem.Enabled = false;
                    return;
                }

                bool enable_import = false;
                // A null list means nothing is configured yet, so every scanned device gets a row.
                string[] usetting_list = mainF.get_ip_list();

                // For example, with scanned IPs A, B, C and B already configured, rows A and C are
                // added checked and Import is enabled. U_Alias and U_MAC are read at the same
                // index, so they must be at least as long as U_IP.
                for (int i = 0; i < len; i++)
                {
                    if (usetting_list == null)
                    {
                        IP_Grid.Rows.Add(new Object[] { true, lib.UdpHelper.U_IP[i], lib.UdpHelper.U_Alias[i], lib.UdpHelper.U_MAC[i] });
                        enable_import = true;
                    }
                    else if (Array.IndexOf(usetting_list, lib.UdpHelper.U_IP[i]) == -1)
                    {
                        IP_Grid.Rows.Add(new Object[] { true, lib.UdpHelper.U_IP[i], lib.UdpHelper.U_Alias[i], lib.UdpHelper.U_MAC[i] });
                        enable_import = true;
                    }
                }

                IP_Grid.EndEdit();
                // Every scanned device is already configured, so there is nothing to import.
                if (enable_import == false)
                {
                    Alarm_label.Text = LanResource.Locale.GetString("UDPMSG_2");
                    Alarm_label.Visible = true;
                }
                else
                {
                    Alarm_label.Visible = false;
                }
                Import_b.Enabled = enable_import;
                enableAllToolStripMenuItem.Enabled = enable_import;
                disableAllToolStripMenuItem.Enabled = enable_import;
                Retry_b.Visible = true;
            }
            catch
            {
                // Any failure while filling the grid shows this message and leaves only Retry
                // usable.
                Alarm_label.Visible = true;
                Alarm_label.Text = LanResource.Locale.GetString("UDPMSG_3");
                Retry_b.Visible = true;
                Import_b.Enabled = false;
                enableAllToolStripMenuItem.Enabled = false;
                disableAllToolStripMenuItem.Enabled = false;
            }
        }

        private void Close_b_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Collects the IPs of checked rows, skipping blank and repeated IPs, keyed by row index.
        /// Returns null when nothing qualifies or on any exception. The output follows Hashtable
        /// enumeration order, which need not match grid order.
        /// </summary>
        string[] get_ip_list()
        {
            string[] ip;
            try
            {
                Hashtable seltable = new Hashtable();
                foreach (DataGridViewRow row in IP_Grid.Rows)
                {
                    // Convert.ToBoolean turns a null cell value into false, so an unset check box
                    // counts as unchecked.
                    if (Convert.ToBoolean(row.Cells["Enable"].Value))
                    {
                        if (!seltable.ContainsValue(row.Cells["IP"].Value) &&
                            Convert.ToString(row.Cells["IP"].Value) != "")
                        {
                            seltable.Add(row.Index, row.Cells["IP"].Value);
                        }
                    }
                }

                if (seltable.Keys.Count == 0) return null;

                ip = new string[seltable.Values.Count];
                seltable.Values.CopyTo(ip, 0);
                return ip;
            }
            catch
            {

            }
            return null;
        }

        private void Import_b_Click(object sender, EventArgs e)
        {
            string[] ip = get_ip_list();
            // ip is null when no row is checked, and it is passed on unchanged.
            mainF.import_Usearch_IP(ip);
            Close();
        }

        private void enableAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Ticks every row's check box.
            int cnt = IP_Grid.RowCount;
            for (int i = 0; i < cnt; ++i)
            {
                IP_Grid.Rows[i].Cells["Enable"].Value = true;
            }
        }

        private void disableAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clears every row's check box.
            int cnt = IP_Grid.RowCount;
            for (int i = 0; i < cnt; ++i)
            {
                IP_Grid.Rows[i].Cells["Enable"].Value = false;
            }
        }

        private void Retry_b_Click(object sender, EventArgs e)
        {
            start_scan();
        }

        public void LocaleRefresh()
        {
            // Replaces the designer's texts with localized strings; the MAC and Enable headers are
            // left unchanged.
            this.Text = LanResource.Locale.GetString("FormUDPTitle");
            Import_b.Text = LanResource.Locale.GetString("Label_UDPImport");
            Close_b.Text = LanResource.Locale.GetString("Label_UDPClose");
            Scan_l.Text = LanResource.Locale.GetString("Label_UDPScan");
            Retry_b.Text = LanResource.Locale.GetString("Label_UDPRetry");
            IP.HeaderText = LanResource.Locale.GetString("Label_UDPItemIP");
            PMC_Name.HeaderText = LanResource.Locale.GetString("Label_UDPItemHW");
        }

        private void IP_Grid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }
    }
}
