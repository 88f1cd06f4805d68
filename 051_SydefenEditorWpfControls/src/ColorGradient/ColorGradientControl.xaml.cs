/*
 * Combines a color picker and a gradient slider into one gradient editor, and keeps the two in
 * step. When a slider pointer is chosen, its color is shown in the picker. When the picker
 * changes, that color is applied to the active pointer. Both directions re-raise
 * OnPointerSolidColorDataChanged to outside listeners, and gradient changes from the slider are
 * forwarded unchanged. Brush get/set and the flip and type commands are delegated straight to the
 * slider; Dispose unhooks all three handlers before disposing both children.
 */
using Sydefen.Editor.WpfControls.ColorPicker;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Sydefen.Editor.WpfControls.ColorGradient
{
    /// <summary>
    /// Callback carrying the whole gradient brush after the stops, their colors or the brush type
    /// change.
    /// </summary>
    public delegate void GradientSliderDelegate(GradientBrush gradientBrush);
    /// <summary>
    /// Callback carrying the color of the currently selected gradient pointer.
    /// </summary>
    public delegate void GradientSliderPointerSolidColorDelegate(SolidColorBrush solidColorBrush);

    /// <summary>
    /// Interaktionslogik für ColorGradientControl.xaml
    /// </summary>
    public partial class ColorGradientControl : UserControl, IColorGradientControl
    {

        public event GradientSliderDelegate OnGradientBrushDataChanged;
        public event GradientSliderPointerSolidColorDelegate OnPointerSolidColorDataChanged;


        public ColorGradientControl()
        {
            // The handlers are attached only after InitializeComponent, because the named children
            // ColorPickerCC and GradientSliderUC exist only from then on.
            InitializeComponent();
            ColorPickerCC.OnSolidColorBrushDataChanged += new BrushDelegate(ColorPickerCC_OnColorChanged);
            GradientSliderUC.OnGradientBrushDataChanged += new GradientSliderDelegate(GradientSliderUC_OnGradientBrushDataChanged);
            GradientSliderUC.OnPointerSolidColorDataChanged += new GradientSliderPointerSolidColorDelegate(GradientSliderUC_OnPointerSolidColorDataChanged);
        }

        void GradientSliderUC_OnPointerSolidColorDataChanged(SolidColorBrush solidColorBrush)
        {
            // Shows the newly selected pointer's color in the picker so that the next edit in the
            // picker starts from that color.
            this.ColorPickerCC.SetSolidColorBrush(solidColorBrush);

            if (OnPointerSolidColorDataChanged != null)
            {
                OnPointerSolidColorDataChanged(solidColorBrush);
            }
        }

        void GradientSliderUC_OnGradientBrushDataChanged(GradientBrush gradientBrush)
        {
            if (this.OnGradientBrushDataChanged != null)
                this.OnGradientBrushDataChanged(gradientBrush);
        }
     

        #region Implementation of IColorGradientControl

        public void SetGradientBrush(GradientBrush brush)
        {
            this.GradientSliderUC.SetGradientBrush(brush);
        }

        public GradientBrush GetGradientBrush()
        {
            return this.GradientSliderUC.GetGradientBrush();
        }

        /// <summary>
        /// A picker edit recolors the active pointer; the slider then rebuilds its brush and raises
        /// its own gradient event, which reaches listeners through
        /// GradientSliderUC_OnGradientBrushDataChanged.
        /// </summary>
        void ColorPickerCC_OnColorChanged(SolidColorBrush Data)
        {

            this.GradientSliderUC.SetSolidColorForCurrentPointer(Data);

            if (OnPointerSolidColorDataChanged != null)
            {
                OnPointerSolidColorDataChanged(Data);
            }
        }

        public void FlipGradient()
        {
            
            GradientSliderUC.FlipGradient();
        }

        public void SetVerticalGradient()
        {
            
            GradientSliderUC.SetVerticalGradient();
        }

        public void SetHorizontalGradient()
        {
            
            GradientSliderUC.SetHorizontalGradient();
        }

        public void SetRadialGradient()
        {
            
            GradientSliderUC.SetRadialGradient();
        }

       #endregion
     
        public void SetSolidColorForCurrentPointer(SolidColorBrush Data)
        {
            // Updates both children directly so the pointer and the picker show the same color.
            this.GradientSliderUC.SetSolidColorForCurrentPointer(Data);
            this.ColorPickerCC.SetSolidColorBrush(Data);
        }

        public void Dispose()
        {
            // Removing a newly created delegate still detaches the handler, because delegate
            // equality compares target and method rather than instance.
            this.ColorPickerCC.OnSolidColorBrushDataChanged -= new BrushDelegate(ColorPickerCC_OnColorChanged);
            this.GradientSliderUC.OnGradientBrushDataChanged -= new GradientSliderDelegate(GradientSliderUC_OnGradientBrushDataChanged);
            this.GradientSliderUC.OnPointerSolidColorDataChanged -= new GradientSliderPointerSolidColorDelegate(GradientSliderUC_OnPointerSolidColorDataChanged);

            this.ColorPickerCC.Dispose();
            this.GradientSliderUC.Dispose();
           
        }
    }
}
