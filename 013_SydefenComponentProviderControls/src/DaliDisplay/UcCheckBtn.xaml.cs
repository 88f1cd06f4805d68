/*
 * A labelled check-button control. Label changes are copied directly into the strLabel element's
 * Text, while State and TextHorizontalAlignment are only written back to themselves with
 * SetCurrentValue, which keeps their bindings. Defaults never raise the change callbacks, so
 * strLabel shows its XAML text until Label is assigned, even though the default Label is the word
 * "Label".
 */
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DaliDisplay
{
    /// <summary>
    /// Interaktionslogik für UcCheckBtn.xaml
    /// </summary>
    public partial class UcCheckBtn : UserControl
    {

        public static readonly System.Windows.DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string),
                typeof(UcCheckBtn), new FrameworkPropertyMetadata("Label", new PropertyChangedCallback(OnLabelProperyChanged)));

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
        private static void OnLabelProperyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var uc = source as UcCheckBtn;
            // A null Label clears the text, because the cast with as yields null.
            if (uc != null) uc.strLabel.Text = e.NewValue as string;
        }

        public static readonly System.Windows.DependencyProperty StateProperty =
            DependencyProperty.Register("State", typeof(bool?),
                typeof(UcCheckBtn), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnStatePropertyChanged)));

        public bool? State
        {
            get { return (bool?)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }
        private static void OnStatePropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var uc = source as UcCheckBtn;
            if (uc != null)
            {
                // As in BulletGlass, the value is written back unchanged, and a null is stored as
                // null without replacing any binding.
                uc.SetCurrentValue(StateProperty, e.NewValue as bool?);
                if (e.NewValue == null)
                {
                    uc.SetCurrentValue(StateProperty, null);
                }
            }
        }

        /// <summary>
        /// The type is nullable, so null is accepted, but the default is Left.
        /// </summary>
        public static readonly System.Windows.DependencyProperty TextHorizontalAlignmentProperty =
            DependencyProperty.Register("TextHorizontalAlignment", typeof(HorizontalAlignment?),
                typeof(UcCheckBtn), new FrameworkPropertyMetadata(HorizontalAlignment.Left, new PropertyChangedCallback(OnTextAlignmentChanged)));

        public HorizontalAlignment? TextHorizontalAlignment
        {
            get { return (HorizontalAlignment?)GetValue(TextHorizontalAlignmentProperty); }
            set { SetValue(TextHorizontalAlignmentProperty, value); }
        }
        private static void OnTextAlignmentChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var uc = source as UcCheckBtn;
            // A null value, or anything that is not a HorizontalAlignment, is written back as
            // null.
            if (uc != null) uc.SetCurrentValue(TextHorizontalAlignmentProperty, e.NewValue as HorizontalAlignment?);
        }

        public UcCheckBtn()
        {
            InitializeComponent();
        }
    }
}
