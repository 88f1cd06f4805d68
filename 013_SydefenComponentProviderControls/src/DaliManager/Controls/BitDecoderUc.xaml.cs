/*
 * Shows a 32-character bit string one character per text box, keeping each box in step with the
 * BitCombination dependency property. Each change to the property runs HandleCombinationChanged,
 * which passes the new string to SetBits. The first character goes to bit 31, so the string is
 * read most significant bit first. Any error while splitting is logged, not thrown.
 */
using Sydefen.Definitions;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DaliManager.Controls
{
    /// <summary>
    /// Interaction logic for BitDecoderUc.xaml
    /// </summary>
    public partial class BitDecoderUc : UserControl
    {
        public static readonly DependencyProperty BitCombinationProperty =
              DependencyProperty.Register(nameof(BitCombination),
                  typeof(string),
                    typeof(BitDecoderUc),
                        new PropertyMetadata(string.Empty, HandleCombinationChanged));

        public string BitCombination
        {
            get => (string)GetValue(BitCombinationProperty);
            set => SetValue(BitCombinationProperty, value);
        }

        private static void HandleCombinationChanged(
          DependencyObject dependencyObject,
          DependencyPropertyChangedEventArgs args)
        {
            if (dependencyObject is not BitDecoderUc c)
            {
                return;
            }
            // A non-string or null value arrives here as null; SetBits then throws on Length, and
            // its catch block logs the exception.
            c.SetBits(args.NewValue as string);
        }

        public BitDecoderUc()
        {
            InitializeComponent();
            // Copies the property's current value once, so later changes to BitCombination do not
            // update the tooltip.
            ToolTip = BitCombination;
        }

        /// <summary>
        /// Character i of the string goes to txtBit(31 - i); for example, "1" followed by 31 zeros
        /// puts "1" in txtBit31 and "0" in every other box.
        /// </summary>
        private void SetBits(string value)
        {
            try
            {
                // A string shorter than 32 characters changes nothing, so the boxes keep their
                // previous text. In a longer string, only the first 32 characters are shown.
                if (value.Length < 32) return;
                this.txtBit31.Text = value.Substring(0, 1);
                this.txtBit30.Text = value.Substring(1, 1);
                this.txtBit29.Text = value.Substring(2, 1);
                this.txtBit28.Text = value.Substring(3, 1);
                this.txtBit27.Text = value.Substring(4, 1);
                this.txtBit26.Text = value.Substring(5, 1);
                this.txtBit25.Text = value.Substring(6, 1);
                this.txtBit24.Text = value.Substring(7, 1);
                this.txtBit23.Text = value.Substring(8, 1);
                this.txtBit22.Text = value.Substring(9, 1);
                this.txtBit21.Text = value.Substring(10, 1);
                this.txtBit20.Text = value.Substring(11, 1);
                this.txtBit19.Text = value.Substring(12, 1);
                this.txtBit18.Text = value.Substring(13, 1);
                this.txtBit17.Text = value.Substring(14, 1);
                this.txtBit16.Text = value.Substring(15, 1);

                // The second half fills bits 15 to 0 from characters 16 to 31.
                this.txtBit15.Text = value.Substring(16, 1);
                this.txtBit14.Text = value.Substring(17, 1);
                this.txtBit13.Text = value.Substring(18, 1);
                this.txtBit12.Text = value.Substring(19, 1);
                this.txtBit11.Text = value.Substring(20, 1);
                this.txtBit10.Text = value.Substring(21, 1);
                this.txtBit9.Text = value.Substring(22, 1);
                this.txtBit8.Text = value.Substring(23, 1);
                this.txtBit7.Text = value.Substring(24, 1);
                this.txtBit6.Text = value.Substring(25, 1);
                this.txtBit5.Text = value.Substring(26, 1);
                this.txtBit4.Text = value.Substring(27, 1);
                this.txtBit3.Text = value.Substring(28, 1);
                this.txtBit2.Text = value.Substring(29, 1);
                this.txtBit1.Text = value.Substring(30, 1);
                this.txtBit0.Text = value.Substring(31, 1);
            }
            catch (Exception ex)
            {
                // Covers the null input case, which would otherwise escape the property-changed
                // callback.
                SimpleTrace.Error(ex.ToString());
            }
        }
    }
}
