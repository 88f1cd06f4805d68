/*
 * Text box that also writes its bound Text back to the source when Return is pressed, whatever the
 * binding's own update trigger is.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Sydefen.Editors.BrushEditor.ColorPicker
{
    public class BindOnEnterTextBox : TextBox
    {
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.Key == Key.Return)
            {
                BindingExpression bindingExpression = BindingOperations.GetBindingExpression(this, TextBox.TextProperty);

                // The expression is null when Text is unbound, and then Return does nothing extra.
                if (bindingExpression != null)
                {
                    bindingExpression.UpdateSource();
                }
            }
        }
    }
}
