/*
 * Maps text keys to the program's English strings. GetString falls back to the key itself, so a
 * key with no text shows up as its own name instead of failing. Some texts end in ": " or "[ "
 * because callers append a value to them, as with Status_1 and Status_19.
 */
using System.Collections.Generic;

namespace WISE_Utility.LanResource
{
    /// <summary>
    /// The program's texts, looked up by key. Only English is kept.
    /// </summary>
    public static class Locale
    {
        /// <summary>
        /// Keys are compared case-sensitively by the default comparer. A duplicate key in this
        /// initializer makes Add throw when the class is first used, and that makes every later
        /// lookup fail.
        /// </summary>
        static readonly Dictionary<string, string> Texts = new Dictionary<string, string>
        {
            { "FormUDPTitle", "Module Search" },
            { "Label_UDPImport", "Import" },
            { "Label_UDPClose", "Close" },
            { "Label_UDPScan", "Scanning..." },
            { "Label_UDPRetry", "Retry" },
            { "Label_UDPItemIP", "Module IP" },
            { "Label_UDPItemHW", "Module Name" },
            { "UDPMSG_1", "No module answered the search." },
            { "UDPMSG_2", "Every module found is already in your list." },
            { "UDPMSG_3", "The search result could not be read." },
            { "MSG_24", "Stopped by the user." },
            { "MSG_30", "Reading the network settings..." },
            { "MSG_31", "The network settings could not be read." },
            { "MSG_32", "Network settings read." },
            { "MSG_34", "Sending the network settings..." },
            { "MSG_35", "The module took the new settings." },
            { "MSG_36", "The module does not answer." },
            { "MSG_37", "The IP address is used by another module." },
            { "MSG_38", "The module refused the settings." },
            { "MSG_39", "answers at its new IP." },
            { "MSG_40", "The module does not answer at its new IP." },
            { "MSG_42", "Waiting for the module to get an IP from DHCP..." },
            { "MSG_43", "The module's new IP: " },
            { "MSG_44", "The module was not found by its MAC." },
            { "Status_1", "Error: " },
            { "Status_2", "The module does not answer." },
            { "Status_3", "Firmware update failed." },
            { "Status_4", "Unexpected reply: " },
            { "Status_5", "The session was ended by another login." },
            { "Status_7", "Login failed: wrong password." },
            { "Status_14", "Firmware update failed: the file does not fit this module." },
            { "Status_15", "Firmware update failed: the file is damaged." },
            { "Status_17", "Firmware update failed: the uploaded file was not found." },
            { "Status_18", "The new firmware failed its check." },
            { "Status_19", "Firmware updated: [ " },
            { "Status_20", "Uploading the firmware file..." },
            { "Status_21", "Firmware file uploaded." },
            { "Status_22", "The firmware file could not be uploaded." },
            { "Status_23", "Updating the firmware..." },
            { "Status_24", "Firmware installed, checking it..." },
            { "Status_25", "Reading the rule set..." },
            { "Status_26", "The module refused to reset its web UI." },
            { "Status_27", "Web UI reset." },
            { "Status_28", "The web UI reset failed." },
            { "Status_29", "Resetting the web UI..." },
            { "Status_30", "The module has no rule set." },
            { "Status_31", "The rule set could not be read." },
            { "Status_32", "Backing up the rule set..." },
            { "Status_33", "Rule set backed up." },
            { "Status_34", "The backup file could not be written." },
            { "Status_35", "The rule set could not be encrypted." },
            { "Status_36", "Backing up the debug rule set..." },
            { "Status_37", "Debug rule set backed up." },
        };

        /// <summary>
        /// Returns the text of the key, or the key itself when it has none.
        /// </summary>
        public static string GetString(string name)
        {
            string text;
            // GetString("MSG_30") gives "Reading the network settings...", while
            // GetString("MSG_99") gives "MSG_99" back. A null name makes TryGetValue throw
            // ArgumentNullException.
            return Texts.TryGetValue(name, out text) ? text : name;
        }
    }
}
