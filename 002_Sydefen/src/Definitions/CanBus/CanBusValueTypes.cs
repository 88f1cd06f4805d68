namespace Sydefen.Definitions.CanBus
{
    /// <summary>
    /// How a CAN channel's value lies in the message's data bytes. The plain types are big endian
    /// (AB, AB CD, AB CD EF GH); _ReverseBytes is little endian, _SwapWords swaps the bytes within
    /// each word (BA DC), _SwapBytesAndWords swaps the words (CD AB, GH EF CD AB), _ReverseHalfs
    /// swaps the bytes within each word of a 64-bit value (BA DC FE HG).
    /// </summary>
    public enum CanBusValueTypes
    {
        Byte,
        Int16,
        Int16_ReverseBytes,
        UInt16,
        UInt16_ReverseBytes,
        Int32,
        Int32_ReverseBytes,
        Int32_SwapWords,
        Int32_SwapBytesAndWords,
        Uint32,
        UInt32_ReverseBytes,
        UInt32_SwapWords,
        UInt32_SwapBytesAndWords,
        Float,
        Float_ReverseBytes,
        Float_SwapWords,
        Float_SwapBytesAndWords,
        Int64,
        Int64_ReverseBytes,
        Int64_ReverseHalfs,
        Int64_SwapBytesAndWords,
        Uint64,
        UInt64_ReverseBytes,
        UInt64_ReverseHalfs,
        UInt64_SwapBytesAndWords,
        Double,
        Double_ReverseBytes,
        Double_ReverseHalfs,
        Double_SwapBytesAndWords
    }
}
