using System;

namespace Sydefen.Definitions.Salto
{
    /// <summary>
    /// One event of a door as kept in the door event history table.
    /// </summary>
    [Serializable]
    public class SaltoDBRecord
    {
        public long DBID { get; set; }
        public long EventID { get; set; }
        public DateTime EventDateTime { get; set; }
        public long Operation { get; set; }
        public string OperationDescription { get; set; }
        public bool IsExit { get; set; }
        public string DoorName { get; set; }
        public long SubjectType { get; set; }
        public string SubjectID { get; set; }
        public string UserName { get; set; }
        public string UsedKey { get; set; }
        public bool Accepted { get; set; }

        /// <summary>
        /// The column names of the event export, in the order GetCsv writes the values.
        /// </summary>
        public string GetCsvHeader(string separator)
        {
            return string.Join(separator, new[] { "DBID", "EventID", "EventDateTime", "Operation", "OperationDescription", "IsExit",
                "DoorName", "SubjectType", "SubjectID", "UserName", "UsedKey", "Accepted" });
        }

        /// <summary>
        /// The event as one line of the export (the date in the culture fixed form).
        /// </summary>
        public string GetCsv(string separator)
        {
            return string.Join(separator, new[] { DBID.ToString(), EventID.ToString(), DateTimeHelper.getCultureFixedString(EventDateTime),
                Operation.ToString(), OperationDescription, IsExit.ToString(), DoorName, SubjectType.ToString(), SubjectID, UserName,
                UsedKey, Accepted.ToString() });
        }
    }
}
