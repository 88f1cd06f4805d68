/*
 * Shows the version of the assembly that contains this window's code in lblVersion, and closes the
 * window when its image handler fires.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

namespace Sydefen.Client.UI.AboutBoxForm
{
    /// <summary>
    /// Interaction logic for AboutBoxWindow.xaml
    /// </summary>
    public partial class AboutBoxWindow : Window
    {
        public AboutBoxWindow()
        {
            InitializeComponent();
            
        }

        protected override void OnInitialized ( System.EventArgs e )
        {

            base.OnInitialized ( e );
            // The label shows the version of the assembly that holds this class, not the host
            // program's version, in four dotted parts such as 2.1.0.0.
            lblVersion.Content = ( System.Reflection.Assembly.GetExecutingAssembly ( ).GetName ( ).Version.ToString ( ) );
        }

        private void Image_MouseLeftButtonUp ( object sender, MouseButtonEventArgs e )
        {
            Close ();
        }
        

       

    }
}
