// Stand-in for the namespace of the LibSMSPDU library. 027's SMS PDU code imports it; the names used beside the
// import (Message, TextMessage, BinaryMessage, IE, SevenBitData) are 027's own SMS code. An internal marker type
// makes the namespace exist.
namespace LibSMSPDU
{
    internal static class NamespaceMarker { }
}
