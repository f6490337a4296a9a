// A plain stand-in for the networked controller module (a device), so that the utility can be run
// and tested without one. It serves the module's HTTP protocol on port 80 of each loopback address
// it is given, each address one module with its own state, and answers the search on 127.0.0.1
// port 57188 with one line a module.
// Usage: mono ModuleStub.exe [--password P] [--rules FILE] 127.0.0.2 [127.0.0.3 ...]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace ModuleStub
{
    public class Module
    {
        public string IP, Mask = "255.0.0.0", Gateway = "127.0.0.1", Dns = "127.0.0.1", Mac;
        public string Name = "WISE-5231", Alias = "WISE-5231", Version = "1.0.0", OldVersion = "1.0.0";
        public int Dhcp;
        /// <summary>The rule set document; null when the module has none.</summary>
        public string Rule;
        /// <summary>The session key; empty while nobody is logged in.</summary>
        public string Key = "";
        /// <summary>False: the module answers no firmware result check, as one that does not come back.</summary>
        public bool AnswersCheck = true;
        public Dictionary<string, byte[]> Uploads = new Dictionary<string, byte[]>();
        internal int FwPolls, WebUIPolls;
        internal HttpListener Listener;
    }

    public class ModuleServer : IDisposable
    {
        public readonly List<Module> Modules = new List<Module>();
        readonly string Password;
        readonly UdpClient Search;

        public ModuleServer(string password, string rule, params string[] ips)
        {
            Password = password;
            for (int i = 0; i < ips.Length; i++)
            {
                Module m = new Module { IP = ips[i], Rule = rule, Mac = string.Format("02-00-00-00-0A-{0:X2}", i + 1) };
                Modules.Add(m);
                Listen(m);
            }
            Search = new UdpClient(new IPEndPoint(IPAddress.Loopback, 57188));
            Thread thread = new Thread(AnswerSearch);
            thread.IsBackground = true;
            thread.Start();
        }

        public static void Main(string[] args)
        {
            string password = "00000000", rule = null;
            List<string> ips = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--password") password = args[++i];
                else if (args[i] == "--rules") rule = File.ReadAllText(args[++i]);
                else ips.Add(args[i]);
            }
            new ModuleServer(password, rule, ips.ToArray());
            Console.WriteLine("Modules at " + string.Join(", ", ips) + ", password " + password);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Dispose()
        {
            Search.Close();
            lock (this)
            {
                foreach (Module m in Modules) m.Listener.Close();
            }
        }

        void Listen(Module m)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://" + m.IP + ":80/dll/");
            listener.Start();
            m.Listener = listener;
            Thread thread = new Thread(delegate ()
            {
                try
                {
                    while (true) Serve(m, listener.GetContext());
                }
                catch (Exception) { }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        void AnswerSearch()
        {
            try
            {
                while (true)
                {
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    if (!Encoding.ASCII.GetString(Search.Receive(ref from)).StartsWith("LANNOTRA")) continue;
                    lock (this)
                    {
                        foreach (Module m in Modules)
                        {
                            byte[] line = Encoding.ASCII.GetBytes(string.Join(",", m.Name, m.Alias, m.IP, m.Mask, m.Gateway, m.Mac.Replace('-', ':'), m.Dhcp) + "\r\n");
                            Search.Send(line, line.Length, from);
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        void Serve(Module m, HttpListenerContext ctx)
        {
            MemoryStream body = new MemoryStream();
            ctx.Request.InputStream.CopyTo(body);
            string reply, move_to = null;
            lock (this)
            {
                if (ctx.Request.Url.AbsolutePath == "/dll/upload.dll") reply = Upload(m, ctx.Request.ContentType, body.ToArray());
                else reply = Command(m, Encoding.UTF8.GetString(body.ToArray()), out move_to);
            }
            // A null reply stands for a module that does not answer.
            if (reply == null) ctx.Response.StatusCode = 503;
            byte[] answer = Encoding.UTF8.GetBytes(reply ?? "");
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.OutputStream.Write(answer, 0, answer.Length);
            ctx.Response.Close();

            if (move_to != null)
            {
                // The module moves a moment after its answer has gone out.
                Thread.Sleep(500);
                lock (this)
                {
                    m.Listener.Close();
                    m.IP = move_to;
                    Listen(m);
                }
            }
        }

        static string Reply(string command, string reply, params string[] attrs)
        {
            StringBuilder xml = new StringBuilder("<" + command + " reply=\"" + reply + "\"");
            for (int i = 0; i < attrs.Length; i += 2)
            {
                xml.Append(" " + attrs[i] + "=\"" + SecurityElement.Escape(attrs[i + 1]) + "\"");
            }
            return xml.Append("/>").ToString();
        }

        string Command(Module m, string text, out string move_to)
        {
            move_to = null;
            XmlElement cmd;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(text);
                cmd = doc.DocumentElement;
            }
            catch (XmlException)
            {
                return Reply("ERROR", "error");
            }

            string name = cmd.Name;
            if (name == "LOGIN")
            {
                if (cmd.GetAttribute("password") != Password) return Reply(name, "error");
                m.Key = Guid.NewGuid().ToString("N").Substring(0, 12);
                return Reply(name, "ok", "key", m.Key);
            }
            if (name == "VERSION") return Reply(name, "ok", "appver", m.Version);
            if (m.Key == "" || cmd.GetAttribute("key") != m.Key) return Reply(name, "kick");

            switch (name)
            {
                case "LOGOUT":
                    m.Key = "";
                    return Reply(name, "ok");
                case "ALIVE":
                    return Reply(name, "ok");
                case "NETWORK":
                    if (!cmd.HasAttribute("ip"))
                        return Reply(name, "ok", "dhcp", m.Dhcp.ToString(), "ip", m.IP, "mask", m.Mask, "gateway", m.Gateway, "dns", m.Dns, "mac", m.Mac);
                    return SetNetwork(m, cmd, out move_to);
                case "RULE":
                case "RULE_DEBUG":
                    return m.Rule ?? Reply(name, "empty");
                case "WEBUI":
                    if (cmd.GetAttribute("status") == "0") return Reply(name, "ok");
                    // The reset reports its progress once, then ends.
                    if (++m.WebUIPolls == 1) return Reply(name, "-1", "progress", "50");
                    m.WebUIPolls = 0;
                    return Reply(name, "ok");
                case "FW":
                    return Firmware(m, cmd);
            }
            return Reply(name, "error");
        }

        static bool IsAddress(string text)
        {
            byte part;
            string[] parts = text.Split('.');
            return parts.Length == 4 && parts.All(p => byte.TryParse(p, out part));
        }

        string SetNetwork(Module m, XmlElement cmd, out string move_to)
        {
            move_to = null;
            string ip = cmd.GetAttribute("ip");
            if (cmd.GetAttribute("dhcp") == "1")
            {
                // Stands for the DHCP server: the first free loopback address from 127.0.0.101.
                int last = 101;
                while (Modules.Any(o => o.IP == "127.0.0." + last)) last++;
                ip = "127.0.0." + last;
                m.Dhcp = 1;
            }
            else
            {
                if (!IsAddress(ip) || !IsAddress(cmd.GetAttribute("mask")) || !IsAddress(cmd.GetAttribute("gateway")) || !IsAddress(cmd.GetAttribute("dns")))
                    return Reply("NETWORK", "error");
                if (Modules.Any(o => o != m && o.IP == ip)) return Reply("NETWORK", "ip occupied");
                m.Dhcp = 0;
                m.Mask = cmd.GetAttribute("mask");
                m.Gateway = cmd.GetAttribute("gateway");
                m.Dns = cmd.GetAttribute("dns");
            }
            m.Key = "";
            if (ip != m.IP) move_to = ip;
            return Reply("NETWORK", "ok");
        }

        static string Firmware(Module m, XmlElement cmd)
        {
            switch (cmd.GetAttribute("cmd"))
            {
                case "0":
                    return Reply("FW", "ok");
                case "1":
                    byte[] file;
                    if (!m.Uploads.TryGetValue(cmd.GetAttribute("file"), out file)) return Reply("FW", "error", "status", "1");
                    // The install reports its progress once, then ends.
                    if (++m.FwPolls == 1) return Reply("FW", "-1", "progress", "50");
                    m.FwPolls = 0;
                    m.OldVersion = m.Version;
                    // Rather than installing the uploaded file as firmware, as a real module
                    // would, this takes its first text line, trimmed, as the new version, so the
                    // FW check afterwards reports that line as appver and the previous version as
                    // oldver.
                    m.Version = new StringReader(Encoding.UTF8.GetString(file)).ReadLine().Trim();
                    return Reply("FW", "ok");
                case "2":
                    if (!m.AnswersCheck) return null;
                    return Reply("FW", "success", "oldver", m.OldVersion, "appver", m.Version);
            }
            return Reply("FW", "error");
        }

        /// <summary>
        /// Keeps the multipart field's file under a name of its own and answers with that name.
        /// </summary>
        static string Upload(Module m, string content_type, byte[] body)
        {
            // Latin-1 keeps one character a byte, so the file's bytes come back unchanged.
            Encoding latin1 = Encoding.GetEncoding("iso-8859-1");
            string text = latin1.GetString(body);
            int b = content_type == null ? -1 : content_type.IndexOf("boundary=");
            int head_end = text.IndexOf("\r\n\r\n");
            if (b < 0 || head_end < 0) return Reply("UPLOAD", "error");
            string boundary = "\r\n--" + content_type.Substring(b + 9).Trim('"');
            int end = text.IndexOf(boundary, head_end + 4);
            if (end < 0) return Reply("UPLOAD", "error");

            string stored = "upload" + (m.Uploads.Count + 1) + ".bin";
            m.Uploads[stored] = latin1.GetBytes(text.Substring(head_end + 4, end - head_end - 4));
            return Reply("UPLOAD", "ok", "file", stored);
        }
    }
}
