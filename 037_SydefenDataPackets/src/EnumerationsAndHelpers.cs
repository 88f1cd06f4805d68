using System; 
 using System.Runtime.Serialization; 
 using System.Windows; 
 using Sydefen.Definitions;


namespace Sydefen.DataPackets
{
    /// <summary>
    /// Values 1, 2, 4 and 8 look like bit flags, but SwitchOutput is 0, so it cannot be tested as a
    /// flag.
    /// </summary>
    [DataContract]
    public enum TargetOutputs
    {
        [EnumMember]
        SwitchOutput = 0,
        [EnumMember]
        CYTEZAOn = 1,
        [EnumMember]
        CYTEZAOff = 2,
        [EnumMember]
        PushReleaseSwitch = 4,
        /// <summary>
        /// Both is 8, not CYTEZAOn or CYTEZAOff (3), so it has to be compared directly.
        /// </summary>
        [EnumMember]
        Both = 8, //for Migration

    }

    /// <summary>
    /// specify the kind of data
    /// </summary>
    [DataContract]
    public enum SwitchMatrixSendingStyle
    {
        /// <summary>
        /// Structure 1 Die Data enthält den value "DataSent" 
        /// im Byte 1 steht der Wert drin, der ausgelesen worden ist
        /// und wird mittels data[1] = true/false gefüllt
        /// </summary>
        [EnumMember]
        SENDING,
        /// <summary>
        /// Structure 2 Die Data enthält den value "YouGotIt" 
        /// im Byte 2 steht der Wert drin, der dann geholt werden soll.
        /// Also ein neues Bool-Array erstellen und es mittels
        /// data[...] = true/false befüllen.
        /// Im Byte 0 steht der Wert in integer-Form, die die länge des Bool
        /// Arrays angibt.
        /// data[0]=(int)NetworkPackageString.Length;
        /// </summary>
        [EnumMember]
        ANSWERING,
        /// <summary>
        /// Structure 3 Die Data enthält den value "ITHinkINeed" 
        /// im Byte 3 steht der Wert drin, der dann geholt werden soll.
        /// Also ein neues Bool-Array erstellen und es mittels
        /// data[...] = true/false befüllen.
        /// </summary>
        [EnumMember]
        REQUEST,
    }
}
