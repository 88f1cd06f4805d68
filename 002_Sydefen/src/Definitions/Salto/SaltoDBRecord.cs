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
    }
}
