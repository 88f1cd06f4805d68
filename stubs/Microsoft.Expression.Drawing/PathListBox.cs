// Stand-in for Microsoft.Expression.Controls.PathListBox, written from the project's calls: a list box of items. The
// Blend control lays its items along layout paths; the project sets none, so the items are laid in a row that wraps.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/controls", "Microsoft.Expression.Controls")]

namespace Microsoft.Expression.Controls
{
    public class PathListBox : ListBox
    {
        public PathListBox()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(WrapPanel)));
            ScrollViewer.SetHorizontalScrollBarVisibility(this, ScrollBarVisibility.Disabled);
        }
    }
}
