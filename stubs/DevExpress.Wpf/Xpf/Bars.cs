// Stand-in for DevExpress.Xpf.Bars, written from the project's calls: bar items are WPF buttons inside a ToolBar.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Bars
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : RoutedEventArgs
    {
        public ItemClickEventArgs(BarItem item) : base(BarItem.ItemClickEvent, item) { Item = item; }
        public BarItem Item { get; }
    }

    /// <summary>A command button of a bar; a click raises the bubbling ItemClick event.</summary>
    public class BarItem : Button
    {
        public static readonly RoutedEvent ItemClickEvent = EventManager.RegisterRoutedEvent("ItemClick", RoutingStrategy.Bubble, typeof(ItemClickEventHandler), typeof(BarItem));

        public event ItemClickEventHandler ItemClick { add { AddHandler(ItemClickEvent, value); } remove { RemoveHandler(ItemClickEvent, value); } }

        /// <summary>Shown or collapsed, settable unlike UIElement.IsVisible.</summary>
        public new bool IsVisible { get { return Visibility == Visibility.Visible; } set { Visibility = value ? Visibility.Visible : Visibility.Collapsed; } }

        protected override void OnClick() { base.OnClick(); RaiseEvent(new ItemClickEventArgs(this)); }
    }

    public class BarButtonItem : BarItem { }
}
