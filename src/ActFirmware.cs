/*
 * Runs a firmware update against one networked module while holding the mutex passed in. start
 * waits on that mutex, logs in and starts a keep-alive timer, then uploads the file over HTTP.
 * After that it sends a log record, asks the module to apply the file, and polls until the module
 * reports its old and new versions. Each stage writes its status into the main form's grid row for
 * this module and returns false on an unexpected reply, which skips the later stages. The
 * terminate, upload-failure and final paths each release the mutex before start returns.
 */
using Ionic.Zip;
using System;

using System.Drawing;

using System.Net.Sockets;
using System.Threading;
using System.Text;
using System.IO;

using System.Xml;

namespace WISE_Utility
{
    class ActFirmware : action_base
    {
        /// <summary>
        /// Full_Path is the local file handed to HttpUploadFile, and File_name is the name sent
        /// with it and recorded in the log command.
        /// </summary>
        public string Full_Path = "";
        public string File_name = "";

        /// <summary>
        /// This is the XML command that log_process sends. start builds it once the upload result
        /// is known, so it must be set before log_process runs.
        /// </summary>
        private string Log_CMD;

        public ActFirmware(Mutex _block_m
            , Form1 _main_F, int _cIndex, String _ip, String _pw
            , string _full_path, string _file_name) : base(_block_m, _main_F, _cIndex, _ip, _pw)
        {
            Full_Path = _full_path;
            File_name = _file_name;
        }

        /// <summary>
        /// The action waits on Block_M before doing anything, so actions sharing that mutex run one
        /// after another. in_running stays false while waiting and becomes true once the mutex is
        /// held and no termination was requested.
        /// </summary>
        public override void start()
        {
            try
            {
                in_running = false;

                Block_M.WaitOne();
                // If termination was requested while this action waited, it ends before login.
                // Only the mutex needs releasing here, because no timer or session exists yet.
                if (MAIN_F.terminate)
                {
                    MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Black, Index, "Status", LanResource.Locale.GetString("MSG_24"));
                    Block_M.ReleaseMutex();
                    return;
                }

                in_running = true;

                #region ***** Login Process. *****

                // If login fails, nothing else inside runs. The shared tail below still logs out
                // when a PID is set, stops the timer and releases the mutex.
                if (login_process())
                {
                    start_alive_timer();

                    #region ***** Uploding File *****

                    MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Blue, Index, "Status", LanResource.Locale.GetString("Status_20"));

                    // The Ticks value makes each upload URL distinct from the previous one.
                    string Uri = "http://" + IP + "/dll/upload.dll?rand=" + DateTime.Now.Ticks;

                    if (HttpUploadFile(Uri, Full_Path, File_name, "file", "application/octet-stream"))
                    {
                        MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Blue, Index, "Status", LanResource.Locale.GetString("Status_21"));

                        // SecurityElement.Escape keeps the file name from breaking the XML
                        // attribute. For example, a file named a&b.bin is written as a&amp;b.bin.
                        Log_CMD = "<FW cmd=\"0\" key=\"" + Login_PID + "\" success=\"1\" file=\"" + System.Security.SecurityElement.Escape(File_name) + "\"/>";
                    }
                    else
                    {
                        MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", LanResource.Locale.GetString("Status_22"));

                        // When the upload fails, the record is still sent with success="0". The
                        // action then logs out, stops the timer, releases the mutex itself and
                        // returns, so on this path the Progress column is never set to 100 %.
                        Log_CMD = "<FW cmd=\"0\" key=\"" + Login_PID + "\" success=\"0\" file=\"" + System.Security.SecurityElement.Escape(File_name) + "\"/>";

                        log_process();

                        if (Login_PID != "")
                        {
                            logout_process();
                        }

                        stop_alive_timer();

                        Block_M.ReleaseMutex();
                        return;
                    }

                    #endregion

                    #region ***** Log Process. *****

                    // The stages run strictly in order, and each runs only if the previous one
                    // returned true. check_process's return value is not used, because it writes
                    // its own status messages.
                    if (log_process())
                    {
                        MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Blue, Index, "Status", LanResource.Locale.GetString("Status_23"));

                        #region ***** Update Process. *****

                        if (update_process())
                        {
                            MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Blue, Index, "Status", LanResource.Locale.GetString("Status_24"));

                            #region ***** Check Process. *****

                            check_process();

                            #endregion
                        }

