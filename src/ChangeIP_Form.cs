/*
 * Runs the network-settings dialog for one row of the main list. The constructor takes the row
 * index, the module's address and its password, then turns on Read, Search and Close. Each button
 * goes through run, which turns every button off and starts the chosen action on a background
 * thread. The action reports back through control_UI, update_LAN1_data and update_IPText_UI, and
 * each of these hands itself to the UI thread with Invoke. The IP field is the address every later
 * action targets, so a module that moves is followed by Read and Set afterwards.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace WISE_Utility
{
    /// <summary>
    /// Reads and changes the network settings of one module of the main list. Its actions run on
    /// worker threads and call back through control_UI, update_LAN1_data and update_IPText_UI.
    /// </summary>
    public partial class ChangeIP_Form : Form
    {
        Form1 mainF;
        int Index;
        /// <summary>
        /// Kept together with the window title by show_ip; update_IPText_UI replaces it when the
        /// module answers at a new address.
        /// </summary>
        string IP;
        string PW;

        public ChangeIP_Form(Form1 _main, int _index, string _ip, string _pw)
        {
            InitializeComponent();
            mainF = _main;
            Index = _index;
            PW = _pw;
            show_ip(_ip);
            // Set starts disabled, and only a later control_UI call turns it on.
            control_UI(true, false, true);
        }

        void show_ip(string ip)
        {
            IP = ip;
            Text = "Change IP - " + ip;
        }

        /// <summary>
        /// Turns on Read and Search, Set, and Close.
        /// </summary>
        public void control_UI(bool read, bool set, bool close)
        {
            // Worker threads call this method. Invoke runs it again on the UI thread and blocks
            // the caller until it has run, so the controls are only touched on the thread that
            // owns them.
            if (InvokeRequired)
            {
                Invoke(new Action<bool, bool, bool>(control_UI), read, set, close);
                return;
            }
            Read_b.Enabled = read;
            Search_b.Enabled = read;
            Set_b.Enabled = set;
            Close_b.Enabled = close;
        }

        public void update_LAN1_data(int dhcp, byte[] ip, byte[] mask, byte[] gateway, byte[] dns, string mac)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<int, byte[], byte[], byte[], byte[], string>(update_LAN1_data), dhcp, ip, mask, gateway, dns, mac);
                return;
            }
            // Only the value 1 checks the box; 0 or any other number leaves it clear.
            DHCP_cb.Checked = dhcp == 1;
            IP_t.Text = addr_str(ip);
            Mask_t.Text = addr_str(mask);
            Gateway_t.Text = addr_str(gateway);
            DNS_t.Text = addr_str(dns);
            MAC_t.Text = mac;
        }

        static string addr_str(byte[] addr)
        {
            return addr == null ? "" : string.Join(".", addr);
        }

        /// <summary>
        /// The module answers at a new IP: the dialog and the module's row take it.
        /// </summary>
        public void update_IPText_UI(string ip)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<string>(update_IPText_UI), ip);
                return;
            }
            show_ip(ip);
            IP_t.Text = ip;
            // Writes the new address into the module's row of the main list, so the main form
            // follows the move too.
            mainF.update_message(MESSAGE_TYPE.DATAGRID, Color.Black, Index, "IP", ip);
        }

        /// <summary>
        /// Has no InvokeRequired check, so it must be called on the UI thread.
        /// </summary>
        internal void show_status(Color color, string text)
        {
            Status_l.ForeColor = color;
            Status_l.Text = text;
        }

        void run(ThreadStart job)
        {
            // Clears the shared terminate flag before the job starts, so a value left set by an
            // earlier run is not seen by this one.
            mainF.terminate = false;
            // Every button is off while the job runs. Close is off as well, and the form has no
            // ControlBox, so the dialog cannot be closed until the job turns the buttons back on
            // through control_UI.
            control_UI(false, false, false);
            Thread thread = new Thread(job);
            // A background thread does not keep the process alive once the forms have closed.
            thread.IsBackground = true;
            thread.Start();
        }

        private void Read_b_Click(object sender, EventArgs e)
        {
            run(new ActGetIP(null, mainF, Index, IP, PW).start);
        }

        private void Search_b_Click(object sender, EventArgs e)
        {
            run(new ActGetIPbyUDP(mainF, Index, IP).start);
        }

        private void Set_b_Click(object sender, EventArgs e)
        {
            ActSetIP act = new ActSetIP(null, mainF, Index, IP, PW);
            int dhcp = DHCP_cb.Checked ? 1 : 0;
            // The field values are copied here on the UI thread, because the worker thread must
            // not read the controls. The delegate captures these copies.
            string ip = IP_t.Text, mask = Mask_t.Text, gateway = Gateway_t.Text, dns = DNS_t.Text, mac = MAC_t.Text;
            run(delegate { act.start(1, dhcp, ip, mask, gateway, dns, mac); });
        }

        private void Close_b_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
