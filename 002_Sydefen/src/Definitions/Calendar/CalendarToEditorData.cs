using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.Calendar
{
    /// <summary>
    /// What a calendar sends to its editor.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CalendarToEditorData
    {
    }
}
