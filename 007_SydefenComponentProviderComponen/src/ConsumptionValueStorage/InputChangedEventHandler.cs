/*
 * Callback signature whose only argument is the BaseNode that raised it.
 */
namespace Sydefen.ComponentProvider.Components.ConsumptionValueStorage
{
    internal delegate void InputChangedEventHandler(BaseNode sender);
}
