namespace WISE_Utility
{
    partial class USearch_Form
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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.IP_Grid = new System.Windows.Forms.DataGridView();
            this.Enable = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.IP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PMC_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MAC = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.enableAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disableAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Import_b = new System.Windows.Forms.Button();
            this.Close_b = new System.Windows.Forms.Button();
            this.update_pic = new System.Windows.Forms.PictureBox();
            this.Scan_l = new System.Windows.Forms.Label();
            this.scan_p = new System.Windows.Forms.Panel();
            this.Retry_b = new System.Windows.Forms.Button();
            this.Alarm_label = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.IP_Grid)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.update_pic)).BeginInit();
            this.scan_p.SuspendLayout();
            this.SuspendLayout();
            // 
            // IP_Grid
            // 
            this.IP_Grid.AllowUserToAddRows = false;
            this.IP_Grid.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.IP_Grid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.IP_Grid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.IP_Grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.IP_Grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Enable,
            this.IP,
            this.PMC_Name,
            this.MAC});
            this.IP_Grid.ContextMenuStrip = this.contextMenuStrip1;
            this.IP_Grid.Location = new System.Drawing.Point(12, 12);
            this.IP_Grid.Name = "IP_Grid";
            this.IP_Grid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.IP_Grid.RowTemplate.Height = 24;
            this.IP_Grid.Size = new System.Drawing.Size(476, 187);
            this.IP_Grid.TabIndex = 0;
            this.IP_Grid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.IP_Grid_CellContentClick);
            // 
            // Enable
            // 
            this.Enable.Frozen = true;
            this.Enable.HeaderText = "";
            this.Enable.Name = "Enable";
            this.Enable.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Enable.Width = 40;
            // 
            // IP
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.IP.DefaultCellStyle = dataGridViewCellStyle3;
            this.IP.Frozen = true;
            this.IP.HeaderText = "PMC IP";
            this.IP.Name = "IP";
            this.IP.ReadOnly = true;
            this.IP.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.IP.Width = 120;
            // 
            // PMC_Name
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.PMC_Name.DefaultCellStyle = dataGridViewCellStyle4;
            this.PMC_Name.Frozen = true;
            this.PMC_Name.HeaderText = "Hardware Name";
            this.PMC_Name.Name = "PMC_Name";
            this.PMC_Name.ReadOnly = true;
            this.PMC_Name.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.PMC_Name.Width = 120;
            // 
            // MAC
            // 
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.MAC.DefaultCellStyle = dataGridViewCellStyle5;
            this.MAC.Frozen = true;
            this.MAC.HeaderText = "MAC";
            this.MAC.Name = "MAC";
            this.MAC.ReadOnly = true;
            this.MAC.Width = 150;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.enableAllToolStripMenuItem,
            this.disableAllToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(136, 48);
            // 
            // enableAllToolStripMenuItem
            // 
            this.enableAllToolStripMenuItem.Name = "enableAllToolStripMenuItem";
            this.enableAllToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.enableAllToolStripMenuItem.Text = "Enable All";
            this.enableAllToolStripMenuItem.Click += new System.EventHandler(this.enableAllToolStripMenuItem_Click);
            // 
            // disableAllToolStripMenuItem
            // 
            this.disableAllToolStripMenuItem.Name = "disableAllToolStripMenuItem";
            this.disableAllToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.disableAllToolStripMenuItem.Text = "Disable All";
            this.disableAllToolStripMenuItem.Click += new System.EventHandler(this.disableAllToolStripMenuItem_Click);
            // 
            // Import_b
            // 
            this.Import_b.Location = new System.Drawing.Point(136, 207);
            this.Import_b.Name = "Import_b";
            this.Import_b.Size = new System.Drawing.Size(75, 23);
            this.Import_b.TabIndex = 1;
            this.Import_b.Text = "Import";
            this.Import_b.UseVisualStyleBackColor = true;
            this.Import_b.Click += new System.EventHandler(this.Import_b_Click);
            // 
            // Close_b
            // 
            this.Close_b.Location = new System.Drawing.Point(217, 207);
            this.Close_b.Name = "Close_b";
            this.Close_b.Size = new System.Drawing.Size(75, 23);
            this.Close_b.TabIndex = 2;
            this.Close_b.Text = "Close";
            this.Close_b.UseVisualStyleBackColor = true;
            this.Close_b.Click += new System.EventHandler(this.Close_b_Click);
            // 
            // update_pic
            // 
            this.update_pic.BackColor = System.Drawing.Color.WhiteSmoke;
            this.update_pic.Image = global::WISE_Utility.Properties.Resources.updating;
            this.update_pic.Location = new System.Drawing.Point(6, 4);
            this.update_pic.Name = "update_pic";
            this.update_pic.Size = new System.Drawing.Size(16, 16);
            this.update_pic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.update_pic.TabIndex = 20;
            this.update_pic.TabStop = false;
            // 
            // Scan_l
            // 
            this.Scan_l.AutoSize = true;
            this.Scan_l.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.Scan_l.ForeColor = System.Drawing.Color.Red;
            this.Scan_l.Location = new System.Drawing.Point(28, 6);
            this.Scan_l.Name = "Scan_l";
            this.Scan_l.Size = new System.Drawing.Size(68, 12);
            this.Scan_l.TabIndex = 21;
            this.Scan_l.Text = "Scanning...";
            // 
            // scan_p
            // 
            this.scan_p.Controls.Add(this.update_pic);
            this.scan_p.Controls.Add(this.Scan_l);
            this.scan_p.Location = new System.Drawing.Point(327, 206);
            this.scan_p.Name = "scan_p";
            this.scan_p.Size = new System.Drawing.Size(102, 24);
            this.scan_p.TabIndex = 22;
            // 
            // Retry_b
            // 
            this.Retry_b.Location = new System.Drawing.Point(436, 207);
            this.Retry_b.Name = "Retry_b";
            this.Retry_b.Size = new System.Drawing.Size(52, 23);
            this.Retry_b.TabIndex = 23;
            this.Retry_b.Text = "Retry";
            this.Retry_b.UseVisualStyleBackColor = true;
            this.Retry_b.Click += new System.EventHandler(this.Retry_b_Click);
            // 
            // Alarm_label
            // 
            this.Alarm_label.BackColor = System.Drawing.Color.AliceBlue;
            this.Alarm_label.Font = new System.Drawing.Font("PMingLiU", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.Alarm_label.ForeColor = System.Drawing.Color.Red;
            this.Alarm_label.Location = new System.Drawing.Point(97, 86);
            this.Alarm_label.Name = "Alarm_label";
            this.Alarm_label.Size = new System.Drawing.Size(315, 33);
            this.Alarm_label.TabIndex = 24;
            this.Alarm_label.Text = "無新的清單可供選取，掃描清單已在您的設定清單中!";
            this.Alarm_label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // USearch_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(497, 233);
            this.ControlBox = false;
            this.Controls.Add(this.Retry_b);
            this.Controls.Add(this.Alarm_label);
            this.Controls.Add(this.Import_b);
            this.Controls.Add(this.scan_p);
            this.Controls.Add(this.IP_Grid);
            this.Controls.Add(this.Close_b);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "USearch_Form";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PMC IP List";
            ((System.ComponentModel.ISupportInitialize)(this.IP_Grid)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.update_pic)).EndInit();
            this.scan_p.ResumeLayout(false);
            this.scan_p.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView IP_Grid;
        private System.Windows.Forms.Button Import_b;
        private System.Windows.Forms.Button Close_b;
        private System.Windows.Forms.PictureBox update_pic;
        private System.Windows.Forms.Label Scan_l;
        private System.Windows.Forms.Panel scan_p;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem enableAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem disableAllToolStripMenuItem;
        private System.Windows.Forms.Button Retry_b;
        private System.Windows.Forms.Label Alarm_label;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Enable;
        private System.Windows.Forms.DataGridViewTextBoxColumn IP;
        private System.Windows.Forms.DataGridViewTextBoxColumn PMC_Name;
        private System.Windows.Forms.DataGridViewTextBoxColumn MAC;
    }
}
