// Stand-in for lib60870.NET (lib60870.CS101): the application service data unit: type identification, variable
// structure qualifier (SQ and number of objects), cause of transmission (with test and negative bits and the
// originator address), common address and the information objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace lib60870.CS101
{
    public class ASDU
    {
        private readonly ApplicationLayerParameters _parameters;
        private readonly List<InformationObject> _objects = new List<InformationObject>();
        private bool _typeSet;
        private TypeID _typeId;

        public ASDU(ApplicationLayerParameters parameters, CauseOfTransmission cot, bool isTest, bool isNegative, byte oa, int ca, bool isSequence)
        {
            _parameters = parameters ?? new ApplicationLayerParameters();
            Cot = cot;
            IsTest = isTest;
            IsNegative = isNegative;
            Oa = oa;
            Ca = ca;
            IsSequence = isSequence;
        }

        public TypeID TypeId { get { return _typeId; } set { _typeId = value; _typeSet = true; } }
        public CauseOfTransmission Cot { get; set; }
        public bool IsTest { get; set; }
        public bool IsNegative { get; set; }
        public byte Oa { get; set; }
        public int Ca { get; set; }
        public bool IsSequence { get; private set; }
        public int NumberOfElements { get { return _objects.Count; } }

        public InformationObject GetElement(int index) { return _objects[index]; }

        /// <summary>Adds an object; false if it has another type than the ones before, breaks the address sequence of
        /// an SQ ASDU, or does not fit into MaxAsduLength.</summary>
        public bool AddInformationObject(InformationObject io)
        {
            if (_objects.Count >= 127)
                return false;
            if (_objects.Count > 0 && io.Type != _typeId)
                return false;
            if (IsSequence && _objects.Count > 0 && io.ObjectAddress != _objects[_objects.Count - 1].ObjectAddress + 1)
                return false;
            if (IsSequence && _objects.Count == 0 && !io.SupportsSequence)
                return false;
            int added = io.ElementSize + (IsSequence && _objects.Count > 0 ? 0 : _parameters.SizeOfIOA);
            if (EncodedLength + added > _parameters.MaxAsduLength)
                return false;
            if (_objects.Count == 0)
                TypeId = io.Type;
            _objects.Add(io);
            return true;
        }

        private int HeaderLength { get { return _parameters.SizeOfTypeId + _parameters.SizeOfVSQ + _parameters.SizeOfCOT + _parameters.SizeOfCA; } }

        private int EncodedLength
        {
            get
            {
                int length = HeaderLength;
                for (int i = 0; i < _objects.Count; i++)
                    length += _objects[i].ElementSize + (IsSequence && i > 0 ? 0 : _parameters.SizeOfIOA);
                return length;
            }
        }

        /// <summary>The encoded ASDU.</summary>
        public byte[] AsByteArray()
        {
            var f = new List<byte>();
            Encode(f);
            return f.ToArray();
        }

        internal void Encode(List<byte> f)
        {
            f.Add((byte)_typeId);
            f.Add((byte)((IsSequence ? 0x80 : 0) | (_objects.Count & 0x7F)));
            f.Add((byte)((int)Cot | (IsTest ? 0x80 : 0) | (IsNegative ? 0x40 : 0)));
            if (_parameters.SizeOfCOT == 2)
                f.Add(Oa);
            f.Add((byte)Ca);
            if (_parameters.SizeOfCA == 2)
                f.Add((byte)(Ca >> 8));
            for (int i = 0; i < _objects.Count; i++)
            {
                if (!IsSequence || i == 0)
                    for (int j = 0; j < _parameters.SizeOfIOA; j++)
                        f.Add((byte)(_objects[i].ObjectAddress >> (8 * j)));
                _objects[i].EncodeElement(f);
            }
        }

        /// <summary>Decodes an ASDU from <paramref name="msg"/> (offset and length of the ASDU part).</summary>
        public static ASDU Decode(ApplicationLayerParameters p, byte[] msg, int offset, int length)
        {
            if (length < p.SizeOfTypeId + p.SizeOfVSQ + p.SizeOfCOT + p.SizeOfCA)
                throw new ASDUParsingException("ASDU too short.");
            int i = offset;
            var type = (TypeID)msg[i++];
            int vsq = msg[i++];
            int cotByte = msg[i++];
            byte oa = p.SizeOfCOT == 2 ? msg[i++] : (byte)0;
            int ca = msg[i++];
            if (p.SizeOfCA == 2) ca |= msg[i++] << 8;
            var asdu = new ASDU(p, (CauseOfTransmission)(cotByte & 0x3F), (cotByte & 0x80) != 0, (cotByte & 0x40) != 0, oa, ca, (vsq & 0x80) != 0);
            asdu.TypeId = type;
            int count = vsq & 0x7F;
            int end = offset + length;
            int address = 0;
            for (int n = 0; n < count; n++)
            {
                if (!asdu.IsSequence || n == 0)
                {
                    if (i + p.SizeOfIOA > end) throw new ASDUParsingException("ASDU truncated.");
                    address = 0;
                    for (int j = 0; j < p.SizeOfIOA; j++) address |= msg[i++] << (8 * j);
                }
                else
                    address++;
                int size;
                var tail = new byte[end - i];
                Array.Copy(msg, i, tail, 0, tail.Length);
                asdu._objects.Add(InformationObject.Decode(type, address, tail, 0, out size));
                i += size;
            }
            return asdu;
        }

        public override string ToString()
        {
            return string.Format("ASDU {0} COT={1}{2}{3} OA={4} CA={5} n={6}", _typeSet ? _typeId.ToString() : "?", Cot, IsTest ? " test" : "",
                IsNegative ? " negative" : "", Oa, Ca, _objects.Count);
        }

        /// <summary>A copy with another cause of transmission (for confirmations).</summary>
        internal ASDU Mirror(CauseOfTransmission cot, bool negative)
        {
            var copy = new ASDU(_parameters, cot, IsTest, negative, Oa, Ca, IsSequence) { TypeId = _typeId };
            copy._objects.AddRange(_objects);
            return copy;
        }
    }
}
