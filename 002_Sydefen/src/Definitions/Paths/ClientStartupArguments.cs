namespace Sydefen.Definitions.Paths
{
    /// <summary>
    /// What the client was started with on its command line (see ClientStartupArgumentsParser):
    /// the server to connect to, the user, and the gadget or tray window.
    /// </summary>
    public class ClientStartupArguments
    {
        /// <summary>
        /// Address of the server, its communication port (CP) and its download port (DP).
        /// </summary>
        public string IP { get; set; }
        public string CP { get; set; }
        public string DP { get; set; }

        public string User { get; set; }
        public string Pwd { get; set; }

        /// <summary>
        /// The client runs as a small gadget window of the given size, its picture aligned
        /// "left"/"right" and "top"/"bottom".
        /// </summary>
        public bool GadgetMode { get; set; }
        public int GadgetWidth { get; set; }
        public int GadgetHeight { get; set; }
        public string GadgetHorizontal { get; set; }
        public string GadgetVertical { get; set; }

        /// <summary>
        /// The client runs in the tray, in a window of the gadget size.
        /// </summary>
        public bool TrayMode { get; set; }

        /// <summary>
        /// The window's size (width=, height=): the gadget size.
        /// </summary>
        public int Width { get { return GadgetWidth; } }
        public int Height { get { return GadgetHeight; } }

        /// <summary>
        /// The window's style as given (windowstyle=), in lower case, e.g. "none" for a window
        /// without frame.
        /// </summary>
        public string WindowStyle { get; set; }

        /// <summary>
        /// A window size was given on the command line.
        /// </summary>
        public bool HasStartupArguments()
        {
            return GadgetWidth > 0 && GadgetHeight > 0;
        }

        /// <summary>
        /// A user was given, so the arguments stand in for the stored login.
        /// </summary>
        public bool HasCredentials()
        {
            return !string.IsNullOrEmpty(User);
        }
    }
}
