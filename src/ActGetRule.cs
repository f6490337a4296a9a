/*
 * Fetches the rule XML from a device. get_src_rule logs in, keeps the session alive while get_rule
 * posts a RULE request, then logs out and reports 100 % progress. The returned string is the full
 * XML when the reply's root is WISE, "empty" when the device answers with reply="empty", and null
 * otherwise. Exceptions during login or fetch are swallowed, so callers see only that result.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Xml;
using lib;
using System.Threading;
using System.Xml.Schema;
using System.Drawing;
using WISE_Utility.LanResource;


namespace WISE_Utility
{
    internal class ActGetRule: action_base
    {
        /// <summary>
        /// Parsed reply of the last get_rule call.
        /// </summary>
        private XmlDocument Org_Rule;
        private string      Rule_String; //Web上的，不含note內容

        //action_base
        public ActGetRule(Mutex _block_m, Form1 _main_F, int _cIndex, String _ip, String _pw) :
            base(_block_m, _main_F, _cIndex, _ip, _pw)
        {
        }

        //public function.
        public override void start()
        {            
        }

        public String get_src_rule()
        {
            try
            {
                MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Blue, Index, "Status", Locale.GetString("Status_25")); 
                if (login_process())
                {
                    start_alive_timer(); 
                    get_rule();
                }
            }           
            catch { }

            try
            {
                // Logs out only when login produced a session key; failures here are ignored so
                // that the timer still stops.
                if (Login_PID != null && Login_PID != "") { logout_process(); }
            }
            catch { }

            stop_alive_timer(); 
            MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Black, Index, "Progress", "100 %");          
            return Rule_String;
            
        }
       
        #region 內部fun
        bool get_rule()
        {
            string result;            
            
            string pack = "<RULE key=\"" + Login_PID + "\"/>";
            result = Do_Query((int)QUERY_TYPE.GET, pack);
            if (result == null) { return false; }
            else
            {
                try
                { 
                    Org_Rule = new XmlDocument(); 
                    Org_Rule.LoadXml(result);

                    // Item(1) is the document's second child, so a WISE root is expected after a
                    // leading node such as the XML declaration.
                    XmlNode Root_Node = Org_Rule.ChildNodes.Item(1);
                    if (Root_Node != null && Root_Node.Name == "WISE")
                    {
                        Rule_String = Org_Rule.InnerXml;
                        return true;
                    }
                    else
                    {
                        // A non-WISE reply is read as a RULE element whose reply attribute gives
                        // the reason; a missing node or attribute throws into the catch, which
                        // clears Rule_String.
                        XmlNode reply_node = Org_Rule.SelectSingleNode("RULE");
                        string reply = reply_node.Attributes["reply"].Value;
                        if (reply == "empty") { Rule_String = "empty"; }
                        else { Rule_String = null; }
                        return false;
                    }                   
                }
                catch { Rule_String = null; return false; }               
            }            
        }
        
        #endregion
    }
}
