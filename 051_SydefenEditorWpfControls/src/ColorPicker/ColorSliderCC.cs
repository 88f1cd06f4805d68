/*
 * A slider that adds two color dependency properties, with the left color defaulting to black and
 * the right to white, so that styles and bindings can read or set both colors.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Sydefen.Editor.WpfControls.ColorPicker;

internal class ColorSliderCC : Slider
{
  public ColorSliderCC()
  {
  }

  static ColorSliderCC()
  {
    // Without this override the control would keep the base Slider style instead of a style keyed
    // to ColorSliderCC.
    DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorSliderCC), new FrameworkPropertyMetadata(typeof(ColorSliderCC)));
  }

  public static readonly DependencyProperty LeftColorProperty = DependencyProperty.Register("LeftColor", typeof(Color), typeof(ColorSliderCC), new UIPropertyMetadata(Colors.Black));

  public Color LeftColor
  {
    get => (Color)GetValue(LeftColorProperty);
    set => SetValue(LeftColorProperty, value);
  }

  public static readonly DependencyProperty RightColorProperty = DependencyProperty.Register("RightColor", typeof(Color), typeof(ColorSliderCC), new UIPropertyMetadata(Colors.White));

  public Color RightColor
  {
    get => (Color)GetValue(RightColorProperty);
    set => SetValue(RightColorProperty, value);
  }
}
