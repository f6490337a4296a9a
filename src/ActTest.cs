using System;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Xml;
using System.IO;
using WISE_Utility.LanResource;
namespace WISE_Utility
{
    class ActResetUI : action_base
    {
        public ActResetUI(System.Threading.Mutex _block_m, Form1 _main_F, int _cIndex, String _ip, String _pw)
            : base(_block_m, _main_F, _cIndex, _ip, _pw)
        {
            
        }

        public override void start()
        {
            try
            {
                // in_running stays false while waiting for the mutex and becomes true only once
                // this action actually proceeds.
                in_running = false;
                // Block_M serialises the actions that share it, so each path must release it
                // exactly once. The early return below releases it itself because it skips the
                // release at the end of start.
                Block_M.WaitOne();//block
                if (MAIN_F.terminate)
                {
                    MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Black, Index, "Status", Locale.GetString("MSG_24"));
                    Block_M.ReleaseMutex();
                    return;
                }
                in_running = true;
                if (login_process())
                {
                    start_alive_timer();
                    MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Blue, Index, "Status", Locale.GetString("Status_29"));
                    if (Init_Reset())
                    {
                        DO_Reset();
                    }
                }
            }
            catch (Exception E)
            {
                Console.WriteLine("start Exception:" + E.Message);
                MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", Locale.GetString("Status_1") + E.Message);
           
            }
            
            // Logout is attempted only when login produced a session key. Its errors are swallowed
            // so that stopping the timer and releasing the mutex always happen.
            try
            {
                if (Login_PID != null && Login_PID != "")
                {
                    logout_process();
                }
            }
            catch { }
            stop_alive_timer();

