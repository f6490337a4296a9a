namespace WISE_Utility
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Dev_Grid = new System.Windows.Forms.DataGridView();
            this.Enable_c = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.IP_c = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Password_c = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Version_c = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Progress_c = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Status_c = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Search_b = new System.Windows.Forms.Button();
            this.Firmware_b = new System.Windows.Forms.Button();
            this.Backup_b = new System.Windows.Forms.Button();
            this.BackupPW_l = new System.Windows.Forms.Label();
            this.BackupPW_t = new System.Windows.Forms.TextBox();
            this.DebugBackup_b = new System.Windows.Forms.Button();
            this.ResetUI_b = new System.Windows.Forms.Button();
            this.GetRule_b = new System.Windows.Forms.Button();
            this.ChangeIP_b = new System.Windows.Forms.Button();
            this.Stop_b = new System.Windows.Forms.Button();
            this.FW_Dialog = new System.Windows.Forms.OpenFileDialog();
            this.Folder_Dialog = new System.Windows.Forms.FolderBrowserDialog();
            ((System.ComponentModel.ISupportInitialize)(this.Dev_Grid)).BeginInit();
            this.SuspendLayout();
            // 
            // Dev_Grid
            // 
            this.Dev_Grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.Dev_Grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Enable_c,
            this.IP_c,
            this.Password_c,
            this.Version_c,
            this.Progress_c,
            this.Status_c});
            this.Dev_Grid.Location = new System.Drawing.Point(12, 12);
            this.Dev_Grid.MultiSelect = false;
            this.Dev_Grid.Name = "Dev_Grid";
            this.Dev_Grid.RowTemplate.Height = 24;
            this.Dev_Grid.Size = new System.Drawing.Size(776, 300);
            this.Dev_Grid.TabIndex = 0;
            // 
            // Enable_c
            // 
            this.Enable_c.HeaderText = "";
            this.Enable_c.Name = "Enable";
            this.Enable_c.Width = 40;
            // 
            // IP_c
            // 
            this.IP_c.HeaderText = "IP";
            this.IP_c.Name = "IP";
            this.IP_c.Width = 110;
            // 
            // Password_c
            // 
            this.Password_c.HeaderText = "Password";
            this.Password_c.Name = "Password";
            this.Password_c.Width = 90;
            // 
            // Version_c
            // 
            this.Version_c.HeaderText = "Version";
            this.Version_c.Name = "Version";
            this.Version_c.ReadOnly = true;
            this.Version_c.Width = 80;
            // 
            // Progress_c
            // 
            this.Progress_c.HeaderText = "Progress";
            this.Progress_c.Name = "Progress";
            this.Progress_c.ReadOnly = true;
            this.Progress_c.Width = 70;
            // 
            // Status_c
            // 
            this.Status_c.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Status_c.HeaderText = "Status";
            this.Status_c.Name = "Status";
            this.Status_c.ReadOnly = true;
            // 
            // Search_b
            // 
            this.Search_b.Location = new System.Drawing.Point(12, 324);
            this.Search_b.Name = "Search_b";
            this.Search_b.Size = new System.Drawing.Size(120, 26);
            this.Search_b.TabIndex = 1;
            this.Search_b.Text = "Search";
            this.Search_b.UseVisualStyleBackColor = true;
            this.Search_b.Click += new System.EventHandler(this.Search_b_Click);
            // 
            // Firmware_b
            // 
            this.Firmware_b.Location = new System.Drawing.Point(138, 324);
            this.Firmware_b.Name = "Firmware_b";
            this.Firmware_b.Size = new System.Drawing.Size(120, 26);
            this.Firmware_b.TabIndex = 2;
            this.Firmware_b.Text = "Firmware Update";
            this.Firmware_b.UseVisualStyleBackColor = true;
            this.Firmware_b.Click += new System.EventHandler(this.Firmware_b_Click);
            // 
            // Backup_b
            // 
            this.Backup_b.Location = new System.Drawing.Point(264, 324);
            this.Backup_b.Name = "Backup_b";
            this.Backup_b.Size = new System.Drawing.Size(120, 26);
            this.Backup_b.TabIndex = 3;
            this.Backup_b.Text = "Rule Backup";
            this.Backup_b.UseVisualStyleBackColor = true;
            this.Backup_b.Click += new System.EventHandler(this.Backup_b_Click);
            // 
            // BackupPW_l
            // 
            this.BackupPW_l.AutoSize = true;
            this.BackupPW_l.Location = new System.Drawing.Point(392, 330);
            this.BackupPW_l.Name = "BackupPW_l";
            this.BackupPW_l.Text = "Backup password:";
            // 
            // BackupPW_t
            // 
            this.BackupPW_t.Location = new System.Drawing.Point(500, 327);
            this.BackupPW_t.Name = "BackupPW_t";
            this.BackupPW_t.PasswordChar = '*';
            this.BackupPW_t.Size = new System.Drawing.Size(120, 22);
            this.BackupPW_t.TabIndex = 4;
            // 
            // DebugBackup_b
            // 
            this.DebugBackup_b.Location = new System.Drawing.Point(12, 356);
            this.DebugBackup_b.Name = "DebugBackup_b";
            this.DebugBackup_b.Size = new System.Drawing.Size(120, 26);
            this.DebugBackup_b.TabIndex = 5;
            this.DebugBackup_b.Text = "Debug Rule Backup";
            this.DebugBackup_b.UseVisualStyleBackColor = true;
            this.DebugBackup_b.Click += new System.EventHandler(this.DebugBackup_b_Click);
            // 
            // ResetUI_b
            // 
            this.ResetUI_b.Location = new System.Drawing.Point(138, 356);
            this.ResetUI_b.Name = "ResetUI_b";
            this.ResetUI_b.Size = new System.Drawing.Size(120, 26);
            this.ResetUI_b.TabIndex = 6;
            this.ResetUI_b.Text = "Reset Web UI";
            this.ResetUI_b.UseVisualStyleBackColor = true;
            this.ResetUI_b.Click += new System.EventHandler(this.ResetUI_b_Click);
            // 
            // GetRule_b
            // 
            this.GetRule_b.Location = new System.Drawing.Point(264, 356);
            this.GetRule_b.Name = "GetRule_b";
            this.GetRule_b.Size = new System.Drawing.Size(120, 26);
            this.GetRule_b.TabIndex = 7;
            this.GetRule_b.Text = "Get Rule";
            this.GetRule_b.UseVisualStyleBackColor = true;
            this.GetRule_b.Click += new System.EventHandler(this.GetRule_b_Click);
            // 
            // ChangeIP_b
            // 
            this.ChangeIP_b.Location = new System.Drawing.Point(390, 356);
            this.ChangeIP_b.Name = "ChangeIP_b";
            this.ChangeIP_b.Size = new System.Drawing.Size(120, 26);
            this.ChangeIP_b.TabIndex = 8;
            this.ChangeIP_b.Text = "Change IP";
            this.ChangeIP_b.UseVisualStyleBackColor = true;
            this.ChangeIP_b.Click += new System.EventHandler(this.ChangeIP_b_Click);
            // 
            // Stop_b
            // 
            this.Stop_b.Location = new System.Drawing.Point(668, 356);
            this.Stop_b.Name = "Stop_b";
            this.Stop_b.Size = new System.Drawing.Size(120, 26);
            this.Stop_b.TabIndex = 9;
            this.Stop_b.Text = "Stop";
            this.Stop_b.UseVisualStyleBackColor = true;
            this.Stop_b.Click += new System.EventHandler(this.Stop_b_Click);
            // 
            // FW_Dialog
            // 
            this.FW_Dialog.Title = "Firmware file";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 394);
            this.Controls.Add(this.Dev_Grid);
            this.Controls.Add(this.Search_b);
            this.Controls.Add(this.Firmware_b);
            this.Controls.Add(this.Backup_b);
            this.Controls.Add(this.BackupPW_l);
            this.Controls.Add(this.BackupPW_t);
            this.Controls.Add(this.DebugBackup_b);
            this.Controls.Add(this.ResetUI_b);
            this.Controls.Add(this.GetRule_b);
            this.Controls.Add(this.ChangeIP_b);
            this.Controls.Add(this.Stop_b);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = global::WISE_Utility.Properties.Resources.ICON32;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "WISE Utility";
            ((System.ComponentModel.ISupportInitialize)(this.Dev_Grid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView Dev_Grid;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Enable_c;
        private System.Windows.Forms.DataGridViewTextBoxColumn IP_c;
        private System.Windows.Forms.DataGridViewTextBoxColumn Password_c;
        private System.Windows.Forms.DataGridViewTextBoxColumn Version_c;
        private System.Windows.Forms.DataGridViewTextBoxColumn Progress_c;
        private System.Windows.Forms.DataGridViewTextBoxColumn Status_c;
        private System.Windows.Forms.Button Search_b;
        private System.Windows.Forms.Button Firmware_b;
        private System.Windows.Forms.Button Backup_b;
        private System.Windows.Forms.Label BackupPW_l;
        private System.Windows.Forms.TextBox BackupPW_t;
        private System.Windows.Forms.Button DebugBackup_b;
        private System.Windows.Forms.Button ResetUI_b;
        private System.Windows.Forms.Button GetRule_b;
        private System.Windows.Forms.Button ChangeIP_b;
        private System.Windows.Forms.Button Stop_b;
        private System.Windows.Forms.OpenFileDialog FW_Dialog;
        private System.Windows.Forms.FolderBrowserDialog Folder_Dialog;
    }
}
