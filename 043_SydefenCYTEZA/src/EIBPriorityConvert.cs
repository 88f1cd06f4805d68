using System;
using ETS = Sydefen.CYTEZA.ETSImport.ETSDef;

namespace Sydefen.CYTEZA
{
    public class EIBPriorityConvert
    {
        //Stringrepraesentation des enums EIBPriority
        public static string EIBPriorityToString(EIBPriority ep)
        {
            return ep.ToString();
        }

        //konvertiert einen String in den EIBPriority enum
        public static EIBPriority StringToEIBPriority(string eibpriority)
        {
            // Trim lets padded input parse. Null input throws, and an unknown name throws
            // ArgumentException from Enum.Parse, because matching is case-sensitive.
            eibpriority = eibpriority.Trim();
            return (EIBPriority)Enum.Parse(typeof(EIBPriority), eibpriority);
        }
    }
}
