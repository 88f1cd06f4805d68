/*
 * A text box that stays read-only until the user double-clicks it with the left button, which
 * unlocks it and selects all text. Pressing Return writes the text to its binding source and locks
 * it again, and losing keyboard focus also locks it. While locked, any selection is collapsed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Sydefen.UI.UserManagementControl.Controls
{
    public class DoubleClickEditTextBox : TextBox
    {
        static DoubleClickEditTextBox()
        {
            // Points the default style key at this type, so a style keyed to
            // DoubleClickEditTextBox is used instead of the plain TextBox style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DoubleClickEditTextBox), new FrameworkPropertyMetadata(typeof(DoubleClickEditTextBox)));
        }

        public DoubleClickEditTextBox() : base()
        {
            IsReadOnly = true;
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs args)
        {
            base.OnMouseDoubleClick(args);
            if (args.ChangedButton != System.Windows.Input.MouseButton.Left)
            {
                return;
            }

            IsReadOnly = false;
            SelectAll();
        }

        protected override void OnLostKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs args)
        {
            base.OnLostKeyboardFocus(args);
            args.Handled = true;
            IsReadOnly = true;
        }

        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs args)
        {
            base.OnKeyDown(args);
            if (IsReadOnly)
            {
                return;
            }

            if (args.Key != Key.Return)
            {
                return;
            }
            // Return is marked handled. The current text is pushed to the bound source right away,
            // unless the binding is detached. With no binding, nothing is written.
            args.Handled = true;
            BindingExpression be = GetBindingExpression(TextProperty);
            if (be != null && be.Status != BindingStatus.Detached)
            {
                be.UpdateSource();
            }

            // The selection is collapsed before locking, so the text does not stay highlighted
            // once read-only.
            this.SelectionLength = 0;
            IsReadOnly = true;
        }

        protected override void OnSelectionChanged(RoutedEventArgs args)
        {
            base.OnSelectionChanged(args);

            // While read-only, any selection made by clicking or dragging is reset to zero length,
            // so text can only be selected through the double-click path.
            if (IsReadOnly)
            {
                if (SelectionLength != 0)
                {
                    args.Handled = true;
                    SelectionLength = 0;
                }
            }
        }
    }
}
