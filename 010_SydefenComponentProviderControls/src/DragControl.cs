/*
 * Serves as a Thumb drag handle that, once loaded, gets two values from the model behind its
 * EditorWrapperControl data context: its corner radius and its reflection flag. It gets its drag
 * area height from that wrapper's Height through DragAreaHeightConverter. The reflection flag goes
 * to the converter as its parameter, so each change of the flag rebuilds the height binding. Until
 * loading, the dependency properties keep their defaults of 0, false and 50.
 */
using Sydefen.Utils.WpfUtils;

using System.Windows;
using System.Windows.Data;

namespace Sydefen.ComponentProvider.ControlsBase.WPF
{
    public class DragControl : System.Windows.Controls.Primitives.Thumb
    {
        #region Ctor && Loaded/Unloaded

        public DragControl()
        {
            this.IsTabStop = false;

            // Bindings are made on Loaded, when the inherited DataContext is in place in the tree.
            this.Loaded += new RoutedEventHandler(DragControl_Loaded);
        }

        private void DragControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The DataContext must be an EditorWrapperControl or the cast throws. The source is
            // that wrapper's own DataContext, so the path CornerRadius resolves against the
            // wrapped model, not the wrapper.
            var cornerRadiusBinding = new Binding("CornerRadius");
            cornerRadiusBinding.Source = ((EditorWrapperControl)this.DataContext).DataContext;
            cornerRadiusBinding.FallbackValue = 0; // don't use another type if required
            this.SetBinding(CornerRadiusProperty, cornerRadiusBinding);

            // Set before the height binding, so IsReflectionVisible, read below as converter
            // parameter, can already hold the bound value rather than the default false.
            Binding isreflaectionVisibleBinding = new Binding("Effect.IsRefelectionOn");
            isreflaectionVisibleBinding.Source = ((EditorWrapperControl)this.DataContext).DataContext;
            isreflaectionVisibleBinding.FallbackValue = false;  // don't use another type if required
            this.SetBinding(IsReflectionVisibleProperty, isreflaectionVisibleBinding);

            // Unlike the two bindings above, the source here is the wrapper itself, so Height is
            // the wrapper's height. ConverterParameter is a plain value captured now, not bound,
            // which is why the binding is replaced whenever the flag changes.
            _DragAreaHeightBinding = new Binding("Height");
            _DragAreaHeightBinding.Source = this.DataContext;
            _DragAreaHeightBinding.ConverterParameter = IsReflectionVisible;
            _DragAreaHeightBinding.Converter = new DragAreaHeightConverter();
            this.SetBinding(DragAreaHeightProperty, _DragAreaHeightBinding);
        }

        #endregion Ctor && Loaded/Unloaded

        public bool IsReflectionVisible
        {
            get { return (bool)GetValue(IsReflectionVisibleProperty); }
            set { SetValue(IsReflectionVisibleProperty, value); }
        }

        public static readonly DependencyProperty IsReflectionVisibleProperty =
                DependencyProperty.Register("IsReflectionVisible", typeof(bool), typeof(DragControl),
                        new FrameworkPropertyMetadata((bool)false, new PropertyChangedCallback(OnIsReflectionVisibleChangedDP)));

        private static void OnIsReflectionVisibleChangedDP(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as DragControl).OnIsReflectionVisibleChanged(args);
        }

        /// <summary>
        /// Before loading nothing is done, because the Loaded handler builds the height binding
        /// with whatever flag value is current then.
        /// </summary>
        private void OnIsReflectionVisibleChanged(DependencyPropertyChangedEventArgs args)
        {
            if (this.IsLoaded)
            {
                if (_DragAreaHeightBinding != null)
                {
                    // Drops the old expression, which still carries the previous flag as
                    // parameter. The new binding reads the new value, e.g. after a change from
                    // false to true the converter sees true.
                    BindingOperations.ClearBinding(this, DragAreaHeightProperty);
                    _DragAreaHeightBinding = null;
                }

                _DragAreaHeightBinding = new Binding("Height");
                _DragAreaHeightBinding.Source = this.DataContext;
                _DragAreaHeightBinding.ConverterParameter = IsReflectionVisible;
                _DragAreaHeightBinding.Converter = new DragAreaHeightConverter();
                this.SetBinding(DragAreaHeightProperty, _DragAreaHeightBinding);
            }
        }

        public int CornerRadius
        {
            get { return (int)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public int DragAreaHeight
        {
            get { return (int)GetValue(DragAreaHeightProperty); }
            set { SetValue(DragAreaHeightProperty, value); }
        }

        /// <summary>
        /// Both properties are declared int, so bound source values and converter results must
        /// convert to int. The fallback of 0 in the Loaded handler matches this type.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(int), typeof(DragControl), new FrameworkPropertyMetadata((int)0));

        /// <summary>
        /// Stays at 50 until the Loaded handler binds it.
        /// </summary>
        public static readonly DependencyProperty DragAreaHeightProperty =
            DependencyProperty.Register("DragAreaHeight", typeof(int), typeof(DragControl), new FrameworkPropertyMetadata((int)50));

        /// <summary>
        /// Keeps the active height binding so it can be cleared and rebuilt on a flag change; null
        /// until loaded.
        /// </summary>
        private Binding _DragAreaHeightBinding;
    }
}
