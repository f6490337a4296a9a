/*
 * Reads a device's current LAN1 network settings from the UDP discovery results and shows them in
 * the IP-change form. start calls get_ip_data, which refreshes the UdpHelper scan, finds the
 * device by its address and fills the public LAN1 fields. On success those fields are passed to
 * ChangeIP_F and its controls are set; on failure or an exception, an error status is shown
 * instead. The progress cell is set to 100 % on every path.
 */
using System;
using System.Windows.Forms;
using System.Text;
using lib;
using System.Xml.Schema;
using System.Drawing;
using WISE_Utility.LanResource;

namespace WISE_Utility
{
    class ActGetIPbyUDP
    {
        //UI Value.
        public int LAN1_DHCP = -1;
        public byte[] LAN1_ip, LAN1_mask, LAN1_gateway, LAN1_dns;
        public string LAN1_mac;
        public Form1 MAIN_F;
        public int Index;
        public String IP;
                 
        //public function.
        public ActGetIPbyUDP(Form1 _main_F, int _cIndex, String _ip)
        {                   
            MAIN_F = _main_F;
            Index = _cIndex;
            IP = _ip;
        }
        public void start()  //抓取目前裝置的IP設定
        {
            try
            {
                MAIN_F.update_message(MESSAGE_TYPE.ALL, Color.Blue, Index, "Status", Locale.GetString("MSG_30"));   
                
                // False only when the device's address is not among the scanned entries; parse
                // errors throw and reach the catch below.
                if (!get_ip_data())
                {
                    MAIN_F.update_message(MESSAGE_TYPE.ALL, Color.Red, Index, "Status",Locale.GetString("MSG_31")); 
                    MAIN_F.ChangeIP_F.control_UI(true, false, true);                   
                }
                else
                {
                    MAIN_F.ChangeIP_F.update_LAN1_data(LAN1_DHCP, LAN1_ip, LAN1_mask, LAN1_gateway, LAN1_dns, LAN1_mac);
                    MAIN_F.update_message(MESSAGE_TYPE.ALL, Color.Blue, Index, "Status", Locale.GetString("MSG_32")); 
                    MAIN_F.ChangeIP_F.control_UI(true, true, true);
                }
            }
            catch (Exception ex)
            {
                MAIN_F.update_message(MESSAGE_TYPE.ALL, Color.Red, Index, "Status", Locale.GetString("Status_1") +  ex.Message);               
                MAIN_F.ChangeIP_F.control_UI(true, false, true);
            }

            MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Black, Index, "Progress", "100 %");
        }

        private bool get_ip_data() //目前裝置的IP設定
        {
            UdpHelper.do_scan(true);

            // The UdpHelper lists are read with one shared index, so the position of the exact IP
            // string also selects that device's mask, gateway, MAC and DHCP entries.
            int UDP_Client_Index = UdpHelper.U_IP.IndexOf(IP);
            if (UDP_Client_Index == -1) { return false; }
            
            LAN1_DHCP = UdpHelper.U_DHCP[UDP_Client_Index];
            // Empty entries are skipped, which leaves the field as it was (null for a new object).
            if (UdpHelper.U_IP[UDP_Client_Index].Length != 0) { LAN1_ip = addr_StrToByte(UdpHelper.U_IP[UDP_Client_Index]); }
            if (UdpHelper.U_Mask[UDP_Client_Index].Length != 0) { LAN1_mask = addr_StrToByte(UdpHelper.U_Mask[UDP_Client_Index]); }
            if (UdpHelper.U_Gateway[UDP_Client_Index].Length != 0) { LAN1_gateway = addr_StrToByte(UdpHelper.U_Gateway[UDP_Client_Index]); }
            if (UdpHelper.U_MAC[UDP_Client_Index].Length != 0) 
            {
                LAN1_mac = UdpHelper.U_MAC[UDP_Client_Index];
                // For example "00-0D-E0-12-34-56" becomes "00:0d:e0:12:34:56".
                LAN1_mac = LAN1_mac.Replace('-', ':').ToLower();
            }
            return true;
        }
        
        byte[] addr_StrToByte(string tmp_addr)
        {
            if (tmp_addr == null) { return null; }  
          
            // Expects at least four dot-separated parts. An empty part stays 0, so "10..1.5" gives
            // {10, 0, 1, 5}, and a part above 255 makes Convert.ToByte throw OverflowException.
            byte[] byte_addr = new byte[4];
            string[] str_addr = tmp_addr.Split('.');
            if (str_addr[0] != "") { byte_addr[0] = Convert.ToByte(str_addr[0]); }
            if (str_addr[1] != "") { byte_addr[1] = Convert.ToByte(str_addr[1]); }
            if (str_addr[2] != "") { byte_addr[2] = Convert.ToByte(str_addr[2]); }
            if (str_addr[3] != "") { byte_addr[3] = Convert.ToByte(str_addr[3]); }
            return byte_addr;
        }
    }
}
