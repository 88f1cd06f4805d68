/*
 * Callback type receiving a UIPropertyRowsBag by reference, so it can replace it.
 */
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.Editor.UI
{
    public delegate void UIPropertyRowsBagCallback(ref UIPropertyRowsBag prb);
}