                        #endregion
                    }

                    #endregion
                }

                #endregion
            }
            catch (Exception e)
            {

                // Malformed or unexpected XML from any stage ends up here, after which the cleanup
                // below still runs. This includes LoadXml errors, a missing FW element, or a
                // missing reply or progress attribute.
                Console.WriteLine("start Exception:" + e.Message);
                MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", LanResource.Locale.GetString("Status_1") + e.Message);
            }

            try
            {
                // Logout errors are ignored so that the timer is still stopped and the mutex still
                // released.
                if (Login_PID != null && Login_PID != "")
                {
                    logout_process();
                }
            }
            catch
            {
            }

            stop_alive_timer();
            MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Black, Index, "Progress", "100 %");
            Block_M.ReleaseMutex();
        }

        /// <summary>
        /// Sends Log_CMD as a SET query and reads the reply attribute of the FW root element. Both
        /// ok and error count as success, so an error reply to the log record does not stop the
        /// update. kick, any other reply, and a null result (no answer) each return false after a
        /// status message.
        /// </summary>
        bool log_process()
        {
            string Return_str = Do_Query((int)QUERY_TYPE.SET, Log_CMD);

            if (Return_str == null)
            {
                MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", LanResource.Locale.GetString("Status_2"));
                return false;
            }

            XmlDocument xDoc = new XmlDocument();
            xDoc.LoadXml(Return_str);

            XmlNode Root_Node = xDoc.SelectSingleNode("FW");
            string Reply_str = Root_Node.Attributes["reply"].Value;

            switch (Reply_str)
            {
                case "ok":
                    return true;

                case "error":
                    return true;

                case "kick":
                    MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", LanResource.Locale.GetString("Status_5"));
                    return false;

                default:
                    MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", LanResource.Locale.GetString("Status_4") + Return_str);
                    return false;
            }
        }

        /// <summary>
        /// Asks the module to apply the uploaded file (cmd 1, naming Fake_name). It repeats the
        /// same query while the reply is -1, showing the progress attribute and waiting 5 s between
        /// polls, with no limit on the number of polls. ok ends the loop with success. error maps
        /// status 1, 2 or 3 to its own message and any other status to a generic one.
        /// </summary>
        bool update_process()
        {
            XmlDocument xDoc = new XmlDocument();

            string Query_CMD = "<FW key=\"" + Login_PID + "\" cmd=\"1\" file=\"" + Fake_name + "\"/>", Return_str;
            XmlNode Root_Node;
            string Reply_str;

            string progress_str;

            while (true)
            {
                Return_str = Do_Query((int)QUERY_TYPE.SET, Query_CMD);

                if (Return_str == null)
                {
                    MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", LanResource.Locale.GetString("Status_2"));
                    return false;
                }

                // xDoc is reused across polls, and each LoadXml replaces its previous content.
                xDoc.LoadXml(Return_str);

                Root_Node = xDoc.SelectSingleNode("FW");
                Reply_str = Root_Node.Attributes["reply"].Value;

                switch (Reply_str)
                {
                    case "ok":
                        return true;

                    case "kick":
                        MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", LanResource.Locale.GetString("Status_5"));
                        return false;

                    case "error":

                        try
                        {
                            // If the status attribute is missing, the indexer returns null and
                            // .Value throws. The catch below turns that into the generic error
                            // message.
                            string status_str = Root_Node.Attributes["status"].Value;

                            switch (status_str)
                            {
                                case "1":
                                    MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", LanResource.Locale.GetString("Status_17"));
                                    break;

                                case "2":
                                    MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", LanResource.Locale.GetString("Status_14"));
                                    break;

                                case "3":
                                    MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", LanResource.Locale.GetString("Status_15"));
                                    break;

                                default:
                                    MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", LanResource.Locale.GetString("Status_3"));
                                    break;
                            }
                        }
                        catch
                        {
                            MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", LanResource.Locale.GetString("Status_3"));
                        }

                        return false;

                    case "-1":
                        // A -1 reply shows its progress attribute in the Progress column; for
                        // example, progress="42" is shown as 42%.
                        progress_str = Root_Node.Attributes["progress"].Value;
                        MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Black, Index, "Progress", progress_str + "%");
                        Thread.Sleep(5 * 1000);
                        break;

                    default:
                        MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", LanResource.Locale.GetString("Status_4") + Return_str);
                        return false;
                }
            }
        }

        /// <summary>
        /// Polls the module with cmd 2 until it reports how the update ended. A -1 reply means it
        /// is still working, and the loop waits 15 s before asking again. success shows the old and
        /// new versions and writes appver into the Version column. failed and kick stop the loop
        /// with their own messages.
        /// </summary>
        bool check_process()
        {
            XmlDocument xDoc = new XmlDocument();

            string Query_CMD = "<FW key=\"" + Login_PID + "\" cmd=\"2\" />", Return_str;
            XmlNode Root_Node;
            string Reply_str;

            // no_answer is never reset when a reply does arrive, so it counts missed replies
            // across the whole check. The seventh null reply in total ends the check, whatever
            // replies came in between.
            int no_answer = 0;

            while (true)
            {
                Return_str = Do_Query((int)QUERY_TYPE.SET, Query_CMD);

                // A module that does not answer, as while it restarts, is asked again every three
                // seconds; after six such tries the check gives up, like update_process.
                if (Return_str == null)
                {
                    if (++no_answer > 6)
                    {
                        MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", LanResource.Locale.GetString("Status_2"));
                        return false;
                    }
                    Thread.Sleep(3 * 1000);
                    continue;
                }

                xDoc.LoadXml(Return_str);

                Root_Node = xDoc.SelectSingleNode("FW");
                Reply_str = Root_Node.Attributes["reply"].Value;

                switch (Reply_str)
                {
                    case "kick":
                        MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", LanResource.Locale.GetString("Status_5"));
                        return false;

                    case "failed":
                        MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", LanResource.Locale.GetString("Status_18"));
                        return false;

                    case "success":
                        // The status line is Status_19, then oldver, then " ] -> [ ", then appver.
                        // For example, oldver 1.0 and appver 1.1 give "... 1.0 ] -> [ 1.1 ]".
                        MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Blue, Index, "Status", LanResource.Locale.GetString("Status_19") + Root_Node.Attributes["oldver"].Value + " ] -> [ " + Root_Node.Attributes["appver"].Value + " ]");
                        MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Blue, Index, "Version", Root_Node.Attributes["appver"].Value);
                        return true;

                    case "-1":
                        Thread.Sleep(15 * 1000);
                        break;

                    default:
                        MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", LanResource.Locale.GetString("Status_4") + Return_str);
                        return false;
                }
            }
        }
    }
}
