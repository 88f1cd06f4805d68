namespace Sydefen.Definitions.GardenaNew
{
    /// <summary>
    /// The suffixes of the data points of the attributes of a valve set.
    /// </summary>
    public static class ValveSetDefinitions
    {
        public const string SpSuffix_Attribute_LastErrorCode = "SpSuffix_Attribute_LastErrorCode";
        public const string SpSuffix_Attribute_LastErrorCode_Timestamp = "SpSuffix_Attribute_LastErrorCode_Timestamp";
        public const string SpSuffix_Attribute_State = "SpSuffix_Attribute_State";
        public const string SpSuffix_Attribute_State_Timestamp = "SpSuffix_Attribute_State_Timestamp";
    }
}
