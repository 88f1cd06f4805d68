// Stand-in for LibreHardwareMonitorLib (LibreHardwareMonitor.Hardware): the element, hardware, sensor and visitor
// interfaces and the sensor and hardware kinds.
using System;

namespace LibreHardwareMonitor.Hardware
{
    public enum HardwareType
    {
        Motherboard, SuperIO, Cpu, Memory, GpuNvidia, GpuAmd, GpuIntel, Storage, Network, Cooler, EmbeddedController, Psu, Battery
    }

    public enum SensorType
    {
        Voltage, Current, Power, Clock, Temperature, Load, Frequency, Fan, Flow, Control, Level, Factor, Data, SmallData, Throughput,
        TimeSpan, Energy, Noise
    }

    public interface IElement
    {
        void Accept(IVisitor visitor);
        void Traverse(IVisitor visitor);
    }

    public interface IVisitor
    {
        void VisitComputer(IComputer computer);
        void VisitHardware(IHardware hardware);
        void VisitSensor(ISensor sensor);
        void VisitParameter(IParameter parameter);
    }

    public interface IComputer : IElement
    {
        System.Collections.Generic.IList<IHardware> Hardware { get; }
    }

    public interface IHardware : IElement
    {
        HardwareType HardwareType { get; }
        string Name { get; set; }
        Identifier Identifier { get; }
        ISensor[] Sensors { get; }
        IHardware[] SubHardware { get; }
        IHardware Parent { get; }
        void Update();
    }

    public interface ISensor : IElement
    {
        IHardware Hardware { get; }
        SensorType SensorType { get; }
        Identifier Identifier { get; }
        string Name { get; set; }
        int Index { get; }
        float? Value { get; }
        float? Min { get; }
        float? Max { get; }
        IParameter[] Parameters { get; }
        void ResetMin();
        void ResetMax();
    }

    public interface IParameter : IElement
    {
        ISensor Sensor { get; }
        string Name { get; }
        string Description { get; }
        float Value { get; set; }
        float DefaultValue { get; }
        bool IsDefault { get; set; }
    }

    /// <summary>Path of an element, e.g. "/cpu/0/load/1".</summary>
    public class Identifier : IComparable<Identifier>
    {
        private readonly string _path;

        public Identifier(params string[] parts) { _path = "/" + string.Join("/", parts); }
        public Identifier(Identifier parent, params string[] parts) { _path = parent + "/" + string.Join("/", parts); }

        public int CompareTo(Identifier other) { return string.CompareOrdinal(_path, other == null ? null : other._path); }
        public override bool Equals(object obj) { var o = obj as Identifier; return o != null && o._path == _path; }
        public override int GetHashCode() { return _path.GetHashCode(); }
        public override string ToString() { return _path; }
    }

    public delegate void SensorEventHandler(ISensor sensor);
    public delegate void HardwareEventHandler(IHardware hardware);

    /// <summary>Visits every sensor with a handler.</summary>
    public class SensorVisitor : IVisitor
    {
        private readonly SensorEventHandler _handler;

        public SensorVisitor(SensorEventHandler handler)
        {
            _handler = handler ?? throw new ArgumentNullException("handler");
        }

        public void VisitComputer(IComputer computer) { computer.Traverse(this); }
        public void VisitHardware(IHardware hardware) { hardware.Traverse(this); }
        public void VisitSensor(ISensor sensor) { _handler(sensor); }
        public void VisitParameter(IParameter parameter) { }
    }
}
