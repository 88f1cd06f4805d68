/*
 * Names three SHA-2 hash algorithms: 256, 384 and 512 bits.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum HashAlgorithm
    {
        SHA256,
        SHA384,
        SHA512
    }
}
