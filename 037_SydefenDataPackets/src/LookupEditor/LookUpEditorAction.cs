namespace Sydefen.DataPackets.LookupEditor 
{ 
    /// <summary>
    /// Actions for the lookup editor.
    /// </summary>
    public enum LookUpEditorAction 
    { 
        SendValue, 
        Clear, 
        InputValue, 
        BackSpace, 
        TriggerSendValue, 
        LoadFile, 
        CytezaDiscovery, 
        SelectValue 
    } 
}
