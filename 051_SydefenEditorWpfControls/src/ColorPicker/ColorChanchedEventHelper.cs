/*
 * Wraps an old and new color in routed property-changed arguments, sets the caller's routed event,
 * and raises it on the issuing element.
 */
using System.Windows;
using System.Windows.Media;

namespace Sydefen.Editor.WpfControls.ColorPicker;

public static class ColorChanchedEventHelper
{
  public static void FireSelectedColorChangedEvent(UIElement issuer, RoutedEvent routedEvent, Color oldColor, Color newColor)
  {
    var args = new RoutedPropertyChangedEventArgs<Color>(oldColor, newColor);
    args.RoutedEvent = routedEvent;
    issuer.RaiseEvent(args);
  }
}
