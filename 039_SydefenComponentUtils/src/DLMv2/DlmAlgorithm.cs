/*
 * Picks the load management algorithm; Standard (0) is the only choice.
 */
namespace Sydefen.ComponentUtils.DLMv2
{
    public enum DlmAlgorithm
    {
        Standard,
    }
}
