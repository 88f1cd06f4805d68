/*
 * Text box that writes its Text binding back to the source when Return is pressed, after the base
 * key handling has run; if Text has no binding, Return does nothing extra.
 */
namespace Sydefen.Editor.WpfControls.ColorPicker
{
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;

    public class BindOnEnterTextBox : TextBox
    {
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == Key.Return)
            {
                BindingExpression be = BindingOperations.GetBindingExpression(this, TextProperty);
                if (be != null)
                {
                    be.UpdateSource();
                }
            }
        }
    }
}
