using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.IDs
{
    /// <summary>
    /// Id of a solution: a Guid given when the solution is created. Server and clients compare it
    /// to tell whether they work on the same solution.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://Sydefen/DataExchange")]
    public class SolutionID : SydefenID
    {
        [DataMember]
        public Guid ID { get; set; }

        public SolutionID()
        {
            ID = Guid.Empty;
        }

        public SolutionID(Guid ID)
        {
            this.ID = ID;
        }

        public static SolutionID Create()
        {
            return new SolutionID(Guid.NewGuid());
        }

        public bool IsEmpty()
        {
            return ID == Guid.Empty;
        }

        public override bool Equals(object obj)
        {
            SolutionID other = obj as SolutionID;
            return other != null && other.ID == ID;
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        public static bool operator ==(SolutionID a, SolutionID b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(SolutionID a, SolutionID b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return ID.ToString();
        }
    }
}
