/*
 * Builds timer shared property names as Timer.<name>_<suffix>_<id>, e.g. Lamp, On and 7 give
 * Timer.Lamp_On_7. One overload reads name and ID from a timer description, the other takes them
 * separately.
 */
using Sydefen.Definitions.GraphicalLogic;
using System;

namespace Sydefen.ComponentProvider.Components.GraphicalLogic
{
    public class GraphicalLogicTimerUtils
    {
        public static string CreateTimerInputSPName(TimerElementDescription ted, string sPostfix)
        {
            return "Timer." + ted.Name + "_" + sPostfix + "_" + ted.TimerID;
        }

        public static string CreateTimerInputSPName(string SpName, string sPostfix, UInt64 TimerId)
        {
            return "Timer." + SpName + "_" + sPostfix + "_" + TimerId;
        }
    } //class GraphicalLogicTimerUtils
}
