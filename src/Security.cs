/*
 * Holds the encryption helpers. DES with a fixed key and IV turns strings into uppercase hex and
 * back, and TripleDES with a key taken from the MD5 hash of a password encrypts the NOTE element
 * of a rule document in place. EncryptPwd, DecryptPwd, EncryptXML and DecryptStr are thin wrappers
 * that share one key and IV, so text encrypted by any of them decrypts with either decrypt
 * wrapper. On any error the DES methods return their input unchanged and the rule methods return
 * false, so a failed DES call looks like text passed straight through.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Xml;
using System.Windows.Forms;


namespace WISE_Utility
{
    class Security
    {
        public static string EncryptDES(string original, string key, string iv)
        {
            try
            {                                                         
                DESCryptoServiceProvider desp = new DESCryptoServiceProvider();                
                // Key and IV are the ASCII bytes of the strings and must be exactly 8 bytes for
                // DES; any other length throws, and the catch returns the input unchanged.
                desp.Key = Encoding.ASCII.GetBytes(key);
                desp.IV = Encoding.ASCII.GetBytes(iv);        
                byte[] bOriginal = Encoding.UTF8.GetBytes(original);
                ICryptoTransform ci = desp.CreateEncryptor();
                // TransformFinalBlock pads to whole 8-byte blocks (PKCS7 in CBC mode by default),
                // so a 5-character input gives 8 bytes and 16 hex digits. BitConverter's dashes
                // are removed, so "0A-1B" becomes "0A1B".
                return BitConverter.ToString(ci.TransformFinalBlock(bOriginal, 0, bOriginal.Length)).Replace("-", string.Empty);                 
            }
            catch { 
               
                return original; }
        }

        public static string DecryptDES(string hexString, string key, string iv)
        {
            try
            {   
                DESCryptoServiceProvider desp = new DESCryptoServiceProvider();
                desp.Key = Encoding.ASCII.GetBytes(key);
                desp.IV = Encoding.ASCII.GetBytes(iv);
                // Two hex digits make one byte; with an odd length the last digit is ignored.
                byte[] bOriginal = new byte[hexString.Length / 2]; 
                int linkIndex = 0;
                for (int i = 0; i < hexString.Length / 2; i++)
                {
                    bOriginal[i] = byte.Parse(hexString[linkIndex].ToString() + hexString[linkIndex + 1].ToString(), System.Globalization.NumberStyles.HexNumber);
                    linkIndex = linkIndex + 2;
                }
                // Bad hex digits, a wrong key or padding that doesn't check out all throw, and the
                // catch hands back the hex string as is.
                ICryptoTransform ci = desp.CreateDecryptor();               
                byte[] bOriginal1= ci.TransformFinalBlock(bOriginal, 0, bOriginal.Length);
                return Encoding.UTF8.GetString(bOriginal1, 0, bOriginal1.Length);
            }
            catch { return hexString; }
        }       

        public static string EncryptPwd( string encryptStr)
        {
            string key = "KEY_HERE";
            string iv = "IV__HERE";
            return EncryptDES(encryptStr, key, iv);
        }

        public static string DecryptPwd( string EnDesStr)
        {
            string key = "KEY_HERE";
            string iv = "IV__HERE";
            return DecryptDES(EnDesStr, key, iv);
        }

        /// <summary>
        /// Encrypts the whole document text, so DecryptStr on the result gives back the XML string.
        /// </summary>
        public static string EncryptXML(XmlDocument src)
        {           
            string key = "KEY_HERE";
            string iv = "IV__HERE";
            return EncryptDES(src.InnerXml, key, iv);
        }

        public static string DecryptStr(string EnDesStr)
        {           
            string key = "KEY_HERE";
            string iv = "IV__HERE";
            return DecryptDES(EnDesStr, key, iv);
        }

        public static bool Encrypt_Rule_File(ref XmlDocument rules_xml,  String password)
        {
            try
            {
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                // The 16-byte MD5 hash of the password is the TripleDES key, so the same password
                // always gives the same key.
                byte[] buff1 = md5.ComputeHash(Encoding.UTF8.GetBytes(password));
                string strIV = "20110817";
                md5.Clear();
                // These UTF-8 bytes form the IV, which TripleDES needs to be 8 bytes. The same
                // string is used in Decrypt_Rule_File, so both methods agree.
                byte[] buff2 = Encoding.UTF8.GetBytes(strIV);
                // Item(1) is the document's second child, so the WISE root is expected after a
                // leading node such as the XML declaration. A document with fewer children makes
                // Root_Node null, and the Name access throws into the catch.
                XmlNode Root_Node = rules_xml.ChildNodes.Item(1);
                if (Root_Node.Name == "WISE")
                {
                    foreach (XmlNode TmpRule in Root_Node.ChildNodes)
                    {
                        if (TmpRule.Name == "NOTE")
                        {
                            // Only the first NOTE child is processed. Its inner XML is encrypted,
                            // Base64-encoded and stored as the element's only child in a CDATA
                            // section, and the method returns at once.
                            byte[] buff = Encoding.UTF8.GetBytes(TmpRule.InnerXml);
                            ICryptoTransform ict = new TripleDESCryptoServiceProvider().CreateEncryptor(buff1, buff2);
                            byte[] b = ict.TransformFinalBlock(buff, 0, buff.Length);
                            XmlCDataSection cDATA = rules_xml.CreateCDataSection(Convert.ToBase64String(b));
                            TmpRule.RemoveAll();
                            TmpRule.AppendChild(cDATA);
                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Encrypt NOTE error: {0}", e.Message);
            }
            return false;
        }

        public static bool Decrypt_Rule_File(ref XmlDocument rules_xml, String password)
        {
            try
            {
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                byte[] buff1 = md5.ComputeHash(Encoding.UTF8.GetBytes(password));
                string strIV = "20110817";
                md5.Clear();
                byte[] buff2 = Encoding.UTF8.GetBytes(strIV);
                XmlNode Root_Node = rules_xml.ChildNodes.Item(1);
                if (Root_Node.Name == "WISE")
                {
                    foreach (XmlNode TmpRule in Root_Node.ChildNodes)
                    {
                        if (TmpRule.Name == "NOTE")
                        {
                            // Expects the layout Encrypt_Rule_File writes. If the NOTE element's
                            // first child is not a CDATA section (or it has no children), this
                            // NOTE is passed over and the search continues.
                            XmlNode TmpCData = TmpRule.ChildNodes[0];
                            if (TmpCData is XmlCDataSection)
                            {
                                XmlCDataSection TmpCDataSection = TmpCData as XmlCDataSection;
                                byte[] buff = Convert.FromBase64String(TmpCDataSection.Value);
                                ICryptoTransform ict = new TripleDESCryptoServiceProvider().CreateDecryptor(buff1, buff2);
                                // A wrong password typically fails the padding check, which throws
                                // into the catch and returns false; the NOTE is untouched because
                                // RemoveAll comes after this line.
                                byte[] b = ict.TransformFinalBlock(buff, 0, buff.Length);
                                TmpRule.RemoveAll();
                                XmlDocumentFragment Fragment = rules_xml.CreateDocumentFragment();
                                // The decrypted text is parsed as XML markup into a fragment, so
                                // it must be well-formed content. A parse error ends in the catch
                                // after the NOTE has already been emptied.
                                Fragment.InnerXml = Encoding.UTF8.GetString(b, 0, b.Length);
                                TmpRule.AppendChild(Fragment);
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Decrypt NOTE error: {0}", e.Message);
            }
            return false;
        }
    }
 }
