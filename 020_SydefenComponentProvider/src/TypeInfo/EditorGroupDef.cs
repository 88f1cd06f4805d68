namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Beinhaltet die Anzeigenamen der jeweiligen Editor Gruppen
    /// </summary>
    public class EditorGroupDef
    {
        #region Constants
        /// <summary>
        /// Gruppenname der Navigationskomponenten
        /// </summary>
          public const byte COMPONENTS_GROUP_NAVIGATION_ID = 0;
        /// <summary>
        /// Gruppenname der statischen Komponenten
        /// </summary>
        public const byte COMPONENTS_GROUP_STATIC_ID = 1;
        /// <summary>
        /// Gruppenname der Anzeige, Signalisierungskomponenten 
        /// </summary>
        public const byte COMPONENTS_GROUP_DISPLAY_AND_SIGNAL_ID = 2;
        /// <summary>
        /// Gruppenname der Sensorkomponenten
        /// </summary>
        public const byte COMPONENTS_GROUP_SENSORS_ID = 3;
        /// <summary>
        /// Gruppenname der Komfortkomponenten
        /// </summary>
        public const byte COMPONENTS_GROUP_COMFORT_ID = 4;
        /// <summary>
        /// Gruppenname der Gruppenname der Steuerungslogik-Zeitkomponenten
        /// </summary>
        public const byte COMPONENTS_GROUP_CONTROLLING_LOGIC_TIME_ID = 5;
        /// <summary>
        /// Gruppenname der Koommunikationskomponenten
        /// </summary>
        public const byte COMPONENTS_GROUP_COMMUNICATION_ID = 6;
        /// <summary>
        /// Gruppenname der Gruppenname der Energieeffizienz-Geschwindigkeitskomponenten
        /// </summary>
        public const byte COMPONENTS_GROUP_ENERGYEFFICIENCY_ID = 7;
        /// <summary>
        /// Gruppenname der e-Mobility-Komponenten
        /// </summary>
        public const byte COMPONENTS_GROUP_EMOBILITY_ID = 8;
        /// <summary>
        /// Gruppenname der Driver-Komponenten
        /// </summary>
        public const byte COMPONENTS_GROUP_DRIVER_ID = 9;
        /// <summary>
        /// Gruppenname der Driver-Ms-Komponenten
        /// </summary>
        public const byte COMPONENTS_GROUP_DRIVER_MS_ID = 10;
        /// <summary>
        /// Gruppenname der Iot-Komponenten
        /// </summary>
        public const byte COMPONENTS_GROUP_IOT_ID = 11;
        /// <summary>
        /// Gruppenname der Multimedia-Komponenten
        /// </summary>
        public const byte COMPONENTS_GROUP_MULTIMEDIA_ID = 12;
        /// <summary>
        /// Gruppenname der Dali-Komponenten
        /// </summary>
        public const byte COMPONENTS_GROUP_DALI_ID = 13;
        /// <summary>
        /// Gruppenname der System-Komponenten
        /// </summary>
        public const byte COMPONENTS_GROUP_SYSTEM_ID = 14;
        #endregion Constants
    }
}
