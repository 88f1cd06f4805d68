namespace Sydefen.ComponentProvider
{
    /// <summary>
    /// Palette group ids of the component provider, given as the editor groups of EditorGroupDef.
    /// </summary>
    public class ComponentProviderConstants
    {
        #region Constants
        public const byte GRP_ID_EHAUS_VIS = TypeInfo.EditorGroupDef.COMPONENTS_GROUP_DISPLAY_AND_SIGNAL_ID;
        public const byte GRP_ID_COMM = TypeInfo.EditorGroupDef.COMPONENTS_GROUP_DRIVER_MS_ID;
        public const byte GRP_ID_MISC = TypeInfo.EditorGroupDef.COMPONENTS_GROUP_DRIVER_MS_ID;
        public const byte GRP_ID_SENSORIK = TypeInfo.EditorGroupDef.COMPONENTS_GROUP_DRIVER_MS_ID;
        public const byte GRP_ID_EHKMS = TypeInfo.EditorGroupDef.COMPONENTS_GROUP_ENERGYEFFICIENCY_ID;
        public const byte GRP_ID_MOBILITY = TypeInfo.EditorGroupDef.COMPONENTS_GROUP_EMOBILITY_ID;
        public const byte GRP_ID_MED_CTRL = TypeInfo.EditorGroupDef.COMPONENTS_GROUP_MULTIMEDIA_ID;
        #endregion Constants
    }
}
