using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ModuleStub;
using Xunit;

namespace WISE_Utility.Tests
{
    /// <summary>
    /// The jobs that use the search, run from the main window against the module stand-in.
    /// </summary>
    public class SearchJobTests
    {
        static void PumpUntilScanned(USearch_Form dialog)
        {
            Ui.Pump(() => Ui.Find<Button>(dialog, "Retry_b").Visible && !Ui.Find<Panel>(dialog, "scan_p").Visible);
        }

        [Fact]
        public void Search_lists_only_new_modules_and_imports_the_ticked_ones()
        {
            using (ModuleServer modules = new ModuleServer(Ui.Password, Ui.Rule, "127.0.0.2", "127.0.0.3", "127.0.0.4"))
            using (Form1 main = Ui.Main("127.0.0.2"))
            {
                // Three modules answer: the first is already listed in the window and the third
                // goes by another alias, and the assertion below shows only the second is offered.
                modules.Modules[2].Alias = "Other-1";
                string[] listed = null;
                Ui.InDialog<USearch_Form>(main, "Search_b", dialog =>
                {
                    Assert.Equal(Ui.Text("FormUDPTitle"), dialog.Text);
                    PumpUntilScanned(dialog);
                    listed = Ui.Find<DataGridView>(dialog, "IP_Grid").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["IP"].Value).ToArray();
                    // Import is pressed without ticking anything, so the listed row must already
                    // be ticked for it to reach the window's list.
                    Ui.Click(dialog, "Import_b");
                });
                Assert.Equal(new[] { "127.0.0.3" }, listed);
                Assert.Equal(new[] { "127.0.0.2", "127.0.0.3" }, main.get_ip_list());
            }
        }

        [Fact]
        public void Search_says_when_no_module_answers_and_when_every_module_is_listed()
        {
            using (Form1 main = Ui.Main("127.0.0.2"))
            {
                Ui.InDialog<USearch_Form>(main, "Search_b", dialog =>
                {
                    PumpUntilScanned(dialog);
                    Assert.Equal(Ui.Text("UDPMSG_1"), Ui.Find<Label>(dialog, "Alarm_label").Text);
                    Assert.False(Ui.Find<Button>(dialog, "Import_b").Enabled);

                    using (new ModuleServer(Ui.Password, Ui.Rule, "127.0.0.2"))
                    {
                        Ui.Click(dialog, "Retry_b");
                        PumpUntilScanned(dialog);
                    }
                    Assert.Equal(Ui.Text("UDPMSG_2"), Ui.Find<Label>(dialog, "Alarm_label").Text);
                    Assert.Equal(0, Ui.Find<DataGridView>(dialog, "IP_Grid").Rows.Count);
                    Assert.False(Ui.Find<Button>(dialog, "Import_b").Enabled);
                });
            }
        }

        [Fact]
        public void Search_closed_while_it_scans_stops_its_scan()
        {
            // Scan_Thread is private, so it is read by reflection; the dialog closes as soon as
            // the field holds a thread, while the scan is still running.
            FieldInfo scan_thread = typeof(USearch_Form).GetField("Scan_Thread", BindingFlags.NonPublic | BindingFlags.Instance);
            Thread scan = null;
            using (new ModuleServer(Ui.Password, Ui.Rule, "127.0.0.2"))
            using (Form1 main = Ui.Main())
            {
                Ui.InDialog<USearch_Form>(main, "Search_b", dialog => Ui.Pump(() => (scan = (Thread)scan_thread.GetValue(dialog)) != null));
                // Left running, the scan would call back into the closed dialog when it ends.
                Assert.True(scan.Join(1000));
            }
        }

        [Fact]
        public void Change_IP_search_shows_the_modules_settings_from_the_search()
        {
            using (new ModuleServer(Ui.Password, Ui.Rule, "127.0.0.2", "127.0.0.3"))
            using (Form1 main = Ui.Main("127.0.0.2", "127.0.0.3"))
            {
                Ui.Grid(main).CurrentCell = Ui.Grid(main).Rows[1].Cells["IP"];
                Ui.InDialog<ChangeIP_Form>(main, "ChangeIP_b", dialog =>
                {
                    // The search path fills the same boxes as Read except DNS, which is left out
                    // of the check.
                    Ui.ClickAndWait(main, 1, dialog, "Search_b");
                    Assert.Equal(Ui.Text("MSG_32"), Ui.Find<Label>(dialog, "Status_l").Text);
                    Assert.Equal(new[] { "127.0.0.3", "255.0.0.0", "127.0.0.1", "02:00:00:00:0a:02" },
                        new[] { "IP_t", "Mask_t", "Gateway_t", "MAC_t" }.Select(box => Ui.Find<TextBox>(dialog, box).Text));
                });
            }
        }

        [Fact]
        public void Change_IP_to_DHCP_finds_the_module_at_its_new_address_by_its_MAC()
        {
            using (ModuleServer modules = new ModuleServer(Ui.Password, Ui.Rule, "127.0.0.2", "127.0.0.3"))
            using (Form1 main = Ui.Main("127.0.0.2", "127.0.0.3"))
            {
                Ui.InDialog<ChangeIP_Form>(main, "ChangeIP_b", dialog =>
                {
                    Ui.ClickAndWait(main, 0, dialog, "Read_b");
                    Ui.Find<CheckBox>(dialog, "DHCP_cb").Checked = true;
                    Ui.ClickAndWait(main, 0, dialog, "Set_b");
                    Assert.Equal(Ui.Text("MSG_43") + "127.0.0.101", Ui.Find<Label>(dialog, "Status_l").Text);
                    Assert.Equal("Change IP - 127.0.0.101", dialog.Text);
                    Assert.Equal("127.0.0.101", Ui.Find<TextBox>(dialog, "IP_t").Text);
                });
                Assert.Equal("127.0.0.101", Ui.Cell(main, 0, "IP"));
                Assert.Equal("127.0.0.101", modules.Modules[0].IP);
            }
        }
    }
}
