/*
 * Finds modules on the local network by UDP broadcast through native functions in USearch.dll,
 * keeping only those whose alias starts with one of three device prefixes. do_scan empties the
 * static result lists and initializes the native search only while IsUdpInited is false. It then
 * broadcasts and passes each newly counted module to DisplayFoundModule, which appends one entry
 * to every list. The eight static lists are parallel: position i in each list describes the same
 * module.
 */
namespace lib
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Text;

    public class UdpHelper
    {
        
         /// <summary>
         /// Each declaration binds to the export of the same name in USearch.dll. StringBuilder
         /// arguments are marshaled as character buffers whose capacity sets their size.
         /// </summary>
         [DllImport("USearch.dll")]
        public static extern int USearch_Init(int iListenPort);
        [DllImport("USearch.dll")]
        public static extern void USearch_Close();
        [DllImport("USearch.dll")]
        public static extern int USearch_BroadcastStart(string sBoardCastIP, int iSearchPort, string sCommand);
        [DllImport("USearch.dll")]
        public static extern int USearch_BroadcastStop();
        [DllImport("USearch.dll")]
        public static extern int USearch_GetCount();
        [DllImport("USearch.dll")]
        public static extern int USearch_GetModuleInfo(int NodeIndex, StringBuilder sName, StringBuilder sAlias, StringBuilder sIP, StringBuilder sMask, StringBuilder sGate, StringBuilder sMac, ref int iDhcp);
        [DllImport("USearch.dll")]
        public static extern int USearch_ConfigModule(int NodeIndex, StringBuilder sIP, StringBuilder sMask, StringBuilder sGate, StringBuilder sMac, int iDhcp, StringBuilder sAlias);
        [DllImport("USearch.dll")]
        public static extern int USearch_GetState();
        [DllImport("USearch.dll")]
        public static extern int USearch_SetOptions(ulong searchtimeout, int findNumber);

        /// <summary>
        /// If stop_Broadcast is false, the broadcast keeps running after the scan returns. Any
        /// exception from the native calls is swallowed, leaving whatever entries were already
        /// added.
        /// </summary>
        public static void do_scan(Boolean stop_Broadcast)
        {
            U_Name.Clear();
            U_Alias.Clear();
            U_IP.Clear();
            U_Mask.Clear();
            U_Gateway.Clear();
            U_MAC.Clear();
            U_DHCP.Clear();
            U_Index.Clear();

            try
            {
                int ret = 0;
                // A failed init (non-zero return) leaves IsUdpInited false and the lists empty, so
                // the next scan tries to initialize again.
                if (!IsUdpInited)
                {
                    ret = UdpHelper.USearch_Init(54321);
                    if (ret != 0)
                    {
                        return;
                    }
                    IsUdpInited = true;
                }
                // Passes 3000 as searchtimeout and 0 as findNumber before each broadcast.
                UdpHelper.USearch_SetOptions(3000UL, 0);
                System.Threading.Thread.Sleep(100);
                ret = UdpHelper.USearch_BroadcastStart("255.255.255.255", 57188, "LANNOTRA7188E,00\r");
                if (ret < 0)
                {
                    // Resetting the flag makes the next do_scan call USearch_Init again.
                    IsUdpInited = false;
                    return;
                }
                int count = 0;
                int total = 0;
                int idle = 0;
                // Each pass either fetches one more module, when the native count has grown past
                // count, or waits 200 ms. idle grows only on waits where USearch_GetState is not 1
                // and is never reset, so the fourth such wait ends the loop. Example: with count 2
                // and total 3, module 3 is fetched; after that, any number of waits with state 1
                // and four with another state end the scan.
                while (true)
                {
                    total = UdpHelper.USearch_GetCount();
                    if (count < total)
                    {
                        // count is incremented before the call, so the module numbers passed on
                        // start at 1.
                        count++;
                        ret = DisplayFoundModule(count);
                        if (ret < 0)
                        {
                            // A negative result from the native lookup stops the scan.
                            count--;
                            break;
                        }
                        System.Threading.Thread.Sleep(200);
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(200);
                        if (UdpHelper.USearch_GetState() != 1)
                        {
                            idle++;
                        }
                        if (idle > 3)
                        {
                            break;
                        }
                    }
                }
                if (stop_Broadcast)
                {
                    UdpHelper.USearch_BroadcastStop();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads module idx from the native list and appends it to all eight lists. If its alias
        /// starts with none of the three prefixes, it returns 0 without adding anything, so
        /// filtered modules do not stop the scan. U_Index keeps the native number, so list
        /// positions and module numbers diverge after a skipped module: if module 1 is skipped and
        /// module 2 kept, U_Index[0] is 2.
        /// </summary>
        private static int DisplayFoundModule(int idx)
        {
            int ret;
            int iDhcp = 0;
            // These capacities set how many characters each field can receive from the native
            // call.
            StringBuilder sName = new StringBuilder(30);
            StringBuilder sAlias = new StringBuilder(40);
            StringBuilder sIP = new StringBuilder(20);
            StringBuilder sMask = new StringBuilder(20);
            StringBuilder sGate = new StringBuilder(20);
            StringBuilder sMac = new StringBuilder(20);
            int result = UdpHelper.USearch_GetModuleInfo(idx, sName, sAlias, sIP, sMask, sGate, sMac, ref iDhcp);
            if (result < 0)
            {
                ret = result;
            }
            else
            {
                String str_Alias = sAlias.ToString();
                if (!str_Alias.StartsWith(DeviceName_52)
                    && !str_Alias.StartsWith(DeviceName_22)
                    && !str_Alias.StartsWith(DeviceName_DC)
                    )
                {
                    return 0;
                }

                U_Name.Add(sName.ToString());
                U_Alias.Add(sAlias.ToString());

                U_IP.Add(sIP.ToString());
                U_Mask.Add(sMask.ToString());
                U_Gateway.Add(sGate.ToString());
                // MAC addresses are stored in lower case.
                U_MAC.Add(sMac.ToString().ToLower());
                U_DHCP.Add(iDhcp);
                U_Index.Add(idx);

                ret = 0;
            }
            return ret;
        }


        /// <summary>
        /// This flag is cleared by a failed broadcast start, so the next scan initializes again.
        /// </summary>
        public static bool IsUdpInited = false;
        /// <summary>
        /// These are the alias prefixes DisplayFoundModule accepts. They are public and not
        /// readonly, so other code can change them before a scan.
        /// </summary>
        public static string DeviceName_52 = "WISE-52";
        public static string DeviceName_22 = "WISE-22";
        public static string DeviceName_DC = "DCGateway";


        public static List<string> U_Name = new List<string>();
        public static List<string> U_Alias = new List<string>();
        public static List<string> U_IP = new List<string>();
        public static List<string> U_Mask = new List<string>();
        public static List<string> U_Gateway = new List<string>();
        public static List<string> U_MAC = new List<string>();
        public static List<int> U_DHCP = new List<int>();
        public static List<int> U_Index = new List<int>();
    }
}
