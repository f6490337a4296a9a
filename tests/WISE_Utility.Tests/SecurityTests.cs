/*
 * Checks that a rule set encrypted with a password survives the backup's string layer and comes
 * back only with that password.
 */
using System.Xml;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WISE_Utility.Tests
{
    public class SecurityTests
    {
        /// <summary>
        /// Mirrors the backup path: rule-file encryption, then EncryptXML and DecryptStr, leaving
        /// the document as a restore would read it.
        /// </summary>
        static XmlDocument Backup(string password)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Ui.Rule);
            Assert.True(Security.Encrypt_Rule_File(ref doc, password));
            XmlDocument back = new XmlDocument();
            back.LoadXml(Security.DecryptStr(Security.EncryptXML(doc)));
            return back;
        }

        [Fact]
        public void Backed_up_rule_set_comes_back_whole_with_its_password()
        {
            XmlDocument back = Backup("secret");
            // Text from the rule set must not be readable before the password is applied.
            Assert.DoesNotContain("Pump 1", back.InnerXml);
            Assert.True(Security.Decrypt_Rule_File(ref back, "secret"));
            Assert.Equal(new XmlDocument { InnerXml = Ui.Rule }.InnerXml, back.InnerXml);
        }

        [Fact]
        public void Backed_up_rule_set_stays_hidden_with_a_wrong_password()
        {
            XmlDocument back = Backup("secret");
            Assert.False(Security.Decrypt_Rule_File(ref back, "other"));
            Assert.DoesNotContain("Pump 1", back.InnerXml);
        }
    }
}
