// Stand-in for DevExpress.Xpf.Bars, written from the project's calls: bar items are WPF buttons, bars are WPF tool
// bars, a popup menu is a context menu, and a BarManager puts its bars in a tool bar tray above its content.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Bars
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : RoutedEventArgs
    {
        public ItemClickEventArgs(BarItem item) : base(BarItem.ItemClickEvent, item) { Item = item; }
        public BarItem Item { get; }
    }

    public enum GlyphSize { Default, Small, Large, Custom }
    public enum BarItemDisplayMode { Default, Content, ContentAndGlyph }

    /// <summary>A command button of a bar; a click runs its Command and raises the bubbling ItemClick event.</summary>
    public class BarItem : Button
    {
        public static readonly RoutedEvent ItemClickEvent = EventManager.RegisterRoutedEvent("ItemClick", RoutingStrategy.Bubble, typeof(ItemClickEventHandler), typeof(BarItem));
        public static readonly DependencyProperty GlyphProperty = DependencyProperty.Register("Glyph", typeof(ImageSource), typeof(BarItem));

        public event ItemClickEventHandler ItemClick { add { AddHandler(ItemClickEvent, value); } remove { RemoveHandler(ItemClickEvent, value); } }

        /// <summary>Shown or collapsed, settable unlike UIElement.IsVisible.</summary>
        public new bool IsVisible { get { return Visibility == Visibility.Visible; } set { Visibility = value ? Visibility.Visible : Visibility.Collapsed; } }

        public ImageSource Glyph { get { return (ImageSource)GetValue(GlyphProperty); } set { SetValue(GlyphProperty, value); } }
        public ImageSource LargeGlyph { get; set; }
        public GlyphSize GlyphSize { get; set; }
        public string KeyGestureHelpText { get { return ToolTip as string; } set { ToolTip = value; } }

        protected override void OnClick() { base.OnClick(); RaiseEvent(new ItemClickEventArgs(this)); }
    }

    public class BarButtonItem : BarItem { }

    public class BarCheckItem : BarItem
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool?), typeof(BarCheckItem),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((BarCheckItem)d).FontWeight = true.Equals(e.NewValue) ? FontWeights.Bold : FontWeights.Normal));

        public bool? IsChecked { get { return (bool?)GetValue(IsCheckedProperty); } set { SetValue(IsCheckedProperty, value); } }

        protected override void OnClick() { IsChecked = IsChecked != true; base.OnClick(); }
    }

    /// <summary>A caption in a bar; it takes no clicks.</summary>
    public class BarStaticItem : BarItem
    {
        public BarStaticItem() { Focusable = false; IsHitTestVisible = false; }
        public BarItemDisplayMode ItemAppearance { get; set; }
    }

    /// <summary>A button that opens its PopupControl when it has no command of its own; a right click always does.</summary>
    public class BarSplitButtonItem : BarButtonItem
    {
        public PopupMenu PopupControl { get { return ContextMenu as PopupMenu; } set { ContextMenu = value; } }

        protected override void OnClick()
        {
            if (Command == null && PopupControl != null) { PopupControl.PlacementTarget = this; PopupControl.Placement = PlacementMode.Bottom; PopupControl.IsOpen = true; }
            base.OnClick();
        }
    }

    /// <summary>An editor in a bar, made from EditSettings; its EditValue is the editor's.</summary>
    public class BarEditItem : BarItem
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register("EditValue", typeof(object), typeof(BarEditItem),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => { var edit = ((BarEditItem)d).Content as DevExpress.Xpf.Editors.BaseEdit; if (edit != null) edit.EditValue = e.NewValue; }));

        private BaseEditSettings _EditSettings;

        public BarEditItem() { Template = new ControlTemplate(typeof(BarEditItem)) { VisualTree = new FrameworkElementFactory(typeof(ContentPresenter)) }; }

        public object EditValue { get { return GetValue(EditValueProperty); } set { SetValue(EditValueProperty, value); } }
        public double EditWidth { get; set; } = double.NaN;

        public BaseEditSettings EditSettings
        {
            get { return _EditSettings; }
            set
            {
                _EditSettings = value;
                var edit = value?.CreateEditor();
                if (edit == null) return;
                edit.Width = EditWidth;
                edit.EditValue = EditValue;
                edit.EditValueChanged += (s, e) => { EditValue = e.NewValue; DevExpress.Xpf.RichEdit.RichEditUICommand.PendingValue = e.NewValue; if (Command != null && Command.CanExecute(CommandParameter)) Command.Execute(CommandParameter); };
                Content = edit;
            }
        }
    }

    public class BarItemSeparator : Separator { }

    public class PopupMenu : ContextMenu { }

    public class ToolBarControl : ToolBar
    {
        public bool AllowCustomizationMenu { get; set; }
        public bool AllowQuickCustomization { get; set; }
        public bool RotateWhenVertical { get; set; }
    }

    /// <summary>Holds tool bars; Stretch lets the only bar fill the width.</summary>
    public class BarContainerControl : ContentControl
    {
        public bool Stretch { get; set; }
        public bool ShowDragWidget { get; set; }
        public bool FloatOnDoubleClick { get; set; }
    }

    public enum BarContainerType { None, Top, Bottom, Left, Right, Floating }

    public class BarDockInfo : DependencyObject
    {
        public BarContainerType ContainerType { get; set; } = BarContainerType.Top;
    }

    /// <summary>A place in a bar for the item of BarManager.Items named BarItemName.</summary>
    public abstract class BarItemLink : DependencyObject
    {
        public string BarItemName { get; set; }
    }

    public class BarButtonItemLink : BarItemLink { }
    public class BarCheckItemLink : BarItemLink { }
    public class BarEditItemLink : BarItemLink { }
    public class BarSplitButtonItemLink : BarItemLink { }

    public class Bar : DependencyObject
    {
        public Bar() { ItemLinks = new ObservableCollection<BarItemLink>(); }
        public string Caption { get; set; }
        public BarDockInfo DockInfo { get; set; }
        public ObservableCollection<BarItemLink> ItemLinks { get; }
    }

    /// <summary>Lays its bars, each a tool bar with the linked items, in a tray docked to the side each bar names.</summary>
    [ContentProperty("Child")]
    public class BarManager : DockPanel
    {
        private UIElement _Child;

        public BarManager()
        {
            Items = new ObservableCollection<BarItem>();
            Bars = new ObservableCollection<Bar>();
        }

        public ObservableCollection<BarItem> Items { get; }
        public ObservableCollection<Bar> Bars { get; }
        public UIElement Child { get { return _Child; } set { if (_Child != null) Children.Remove(_Child); _Child = value; if (value != null) Children.Add(value); } }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            foreach (var group in Bars.GroupBy(b => b.DockInfo?.ContainerType ?? BarContainerType.Top))
            {
                var tray = new ToolBarTray();
                if (group.Key == BarContainerType.Left || group.Key == BarContainerType.Right) tray.Orientation = Orientation.Vertical;
                foreach (var bar in group)
                {
                    var toolBar = new ToolBar { Header = null, ToolTip = bar.Caption };
                    foreach (var link in bar.ItemLinks)
                    {
                        var item = Items.FirstOrDefault(i => i.Name == link.BarItemName);
                        if (item != null && item.Parent == null) toolBar.Items.Add(item);
                    }
                    tray.ToolBars.Add(toolBar);
                }
                SetDock(tray, group.Key == BarContainerType.Bottom ? Dock.Bottom : group.Key == BarContainerType.Left ? Dock.Left : group.Key == BarContainerType.Right ? Dock.Right : Dock.Top);
                Children.Insert(0, tray);
            }
        }
    }
}
