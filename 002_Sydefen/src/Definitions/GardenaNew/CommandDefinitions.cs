namespace Sydefen.Definitions.GardenaNew
{
    /// <summary>
    /// The suffixes of the command data points.
    /// </summary>
    public static class CommandDefinitions
    {
        public const string SpSuffix_Command_StartOverrideDuration = "SpSuffix_Command_StartOverrideDuration";
        public const string SpSuffix_Command_StartOverride = "SpSuffix_Command_StartOverride";
        public const string SpSuffix_Command_StopOverride = "SpSuffix_Command_StopOverride";
        public const string SpSuffix_Command_StopUntilNextTask = "SpSuffix_Command_StopUntilNextTask";
        public const string SpSuffix_Command_ParkUntilNextTask = "SpSuffix_Command_ParkUntilNextTask";
        public const string SpSuffix_Command_ParkUntilFurtherNotice = "SpSuffix_Command_ParkUntilFurtherNotice";
        public const string SpSuffix_Command_Pause = "SpSuffix_Command_Pause";
        public const string SpSuffix_Command_Unpause = "SpSuffix_Command_Unpause";
    }
}
