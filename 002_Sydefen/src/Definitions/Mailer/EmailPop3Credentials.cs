using System;

namespace Sydefen.Definitions.Mailer
{
    /// <summary>
    /// The POP3 login of a mail component, kept in its configuration values when it is set through
    /// the component's shared properties (so that it outlives a new download of the solution).
    /// </summary>
    [Serializable]
    public class EmailPop3Credentials
    {
        public string UserName { get; set; }

        public string Pwd { get; set; }
    }
}
