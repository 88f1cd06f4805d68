namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Die Gruppen (Tags) der Komponentenpalette des Editors, unter denen er die Gruppen mit ihren
    /// Titeln anmeldet; die Werte sind die Gruppen-IDs aus EditorGroupDef, die die Typinfos als
    /// GroupID tragen.
    /// </summary>
    public static class TagType
    {
        #region Constants
        public const byte Navigation = EditorGroupDef.COMPONENTS_GROUP_NAVIGATION_ID;
        public const byte Static = EditorGroupDef.COMPONENTS_GROUP_STATIC_ID;
        public const byte DisplayAndSignal = EditorGroupDef.COMPONENTS_GROUP_DISPLAY_AND_SIGNAL_ID;
        public const byte Sensors = EditorGroupDef.COMPONENTS_GROUP_SENSORS_ID;
        public const byte Comfort = EditorGroupDef.COMPONENTS_GROUP_COMFORT_ID;
        public const byte TimeDate = EditorGroupDef.COMPONENTS_GROUP_CONTROLLING_LOGIC_TIME_ID;
        public const byte Communication = EditorGroupDef.COMPONENTS_GROUP_COMMUNICATION_ID;
        public const byte Efficiency = EditorGroupDef.COMPONENTS_GROUP_ENERGYEFFICIENCY_ID;
        public const byte eMobility = EditorGroupDef.COMPONENTS_GROUP_EMOBILITY_ID;
        public const byte Drivers = EditorGroupDef.COMPONENTS_GROUP_DRIVER_ID;
        public const byte MsDriver = EditorGroupDef.COMPONENTS_GROUP_DRIVER_MS_ID;
        public const byte IoT = EditorGroupDef.COMPONENTS_GROUP_IOT_ID;
        public const byte Multimedia = EditorGroupDef.COMPONENTS_GROUP_MULTIMEDIA_ID;
        public const byte DALIDrivers = EditorGroupDef.COMPONENTS_GROUP_DALI_ID;
        public const byte System = EditorGroupDef.COMPONENTS_GROUP_SYSTEM_ID;
        #endregion
    }
}
