namespace Sydefen.Definitions.GardenaNew
{
    /// <summary>
    /// The suffixes of the data points of the attributes of a mower.
    /// </summary>
    public static class MowerDefinitions
    {
        public const string SpSuffix_Attribute_Activity = "SpSuffix_Attribute_Activity";
        public const string SpSuffix_Attribute_Activity_Timestamp = "SpSuffix_Attribute_Activity_Timestamp";
        public const string SpSuffix_Attribute_Duration = "SpSuffix_Attribute_Duration";
        public const string SpSuffix_Attribute_Duration_Timestamp = "SpSuffix_Attribute_Duration_Timestamp";
        public const string SpSuffix_Attribute_LastErrorCode = "SpSuffix_Attribute_LastErrorCode";
        public const string SpSuffix_Attribute_LastErrorCode_Timestamp = "SpSuffix_Attribute_LastErrorCode_Timestamp";
        public const string SpSuffix_Attribute_OperatingHours = "SpSuffix_Attribute_OperatingHours";
        public const string SpSuffix_Attribute_State = "SpSuffix_Attribute_State";
        public const string SpSuffix_Attribute_State_Timestamp = "SpSuffix_Attribute_State_Timestamp";
    }
}
