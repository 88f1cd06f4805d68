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
        SelectValue,

        // The lookup editor component's names: a text received is added to the input, and the
        // view is asked to send its value.
        AddText = InputValue,
        GetUserValue = TriggerSendValue,

        // The lookup editor view's names: a character typed in (InputValue), the last one removed,
        // the view asked to send its value, the view's value sent to the component.
        InsertChar = InputValue,
        Backspace = BackSpace,
        Send = TriggerSendValue,
        RecieveValue = SendValue,

        // The lookup editor with data source (LookUpEditorOrg), component and view: a value chosen
        // (Set; the view sends it as Send), preselected (PreSet; SendSelection), the interface scan
        // (DiscoverTunnels; SearchCytezaInterface), a file to load (FileUpload;
        // UploadFilesFromService), and the keypad's actions as its view names them.
        Set = TriggerSendValue,
        PreSet = SelectValue,
        SendSelection = SelectValue,
        DiscoverTunnels = CytezaDiscovery,
        SearchCytezaInterface = CytezaDiscovery,
        FileUpload = LoadFile,
        UploadFilesFromService = LoadFile,
        ValueFromTagWasRead = TriggerSendValue,
        AddChar = InputValue,
        NewText = Clear,
        CharRemove = BackSpace
    } 
}
