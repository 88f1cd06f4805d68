using System;

namespace Sydefen.Definitions.Mailer
{
    /// <summary>
    /// The SMTP login of a mail component, kept in its configuration values when it is set through
    /// the component's shared properties (so that it outlives a new download of the solution).
    /// </summary>
    [Serializable]
    public class EmailSMTPCredentials
    {
        public string UserName { get; set; }

        public string Pwd { get; set; }
    }
}
