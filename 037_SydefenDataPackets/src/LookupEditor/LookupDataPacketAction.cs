 using Sydefen.Definitions; 

namespace Sydefen.DataPackets.LookupEditor 
{ 
    /// <summary>
    /// Tells which lookup selection field came from the server.
    /// </summary>
    public enum LookupDataPacketAction 
    { 
        None, 
        DataSouceFromServer, 
        SelectedIndexFromServer, 
        SelectedItemFromServer, 
        SelectedValueFromServer, 
    } 
}
