/*
 * Writes one verbose trace line naming a method, a packet's runtime type and its ID, with one
 * overload for command packets and one for data packets. A null packet is skipped silently.
 */
using Sydefen.Definitions;
using System;

namespace Sydefen.DataPackets
{
    public class ValueLog
    {
        /// <summary>
        /// Type name and ID come from the packet itself, so subclasses are reported under their own
        /// type name.
        /// </summary>
        public static void Verbose(string sMethodName, SydefenCommandPacket cmd)
        {
            if (cmd != null)
            {
                string text = String.Format("Method '{0}, Valuetype '{1}', ID '{2}'", sMethodName, cmd.GetType().ToString(), cmd.ID.ToString());
                SimpleTrace.Verbose(text);
            }
        }
        public static void Verbose(string sMethodName, SydefenDataPacket value)
        {
            if (value != null)
            {
                string text = String.Format("Method '{0}, Valuetype '{1}', ID '{2}'", sMethodName, value.GetType().ToString(), value.ID.ToString());
                SimpleTrace.Verbose(text);
            }
        }
    }
}
