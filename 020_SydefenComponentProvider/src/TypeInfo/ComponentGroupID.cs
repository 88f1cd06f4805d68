namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Palette groups of connection components, mapped onto the editor groups of EditorGroupDef.
    /// </summary>
    public enum ComponentGroupID : byte
    {
        TIME = EditorGroupDef.COMPONENTS_GROUP_COMMUNICATION_ID,
        ENERGY = EditorGroupDef.COMPONENTS_GROUP_EMOBILITY_ID,
        IMAGE_ROUTER = EditorGroupDef.COMPONENTS_GROUP_DRIVER_ID,
        LOGIC_KARUZO = EditorGroupDef.COMPONENTS_GROUP_DRIVER_MS_ID,
        MODBUS = EditorGroupDef.COMPONENTS_GROUP_MULTIMEDIA_ID
    }
}
