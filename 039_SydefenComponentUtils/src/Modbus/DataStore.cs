/*
 * Provides an in-memory Modbus slave data store for NModbus. It holds four address spaces (coils,
 * discrete inputs, holding registers and input registers), each a SparsePointSource keyed by
 * 16-bit address. Only written addresses are stored, and every bulk read or write raises
 * StorageOperationOccurred so that application code can observe or react to master traffic.
 */
using Sydefen.ComponentUtils.Modbus;
using NModbus;
using NModbus.Device;
using System;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.Modbus
{
    /// <summary>
    /// Keeps only the addresses that have been written, so the full 65536-address range costs
    /// nothing until it is used.
    /// </summary>
    public class SparsePointSource<TPoint>
        : IPointSource<TPoint>
    {
        private readonly Dictionary<ushort, TPoint> _values
            = new Dictionary<ushort, TPoint>();

        public TPoint this[ushort registerIndex]
        {
            // return default if no value has been set
            get
            {
                TPoint value;
                if (_values.TryGetValue(registerIndex, out value))
                    return value;
                // An address that was never written reads as the default value: false for coils, 0
                // for registers.
                return default(TPoint);
            }

            set { _values[registerIndex] = value; }
        }

        public TPoint[] ReadPoints(ushort startAddress, ushort numberOfPoints)
        {
            TPoint[] points = new TPoint[numberOfPoints];
            for (ushort i = 0; i < numberOfPoints; i++)
                points[i] = this[(ushort)(i + startAddress)];

            // The event fires after the read completes and carries the same array that is returned
            // to the caller.
            StorageOperationOccurred?.Invoke(this, new StorageEventArgs<TPoint>(PointOperation.Read, startAddress, points));

            return points;
        }

        public void WritePoints(ushort startAddress, TPoint[] points)
        {
            for (ushort i = 0; i < points.Length; i++)
                this[(ushort)(i + startAddress)] = points[i];

            // The event fires only after every point has been stored, so handlers already see the
            // new values through the indexer.
            StorageOperationOccurred?.Invoke(this, new StorageEventArgs<TPoint>(PointOperation.Write, startAddress, points));
        }

        public event EventHandler<StorageEventArgs<TPoint>> StorageOperationOccurred;
    }

    public class StorageEventArgs<TPoint> : EventArgs
    {
        private readonly PointOperation _pointOperation;
        private readonly ushort _startingAddress;
        private readonly TPoint[] _points;

        public StorageEventArgs(PointOperation pointOperation, ushort startingAddress, TPoint[] points)
        {
            _pointOperation = pointOperation;
            _startingAddress = startingAddress;
            _points = points;
        }

        public ushort StartingAddress => _startingAddress;

        public TPoint[] Points => _points;

        public PointOperation Operation => _pointOperation;
    }

    /// <summary>
    /// The public properties expose the concrete SparsePointSource type so callers can reach the
    /// indexer and the event. The explicit ISlaveDataStore members hand NModbus the very same
    /// instances, so both sides share one set of data.
    /// </summary>
    public class SlaveStorage : ISlaveDataStore
    {
        private readonly SparsePointSource<bool> _coilDiscretes;
        private readonly SparsePointSource<bool> _coilInputs;
        private readonly SparsePointSource<ushort> _holdingRegisters;
        private readonly SparsePointSource<ushort> _inputRegisters;

        public SlaveStorage()
        {
            _coilDiscretes = new SparsePointSource<bool>();
            _coilInputs = new SparsePointSource<bool>();
            _holdingRegisters = new SparsePointSource<ushort>();
            _inputRegisters = new SparsePointSource<ushort>();
        }

        public SparsePointSource<bool> CoilDiscretes
        {
            get { return _coilDiscretes; }
        }

        public SparsePointSource<bool> CoilInputs
        {
            get { return _coilInputs; }
        }

        public SparsePointSource<ushort> HoldingRegisters
        {
            get { return _holdingRegisters; }
        }

        public SparsePointSource<ushort> InputRegisters
        {
            get { return _inputRegisters; }
        }

        IPointSource<bool> ISlaveDataStore.CoilDiscretes
        {
            get { return _coilDiscretes; }
        }

        IPointSource<bool> ISlaveDataStore.CoilInputs
        {
            get { return _coilInputs; }
        }

        IPointSource<ushort> ISlaveDataStore.HoldingRegisters
        {
            get { return _holdingRegisters; }
        }

        IPointSource<ushort> ISlaveDataStore.InputRegisters
        {
            get { return _inputRegisters; }
        }
    }
}
