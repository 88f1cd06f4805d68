using System;
using System.Globalization;

namespace Sydefen.Definitions.Paths
{
    /// <summary>
    /// Reads the client's command line: arguments of the form name=value or name:value, with an
    /// optional leading '-' or '/', names in any case: IP, CP, DP, User, Pwd, Width, Height,
    /// Horizontal, Vertical, WindowStyle (its value in lower case), and the flags Gadget and Tray.
    /// The web server starts the streamed client with the short names H (height), B (width) and
    /// W (window style), e.g. "/h:675 /b:900 /w:None /v". Other arguments (its /v among them) are
    /// ignored.
    /// </summary>
    public static class ClientStartupArgumentsParser
    {
        /// <summary>
        /// A width or height that is not a whole number throws FormatException.
        /// </summary>
        public static ClientStartupArguments Parse(string[] Args)
        {
            ClientStartupArguments result = new ClientStartupArguments();
            foreach (string arg in Args)
            {
                string text = arg.TrimStart('-', '/');
                int pos = text.IndexOfAny(new[] { '=', ':' });
                string name = (pos < 0 ? text : text.Substring(0, pos)).ToLowerInvariant();
                string value = pos < 0 ? string.Empty : text.Substring(pos + 1);
                switch (name)
                {
                    case "ip": result.IP = value; break;
                    case "cp": result.CP = value; break;
                    case "dp": result.DP = value; break;
                    case "user": result.User = value; break;
                    case "pwd": result.Pwd = value; break;
                    case "width":
                    case "b": result.GadgetWidth = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "height":
                    case "h": result.GadgetHeight = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "horizontal": result.GadgetHorizontal = value; break;
                    case "vertical": result.GadgetVertical = value; break;
                    case "windowstyle":
                    case "w": result.WindowStyle = value.ToLowerInvariant(); break;
                    case "gadget": result.GadgetMode = true; break;
                    case "tray": result.TrayMode = true; break;
                }
            }
            return result;
        }
    }
}
