/*
 * Applies a new address setup to one LAN port of a device and then finds the device again at its
 * new address. start takes the optional Block_M mutex, logs in, keeps the session alive and sends
 * a NETWORK request through set_ip_data. On success it either polls the given static address with
 * check_process or, for DHCP, waits and looks the device up by MAC in a fresh UDP scan through
 * find_dhcp_ip. When the device is found, IP and the form's address box are updated; then the
 * form's controls are set, the session is logged out and the mutex is released. check_action posts
 * to an address given by the caller rather than the object's IP, so it can reach the device before
 * IP is updated.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Net;
using System.IO;
using System.Xml;
using lib;
using System.Threading;
using System.Xml.Schema;
using System.Drawing;
using WISE_Utility.LanResource;


namespace WISE_Utility
{
    class ActSetIP:action_base
    {        
        /// <summary>
        /// Address found by find_dhcp_ip; reset to "" at the start of each lookup.
        /// </summary>
        string new_dhcp_ip; 

        //action_base
        public ActSetIP(Mutex _block_m, Form1 _main_F, int _cIndex, String _ip, String _pw) :
           base(_block_m, _main_F, _cIndex, _ip, _pw)
        { }

        

        //public function.
        public override void start(int lan_id, int dhcp, string cur_ip, string cur_mask, string cur_gateway, string cur_dns, string cur_mac) //去設定lan1的設定
        {
            bool IS_OK = true;  

            try
            {
                in_running = false;

                // Block_M may be null here, so every wait and release is guarded; when it is set,
                // actions that share it run one at a time.
                if (Block_M != null) { Block_M.WaitOne(); }
                if (MAIN_F.terminate) {
                    MAIN_F.update_message(MESSAGE_TYPE.ALL, Color.Black, Index, "Status", Locale.GetString("MSG_24"));
                    if (Block_M != null) { Block_M.ReleaseMutex(); }
                    return;
                }

                in_running = true;
                if ( login_process() )
                {                    
                    start_alive_timer(); 

                    MAIN_F.update_message(MESSAGE_TYPE.ALL, Color.Blue, Index, "Status", Locale.GetString("MSG_34"));

                    if (set_ip_data(lan_id, dhcp, cur_ip, cur_mask, cur_gateway, cur_dns))
                    {
                        MAIN_F.update_message(MESSAGE_TYPE.ALL, Color.Blue, Index, "Status", "[LAN-" + lan_id + "] " + Locale.GetString("MSG_35"));
                        // dhcp 0 means a static address was sent, so the device should answer at
                        // cur_ip; any other value means the device takes its address from DHCP and
                        // must be found by its MAC.
                        if (dhcp == 0)                        
                        {                            
                            // check the page is alive.
                            if (check_process(cur_ip))
                            {                                
                                MAIN_F.update_message(MESSAGE_TYPE.ALL, Color.Blue, Index, "Status", "LAN-" + lan_id + " " + Locale.GetString("MSG_39"));
                                // From here on, IP points at the new address for the rest of this
                                // object's work.
                                IP = cur_ip;
                                MAIN_F.ChangeIP_F.update_IPText_UI(IP);
                            }
                            else
                            {                                
                                MAIN_F.update_message(MESSAGE_TYPE.ALL, Color.Red, Index, "Status", Locale.GetString("MSG_40"));                               
                                IS_OK = false;
                            }
                        }
                        else
                        {                            
                            MAIN_F.update_message(MESSAGE_TYPE.ALL, Color.Blue, Index, "Status", Locale.GetString("MSG_42"));
                            // The scan runs only after a fixed 8-second pause, which adds that
                            // time to every DHCP change.
                            System.Threading.Thread.Sleep(8000);                            
                            if (find_dhcp_ip(cur_mac))
                            {                               
                                MAIN_F.update_message(MESSAGE_TYPE.ALL, Color.Blue, Index, "Status",Locale.GetString("MSG_43") + new_dhcp_ip);
                                IP = new_dhcp_ip;
                                MAIN_F.ChangeIP_F.update_IPText_UI(IP);
                            }
                            else
                            {                               
                                MAIN_F.update_message(MESSAGE_TYPE.ALL, Color.Red, Index, "Status",  Locale.GetString("MSG_44"));
                                IS_OK = false;
                            }
                        }
                    }       
                }
            }   
            catch (Exception e)
            {
                IS_OK = false;
                MAIN_F.update_message(MESSAGE_TYPE.ALL, Color.Red, Index, "Status", Locale.GetString("Status_1") + e.Message);
            }

            MAIN_F.ChangeIP_F.control_UI(true, true, true);
            // IS_OK is cleared only when the device can't be found at its new address or an
            // exception is thrown.
            if (IS_OK) { MAIN_F.ChangeIP_F.control_UI(true, true, true); }//
            else { MAIN_F.ChangeIP_F.control_UI(false, false, true); }//

            try
            {
                if (Login_PID != null && Login_PID != "") { logout_process(); }
            }
            catch { }

            stop_alive_timer(); 
            MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Black, Index, "Progress", "100 %");
            if (Block_M != null) { Block_M.ReleaseMutex(); } 
        }

        /// <summary>
        /// Sends the settings and maps the reply attribute: "ok" returns true, "ip occupied"
        /// reports MSG_37, and "error" or any other value reports MSG_38. All four address strings
        /// are XML-escaped, and logout="1" is part of the request.
        /// </summary>
        bool set_ip_data(int lan_id, int dhcp, string cur_ip, string cur_mask, string cur_gateway, string cur_dns)
        {
            string result;            
            //<NETWORK lan="1" dhcp="0" ip="192.168.1.101" mask="255.255.255.0" gateway="192.168.1.254" dns="8.8.8.8" logout="1"/>
            string pack = "<NETWORK lan=\"" + lan_id +
                          "\" dhcp=\"" + dhcp +
                          "\" ip=\"" + System.Security.SecurityElement.Escape(cur_ip) +
                          "\" mask=\"" + System.Security.SecurityElement.Escape(cur_mask) +
                          "\" gateway=\"" + System.Security.SecurityElement.Escape(cur_gateway) +
                          "\" dns=\"" + System.Security.SecurityElement.Escape(cur_dns) +
                          "\" logout=\"1\" key=\"" + Login_PID + "\"/>";
             result = Do_Query((int)QUERY_TYPE.GET, pack);
            // A null reply from Do_Query reports MSG_36 and skips parsing.
            if (result == null)
            {                
                MAIN_F.update_message(MESSAGE_TYPE.ALL, Color.Red, Index, "Status", "[LAN-" + lan_id + "] " + Locale.GetString("MSG_36"));
                return false;
            }

            //更改IP  ::  OK
            XmlDocument reply_xml = new XmlDocument();                
            reply_xml.LoadXml(result);
            // A reply without a NETWORK element or reply attribute throws NullReferenceException,
            // which start's catch reports.
            XmlNode reply_node = reply_xml.SelectSingleNode("NETWORK");
            string reply = reply_node.Attributes["reply"].Value;
            switch (reply)
            {
                case "error":                    
                    break;
                case "ok":                   
                    return true;
                case "ip occupied":                    
                    MAIN_F.update_message(MESSAGE_TYPE.ALL, Color.Red, Index, "Status", "[LAN-" + lan_id + "] " + Locale.GetString("MSG_37"));
                    return false;
            }

            MAIN_F.update_message(MESSAGE_TYPE.ALL, Color.Red, Index, "Status", "[LAN-" + lan_id + "] " + Locale.GetString("MSG_38"));
            return false;
        }

        /// <summary>
        /// Same parsing as in ActGetIPbyUDP: it needs four dot-separated parts, empty parts become
        /// 0, and a null or out-of-range value throws.
        /// </summary>
        byte[] addr_StrToByte(string tmp_addr)
        {
            byte[] byte_addr = new byte[4];
            string[] str_addr = tmp_addr.Split('.');
            if (str_addr[0] != "") { byte_addr[0] = Convert.ToByte(str_addr[0]); }
            if (str_addr[1] != "") { byte_addr[1] = Convert.ToByte(str_addr[1]); }
            if (str_addr[2] != "") { byte_addr[2] = Convert.ToByte(str_addr[2]); }
            if (str_addr[3] != "") { byte_addr[3] = Convert.ToByte(str_addr[3]); }
            return byte_addr;
        }

        bool check_process(string new_ip)
        {
            string result;
            string pack = "<VERSION/>";
            int i = 0;

            while (true)
            {
                // The sleep comes before each attempt, so the first check happens 3 s after the
                // change. Because i counts attempts, six checks run and the seventh pass returns
                // false, which is about 21 s of sleeping in the worst case.
                System.Threading.Thread.Sleep(3000);

                if (i > 5) { return false; }
                i++;
                result = check_action((int)QUERY_TYPE.GET, pack, new_ip);
                try
                {
                    // Any non-null reply to the VERSION request counts as the device being
                    // reachable; its content is not checked.
                    if (result != null) { break; }
                }
                catch { continue; }                                           
            }

            return true;
        }

        bool find_dhcp_ip(string find_mac) //找DHCP分配的IP
        {
           
            
             new_dhcp_ip = "";
             UdpHelper.do_scan(true);

            // This is an exact string match, so find_mac must use the same separator and letter
            // case as the scan's U_MAC entries.
            int UDP_Client_Index = UdpHelper.U_MAC.IndexOf(find_mac);

            if (UDP_Client_Index == -1) { return false; }
            new_dhcp_ip = UdpHelper.U_IP[UDP_Client_Index];

            return true;
        }



        public string check_action(int CGI_Type, string CMD, string NEW_IP)
        {
            string str_Host;
            HttpWebRequest httpWebRequest;
            string result;
            byte[] cmd_byte;
            
            
            try
            {
                // The rand value is the current tick count, so each request has a distinct URL.
                str_Host = "http://" + NEW_IP + "/dll/wise.dll?rand=" + DateTime.Now.Ticks.ToString();

                cmd_byte = Encoding.UTF8.GetBytes(CMD);
                httpWebRequest = WebRequest.Create(str_Host) as HttpWebRequest;
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentLength = cmd_byte.Length;
                using (Stream stream = httpWebRequest.GetRequestStream())
                {
                    //发送请求
                    stream.Write(cmd_byte, 0, cmd_byte.Length);
                    stream.Close();
                }
                using (WebResponse response = httpWebRequest.GetResponse())
                {
                    Stream resStream = response.GetResponseStream();
                    // Reads the whole response body as UTF-8.
                    StreamReader sr = new StreamReader(resStream, Encoding.GetEncoding("utf-8"));//靠~只有UTF-8可以支援中文
                    result = sr.ReadToEnd();

                    sr.Close();
                    response.Close();

                    sr = null; httpWebRequest = null;
                }
                // Any failure, such as a timeout or a refused connection, returns null instead of
                // throwing, which is what lets check_process simply retry.
                return result;
            }
            catch (Exception e)
            {  Console.WriteLine("Action-Check Exception:"  +  e.Message)   ;                return null;      }
        }

     }
}
