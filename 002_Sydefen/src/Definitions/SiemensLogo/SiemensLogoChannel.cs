using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.SiemensLogo
{
    /// <summary>
    /// A point of a LOGO! controller as its data-point overview lists it: the register's area and
    /// 0-based number and how its value is shown, under the name of its shared property.
    /// </summary>
    [Serializable]
    public class SiemensLogoChannel : SharedPropertyCandidateEntry
    {
        public ObjectType ObjectType { get; set; }

        public int Number { get; set; }

        public DataType DataType { get; set; }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            SiemensLogoChannel other = (SiemensLogoChannel)isc;
            Name = other.Name;
            ObjectType = other.ObjectType;
            Number = other.Number;
            DataType = other.DataType;
        }

        public override Type GetTypeSending()
        {
            return Modbus.HelperFunctions.GetSpSendingType(ObjectType, DataType.ToString());
        }

        public override Type[] GetTypeReceiving()
        {
            return Modbus.HelperFunctions.GetSpReceivingType(ObjectType, DataType.ToString());
        }
    }
}
