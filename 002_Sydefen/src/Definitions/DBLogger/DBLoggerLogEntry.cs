using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.DBLogger
{
    /// <summary>
    /// A channel of the database logger: an input (shared property of the same name) whose values
    /// of one .NET type are written to the table of that name.
    /// </summary>
    [Serializable]
    public class DBLoggerLogEntry : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }

        /// <summary>
        /// The type of the values logged (the table's value column).
        /// </summary>
        public TypeSurrogate DotNetDataType { get; set; } = TypeSurrogate.Create(typeof(double).FullName);

        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            DBLoggerLogEntry e = (DBLoggerLogEntry)isc;
            Name = e.Name;
            ID = e.ID;
            DotNetDataType = e.DotNetDataType;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { DotNetDataType.DataType };
        }

        public object Clone()
        {
            DBLoggerLogEntry copy = new DBLoggerLogEntry();
            copy.CopyFrom(this);
            copy.DotNetDataType = TypeSurrogate.Create(DotNetDataType.TypeName);
            copy.SPID = SPID;
            return copy;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
