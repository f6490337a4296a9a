/*
 * Downloads a device's rule debug data and saves it to a file in the chosen folder. start waits on
 * the shared Block_M mutex so that only one such action runs at a time, and stops early if the
 * main form is terminating. It then logs in, keeps the session alive, sends a RULE_DEBUG request
 * and writes the raw reply to disk. Logout, timer stop, the 100 % progress mark and the mutex
 * release follow on every path after the wait.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.IO;
using lib;
using System.Threading;
using System.Xml.Schema;
using System.Drawing;
using WISE_Utility.LanResource;


namespace WISE_Utility
{
    internal class ActRuleDebugBack: action_base
    {
        string Debug_Rule;
        string save_path; 
        //action_base
        public ActRuleDebugBack(Mutex    _block_m, Form1 _main_F, int _cIndex, String _ip, String _pw, string _path) :
            base(_block_m,_main_F, _cIndex, _ip,  _pw)
        {  
            save_path = _path; 
        }

        //public function.
        public override void start()
        {
            try
            {
                // in_running becomes true only after the mutex is held and no termination was
                // requested.
                in_running = false;

                Block_M.WaitOne();
                if (MAIN_F.terminate)
                {
                    MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Black, Index, "Status", Locale.GetString("MSG_24"));
                    // Released here because this early return skips the release at the end of the
                    // method.
                    Block_M.ReleaseMutex();
                    return;
                }
                
                in_running = true;
                if (login_process() )
                {
                    start_alive_timer(); 

                    MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Blue, Index, "Status", Locale.GetString("Status_36"));
                    if (get_rule())  
                    {
                       // ok，存檔
                        string now_ip = this.IP.Replace(":", "_");
                        string file_name = "Debug_Rule ("+ now_ip +")_" + String.Format("{0:yyyyMMddHHmmss}", DateTime.Now);
                        System.IO.File.WriteAllText(this.save_path + "\\" + file_name, this.Debug_Rule);
                        MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Blue, Index, "Status", Locale.GetString("Status_37"));
                    }
                }
            }
            catch (Exception e)
            {
                MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", Locale.GetString("Status_1")  + e.Message);               
            }

            try
            {
                if (Login_PID != null && Login_PID != "") { logout_process(); }
            }
            catch { }

            stop_alive_timer(); 
            MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Black, Index, "Progress", "100 %");             
            // Pairs with the WaitOne above, so the next action waiting on Block_M can proceed.
            Block_M.ReleaseMutex(); 
        }

        #region 內部fun
        bool get_rule()
        {
            string result;            
            
            string pack = "<RULE_DEBUG key=\"" + Login_PID + "\"/>";
            result = Do_Query((int)QUERY_TYPE.GET, pack);
            if (result == null)
            {
                MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", Locale.GetString("Status_2"));                
                return false;
            }


            // The reply is kept exactly as returned, with no XML parsing or checks.
            Debug_Rule = result;
            return true;
        }
        #endregion
    }
}
