namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Palette groups by component function, mapped onto the editor groups of EditorGroupDef.
    /// </summary>
    public enum EComponentGroup : byte
    {
        ComponentGroupValue = EditorGroupDef.COMPONENTS_GROUP_DISPLAY_AND_SIGNAL_ID,
        ComponentGroupMultipleState = EditorGroupDef.COMPONENTS_GROUP_SENSORS_ID,
        ComponentGroupFunction = EditorGroupDef.COMPONENTS_GROUP_CONTROLLING_LOGIC_TIME_ID,
        ComponentGroupMiscellaneous = EditorGroupDef.COMPONENTS_GROUP_ENERGYEFFICIENCY_ID,
        ComponentGroupModuleCom = EditorGroupDef.COMPONENTS_GROUP_DRIVER_MS_ID,
        ComponentGroupBoxx = EditorGroupDef.COMPONENTS_GROUP_MULTIMEDIA_ID,
        ComponentGroupLighting = EditorGroupDef.COMPONENTS_GROUP_DALI_ID
    }
}
