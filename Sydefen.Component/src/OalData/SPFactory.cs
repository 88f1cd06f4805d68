using System;

namespace Sydefen.OalData.Components
{
    /// <summary>
    /// The types a shared property sends and accepts, as the components written for the newer
    /// shared-property framework hand them over ("Oal simple" types). Here a shared property takes
    /// the .NET types themselves, so they pass unchanged (the flag has no meaning here).
    /// </summary>
    public static class SPFactory
    {
        public static Type ConvertToOalSimple(Type type, bool withDataPointTypes)
        {
            return type;
        }

        public static Type[] ConvertToOalSimple(Type[] types, bool withDataPointTypes)
        {
            return types;
        }
    }
}
