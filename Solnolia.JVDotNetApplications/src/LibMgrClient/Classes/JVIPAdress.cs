/*
 * Holds a user name, an address and an optional password for a connection entry. The password is
 * kept only as RSA ciphertext, made with one key loaded into a static provider that all instances
 * share. The constructor turns the plain password into UTF-16 bytes and encrypts them with PKCS#1
 * v1.5 padding. GetPassword decrypts the ciphertext each time it is called. XML serialization
 * writes the user, the address and the ciphertext in Base64 as attributes, and reads them back
 * without decrypting. The shared provider must therefore hold the same key both when a value is
 * stored and when it is read.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Solnolia.JVDotNetApplications.LibMgrClient.Classes {
    [Serializable,
    ComVisible(false)]
    public sealed class JVIPAdress : IXmlSerializable, IDisposable {
        /// <summary>
        /// Read by FromXmlString when the type is initialised. Decrypt runs on the same provider,
        /// so this value has to include the private parameters. A different key would make stored
        /// passwords fail to decrypt, and GetPassword would then clear them.
        /// </summary>
        private const string m_DefaultKey = "<RSAKeyValue><Modulus>jD+7qa8IVghzESpYztgtQef/riXtj7uHFGbaSbjnD47pgBgJZiTMJLFELM87Q/TEN+KnJGxnA2rmmsJEOrqjF7Msu3DSnwFW9wX3C+0Fb9sn5fa7m/PBTn4l+69QWdjQRecij3RejgtvYU5/dThhgbfp04I05V7rmtV7JXVyQTc=</Modulus><Exponent>AQAB</Exponent><P>r0v49UKE4Q5nedTYPs0mg9IJoNpW4blM3YtxoJXD7QyWb7EF6NWovgA9M/0E4PhXbcvBC/x00E02ttxKHd16/Q==</P><Q>zNEdkpm5bDiEywl1j1KREk64wfsiRGz6wplzggsckRLtWsAOyGbzvjGiZbXRS9a/AJjePck4FFtBW6qb0e6lQw==</Q><DP>D1WhCKtx/lIJQUIaTJwbo2prRzPyZ7qS+8pn/Tk8s27ndgvRTYXrRfu1XufiVl/DHiq1z3udKF+oyqRIo4YtbQ==</DP><DQ>Xp85X1H/lNyjlL2A/z6w4NlXh96CnUQPsTl9YJXLk8Y/u45BBhpx/uslUIHn+HZ0dU0qVzcP3m+uSTAPnrP2yw==</DQ><InverseQ>OFNhm11wSl4LDP+KUnfKFrR0KmTCvi0+ktLy0Xoe+/ubSFSDibr07ejEKK98jJiJaTTvuj4dzwuNxyJaFVejJA==</InverseQ><D>PxHqMsSj2wyxsmZ4yYwtzhWmxYoI6zpJ5MLcJ4sfXb/HAfPNRkIGC/orznrjDAxmsTscLyUQrljEm5QBWufTr4nTXzXkllhjXnK3zcfXRqbELxuzwrLzpILxulJKFyjRlHmS1sIp4Zeo8Ut9OYjar6TAYlt+qMdSqa9CZ86ShwE=</D></RSAKeyValue>";
        private const string strIPAdress = "IPAdress";
        private const string strUser = "User";
        private const string strPassword = "Password";

        /// <summary>
        /// Static, so every instance encrypts and decrypts with the same key.
        /// </summary>
        private static RSACryptoServiceProvider m_RSA;
        private static UnicodeEncoding m_Converter;

        static JVIPAdress() {
            m_RSA = new RSACryptoServiceProvider();
            m_Converter = new UnicodeEncoding();
            // The key is loaded in the static constructor, so it is in place before any instance
            // can call Encrypt or Decrypt.
            m_RSA.FromXmlString(m_DefaultKey);
        }

        public JVIPAdress() {
        }

        public JVIPAdress(string user, string plainPsw, string ipAdress) {
            // The user and the address are required, while the password is optional. An empty
            // password leaves IsPasswordSet false.
            if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(ipAdress)) {
                throw new ApplicationException("Cannot instatiate a new Object of type JVIPAdress!" + Environment.NewLine
                      + "User or IpAdress is empty!");
            }
            m_User = user;
            m_IPAdress = ipAdress;
            if (string.IsNullOrEmpty(plainPsw) == false) {
                // An encryption failure aborts construction instead of leaving an object without a
                // password.
                if (WritePassword(plainPsw) == false) {
                    throw new ApplicationException("Cannot instatiate a new Object of type JVIPAdress!" + Environment.NewLine +
                    "Convert PlainPws failed!");
                }
            }
        }

        byte[] m_Password;
        /// <summary>
        /// Set whenever m_Password holds ciphertext, from encryption or from XML, and cleared when
        /// decryption fails.
        /// </summary>
        bool m_IsPassword;
        string m_IPAdress = string.Empty;
        string m_User = string.Empty;

        bool m_Disposed;

        /// <summary>
        /// Calling Dispose a second time does nothing. The shared static provider is left
        /// untouched.
        /// </summary>
        public void Dispose() {
            if (!m_Disposed) {
                m_Disposed = true;
                m_IPAdress = string.Empty;
                m_User = string.Empty;
                m_Password = null;
                m_IsPassword = false;
            }
        }

        /// <summary>
        /// With a user, the result is the address followed by the user in parentheses. Without a
        /// user, only the address is returned.
        /// </summary>
        public override string ToString() {
            if (string.IsNullOrEmpty(m_User)) {
                return m_IPAdress;
            }
            return m_IPAdress + " (" + m_User + ")";
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema() {
            return null;
        }

        /// <summary>
        /// GetAttribute returns null for a missing attribute, so the user or address can become
        /// null here. When the password attribute is missing or empty, the earlier password state
        /// is kept. Text that is not valid Base64 makes Convert.FromBase64String throw.
        /// </summary>
        public void ReadXml(XmlReader reader) {
            m_User = reader.GetAttribute(strUser);
            m_IPAdress = reader.GetAttribute(strIPAdress);
            string pswStr = reader.GetAttribute(strPassword);
            if (string.IsNullOrEmpty(pswStr) == false) {
                m_Password = Convert.FromBase64String(pswStr);
                m_IsPassword = true;
            }
        }

        /// <summary>
        /// With no password set, Convert.ToBase64String throws on the null array. The exception is
        /// traced, and the element keeps only the user and address attributes already written.
        /// </summary>
        public void WriteXml(XmlWriter writer) {
            try {
                writer.WriteAttributeString(strUser, m_User);
                writer.WriteAttributeString(strIPAdress, m_IPAdress);
                writer.WriteAttributeString(strPassword, Convert.ToBase64String(m_Password));
            }
            catch (Exception e) {
                Trace.WriteLine(e.ToString());
            }
        }

        #endregion IXmlSerializable Members

        /// <summary>
        /// Encrypt throws when the bytes are too long for the key. That failure, like any other, is
        /// traced and reported as false.
        /// </summary>
        private bool WritePassword(string plainPsw) {
            if (string.IsNullOrEmpty(plainPsw)) {
                return false;
            }
            try {
                var bytes = m_Converter.GetBytes(plainPsw);
                m_Password = m_RSA.Encrypt(bytes, false);
                m_IsPassword = true;
                return true;
            }
            catch (Exception e) {
                Trace.WriteLine(e.ToString());
                return false;
            }
        }

        public string GetUser() {
            return m_User;
        }

        public string GetIPAdress() {
            return m_IPAdress;
        }

        public bool IsPasswordSet() {
            return m_IsPassword;
        }

        /// <summary>
        /// The password is decrypted again on every call, and nothing is cached in plain text.
        /// </summary>
        public string GetPassword() {
            if (m_IsPassword == false || m_Password == null) {
                return null;
            }
            try {
                var bytes = m_RSA.Decrypt(m_Password, false);
                return m_Converter.GetString(bytes);
            }
            catch (Exception e) {
                Trace.WriteLine(e.ToString());
                // After a failed decryption the password is cleared, so IsPasswordSet returns
                // false from then on.
                m_IsPassword = false;
                m_Password = null;
                return null;
            }
        }
    }
}
