/*
 * Wraps an inner picker: each color change it reports is forwarded to OnSolidColorBrushDataChanged
 * subscribers and shown as the indicator's background. SetSolidColorBrush pushes a brush the other
 * way, and Dispose removes the handler attached in the constructor.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace Sydefen.Editor.WpfControls.ColorPicker;

public partial class ColorPickerControl : UserControl, IColorPickerControl, IDisposable
{
  public ColorPickerControl()
  {
    InitializeComponent();
    ColorPickerCC.OnColorChanged += ColorPickerCC_OnColorChanged;
  }

  public event BrushDelegate? OnSolidColorBrushDataChanged;

  private void ColorPickerCC_OnColorChanged(SolidColorBrush Data)
  {
    ColorChanged(Data);
    ColorIndicator.Background = Data;
  }

  private void ColorChanged(SolidColorBrush brush)
  {
    if (OnSolidColorBrushDataChanged != null) OnSolidColorBrushDataChanged(brush);
  }

  public SolidColorBrush GetSolidColorBrush()
  {
    // The cast assumes the inner picker's selected brush is a solid color brush; any other brush
    // type throws an invalid cast exception.
    return (SolidColorBrush)ColorPickerCC.SelectedBrush;
  }

  public void SetSolidColorBrush(SolidColorBrush brush)
  {
    ColorPickerCC.SetBrush(brush);
    ColorIndicator.Background = brush;
  }

  #region Implementation of IDisposable

  public void Dispose()
  {
    ColorPickerCC.OnColorChanged -= ColorPickerCC_OnColorChanged;
  }

  #endregion
}
