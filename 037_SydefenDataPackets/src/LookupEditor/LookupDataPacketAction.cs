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

        // The lookup editor component's names (the data source, a row by index, by item, by value)
        // and its view's names of the same.
        SendDataSource = DataSouceFromServer,
        SelectIndex = SelectedIndexFromServer,
        SelectItem = SelectedItemFromServer,
        SelectValue = SelectedValueFromServer,
        NewDataSource = DataSouceFromServer,
        MovedAndResolved = SelectedIndexFromServer,
        Changed = SelectedItemFromServer,
        SelectedValue = SelectedValueFromServer,
    } 
}
