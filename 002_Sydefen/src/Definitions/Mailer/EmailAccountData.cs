using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.Mailer
{
    /// <summary>
    /// A mail account as the mail components keep it: the outgoing (SMTP) and incoming (POP3)
    /// server with their logins, the sender, and how mails are fetched. The saved solution holds it
    /// as attributes; server names, users, passwords, the sender's name and address are saved
    /// encrypted with the mailer key (Crypto.GetEmailerKey).
    /// </summary>
    [Serializable]
    public class EmailAccountData : ICloneable
    {
        #region Sender
        [XmlIgnore]
        public string YourName { get; set; } = string.Empty;

        [XmlIgnore]
        public string EMail_Address { get; set; } = string.Empty;
        #endregion

        #region SMTP
        [XmlIgnore]
        public string SMTP_Server { get; set; } = string.Empty;

        [XmlAttribute]
        public int SMTP_Port { get; set; } = 25;

        [XmlAttribute]
        public bool SMTP_Auth { get; set; }

        [XmlAttribute]
        public bool SMTP_SSL { get; set; }

        /// <summary>
        /// The SMTP login is the POP3 one.
        /// </summary>
        [XmlAttribute]
        public bool SMTP_SameAsPOP3 { get; set; }

        [XmlIgnore]
        public string SMTP_User { get; set; } = string.Empty;

        [XmlIgnore]
        public string SMTP_Password { get; set; } = string.Empty;

        /// <summary>
        /// Fetch the mails (POP3) before sending.
        /// </summary>
        [XmlAttribute]
        public bool SMTP_FetchMailBeforeSend { get; set; }

        /// <summary>
        /// Seconds between two mails.
        /// </summary>
        [XmlAttribute]
        public int SMTP_SendDelay { get; set; }
        #endregion

        #region POP3
        [XmlIgnore]
        public string POP3_Server { get; set; } = string.Empty;

        [XmlAttribute]
        public int POP3_Port { get; set; } = 110;

        [XmlAttribute]
        public bool POP3_SSL { get; set; }

        [XmlIgnore]
        public string POP3_User { get; set; } = string.Empty;

        [XmlIgnore]
        public string POP3_Password { get; set; } = string.Empty;

        /// <summary>
        /// Log in with APOP (secure password authentication).
        /// </summary>
        [XmlAttribute]
        public bool POP3_Logon_Req_Secure_Password_Auth { get; set; }

        /// <summary>
        /// Minutes between two fetches; 0: only on request.
        /// </summary>
        [XmlAttribute]
        public int POP3_AutoFetchInterval { get; set; }

        [XmlAttribute]
        public bool POP3_LeaveMailCopyOnServer { get; set; } = true;

        [XmlAttribute]
        public bool POP3_AutoDeleteMailsFromServer { get; set; }

        [XmlAttribute]
        public int POP3_DeleteMailsOnSeverAfterDays { get; set; }

        [XmlAttribute]
        public bool POP3_FetchOnlyLatest { get; set; }

        [XmlAttribute]
        public int POP3_LastDaysToFetch { get; set; }
        #endregion

        #region Saved encrypted
        [XmlAttribute("SMTP_YourName")]
        public string YourNameEncrypted { get { return Encrypt(YourName); } set { YourName = Decrypt(value); } }

        [XmlAttribute("SMTP_EMail_Address")]
        public string EMail_AddressEncrypted { get { return Encrypt(EMail_Address); } set { EMail_Address = Decrypt(value); } }

        [XmlAttribute("SMTP_Server")]
        public string SMTP_ServerEncrypted { get { return Encrypt(SMTP_Server); } set { SMTP_Server = Decrypt(value); } }

        [XmlAttribute("SMTP_User")]
        public string SMTP_UserEncrypted { get { return Encrypt(SMTP_User); } set { SMTP_User = Decrypt(value); } }

        [XmlAttribute("SMTP_Password")]
        public string SMTP_PasswordEncrypted { get { return Encrypt(SMTP_Password); } set { SMTP_Password = Decrypt(value); } }

        [XmlAttribute("POP3_Server")]
        public string POP3_ServerEncrypted { get { return Encrypt(POP3_Server); } set { POP3_Server = Decrypt(value); } }

        [XmlAttribute("POP3_User")]
        public string POP3_UserEncrypted { get { return Encrypt(POP3_User); } set { POP3_User = Decrypt(value); } }

        [XmlAttribute("POP3_Password")]
        public string POP3_PasswordEncrypted { get { return Encrypt(POP3_Password); } set { POP3_Password = Decrypt(value); } }

        private static string Encrypt(string plain)
        {
            return string.IsNullOrEmpty(plain) ? string.Empty : Crypto.EncryptString(plain, Crypto.GetEmailerKey());
        }

        private static string Decrypt(string cipher)
        {
            return string.IsNullOrEmpty(cipher) ? string.Empty : Crypto.DecryptStringAES(cipher, Crypto.GetEmailerKey());
        }
        #endregion

        /// <summary>
        /// A copy the account editor edits (all values are plain values).
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
