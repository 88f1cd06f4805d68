/*
 * A user control that exposes a nullable State as a dependency property with a default of null, so
 * its XAML can show true, false and unset.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DaliDisplay.UcBulletGlass
{
    /// <summary>
    /// Interaktionslogik für BulletGlass.xaml
    /// </summary>
    public partial class BulletGlass : UserControl
    {



        public static readonly System.Windows.DependencyProperty StateProperty = DependencyProperty.Register(nameof(State), typeof(bool?), typeof(BulletGlass), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnStatePropertyChanged)));
        public bool? State
        {
            get { return (bool?)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        /// <summary>
        /// The callback writes the new value back with SetCurrentValue, which leaves any binding on
        /// State in place. A value that is not a bool?, such as null, is stored as null.
        /// </summary>
        private static void OnStatePropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var uc = source as BulletGlass;
            if (uc != null)
            {
                uc.SetCurrentValue(StateProperty, e.NewValue as bool?);
                if (e.NewValue == null)
                {
                    uc.SetCurrentValue(StateProperty, null);
                }
            }
        }

        public BulletGlass()
        {
            InitializeComponent();
        }
    }
}
