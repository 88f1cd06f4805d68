/*
 * Holds descriptive values of a bridge as public fields; the strings start empty and ZigBeeChannel
 * starts at -1, so unset values read as empty or negative rather than null.
 */
using System.Diagnostics.CodeAnalysis;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions;
using Sydefen.Definitions.PhillipsHue;
using Sydefen.Definitions.Common;

namespace Sydefen.ComponentProvider.Components.PhillipsHue
{
    public class BridgeInfo
    {
        public string Name = "";
        public int ZigBeeChannel = -1;
        public string ID = "";
        public string MAC = "";
        public string IpAddress = "";
        public string Gateway = "";
        public string ModelId = "";
        public string SwVersion = "";
        public string ApiVersion = "";        
    }
}
