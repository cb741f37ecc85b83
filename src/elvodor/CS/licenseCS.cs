/*
 * Reads and writes a small license XML file beside a control, and encrypts or decrypts its key
 * string with a password-derived Rijndael cipher. GetLicenseKey reads the serial number,
 * activation code and encrypted key from the file, adds the server's machine name and decrypts the
 * key. IsLicenseValid then splits the decrypted text through mainCS and compares its two halves
 * with the file's code and the current machine. SaveLicenseKey writes the same three elements that
 * GetLicenseKey reads, so the element names in both methods must stay in step. Encrypt and Decrypt
 * share one static password, so a key only decrypts with the password it was encrypted with.
 */
using System;
using System.Data;
using System.Xml;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System.Web;

namespace DotNetNuke.Modules.ElvoDor
{       
    public class licenseCS
    {
        /// <summary>
        /// Holds one license: three values read from the file, the machine name of the running
        /// server, and the key both as stored and as decrypted.
        /// </summary>
        public class LicenseKey
        {
            /// <summary>
            /// These defaults survive when the file is missing or unreadable or lacks an element,
            /// so a failed read leaves these literal words in the serial number and code rather
            /// than empty strings.
            /// </summary>
            protected string strSerialNumber = "serialnumber";
            protected string strActivationCode = "activationcode";
            protected string strMachineName = "machinename";
            /// <summary>
            /// Empty by default, so when no key element is read, Decrypt returns the empty string
            /// unchanged instead of running the cipher.
            /// </summary>
            protected string strEncryptedKey = string.Empty;
            protected string strDecryptedKey = string.Empty;

            // Property serialnumber
            public string SerialNumber
            {
                get
                {
                    return strSerialNumber;
                }
                set
                {
                    strSerialNumber = value;
                }
            }

            // Property activationcode
            public string ActivationCode
            {
                get
                {
                    return strActivationCode;
                }
                set
                {
                    strActivationCode = value;
                }
            }

            // Property machinename
            public string MachineName
            {
                get
                {
                    return strMachineName;
                }
                set
                {
                    strMachineName = value;
                }
            }

            // Property key encrypted
            public string EncryptedKey
            {
                get
                {
                    return strEncryptedKey;
                }
                set
                {
                    strEncryptedKey = value;
                }
            }

            // Property key decrypted
            public string DecryptedKey
            {
                get
                {
                    return strDecryptedKey;
                }
                set
                {
                    strDecryptedKey = value;
                }
            }

        }
        
        /// <summary>
        /// Shared by both directions; changing it means keys saved earlier no longer decrypt to
        /// their original text.
        /// </summary>
        private static string sKey = "YOUR_LICENSE_ENCRYPTION_KEY";

        public static string Encrypt(string sPainText)
        {
            // Empty text skips the cipher and comes back unchanged; a null argument throws on the
            // Length read.
            if (sPainText.Length == 0)
            {
                return sPainText;
            }
            else
            {
                return EncryptString(sPainText, sKey);
            }
        }

        public static string Decrypt(string sEncryptText)
        {
            // Same empty-string shortcut as Encrypt, which also keeps an absent key from reaching
            // the Base64 decoder.
            if (sEncryptText.Length == 0)
            {
                return sEncryptText;
            }
            else
            {
                return DecryptString(sEncryptText, sKey);
            }
        }

        protected static string EncryptString(string InputText, string Password)
        {
            // The default Rijndael settings give a 128-bit block with CBC mode and PKCS7 padding;
            // DecryptString relies on the same defaults.
            RijndaelManaged RijndaelCipher = new RijndaelManaged();

            // UTF-16 bytes, two per character; DecryptString decodes with the same encoding, so
            // both must change together.
            byte[] PlainText = System.Text.Encoding.Unicode.GetBytes(InputText);
            // The salt is the decimal digits of the password length in ASCII; for example, a
            // 12-character password gives the two bytes of "12".
            byte[] Salt = System.Text.Encoding.ASCII.GetBytes(Password.Length.ToString());

            PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(Password, Salt);

            // The first 16 derived bytes become the key and the next 16 the IV; DecryptString
            // draws them in the same order, and swapping the two calls would break every round
            // trip.
            ICryptoTransform Encryptor = RijndaelCipher.CreateEncryptor(SecretKey.GetBytes(16), SecretKey.GetBytes(16));

            MemoryStream memoryStream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, Encryptor, CryptoStreamMode.Write);
            cryptoStream.Write(PlainText, 0, PlainText.Length);
            // Writes the padded final block, without which the last partial block would be missing
            // from the buffer. For example, 5 characters make 10 plaintext bytes, padded to one
            // 16-byte block, which Base64 turns into 24 characters.
            cryptoStream.FlushFinalBlock();

            byte[] CipherBytes = memoryStream.ToArray();

            memoryStream.Close();
            cryptoStream.Close();

            string EncryptedData = Convert.ToBase64String(CipherBytes);
            return EncryptedData;
        }

