using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using WISE_Utility.LanResource;

namespace WISE_Utility
{
    /// <summary>
    /// The main window: the list of modules and one button a job. Batch jobs run one action per
    /// ticked row, each on its own thread, taking turns through Block_M.
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// Set by Stop; actions still waiting for Block_M end without logging in.
        /// </summary>
        public bool terminate = false;
        public ChangeIP_Form ChangeIP_F;

        Mutex Block_M = new Mutex();

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Writes text into the row's cell; ALL also shows it in the Change IP dialog. Safe to call
        /// from worker threads.
        /// </summary>
        public void update_message(MESSAGE_TYPE type, Color color, int index, string column, string text)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<MESSAGE_TYPE, Color, int, string, string>(update_message), type, color, index, column, text);
                return;
            }

            DataGridViewCell cell = Dev_Grid.Rows[index].Cells[column];
            cell.Value = text;
            cell.Style.ForeColor = color;
            if (type == MESSAGE_TYPE.ALL && ChangeIP_F != null)
            {
                ChangeIP_F.show_status(color, text);
            }
        }

        /// <summary>
        /// The IPs in the list, or null when it holds none.
        /// </summary>
        public string[] get_ip_list()
        {
            List<string> ips = new List<string>();
            foreach (DataGridViewRow row in Dev_Grid.Rows)
            {
                if (!row.IsNewRow && cell(row.Index, "IP") != "")
                {
                    ips.Add(cell(row.Index, "IP"));
                }
            }
            return ips.Count == 0 ? null : ips.ToArray();
        }

        /// <summary>
        /// Adds the modules ticked in the search dialog, ticked; ip is null when none was ticked.
        /// </summary>
        public void import_Usearch_IP(string[] ip)
        {
            if (ip == null) return;
            foreach (string one in ip)
            {
                Dev_Grid.Rows.Add(true, one);
            }
        }

        string cell(int index, string column)
        {
            return Convert.ToString(Dev_Grid.Rows[index].Cells[column].Value);
        }

        int selected_index()
        {
            DataGridViewRow row = Dev_Grid.CurrentRow;
            return row == null || row.IsNewRow ? -1 : row.Index;
        }

        /// <summary>
        /// Starts one action for each ticked row, each on its own background thread.
        /// </summary>
        void run_actions(Func<int, string, string, action_base> make)
        {
            Dev_Grid.EndEdit();
            terminate = false;
            foreach (DataGridViewRow row in Dev_Grid.Rows)
            {
                if (row.IsNewRow || !Convert.ToBoolean(row.Cells["Enable"].Value)) continue;

                row.Cells["Progress"].Value = "0 %";
                row.Cells["Status"].Value = "";
                action_base act = make(row.Index, cell(row.Index, "IP"), cell(row.Index, "Password"));
                Thread thread = new Thread(act.start);
                thread.IsBackground = true;
                thread.Start();
            }
        }

        internal void firmware_update(string path)
        {
            run_actions((index, ip, pw) => new ActFirmware(Block_M, this, index, ip, pw, path, Path.GetFileName(path)));
        }

        internal void rule_backup(string folder)
        {
            string backup_pw = BackupPW_t.Text;
            run_actions((index, ip, pw) => new ActRuleBackup(Block_M, this, index, ip, pw, backup_pw, folder));
        }

        internal void debug_rule_backup(string folder)
        {
            run_actions((index, ip, pw) => new ActRuleDebugBack(Block_M, this, index, ip, pw, folder));
        }

        /// <summary>
        /// Reads the row's rule set; "empty" and null come back as the Status_30 and Status_31 texts.
        /// </summary>
        internal string get_rule(int index)
        {
            string rule = new ActGetRule(Block_M, this, index, cell(index, "IP"), cell(index, "Password")).get_src_rule();
            if (rule == "empty") return Locale.GetString("Status_30");
            return rule ?? Locale.GetString("Status_31");
        }

        private void Search_b_Click(object sender, EventArgs e)
        {
            using (USearch_Form search = new USearch_Form(this))
            {
                search.LocaleRefresh();
                search.ShowDialog(this);
            }
        }

        private void Firmware_b_Click(object sender, EventArgs e)
        {
            if (FW_Dialog.ShowDialog(this) == DialogResult.OK) firmware_update(FW_Dialog.FileName);
        }

        private void Backup_b_Click(object sender, EventArgs e)
        {
            if (Folder_Dialog.ShowDialog(this) == DialogResult.OK) rule_backup(Folder_Dialog.SelectedPath);
        }

        private void DebugBackup_b_Click(object sender, EventArgs e)
        {
            if (Folder_Dialog.ShowDialog(this) == DialogResult.OK) debug_rule_backup(Folder_Dialog.SelectedPath);
        }

        private void ResetUI_b_Click(object sender, EventArgs e)
        {
            run_actions((index, ip, pw) => new ActResetUI(Block_M, this, index, ip, pw));
        }

        private void GetRule_b_Click(object sender, EventArgs e)
        {
            int index = selected_index();
            if (index < 0) return;

            Thread thread = new Thread(delegate ()
            {
                string text = get_rule(index);
                BeginInvoke(new Action(delegate { MessageBox.Show(this, text, GetRule_b.Text); }));
            });
            thread.IsBackground = true;
            thread.Start();
        }

        private void ChangeIP_b_Click(object sender, EventArgs e)
        {
            int index = selected_index();
            if (index < 0) return;

            ChangeIP_F = new ChangeIP_Form(this, index, cell(index, "IP"), cell(index, "Password"));
            ChangeIP_F.ShowDialog(this);
        }

        private void Stop_b_Click(object sender, EventArgs e)
        {
            terminate = true;
        }
    }
}
