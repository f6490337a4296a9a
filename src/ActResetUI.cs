/*
 * Resets a device's web UI in two WEBUI steps within one login session. start takes the shared
 * mutex, stops early if the main form's terminate flag is set, and then logs in and starts the
 * alive timer. Init_Reset sends the command with status 0 and needs the reply "ok" before DO_Reset
 * sends status 1 and polls until the device finishes. Each outcome is reported as colored text in
 * the device's grid row. Afterwards the session is logged out if a key exists, the timer stops,
 * Progress is set to 100 % and the mutex is released.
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
                in_running = false;
                // Block_M is used without a null check here, so this action expects the caller to
                // supply a mutex.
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
                // Exceptions from Init_Reset or DO_Reset land here, such as a malformed reply or a
                // missing reply attribute. The cleanup below still runs.
                Console.WriteLine("start Exception:" + E.Message);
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

        private bool Init_Reset()
        {
            string recv_xml;
            // Status 0 is the preparation step; DO_Reset repeats the same command with status 1.
            string send_str = "<WEBUI key=\"" + Login_PID + "\" cmd=\"-1\" status=\"0\"/>";
            
            recv_xml = Do_Query((int)QUERY_TYPE.SET, send_str);

            // With no reply, the Status_2 message is shown and the second step is never sent.
            if (recv_xml == null)
            {
                MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", Locale.GetString("Status_2"));
                return false;
            }

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(recv_xml);
            XmlNode root = doc.SelectSingleNode("WEBUI");
            // A reply without a reply attribute throws here, and start's catch reports it.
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

            // Any reply value other than ok, error or kick is shown with the raw reply XML
            // appended.
            MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", Locale.GetString("Status_4") + recv_xml);
            return false;
        }
        private bool DO_Reset()
        {
            // One document is reused across polls; each LoadXml replaces the previous reply.
            XmlDocument doc = new XmlDocument();
         
            string recv_xml;
            string send_str = "<WEBUI key=\"" + Login_PID + "\" cmd=\"-1\" status=\"1\"/>";

            // The loop runs for as long as the device answers "-1", and each round sends the same
            // status 1 command again.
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
                    // "-1" means the reset is still running. A progress attribute of 40 is shown
                    // as "40%", and the thread then waits two seconds before polling again.
                    case "-1":
                        int_progress = root.Attributes["progress"].Value;
                        MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Black, Index, "Progress", int_progress + "%");
                        Thread.Sleep(2000);
                        break;
                    default:
                        // An unknown reply value ends polling and shows the raw XML.
                        MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", Locale.GetString("Status_4") + recv_xml);
                        return false;
                }
            }
        }
    }
}
