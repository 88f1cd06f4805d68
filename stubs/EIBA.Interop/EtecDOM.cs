// Stand-in for the EIBA.Interop.EtecDOM COM interop types: the ETS project database object model, as far as the
// ETS export dialog (043) reads it. Only the interfaces that dialog walks; the COM server that implements them
// (the ETS database engine) is not on this machine, so nothing here implements them.
using System.Collections;

namespace EIBA.Interop.EtecDOM
{
    /// <summary>Bus priority of a communication object.</summary>
    public enum EtecTransmissionPriority
    {
        etecTPSystem = 0,
        etecTPHigh = 1,
        etecTPAlarm = 2,
        etecTPLow = 3,
        // The older interop's names, as the ETS3 importer's dialog (002) labels them: middle is "Hoch", high "Alarm".
        etSystem = etecTPSystem,
        etMiddle = etecTPHigh,
        etHigh = etecTPAlarm
    }

    /// <summary>Root of an opened ETS database.</summary>
    public interface IDomRoot
    {
        IProjects Projects { get; }
    }

    /// <summary>The COM class of the root (as COM interop names it beside its interface).</summary>
    public interface DomRoot : IDomRoot
    {
    }

    public interface IProjects : IEnumerable
    {
        int Count { get; }
    }

    public interface IProject
    {
        string Name { get; }
        IDevices Devices { get; }
        IMainGroups MainGroups { get; }
        IGroupAddresses GroupAddresses { get; }
    }

    public interface IDevices : IEnumerable
    {
        int Count { get; }
    }

    public interface IDevice
    {
        string Name { get; }
        /// <summary>Individual address as text, e.g. "1.1.5".</summary>
        string IndividualAddressText { get; }
        IDeviceCommunicationObjects VisibleDeviceCommunicationObjects { get; }
    }

    public interface IMainGroups : IEnumerable
    {
        int Count { get; }
    }

    public interface IMainGroup
    {
        string Name { get; }
        /// <summary>16-bit group address of the main group (main group in bits 15..11).</summary>
        int GroupAddress { get; }
        IMiddleGroups MiddleGroups { get; }
    }

    public interface IMiddleGroups : IEnumerable
    {
        int Count { get; }
    }

    public interface IMiddleGroup
    {
        string Name { get; }
        int GroupAddress { get; }
        IGroupAddresses GroupAddresses { get; }
    }

    public interface IGroupAddresses : IEnumerable
    {
        int Count { get; }
    }

    public interface IGroupAddress
    {
        string Name { get; }
        int GroupAddress { get; }
    }

    public interface IDeviceCommunicationObjects : IEnumerable
    {
        int Count { get; }
    }

    public interface IDeviceCommunicationObject
    {
        int CommunicationObjectNumber { get; }
        string CommunicationObjectName { get; }
        string CommunicationObjectFunction { get; }
        string Description { get; }
        /// <summary>Length code of the object (index into the length texts).</summary>
        int CommunicationObjectLength { get; }
        bool CommunicationEnabled { get; }
        bool ReadEnabled { get; }
        bool WriteEnabled { get; }
        bool TransmissionEnabled { get; }
        bool UpdateEnabled { get; }
        EibDataType EibDataType { get; }
        EibDataSubtype EibDataSubtype { get; }
        EtecTransmissionPriority TransmissionPriority { get; }
        IAssociations Associations { get; }
    }

    public interface IAssociations : IEnumerable
    {
        int Count { get; }
    }

    /// <summary>Link of a communication object to a group address.</summary>
    public interface IAssociation
    {
        IGroupAddress GroupAddress { get; }
        /// <summary>True for the sending address, false for a listening one.</summary>
        bool Send { get; }
    }

    public interface IEibDataType
    {
        /// <summary>Main number of the datapoint type, e.g. "1" of DPT 1.001.</summary>
        string _Key { get; }
    }

    public interface EibDataType : IEibDataType
    {
    }

    public interface IEibDataSubtype
    {
        /// <summary>Sub number of the datapoint type, e.g. "001" of DPT 1.001.</summary>
        string _Key { get; }
    }

    public interface EibDataSubtype : IEibDataSubtype
    {
    }
}
