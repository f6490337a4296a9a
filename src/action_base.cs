using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;
using WISE_Utility.LanResource;

namespace WISE_Utility
{
    /// <summary>
    /// DATAGRID writes the row's cell; ALL also shows the text in the open Change IP dialog.
    /// </summary>
    public enum MESSAGE_TYPE { DATAGRID, ALL }

    public enum QUERY_TYPE { GET = 0, SET = 1 }

    /// <summary>
    /// One action against one module: the session with the module (login, alive, logout) and the
    /// requests it is driven by. Commands are XML POSTed to /dll/wise.dll, files to /dll/upload.dll.
    /// </summary>
    class action_base
    {
        public Mutex Block_M;
        public Form1 MAIN_F;
        public int Index;
        public String IP;
        public String PW;
        /// <summary>
        /// The session key from login; empty while logged out.
        /// </summary>
        public string Login_PID = "";
        /// <summary>
        /// The name the module stored the last uploaded file under.
        /// </summary>
        public string Fake_name = "";
        public bool in_running = false;

        System.Threading.Timer Alive_T;

        public action_base(Mutex _block_m, Form1 _main_F, int _cIndex, String _ip, String _pw)
        {
            Block_M = _block_m;
            MAIN_F = _main_F;
            Index = _cIndex;
            IP = _ip;
            PW = _pw;
        }

        public virtual void start()
        {
        }

        public virtual void start(int lan_id, int dhcp, string ip, string mask, string gateway, string dns, string mac)
        {
        }

        protected bool login_process()
        {
            Login_PID = "";

            string recv_xml = Do_Query((int)QUERY_TYPE.SET, "<LOGIN password=\"" + SecurityElement.Escape(PW) + "\"/>");
            if (recv_xml == null)
            {
                MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", Locale.GetString("Status_2"));
                return false;
            }

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(recv_xml);
            XmlNode root = doc.SelectSingleNode("LOGIN");
            switch (root.Attributes["reply"].Value)
            {
                case "ok":
                    Login_PID = root.Attributes["key"].Value;
                    return true;
                case "error":
                    MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", Locale.GetString("Status_7"));
                    return false;
            }

            MAIN_F.update_message(MESSAGE_TYPE.DATAGRID, Color.Red, Index, "Status", Locale.GetString("Status_4") + recv_xml);
            return false;
        }

        protected void logout_process()
        {
            Do_Query((int)QUERY_TYPE.SET, "<LOGOUT key=\"" + Login_PID + "\"/>");
            Login_PID = "";
        }

        /// <summary>
        /// Keeps the session open while the action runs by sending ALIVE every three seconds.
        /// </summary>
        protected void start_alive_timer()
        {
            stop_alive_timer();
            Alive_T = new System.Threading.Timer(delegate
            {
                Do_Query((int)QUERY_TYPE.SET, "<ALIVE key=\"" + Login_PID + "\"/>");
            }, null, 3000, 3000);
        }

        protected void stop_alive_timer()
        {
            if (Alive_T != null)
            {
                Alive_T.Dispose();
                Alive_T = null;
            }
        }

        /// <summary>
        /// Sends one command and returns the module's reply, or null when the module does not answer.
        /// </summary>
        protected string Do_Query(int type, string cmd)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    return client.UploadString("http://" + IP + "/dll/wise.dll?rand=" + DateTime.Now.Ticks, cmd);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Do_Query Exception:" + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Posts the file as multipart/form-data and keeps the name the module stored it under in
        /// Fake_name. Returns false when the upload fails or the module refuses it.
        /// </summary>
        protected bool HttpUploadFile(string url, string path, string fileName, string paramName, string contentType)
        {
            try
            {
                string boundary = "----" + DateTime.Now.Ticks.ToString("x");
                MemoryStream body = new MemoryStream();
                byte[] part = Encoding.UTF8.GetBytes("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + paramName
                    + "\"; filename=\"" + fileName + "\"\r\nContent-Type: " + contentType + "\r\n\r\n");
                body.Write(part, 0, part.Length);
                byte[] file = File.ReadAllBytes(path);
                body.Write(file, 0, file.Length);
                part = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
                body.Write(part, 0, part.Length);

                string recv_xml;
                using (WebClient client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "multipart/form-data; boundary=" + boundary;
                    recv_xml = Encoding.UTF8.GetString(client.UploadData(url, body.ToArray()));
                }

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(recv_xml);
                XmlNode root = doc.SelectSingleNode("UPLOAD");
                if (root.Attributes["reply"].Value != "ok")
                {
                    return false;
                }
                Fake_name = root.Attributes["file"].Value;
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("HttpUploadFile Exception:" + e.Message);
                return false;
            }
        }
    }
}
