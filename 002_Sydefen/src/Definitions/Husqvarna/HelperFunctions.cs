namespace Sydefen.Definitions.Husqvarna
{
    /// <summary>
    /// Names of the data points of the mowers: the mower's name, its service and the suffix,
    /// joined by "#" ("Robo#mower#SpSuffix_Attribute_Battery"); a calendar entry's points carry its
    /// number ("Robo#mower#Calendar 0#SpSuffix_Attribute_Calendar_Start").
    /// </summary>
    public static class HelperFunctions
    {
        public const string SPSuffix_Attribute_Battery = "SpSuffix_Attribute_Battery";
        public const string SPSuffix_Attribute_Calendar_Duration = "SpSuffix_Attribute_Calendar_Duration";
        public const string SPSuffix_Attribute_Calendar_Friday = "SpSuffix_Attribute_Calendar_Friday";
        public const string SPSuffix_Attribute_Calendar_Monday = "SpSuffix_Attribute_Calendar_Monday";
        public const string SPSuffix_Attribute_Calendar_Saturday = "SpSuffix_Attribute_Calendar_Saturday";
        public const string SPSuffix_Attribute_Calendar_Start = "SpSuffix_Attribute_Calendar_Start";
        public const string SPSuffix_Attribute_Calendar_Sunday = "SpSuffix_Attribute_Calendar_Sunday";
        public const string SPSuffix_Attribute_Calendar_Thuesday = "SpSuffix_Attribute_Calendar_Thuesday";
        public const string SPSuffix_Attribute_Calendar_Thursday = "SpSuffix_Attribute_Calendar_Thursday";
        public const string SPSuffix_Attribute_Calendar_Wednesday = "SpSuffix_Attribute_Calendar_Wednesday";
        public const string SPSuffix_Attribute_Meta_Connected = "SpSuffix_Attribute_Meta_Connected";
        public const string SPSuffix_Attribute_Meta_StatusTimestamp = "SpSuffix_Attribute_Meta_StatusTimestamp";
        public const string SPSuffix_Attribute_Mower_Activity = "SpSuffix_Attribute_Mower_Activity";
        public const string SPSuffix_Attribute_Mower_Errorcode = "SpSuffix_Attribute_Mower_Errorcode";
        public const string SPSuffix_Attribute_Mower_ErrorcodeTimestamp = "SpSuffix_Attribute_Mower_ErrorcodeTimestamp";
        public const string SPSuffix_Attribute_Mower_Mode = "SpSuffix_Attribute_Mower_Mode";
        public const string SPSuffix_Attribute_Mower_State = "SpSuffix_Attribute_Mower_State";
        public const string SPSuffix_Attribute_Planer_NextStartTimestamp = "SpSuffix_Attribute_Planer_NextStartTimestamp";
        public const string SPSuffix_Attribute_Planer_Override = "SpSuffix_Attribute_Planer_Override";
        public const string SPSuffix_Attribute_Planer_RestrictedReason = "SpSuffix_Attribute_Planer_RestrictedReason";
        public const string SPSuffix_Attribute_System_Model = "SpSuffix_Attribute_System_Model";
        public const string SPSuffix_Attribute_System_Name = "SpSuffix_Attribute_System_Name";
        public const string SPSuffix_Attribute_System_Serial = "SpSuffix_Attribute_System_Serial";
        public const string SPSuffix_Command_Park = "SpSuffix_Command_Park";
        public const string SPSuffix_Command_ParkUntilFurtherNotice = "SpSuffix_Command_ParkUntilFurtherNotice";
        public const string SPSuffix_Command_ParkUntilNextSchedule = "SpSuffix_Command_ParkUntilNextSchedule";
        public const string SPSuffix_Command_Pause = "SpSuffix_Command_Pause";
        public const string SPSuffix_Command_ResumeSchedule = "SpSuffix_Command_ResumeSchedule";
        public const string SPSuffix_Command_Start = "SpSuffix_Command_Start";

        public static string GetSpNameFromChannelName(HusqvarnaChannel channel, Services service, string suffix)
        {
            return channel.Name + "#mower#" + suffix;
        }

        public static string GetCalendarSpNameFromChannelName(HusqvarnaChannel channel, Services service, string suffix, int taskNumber)
        {
            return GetSpNameFromChannelName(channel, service, "Calendar " + taskNumber + "#" + suffix);
        }
    }
}
