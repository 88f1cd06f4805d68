// Stand-in for the BACnet library (System.IO.BACnet.Serialize): the growing byte buffer the encoders write into.
namespace System.IO.BACnet.Serialize
{
    public class EncodeBuffer
    {
        public byte[] buffer;
        public int offset;

        public EncodeBuffer() : this(new byte[1500], 0) { }

        public EncodeBuffer(byte[] buffer, int offset)
        {
            this.buffer = buffer ?? new byte[1500];
            this.offset = offset;
        }

        public void Add(byte b)
        {
            if (offset >= buffer.Length)
                Array.Resize(ref buffer, buffer.Length * 2 + 16);
            buffer[offset++] = b;
        }

        public void Add(byte[] bytes, int count)
        {
            for (int i = 0; i < count; i++)
                Add(bytes[i]);
        }

        /// <summary>The bytes written so far.</summary>
        public byte[] ToArray()
        {
            byte[] result = new byte[offset];
            Array.Copy(buffer, result, offset);
            return result;
        }
    }
}
