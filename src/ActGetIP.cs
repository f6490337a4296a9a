/*
 * Reads a device's LAN1 network settings and passes them to the change-IP dialog. start waits on
 * the shared mutex when one is given and stops early if the main form's terminate flag is set.
 * Otherwise it logs in, starts the alive timer and calls get_ip_data, which sends one NETWORK
 * query and parses the reply's attributes into the LAN1 fields, using addr_StrToByte for the
 * dotted addresses. On success those fields go to ChangeIP_F.update_LAN1_data, and control_UI gets
 * true as its second argument; on failure it gets false. Logout, the timer stop, the 100 %
 * progress and the mutex release follow both success and caught failures.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Xml;
using System.IO;
using WISE_Utility.LanResource;
namespace WISE_Utility
{
    class ActGetIP : action_base
    {
        public ActGetIP(System.Threading.Mutex _block_m, Form1 _main_F, int _cIndex, String _ip, String _pw)
            : base(_block_m, _main_F, _cIndex, _ip, _pw)
        {
          
        }
        /// <summary>
        /// Filled by get_ip_data; each address holds four bytes, or null when addr_StrToByte could
        /// not parse the attribute.
        /// </summary>
        public byte[] LAN1_ip;
        public byte[] LAN1_mask;
        public byte[] LAN1_gateway;
        public byte[] LAN1_dns;
        public string LAN1_mac;
        public byte[] LAN2_ip;
        public byte[] LAN2_mask;
        public byte[] LAN2_gateway;
        public byte[] LAN2_dns;
        /// <summary>
        /// Stays -1 until a reply is parsed; after that it holds the device's dhcp attribute value.
        /// </summary>
        public int LAN1_DHCP = -1;


        public override void start()
        {
            try
            {
                in_running = false;
                if (Block_M != null) 
                    Block_M.WaitOne();//block                
                if (MAIN_F.terminate)
                {
                    MAIN_F.update_message(MESSAGE_TYPE.ALL, Color.Black, Index, "Status", Locale.GetString("MSG_24"));
                    if (Block_M != null) 
                        Block_M.ReleaseMutex();                   
                    return;
                }
                in_running = true;

                // A failed login skips the query and goes straight to cleanup, with the dialog's
                // second control flag set to false.
                if (!login_process())
                {
                    MAIN_F.ChangeIP_F.control_UI(true, false, true);
                }
                else
                {
                    start_alive_timer();
                    MAIN_F.update_message(MESSAGE_TYPE.ALL, Color.Blue, Index, "Status", Locale.GetString("MSG_30"));

                    if (!get_ip_data())
                    {
                        MAIN_F.update_message(MESSAGE_TYPE.ALL, Color.Red, Index, "Status", Locale.GetString("MSG_31"));
                        MAIN_F.ChangeIP_F.control_UI(true, false, true);
                    }
                    else
                    {
                        //update data to class
                        MAIN_F.ChangeIP_F.update_LAN1_data(LAN1_DHCP, LAN1_ip, LAN1_mask, LAN1_gateway, LAN1_dns, LAN1_mac);

                        MAIN_F.update_message(MESSAGE_TYPE.ALL, Color.Blue, Index, "Status", Locale.GetString("MSG_32"));
                        MAIN_F.ChangeIP_F.control_UI(true, true, true);
                    }
                }

            }
            catch (Exception E)
            {
                MAIN_F.update_message(MESSAGE_TYPE.ALL, Color.Red, Index, "Status", Locale.GetString("Status_1") + E.Message);
                MAIN_F.ChangeIP_F.control_UI(true, false, true);
            }

            try
            {
                // Logout is only tried when login produced a key. Its errors are ignored so the
                // timer stop and mutex release below still run.
                if (Login_PID != null && Login_PID != "")
                {
                    logout_process();
                }
            }
            catch { }
            stop_alive_timer();
            MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Black, Index, "Progress", "100 %");
            if (Block_M != null)
                Block_M.ReleaseMutex();
        }

        private bool get_ip_data()
        {
            string recv_xml;
            // The login key is embedded in the request, so key "AB12" gives <NETWORK key="AB12"/>.
            string send_str = "<NETWORK key=\"" + Login_PID + "\"/>";

            recv_xml = Do_Query((int)QUERY_TYPE.GET, send_str);

            // A null reply means the query produced nothing; start then shows its own error
            // message.
            if (recv_xml == null)
            {                
                return false;
            }

            try{

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(recv_xml);
            XmlNode root = doc.SelectSingleNode("NETWORK");
            // A missing attribute or malformed XML throws here and falls to the catch, giving
            // false. Fields assigned before the throw keep their new values.
            LAN1_DHCP = Convert.ToInt16(root.Attributes["dhcp"].Value);
            LAN1_ip = addr_StrToByte(root.Attributes["ip"].Value);
            LAN1_mask = addr_StrToByte(root.Attributes["mask"].Value);
            LAN1_gateway = addr_StrToByte(root.Attributes["gateway"].Value);
            LAN1_dns = addr_StrToByte(root.Attributes["dns"].Value);
            LAN1_mac = root.Attributes["mac"].Value;

            // A MAC such as 00-D0-C9-0A-1B-2C becomes 00:d0:c9:0a:1b:2c; a blank one is left
            // unchanged.
            if (LAN1_mac.Trim() != "")
            {
                LAN1_mac = LAN1_mac.Replace('-', ':');
                LAN1_mac = LAN1_mac.ToLower();
            }
            return true;
           }
            catch { }

            return false;
            
        }
        private byte[] addr_StrToByte(string tmp_addr)
        {
            byte[] addr;
            try
            {
                addr = new byte[4];
                // Each of the first four dot-separated parts fills one byte, and an empty part
                // leaves 0, so "192.168..1" gives {192,168,0,1}. Parts after the fourth are
                // ignored.
                string[] ip = tmp_addr.Split('.');

                if (ip[0] != "")
                    addr[0] = Convert.ToByte(ip[0]);
                if (ip[1] != "")
                    addr[1] = Convert.ToByte(ip[1]);
                if (ip[2] != "")
                    addr[2] = Convert.ToByte(ip[2]);
                if (ip[3] != "")
                    addr[3] = Convert.ToByte(ip[3]);
                return addr;
            }
            catch
            {
                // Fewer than four parts, a value above 255, non-digits or a null string all throw,
                // and the result is null.
                return null;
            }
            
        }

     }
}