            // Progress is set to 100 % whatever the outcome, which marks the row as finished.
            MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Black, Index, "Progress", "100 %");
            Block_M.ReleaseMutex();
        
        }

        private bool Init_Reset()
        {
            string recv_xml;
            // status="0" is the preparatory request. The actual reset is only attempted if this
            // returns "ok".
            string send_str = "<WEBUI key=\"" + Login_PID + "\" cmd=\"-1\" status=\"0\"/>";
            
            recv_xml = Do_Query((int)QUERY_TYPE.SET, send_str);

            if (recv_xml == null)
            {
                MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", Locale.GetString("Status_2"));
                return false;
            }

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(recv_xml);
            XmlNode root = doc.SelectSingleNode("WEBUI");
            string s_reply = root.Attributes["reply"].Value;

            switch (s_reply)
            {
                case "ok":
                    return true;
                case "error":
                    MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", Locale.GetString("Status_26"));
                    return false;
                case "kick":
                    MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", Locale.GetString("Status_5"));
                    return false;
            }

            // An unexpected reply is appended in raw form so the status column shows what the
            // device sent.
            MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", Locale.GetString("Status_4") + recv_xml);
            return false;
        }
        private bool DO_Reset()
        {
            XmlDocument doc = new XmlDocument();
         
            string recv_xml;
            // status="1" starts or polls the reset itself. It is sent only after the status="0"
            // request in Init_Reset was answered with "ok".
            string send_str = "<WEBUI key=\"" + Login_PID + "\" cmd=\"-1\" status=\"1\"/>";

            // This loop has no retry limit. It ends only on a null reply or on an "ok", "kick",
            // "error" or unexpected reply.
            while (true)
            {
                recv_xml = Do_Query((int)QUERY_TYPE.SET, send_str);
                if (recv_xml == null)
                {
                    MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", Locale.GetString("Status_2"));
                    return false;
                }

                doc.LoadXml(recv_xml);
                XmlNode root = doc.SelectSingleNode("WEBUI");
                string s_reply = root.Attributes["reply"].Value;
                string int_progress;

                switch (s_reply)
                {
                    case "ok":
                        MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Blue, Index, "Status", Locale.GetString("Status_27"));
                        return true;
                    case "kick":
                        MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", Locale.GetString("Status_5"));
                        return false;
                    case "error":
                        MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", Locale.GetString("Status_28"));
                        return false;
                    // "-1" means the reset is still running. The device's progress value is shown,
                    // and the same request is sent again after 2 seconds.
                    case "-1":
                        int_progress = root.Attributes["progress"].Value;
                        MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Black, Index, "Progress", int_progress + "%");
                        Thread.Sleep(2000);
                        break;
                    default:
                        MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", Locale.GetString("Status_4") + recv_xml);
                        return false;
                }
            }
        }
    }
    class ActGetIP : action_base
    {
        public ActGetIP(System.Threading.Mutex _block_m, Form1 _main_F, int _cIndex, String _ip, String _pw)
            : base(_block_m, _main_F, _cIndex, _ip, _pw)
        {
          
        }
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
        /// Stays -1 until the dhcp attribute has been parsed.
        /// </summary>
        public int LAN1_DHCP = -1;


        public override void start()
        {
            try
            {
                in_running = false;
                // Here Block_M may be null, so every WaitOne and ReleaseMutex in this method is
                // guarded.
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

                if (!login_process())
                {
                    // The same arguments are used on every failure path. Only the success path
                    // passes true as the second argument.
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
            string send_str = "<NETWORK key=\"" + Login_PID + "\"/>";

            recv_xml = Do_Query((int)QUERY_TYPE.GET, send_str);

            if (recv_xml == null)
            {                
                return false;
            }

            try{

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(recv_xml);
            XmlNode root = doc.SelectSingleNode("NETWORK");
            // Any missing attribute or non-numeric value throws here. The catch below turns that
            // into a false return, and fields already assigned keep their new values.
            LAN1_DHCP = Convert.ToInt16(root.Attributes["dhcp"].Value);
            // addr_StrToByte returns null instead of throwing for a malformed address, so this
            // method can still return true with null address fields.
            LAN1_ip = addr_StrToByte(root.Attributes["ip"].Value);
            LAN1_mask = addr_StrToByte(root.Attributes["mask"].Value);
            LAN1_gateway = addr_StrToByte(root.Attributes["gateway"].Value);
            LAN1_dns = addr_StrToByte(root.Attributes["dns"].Value);
            LAN1_mac = root.Attributes["mac"].Value;

            // The MAC is normalised. For example, "00-D0-C9-AB-CD-EF" becomes "00:d0:c9:ab:cd:ef".
            // A blank MAC is left as received.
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
                return null;
            }
            
        }

     }



    class ActRuleBackup : action_base
    {
        private string encrypt_pw;
        private string save_path;
        private XmlDocument Org_Rule = new XmlDocument();

        public ActRuleBackup(System.Threading.Mutex _block_m, Form1 _main_F, int _cIndex, String _ip, String _pw, string _encrypt_pw, string _path)
            : base(_block_m, _main_F, _cIndex, _ip, _pw)
        {
            // The same password is used to encrypt the rules and to protect the zip archive.
            encrypt_pw = _encrypt_pw;
            save_path = _path;
        }

        public override void start()
        {
            try
            {
                
                in_running = false;
                Block_M.WaitOne();//block
                if (MAIN_F.terminate)
                {
                    MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Black, Index, "Status", Locale.GetString("MSG_24"));
                    Block_M.ReleaseMutex();
                    return;
                }
                in_running = true;
                if (login_process())
                {
                    start_alive_timer();
                    MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Blue, Index, "Status", Locale.GetString("Status_32"));


                    // get_rule fills Org_Rule, which Encrypt_Rule_File then changes in place
                    // through ref. The order of these calls matters.
                    if (get_rule())
                    {
                        //encrypt rule
                        if (Security.Encrypt_Rule_File(ref Org_Rule, encrypt_pw))
                        {
                            // Runs only after encryption succeeded, so the archive never holds the
                            // unencrypted rule set.
                            if (backup_rule())
                                MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Blue, Index, "Status", Locale.GetString("Status_33"));
                            else
                                MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", Locale.GetString("Status_34"));
                        }
                        else
                        {
                            MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", Locale.GetString("Status_35"));
                        }
                    }

                }
            }
            catch (Exception E)
            {
                MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", Locale.GetString("Status_1") + E.Message);

            }

            try
            {
                if (Login_PID != null && Login_PID != "")
                {
                    logout_process();
                }
            }
            catch { }


            stop_alive_timer();
            MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Black, Index, "Progress", "100 %");
            Block_M.ReleaseMutex();
        }

        private bool get_rule()
        {
            string recv_xml;
            string send_str = "<RULE key=\"" + Login_PID + "\"/>";

            recv_xml = Do_Query((int)QUERY_TYPE.GET, send_str);

            if (recv_xml == null)
            {
                MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", Locale.GetString("Status_2"));
                return false;
            }
            try {               
                //record the original rules
                Org_Rule.LoadXml(recv_xml);
                
                // Item(1) is the document's second child node. When the reply starts with an XML
                // declaration, the rules element sits at that index. A root named WISE marks a
                // real rule set, and any other reply is read as a RULE element carrying an error
                // reply.
                XmlNode root = Org_Rule.ChildNodes.Item(1);

                if (root != null)
                {
                    if (root.Name == "WISE")
                        return true;
                }
                
                XmlNode RULE_root = Org_Rule.SelectSingleNode("RULE");
                string s_reply = RULE_root.Attributes["reply"].Value;
                switch(s_reply)
                {
                    case("empty"):
                        MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", Locale.GetString("Status_30"));
                        break;
                    default:
                        MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", Locale.GetString("Status_31"));
                        break;
                }
                
                return false;
            }catch{
                MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", Locale.GetString("Status_31"));
                return false;
            }
        }
        private bool backup_rule()
        {
            //compress and save as zip file
            string IP_Str = IP.Replace(":", "_");


            //convert datetime to string
            string time_str = DateTime.Now.ToString("yyyyMMddHHmmss");

            string tmp_folderName = Directory.GetCurrentDirectory() + "\\~" + IP_Str;
            string tmp_IP_Rule_folderName = tmp_folderName+ "\\";
            // The file name includes a 14-digit local timestamp, so repeated backups of the same
            // device do not overwrite each other unless they fall within the same second.
            string saveFileName = "Rule_Backup(" + IP_Str + ")_" + time_str + ".zip";
            string saveFilePath = Path.Combine(save_path, saveFileName);
            string fileName = "rule";

            //Create folder
            try
            {
                Directory.CreateDirectory(tmp_IP_Rule_folderName);

                // The document is encrypted by EncryptXML before being written. The zip password
                // below adds a second layer on top.
                string te_xml = Security.EncryptXML(Org_Rule);
                File.WriteAllText(tmp_IP_Rule_folderName + fileName, te_xml);                  

                    //compress the file
                using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
                {
                    zip.Password = encrypt_pw;
                    // The "\\" directory places the file at the root of the archive instead of
                    // under the temporary folder path.
                    zip.AddFile(tmp_IP_Rule_folderName + fileName, "\\");
                    zip.Save(saveFilePath);
                }
                //delete original file and folder
                if (File.Exists(tmp_IP_Rule_folderName + fileName))
                    File.Delete(tmp_IP_Rule_folderName + fileName);
                // The recursive delete removes the temporary folder together with anything else
                // left inside it.
                Directory.Delete(tmp_folderName, true);
            }
            catch
            {
                // Cleanup on failure ignores its own errors so that the method still returns
                // false.
                try
                {
                    if (File.Exists(tmp_IP_Rule_folderName + fileName))
                        File.Delete(tmp_IP_Rule_folderName + fileName);
                    Directory.Delete(tmp_folderName, true);
                }
                catch
                {
                }

                return false;
            }
            return true;
        }

    }

    
}
