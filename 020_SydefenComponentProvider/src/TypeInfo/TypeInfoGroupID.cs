namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Palette groups by device kind, mapped onto the editor groups of EditorGroupDef.
    /// </summary>
    public enum TypeInfoGroupID : byte
    {
        OUTPUTDEVICES = EditorGroupDef.COMPONENTS_GROUP_DISPLAY_AND_SIGNAL_ID,
        SENSORS = EditorGroupDef.COMPONENTS_GROUP_SENSORS_ID,
        SWITCHES = EditorGroupDef.COMPONENTS_GROUP_SENSORS_ID,
        MESSAGING = EditorGroupDef.COMPONENTS_GROUP_COMMUNICATION_ID,
        SUBSYSTEM = EditorGroupDef.COMPONENTS_GROUP_DRIVER_ID,
        AUDIO = EditorGroupDef.COMPONENTS_GROUP_MULTIMEDIA_ID
    }
}
