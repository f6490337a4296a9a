using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Ionic.Zip;
using ModuleStub;
using Xunit;

namespace WISE_Utility.Tests
{
    /// <summary>
    /// The jobs that talk to a module over HTTP, run from the main window against the module stand-in.
    /// </summary>
    public class ModuleJobTests
    {
        static ModuleServer Modules(string rule = Ui.Rule)
        {
            return new ModuleServer(Ui.Password, rule, "127.0.0.2", "127.0.0.3");
        }

        static string Xml(string text)
        {
            // Round-trips text through XmlDocument so that expected rule sets are compared in the
            // same serialized form an XmlDocument gives back, not as written in Ui.Rule.
            return new XmlDocument { InnerXml = text }.InnerXml;
        }

        static string NewFolder()
        {
            // Each call makes a new empty folder under the temp path, named by a GUID in N format,
            // so a test can expect exactly the files its own job wrote.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        }

        [Fact]
        public void Firmware_update_shows_the_new_version_of_each_module()
        {
            string file = Path.Combine(NewFolder(), "fw.bin");
            File.WriteAllText(file, "2.1.0\nfirmware image");
            using (Modules())
            using (Form1 main = Ui.Main("127.0.0.2", "127.0.0.3"))
            {
                main.firmware_update(file);
                Ui.PumpUntilDone(main);
                for (int row = 0; row < 2; row++)
                {
                    Assert.Equal("2.1.0", Ui.Cell(main, row, "Version"));
                    Assert.Equal(Ui.Text("Status_19") + "1.0.0 ] -> [ 2.1.0 ]", Ui.Cell(main, row, "Status"));
                }
            }
        }

        [Fact]
        public void Firmware_update_ends_when_the_module_no_longer_answers_its_result_check()
        {
            string file = Path.Combine(NewFolder(), "fw.bin");
            File.WriteAllText(file, "2.1.0\nfirmware image");
            using (ModuleServer modules = Modules())
            using (Form1 main = Ui.Main("127.0.0.2"))
            {
                modules.Modules[0].AnswersCheck = false;
                main.firmware_update(file);
                Ui.PumpUntilDone(main);
                Assert.Equal(Ui.Text("Status_2"), Ui.Cell(main, 0, "Status"));
                Assert.Equal("2.1.0", modules.Modules[0].Version);
            }
        }

        [Fact]
        public void Rule_backup_writes_a_zip_that_gives_back_the_rule_set_with_its_note()
        {
            string folder = NewFolder();
            using (Modules())
            using (Form1 main = Ui.Main("127.0.0.2"))
            {
                // The archive password comes from this box: extraction below succeeds only with
                // this same text.
                Ui.Find<TextBox>(main, "BackupPW_t").Text = "backup-pw";
                main.rule_backup(folder);
                Ui.PumpUntilDone(main);
                Assert.Equal(Ui.Text("Status_33"), Ui.Cell(main, 0, "Status"));
            }

            string zip = Directory.GetFiles(folder).Single();
            Assert.Matches(@"/Rule_Backup\(127\.0\.0\.2\)_\d{14}\.zip$", zip);
            MemoryStream rule = new MemoryStream();
            using (ZipFile archive = ZipFile.Read(zip))
            {
                ZipEntry entry = archive.Entries.Single();
                Assert.Equal("rule", entry.FileName);
                // A wrong password must throw, proving the single entry is password-protected
                // rather than stored as plain data.
                Assert.Throws<BadPasswordException>(() => entry.ExtractWithPassword(new MemoryStream(), "wrong"));
                entry.ExtractWithPassword(rule, "backup-pw");
            }
            XmlDocument doc = new XmlDocument();
            // The rule set sits under three layers: the zip password, a string encryption that
            // DecryptStr removes from the UTF-8 entry text, and the rule-file encryption that
            // Decrypt_Rule_File removes with the backup password.
            doc.LoadXml(Security.DecryptStr(Encoding.UTF8.GetString(rule.ToArray())));
            Assert.True(Security.Decrypt_Rule_File(ref doc, "backup-pw"));
            Assert.Equal(Xml(Ui.Rule), doc.InnerXml);
        }

        [Fact]
        public void Debug_rule_backup_writes_the_modules_debug_rule_set()
        {
            string folder = NewFolder();
            using (Modules())
            using (Form1 main = Ui.Main("127.0.0.2"))
            {
                main.debug_rule_backup(folder);
                Ui.PumpUntilDone(main);
                Assert.Equal(Ui.Text("Status_37"), Ui.Cell(main, 0, "Status"));
            }
            string file = Directory.GetFiles(folder).Single();
            Assert.Matches(@"/Debug_Rule \(127\.0\.0\.2\)_\d{14}$", file);
            Assert.Equal(Ui.Rule, File.ReadAllText(file));
        }

        [Fact]
        public void Reset_web_UI_shows_the_modules_progress_then_ends()
        {
            using (Modules())
            using (Form1 main = Ui.Main("127.0.0.2"))
            {
                Ui.Click(main, "ResetUI_b");
                // Waiting for the 50% mid-point proves progress is shown while the job runs, not
                // only at its end.
                Ui.Pump(() => Ui.Cell(main, 0, "Progress") == "50%");
                Ui.PumpUntilDone(main);
                Assert.Equal(Ui.Text("Status_27"), Ui.Cell(main, 0, "Status"));
            }
        }

        [Fact]
        public void Get_rule_gives_the_rule_set_of_the_module()
        {
            using (Modules())
            using (Form1 main = Ui.Main("127.0.0.2", "127.0.0.3"))
            {
                // get_rule takes a grid row index; row 1 is the second module.
                Assert.Equal(Xml(Ui.Rule), main.get_rule(1));
            }
        }

        [Fact]
        public void Change_IP_read_shows_the_selected_modules_settings()
        {
            using (Modules())
            using (Form1 main = Ui.Main("127.0.0.2", "127.0.0.3"))
            {
                Ui.Grid(main).CurrentCell = Ui.Grid(main).Rows[1].Cells["IP"];
                Ui.InDialog<ChangeIP_Form>(main, "ChangeIP_b", dialog =>
                {
                    Assert.Equal("Change IP - 127.0.0.3", dialog.Text);
                    Assert.False(Ui.Find<Button>(dialog, "Set_b").Enabled);
                    Ui.ClickAndWait(main, 1, dialog, "Read_b");
                    Assert.Equal(Ui.Text("MSG_32"), Ui.Find<Label>(dialog, "Status_l").Text);
                    Assert.Equal(new[] { "127.0.0.3", "255.0.0.0", "127.0.0.1", "127.0.0.1", "02:00:00:00:0a:02" },
                        new[] { "IP_t", "Mask_t", "Gateway_t", "DNS_t", "MAC_t" }.Select(box => Ui.Find<TextBox>(dialog, box).Text));
                    Assert.True(Ui.Find<Button>(dialog, "Set_b").Enabled);
                });
            }
        }

        [Fact]
        public void Change_IP_set_moves_the_module_and_the_row_follows()
        {
            using (ModuleServer modules = Modules())
            using (Form1 main = Ui.Main("127.0.0.2", "127.0.0.3"))
            {
                Ui.InDialog<ChangeIP_Form>(main, "ChangeIP_b", dialog =>
                {
                    Ui.ClickAndWait(main, 0, dialog, "Read_b");
                    Ui.Find<TextBox>(dialog, "IP_t").Text = "127.0.0.9";
                    Ui.ClickAndWait(main, 0, dialog, "Set_b");
                    Assert.Equal("LAN-1 " + Ui.Text("MSG_39"), Ui.Find<Label>(dialog, "Status_l").Text);
                    Assert.Equal("Change IP - 127.0.0.9", dialog.Text);
                });
                Assert.Equal("127.0.0.9", Ui.Cell(main, 0, "IP"));
                Assert.Equal("127.0.0.9", modules.Modules[0].IP);
            }
        }

        [Fact]
        public void Change_IP_to_an_address_another_module_holds_is_refused()
        {
            using (ModuleServer modules = Modules())
            using (Form1 main = Ui.Main("127.0.0.2", "127.0.0.3"))
            {
                Ui.InDialog<ChangeIP_Form>(main, "ChangeIP_b", dialog =>
                {
                    Ui.ClickAndWait(main, 0, dialog, "Read_b");
                    Ui.Find<TextBox>(dialog, "IP_t").Text = "127.0.0.3";
                    Ui.ClickAndWait(main, 0, dialog, "Set_b");
                    // A refused change is reported with the LAN name in brackets, unlike the plain
                    // prefix on success, and nothing moves.
                    Assert.Equal("[LAN-1] " + Ui.Text("MSG_37"), Ui.Find<Label>(dialog, "Status_l").Text);
                });
                Assert.Equal("127.0.0.2", Ui.Cell(main, 0, "IP"));
                Assert.Equal("127.0.0.2", modules.Modules[0].IP);
            }
        }

        [Fact]
        public void Stop_ends_the_action_still_waiting_before_it_logs_in()
        {
            using (Modules())
            using (Form1 main = Ui.Main("127.0.0.2", "127.0.0.3"))
            {
                Ui.Click(main, "ResetUI_b");
                // Two rows run the reset; whichever first shows the Status_29 text is the action
                // still waiting, and since the order isn't fixed, the rows are told apart from it
                // below.
                Ui.Pump(() => Ui.Cell(main, 0, "Status") == Ui.Text("Status_29") || Ui.Cell(main, 1, "Status") == Ui.Text("Status_29"));
                Ui.Click(main, "Stop_b");
                int waiting = Ui.Cell(main, 0, "Status") == Ui.Text("Status_29") ? 1 : 0;
                // After Stop, the waiting row ends with the MSG_24 text while the other finishes
                // normally; its progress reads 100 % with a space, unlike the 50% seen mid-job.
                Ui.Pump(() => Ui.Cell(main, 1 - waiting, "Progress") == "100 %" && Ui.Cell(main, waiting, "Status") == Ui.Text("MSG_24"));
                Assert.Equal(Ui.Text("Status_27"), Ui.Cell(main, 1 - waiting, "Status"));
            }
        }

        [Fact]
        public void A_module_that_does_not_answer_or_refuses_the_password_says_so_in_its_row()
        {
            using (Modules())
            using (Form1 main = Ui.Main("127.0.0.9", "127.0.0.2"))
            {
                // The first address has no module behind it and the second gets a wrong password,
                // so each failure gets its own status.
                Ui.Grid(main).Rows[1].Cells["Password"].Value = "wrong";
                Ui.Click(main, "ResetUI_b");
                Ui.PumpUntilDone(main);
                Assert.Equal(Ui.Text("Status_2"), Ui.Cell(main, 0, "Status"));
                Assert.Equal(Ui.Text("Status_7"), Ui.Cell(main, 1, "Status"));
            }
        }

        [Fact]
        public void A_session_ended_by_another_login_is_reported()
        {
            using (Modules())
            using (Form1 main = Ui.Main("127.0.0.2"))
            {
                Ui.Click(main, "ResetUI_b");
                Ui.Pump(() => Ui.Cell(main, 0, "Progress") == "50%");
                // A second login posted straight to the module while the reset runs takes over its
                // session, and the job must report the Status_5 text.
                new WebClient().UploadString("http://127.0.0.2/dll/wise.dll", "<LOGIN password=\"" + Ui.Password + "\"/>");
                Ui.PumpUntilDone(main);
                Assert.Equal(Ui.Text("Status_5"), Ui.Cell(main, 0, "Status"));
            }
        }

        [Fact]
        public void A_module_without_rules_gives_no_backup_and_an_empty_rule_set()
        {
            string folder = NewFolder();
            // With no rule set, the backup writes no file, and get_rule returns the same Status_30
            // text instead of XML.
            using (Modules(null))
            using (Form1 main = Ui.Main("127.0.0.2"))
            {
                main.rule_backup(folder);
                Ui.PumpUntilDone(main);
                Assert.Equal(Ui.Text("Status_30"), Ui.Cell(main, 0, "Status"));
                Assert.Empty(Directory.GetFiles(folder));
                Assert.Equal(Ui.Text("Status_30"), main.get_rule(0));
            }
        }
    }
}
