/*
 * A WPF user control that holds a ColorInfo value. The value starts as dim gray and is replaced
 * whenever the embedded WPFColorEdit reports a color change. It then raises OnHidePopup so that a
 * host can close the popup that contains the control.
 */
using DevExpress.Xpf.Editors;
using Sydefen.Definitions.Colors;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.Editors.Colors
{
    /// <summary>
    /// Interaktionslogik für DevExpressColorEditUserControl.xaml
    /// </summary>
    public partial class DevExpressColorEditUserControl : UserControl
    {
        private ColorInfo editValue = new ColorInfo(System.Drawing.Color.DimGray);

        public event HidePopupDelegate OnHidePopup;

        public ColorInfo EditValue
        {
            get
            {
                return this.editValue;
            }
            set
            {
                // A null assignment is ignored, so EditValue never returns null.
                if (value != null)
                {
                    this.editValue = value;
                }
            }
        }


        public DevExpressColorEditUserControl()
        {
            InitializeComponent();
        }

        private void WPFColorEdit_ColorChanged(object sender, RoutedEventArgs e)
        {
            // Copies the alpha and RGB channels into a new ColorInfo before notifying any
            // listener.
            this.editValue = new ColorInfo(this.WPFColorEdit.Color.A,this.WPFColorEdit.Color.R, this.WPFColorEdit.Color.G, this.WPFColorEdit.Color.B);

            if (OnHidePopup != null)
            {
                this.OnHidePopup();
            }
        }

    }
}
