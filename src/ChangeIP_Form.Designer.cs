namespace WISE_Utility
{
    partial class ChangeIP_Form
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
            this.DHCP_cb = new System.Windows.Forms.CheckBox();
            this.IP_l = new System.Windows.Forms.Label();
            this.Mask_l = new System.Windows.Forms.Label();
            this.Gateway_l = new System.Windows.Forms.Label();
            this.DNS_l = new System.Windows.Forms.Label();
            this.MAC_l = new System.Windows.Forms.Label();
            this.IP_t = new System.Windows.Forms.TextBox();
            this.Mask_t = new System.Windows.Forms.TextBox();
            this.Gateway_t = new System.Windows.Forms.TextBox();
            this.DNS_t = new System.Windows.Forms.TextBox();
            this.MAC_t = new System.Windows.Forms.TextBox();
            this.Status_l = new System.Windows.Forms.Label();
            this.Read_b = new System.Windows.Forms.Button();
            this.Search_b = new System.Windows.Forms.Button();
            this.Set_b = new System.Windows.Forms.Button();
            this.Close_b = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // DHCP_cb
            // 
            this.DHCP_cb.AutoSize = true;
            this.DHCP_cb.Location = new System.Drawing.Point(16, 14);
            this.DHCP_cb.Name = "DHCP_cb";
            this.DHCP_cb.TabIndex = 0;
            this.DHCP_cb.Text = "DHCP";
            // 
            // IP_l
            // 
            this.IP_l.AutoSize = true;
            this.IP_l.Location = new System.Drawing.Point(16, 47);
            this.IP_l.Name = "IP_l";
            this.IP_l.Text = "IP";
            // 
            // Mask_l
            // 
            this.Mask_l.AutoSize = true;
            this.Mask_l.Location = new System.Drawing.Point(16, 75);
            this.Mask_l.Name = "Mask_l";
            this.Mask_l.Text = "Mask";
            // 
            // Gateway_l
            // 
            this.Gateway_l.AutoSize = true;
            this.Gateway_l.Location = new System.Drawing.Point(16, 103);
            this.Gateway_l.Name = "Gateway_l";
            this.Gateway_l.Text = "Gateway";
            // 
            // DNS_l
            // 
            this.DNS_l.AutoSize = true;
            this.DNS_l.Location = new System.Drawing.Point(16, 131);
            this.DNS_l.Name = "DNS_l";
            this.DNS_l.Text = "DNS";
            // 
            // MAC_l
            // 
            this.MAC_l.AutoSize = true;
            this.MAC_l.Location = new System.Drawing.Point(16, 159);
            this.MAC_l.Name = "MAC_l";
            this.MAC_l.Text = "MAC";
            // 
            // IP_t
            // 
            this.IP_t.Location = new System.Drawing.Point(90, 44);
            this.IP_t.Name = "IP_t";
            this.IP_t.Size = new System.Drawing.Size(200, 22);
            this.IP_t.TabIndex = 1;
            // 
            // Mask_t
            // 
            this.Mask_t.Location = new System.Drawing.Point(90, 72);
            this.Mask_t.Name = "Mask_t";
            this.Mask_t.Size = new System.Drawing.Size(200, 22);
            this.Mask_t.TabIndex = 2;
            // 
            // Gateway_t
            // 
            this.Gateway_t.Location = new System.Drawing.Point(90, 100);
            this.Gateway_t.Name = "Gateway_t";
            this.Gateway_t.Size = new System.Drawing.Size(200, 22);
            this.Gateway_t.TabIndex = 3;
            // 
            // DNS_t
            // 
            this.DNS_t.Location = new System.Drawing.Point(90, 128);
            this.DNS_t.Name = "DNS_t";
            this.DNS_t.Size = new System.Drawing.Size(200, 22);
            this.DNS_t.TabIndex = 4;
            // 
            // MAC_t
            // 
            this.MAC_t.Location = new System.Drawing.Point(90, 156);
            this.MAC_t.Name = "MAC_t";
            this.MAC_t.ReadOnly = true;
            this.MAC_t.Size = new System.Drawing.Size(200, 22);
            this.MAC_t.TabIndex = 5;
            // 
            // Status_l
            // 
            this.Status_l.Location = new System.Drawing.Point(16, 186);
            this.Status_l.Name = "Status_l";
            this.Status_l.Size = new System.Drawing.Size(300, 32);
            // 
            // Read_b
            // 
            this.Read_b.Location = new System.Drawing.Point(16, 224);
            this.Read_b.Name = "Read_b";
            this.Read_b.Size = new System.Drawing.Size(70, 26);
            this.Read_b.TabIndex = 6;
            this.Read_b.Text = "Read";
            this.Read_b.UseVisualStyleBackColor = true;
            this.Read_b.Click += new System.EventHandler(this.Read_b_Click);
            // 
            // Search_b
            // 
            this.Search_b.Location = new System.Drawing.Point(92, 224);
            this.Search_b.Name = "Search_b";
            this.Search_b.Size = new System.Drawing.Size(70, 26);
            this.Search_b.TabIndex = 7;
            this.Search_b.Text = "Search";
            this.Search_b.UseVisualStyleBackColor = true;
            this.Search_b.Click += new System.EventHandler(this.Search_b_Click);
            // 
            // Set_b
            // 
            this.Set_b.Location = new System.Drawing.Point(168, 224);
            this.Set_b.Name = "Set_b";
            this.Set_b.Size = new System.Drawing.Size(70, 26);
            this.Set_b.TabIndex = 8;
            this.Set_b.Text = "Set";
            this.Set_b.UseVisualStyleBackColor = true;
            this.Set_b.Click += new System.EventHandler(this.Set_b_Click);
            // 
            // Close_b
            // 
            this.Close_b.Location = new System.Drawing.Point(244, 224);
            this.Close_b.Name = "Close_b";
            this.Close_b.Size = new System.Drawing.Size(70, 26);
            this.Close_b.TabIndex = 9;
            this.Close_b.Text = "Close";
            this.Close_b.UseVisualStyleBackColor = true;
            this.Close_b.Click += new System.EventHandler(this.Close_b_Click);
            // 
            // ChangeIP_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(330, 290);
            this.ControlBox = false;
            this.Controls.Add(this.DHCP_cb);
            this.Controls.Add(this.IP_l);
            this.Controls.Add(this.Mask_l);
            this.Controls.Add(this.Gateway_l);
            this.Controls.Add(this.DNS_l);
            this.Controls.Add(this.MAC_l);
            this.Controls.Add(this.IP_t);
            this.Controls.Add(this.Mask_t);
            this.Controls.Add(this.Gateway_t);
            this.Controls.Add(this.DNS_t);
            this.Controls.Add(this.MAC_t);
            this.Controls.Add(this.Status_l);
            this.Controls.Add(this.Read_b);
            this.Controls.Add(this.Search_b);
            this.Controls.Add(this.Set_b);
            this.Controls.Add(this.Close_b);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ChangeIP_Form";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Change IP";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox DHCP_cb;
        private System.Windows.Forms.Label IP_l;
        private System.Windows.Forms.Label Mask_l;
        private System.Windows.Forms.Label Gateway_l;
        private System.Windows.Forms.Label DNS_l;
        private System.Windows.Forms.Label MAC_l;
        private System.Windows.Forms.TextBox IP_t;
        private System.Windows.Forms.TextBox Mask_t;
        private System.Windows.Forms.TextBox Gateway_t;
        private System.Windows.Forms.TextBox DNS_t;
        private System.Windows.Forms.TextBox MAC_t;
        private System.Windows.Forms.Label Status_l;
        private System.Windows.Forms.Button Read_b;
        private System.Windows.Forms.Button Search_b;
        private System.Windows.Forms.Button Set_b;
        private System.Windows.Forms.Button Close_b;
    }
}