        /// <summary>
        /// Mirrors EncryptString: it decodes the Base64, derives the same key and IV, runs the
        /// bytes back through the cipher, then turns the UTF-16 bytes back into text.
        /// </summary>
        protected static string DecryptString(string InputText, string Password)
        {
            // Any failure, such as bad Base64 or a padding mismatch from a different password, is
            // caught and reported as an empty string, which later leaves the key's code and
            // machine parts empty.
            try
            {
                RijndaelManaged RijndaelCipher = new RijndaelManaged();

                byte[] EncryptedData = Convert.FromBase64String(InputText);
                byte[] Salt = Encoding.ASCII.GetBytes(Password.Length.ToString());

                PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(Password, Salt);

                ICryptoTransform Decryptor = RijndaelCipher.CreateDecryptor(SecretKey.GetBytes(16), SecretKey.GetBytes(16));

                MemoryStream memoryStream = new MemoryStream(EncryptedData);

                CryptoStream cryptoStream = new CryptoStream(memoryStream, Decryptor, CryptoStreamMode.Read);

                // Padded ciphertext is never shorter than its plaintext, so a buffer the size of
                // the ciphertext is large enough.
                byte[] PlainText = new byte[EncryptedData.Length];

                int DecryptedCount = cryptoStream.Read(PlainText, 0, PlainText.Length);

                memoryStream.Close();
                cryptoStream.Close();

                // Only the bytes that Read reported are decoded, so the unused tail of the buffer
                // is ignored.
                string DecryptedData = Encoding.Unicode.GetString(PlainText, 0, DecryptedCount);
                return DecryptedData;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Loads license.xml from the mapped control path, fills a LicenseKey from its sn, code and
        /// key elements, then sets MachineName from the server and DecryptedKey from the stored
        /// key. It needs a current HTTP context; a missing or malformed file is caught and yields
        /// whatever was read before the failure.
        /// </summary>
        public static LicenseKey GetLicenseKey(string strControlPath)
        {
            HttpServerUtility lServer = System.Web.HttpContext.Current.Server;
            string lstrFileName = string.Empty;
            // Each flag marks that the last opened element was sn, code or key, so the next text
            // node is stored in that field and the flag cleared. A flag stays set until some text
            // arrives, so an element with no text lets a later text node fill that field.
            bool lbolSN = false, lbolCode = false, lbolKey = false;
            LicenseKey lobjLicenseKey = new LicenseKey();

            lstrFileName = lServer.MapPath(strControlPath + "license.xml");            
            XmlTextReader lreader = new XmlTextReader(lstrFileName);
            // Stops the reader from resolving external references such as a DTD named in the file.
            lreader.XmlResolver = null;
            try
            {
                while (lreader.Read())
                {
                    switch (lreader.NodeType)
                    {
                        // Names are matched regardless of nesting, so an sn, code or key element
                        // anywhere in the file counts.
                        case XmlNodeType.Element: // The node is an element.
                            if (lreader.Name == "sn")
                            {
                                lbolSN = true;
                            }
                            if (lreader.Name == "code")
                            {
                                lbolCode = true;
                            }
                            if (lreader.Name == "key")
                            {
                                lbolKey = true;
                            }
                            break;

                        case XmlNodeType.Text: //Display the text in each element.
                            if (lbolSN)
                            {
                                lobjLicenseKey.SerialNumber = lreader.Value;
                                lbolSN = false;
                            }
                            if (lbolCode)
                            {
                                lobjLicenseKey.ActivationCode = lreader.Value;
                                lbolCode = false;
                            }
                            if (lbolKey)
                            {
                                lobjLicenseKey.EncryptedKey = lreader.Value;
                                lbolKey = false;
                            }
                            break;
                    }
                }
                lreader.Close();
            }
            catch
            {
                // Read errors, including a missing file, land here; the reader is closed if still
                // open and the method carries on with the fields gathered so far.
                if (lreader.ReadState != ReadState.Closed)
                {
                    lreader.Close();
                }
            }
            // The machine name always comes from the running server and never from the file, which
            // is what ties a license to one host.
            lobjLicenseKey.MachineName = lServer.MachineName;
            lobjLicenseKey.DecryptedKey = Decrypt(lobjLicenseKey.EncryptedKey);
            return lobjLicenseKey;
        }

        /// <summary>
        /// Valid only when the text before the first colon of the decrypted key equals the file's
        /// code and the text after it equals this server's name, compared ordinally and
        /// case-sensitively. For example, decrypted "ABC:WEB01" with file code "ABC" on server
        /// WEB01 gives true; on server WEB02 it gives false.
        /// </summary>
        public static bool IsLicenseValid(LicenseKey objLicenseKey)
        {
            bool lbolLicenseValid = false;
            string lstrActivationCode, lstrMachineName;
            lstrActivationCode = mainCS.GetActivationCode(objLicenseKey.DecryptedKey);
            lstrMachineName = mainCS.GetMachineName(objLicenseKey.DecryptedKey);
            if (objLicenseKey.ActivationCode == lstrActivationCode & objLicenseKey.MachineName == lstrMachineName)
            {
                lbolLicenseValid = true;
            }
            return lbolLicenseValid;
        }

        /// <summary>
        /// Overwrites license.xml at the mapped control path with a license root holding sn, code
        /// and key in that order, the layout GetLicenseKey reads. The key is written as given, so
        /// callers pass text that is already encrypted; the result is always true, and write errors
        /// surface as exceptions.
        /// </summary>
        public static bool SaveLicenseKey(string strSerialNumber, string strActivationCode, string strKeyEncrypted, string strControlPath)
        {
            
            HttpServerUtility lServer = System.Web.HttpContext.Current.Server;
            string lstrFileName = string.Empty;
            lstrFileName = lServer.MapPath(strControlPath + "license.xml");

            XmlTextWriter writer = new XmlTextWriter(lstrFileName, System.Text.Encoding.UTF8);
            writer.WriteStartDocument();
            writer.WriteStartElement("license"); //begin writing elements
            writer.WriteElementString("sn", strSerialNumber);
            writer.WriteElementString("code", strActivationCode);
            writer.WriteElementString("key", strKeyEncrypted);            
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();
            return true;
        }
    }
}
