/*
 * Backs up a device's rule set to a password-protected zip file. start takes the shared mutex,
 * stops early if the main form's terminate flag is set, logs in and starts the alive timer. It
 * then runs three steps in order on the shared Org_Rule document: get_rule loads the device's
 * reply into it, Security.Encrypt_Rule_File processes it with the backup password, and backup_rule
 * writes it out and zips it into save_path. A failure at any step skips the later ones and shows a
 * red status. Logout, the timer stop, the 100 % progress and the mutex release follow both success
 * and caught exceptions.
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
    class ActRuleBackup : action_base
    {
        /// <summary>
        /// Used twice: by Security.Encrypt_Rule_File and as the zip password.
        /// </summary>
        private string encrypt_pw;
        private string save_path;
        /// <summary>
        /// Holds the device's rule reply between get_rule and backup_rule. Encrypt_Rule_File
        /// receives it by ref, so backup_rule saves whatever document that call leaves here.
        /// </summary>
        private XmlDocument Org_Rule = new XmlDocument();

        public ActRuleBackup(System.Threading.Mutex _block_m, Form1 _main_F, int _cIndex, String _ip, String _pw, string _encrypt_pw, string _path)
            : base(_block_m, _main_F, _cIndex, _ip, _pw)
        {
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


                    // get_rule shows its own failure messages, so nothing else is reported when it
                    // returns false.
                    if (get_rule())
                    {
                        //encrypt rule
                        if (Security.Encrypt_Rule_File(ref Org_Rule, encrypt_pw))
                        {
                            if (backup_rule())
                                MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Blue, Index, "Status", Locale.GetString("Status_33"));
                            else
                                MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", Locale.GetString("Status_34"));
                        }
                        else
                        {
                            // Encrypt_Rule_File returned false, so no backup file is written.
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
            // The request carries the login key obtained by login_process.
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
                
                // Item(1) is the second top-level node, so a reply made of an XML declaration
                // followed by a WISE root counts as a rule set. Without a declaration, Item(1) is
                // null and the RULE check below runs instead.
                XmlNode root = Org_Rule.ChildNodes.Item(1);

                if (root != null)
                {
                    if (root.Name == "WISE")
                        return true;
                }
                
                // A reply with neither a RULE root nor a reply attribute throws, and the catch
                // below reports it with Status_31, the same key used for unknown reply values.
                XmlNode RULE_root = Org_Rule.SelectSingleNode("RULE");
                string s_reply = RULE_root.Attributes["reply"].Value;
                switch(s_reply)
                {
                    // "empty" gets its own message key; every other reply value gets Status_31.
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
            string saveFileName = "Rule_Backup(" + IP_Str + ")_" + time_str + ".zip";
            string saveFilePath = Path.Combine(save_path, saveFileName);
            string fileName = "rule";

            //Create folder
            try
            {
                // CreateDirectory does not fail when the folder already exists, so a folder left
                // over from an earlier run is reused.
                Directory.CreateDirectory(tmp_IP_Rule_folderName);

                // Security.EncryptXML turns the document into the text that is written to the temp
                // file named rule.
                string te_xml = Security.EncryptXML(Org_Rule);
                File.WriteAllText(tmp_IP_Rule_folderName + fileName, te_xml);                  

                    //compress the file
                using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
                {
                    // The zip is protected with the same backup password that was given to
                    // Encrypt_Rule_File.
                    zip.Password = encrypt_pw;
                    // The "\\" directory puts the entry at the archive root, so the zip holds just
                    // "rule" without the temp folder path.
                    zip.AddFile(tmp_IP_Rule_folderName + fileName, "\\");
                    zip.Save(saveFilePath);
                }
                //delete original file and folder
                if (File.Exists(tmp_IP_Rule_folderName + fileName))
                    File.Delete(tmp_IP_Rule_folderName + fileName);
                // The recursive delete removes the temp folder and anything else left inside it.
                Directory.Delete(tmp_folderName, true);
            }
            catch
            {
                // Cleanup after a failure is best effort: its own errors are swallowed so the
                // method still returns false.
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
