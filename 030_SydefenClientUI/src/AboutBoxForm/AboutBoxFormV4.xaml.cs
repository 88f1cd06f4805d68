/*
 * Shows the version of the assembly that contains this window's code in lblVersion, and closes the
 * window when its mouse-button-up handler runs.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

namespace Sydefen.Client.UI.AboutBoxForm
{
    /// <summary>
    /// Interaction logic for AboutBoxFormV4.xaml
    /// </summary>
    public partial class AboutBoxFormV4 : Window
    {
        public AboutBoxFormV4()
        {
            InitializeComponent();
            
        }

        protected override void OnInitialized ( System.EventArgs e )
        {

            base.OnInitialized ( e );
            // GetExecutingAssembly returns this UI assembly, which need not be the launched
            // executable. Its version prints in four parts, such as 1.0.0.0.
            lblVersion.Content = ( System.Reflection.Assembly.GetExecutingAssembly ( ).GetName ( ).Version.ToString ( ) );
        }

        private void Image_MouseLeftButtonUp ( object sender, MouseButtonEventArgs e )
        {
            Close ();
        }
        

       

    }
}
