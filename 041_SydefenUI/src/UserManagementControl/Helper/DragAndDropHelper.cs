/*
 * Attached properties turn an ItemsControl into a drag source, a drop target or both, and one
 * shared instance handles the mouse and drag events of all of them. A left mouse-down records the
 * source control, the item container under the pointer, the owning window and the screen start
 * point. It also picks the dragged data: the ListBox selection, or the container's DataContext for
 * other ItemsControls. Moving far enough starts a drag carrying that data under the custom format
 * "DragAndDropHelper", and a DraggedAdorner follows the pointer. Targets accept the drop only when
 * the DataContext under the pointer is an IDropTargetItem whose CanDrop agrees, and then call
 * Drop.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Input;
using Sydefen.Definitions;
using Sydefen.UI.DragDropListBox;
using Sydefen.UI.UserManagementControl.Contracts;
using Sydefen.UI.UserManagementControl.Model;

namespace Sydefen.UI.UserManagementControl.Helper
{
    public class DragAndDropHelper
    {
        public static readonly DependencyProperty IsDragSourceProperty =
            DependencyProperty.RegisterAttached(
                                                "IsDragSource",
                                                typeof(bool),
                                                typeof(DragAndDropHelper),
                                                new PropertyMetadata(
                                                                     false,
                                                                     HandleIsDragSourceChanged
                                                                    )
                                               );

        public static readonly DependencyProperty IsDropTargetProperty =
            DependencyProperty.RegisterAttached(
                                                "IsDropTarget",
                                                typeof(bool),
                                                typeof(DragAndDropHelper),
                                                new PropertyMetadata(
                                                                     false,
                                                                     HandleIsDropTargetChanged
                                                                    )
                                               );

        public static readonly DependencyProperty DragAdornerTemplateProperty =
            DependencyProperty.RegisterAttached(
                                                "DragAdornerTemplate",
                                                typeof(DataTemplate),
                                                typeof(DragAndDropHelper),
                                                new PropertyMetadata(
                                                                     null
                                                                    )
                                               );

        /// <summary>
        /// Lazily created single instance. Its non-static fields hold the state of the one drag in
        /// progress, shared by every source and target control.
        /// </summary>
        private static DragAndDropHelper _Instance;

        /// <summary>
        /// Screen coordinates of the mouse-down; null means no drag is armed.
        /// </summary>
        private Point? _InitialMousePosition;
        /// <summary>
        /// Static and shared by every source control; a ListBox sets it on selection change and on
        /// mouse down, other ItemsControls set it on mouse down.
        /// </summary>
        private static IDragAbleItem _DraggedData;
        private ItemsControl _SourceItemsControl;
        /// <summary>
        /// Window holding the source control. Its AllowDrop is raised for the duration of a drag
        /// and restored afterwards from _WindowAllowDropRestoreState.
        /// </summary>
        private Window _Window;
        private bool _WindowAllowDropRestoreState;
        /// <summary>
        /// Floating visual shown during a drag. It is created on first show and removed when the
        /// drag ends or leaves the window.
        /// </summary>
        private DraggedAdorner _DraggedAdorner;
        /// <summary>
        /// Item container under the mouse-down; for a TreeView this is the innermost TreeViewItem.
        /// </summary>
        private FrameworkElement _SourceItemContainer;
        /// <summary>
        /// Screen-space mouse-down point minus the container's top-left in window coordinates.
        /// ShowDraggedAdorner adds it to the pointer's movement.
        /// </summary>
        private Vector? _InitialMouseOffset;

        /// <summary>
        /// Created on first use by either property-changed callback. Because every control
        /// subscribes handlers of this same instance, the -= calls remove the same delegates.
        /// </summary>
        private static DragAndDropHelper Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new DragAndDropHelper();
                }

                return _Instance;
            }
        }

        public static void SetIsDropTarget(UIElement element, bool value)
        {
            element.SetValue(IsDropTargetProperty, value);
        }

        public static bool GetIsDropTarget(UIElement element)
        {
            return (bool)element.GetValue(IsDropTargetProperty);
        }

        public static void SetIsDragSource(ItemsControl element, bool value)
        {
            element.SetValue(IsDragSourceProperty, value);
        }

        public static void SetDragAdornerTemplate(UIElement element, DataTemplate value)
        {
            element.SetValue(DragAdornerTemplateProperty, value);
        }

        public static DataTemplate GetDragAdornerTemplate(UIElement element)
        {
            return (DataTemplate)element.GetValue(DragAdornerTemplateProperty);
        }

        public static bool GetIsDragSource(ItemsControl element)
        {
            return (bool)element.GetValue(IsDragSourceProperty);
        }

        /// <summary>
        /// True subscribes the three mouse handlers, plus SelectionChanged for a ListBox; false
        /// removes them. Elements that are not ItemsControls are ignored.
        /// </summary>
        private static void HandleIsDragSourceChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            if (dependencyObject is ItemsControl itemsControl)
            {
                if (Equals(args.NewValue, true))
                {
                    itemsControl.PreviewMouseLeftButtonDown += Instance.OnDragSourcePreviewMouseLeftButtonDown;
                    itemsControl.PreviewMouseLeftButtonUp += Instance.OnDragSourcePreviewMouseLeftButtonUp;
                    itemsControl.PreviewMouseMove += Instance.OnDragSourcePreviewMouseMove;

                    if ((itemsControl) is ListBox)
                    {
                        (itemsControl as ListBox).SelectionChanged += Instance.DragAndDropHelper_SelectionChanged;
                    }
                }
                else
                {
                    itemsControl.PreviewMouseLeftButtonDown -= Instance.OnDragSourcePreviewMouseLeftButtonDown;
                    itemsControl.PreviewMouseLeftButtonUp -= Instance.OnDragSourcePreviewMouseLeftButtonUp;
                    itemsControl.PreviewMouseMove -= Instance.OnDragSourcePreviewMouseMove;


                    if ((itemsControl) is ListBox)
                    {
                        (itemsControl as ListBox).SelectionChanged -= Instance.DragAndDropHelper_SelectionChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the selection of the sending ListBox; e is not used and may be null.
        /// </summary>
        private void DragAndDropHelper_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Passes the SelectedItems collection to a new DragableIList and makes that the shared
            // dragged data. If anything throws, for example when the sender is not a ListBox, the
            // error is traced and the earlier data is kept.
            DragableIList dragableItem = new DragableIList();
            try
            {
                dragableItem.Add((sender as ListBox).SelectedItems);
                _DraggedData = dragableItem;
            }
            catch (Exception excep)
            {
                SimpleTrace.Error(excep.ToString());
            }
        }

        /// <summary>
        /// True enables AllowDrop and subscribes the four preview drag handlers; false reverses
        /// both. Elements that are not ItemsControls are ignored.
        /// </summary>
        private static void HandleIsDropTargetChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            if (dependencyObject is ItemsControl itemsControl)
            {
                if (Equals(args.NewValue, true))
                {
                    itemsControl.AllowDrop = true;

                    itemsControl.PreviewDrop += Instance.OnDropTargetPreviewDrop;
                    itemsControl.PreviewDragEnter += Instance.OnDropTargetPreviewDragEnter;
                    itemsControl.PreviewDragOver += Instance.OnDropTargetPreviewDragOver;
                    itemsControl.PreviewDragLeave += Instance.OnDropTargetPreviewDragLeave;
                }
                else
                {
                    itemsControl.AllowDrop = false;

                    itemsControl.PreviewDrop -= Instance.OnDropTargetPreviewDrop;
                    itemsControl.PreviewDragEnter -= Instance.OnDropTargetPreviewDragEnter;
                    itemsControl.PreviewDragOver -= Instance.OnDropTargetPreviewDragOver;
                    itemsControl.PreviewDragLeave -= Instance.OnDropTargetPreviewDragLeave;
                }
            }
        }

        /// <summary>
        /// Sets Effects to None when the element under the pointer has no IDropTargetItem
        /// DataContext, when the data lacks the custom format, or when CanDrop refuses. Otherwise
        /// Effects is left as it arrived.
        /// </summary>
        private void DecideDropTarget(DragEventArgs args)
        {
            var visual = (args.OriginalSource as FrameworkElement);
            if (visual == null)
            {
                args.Effects = DragDropEffects.None;
                return;
            }

            var dropTarget = visual.DataContext as IDropTargetItem;
            if (dropTarget == null)
            {
                args.Effects = DragDropEffects.None;
                return;
            }

            // The source and every target use the same format name, so they read and write the
            // same payload.
            var dragDropFormat = DataFormats.GetDataFormat("DragAndDropHelper");
            var dragAbleItem = args.Data.GetData(dragDropFormat.Name) as IDragAbleItem;

            if (dragAbleItem == null)
            {
                args.Effects = DragDropEffects.None;
                return;
            }
            if (!dropTarget.CanDrop(dragAbleItem))
            {
                args.Effects = DragDropEffects.None;
                return;
            }
        }

        /// <summary>
        /// Starts the drag once mouse-down has armed it and the pointer has moved far enough.
        /// DoDragDrop blocks until the drop or cancel; after that the window is restored, the
        /// adorner removed and the drag state cleared.
        /// </summary>
        private void OnDragSourcePreviewMouseMove(object sender, MouseEventArgs args)
        {
            try
            {
                if (_DraggedData == null)
                {
                    return;
                }

                if (_SourceItemsControl == null)
                {
                    return;
                }

                if (_InitialMousePosition == null)
                {
                    return;
                }
                if (_Window == null)
                {
                    return;
                }

                // Distance is the larger of the horizontal and vertical screen offsets. From
                // (100,100), a move to (106,111) gives max(6,11)=11 and starts the drag; a move to
                // (106,109) gives 9 and waits.
                var position = _SourceItemsControl.PointToScreen(args.GetPosition(_SourceItemsControl));
                var distance = Math.Max(Math.Abs(position.X - _InitialMousePosition.Value.X), Math.Abs(position.Y - _InitialMousePosition.Value.Y));
                if (distance < 10.0)
                {
                    return;
                }
                var dragDropFormat = DataFormats.GetDataFormat("DragAndDropHelper");
                DataObject dataObj = new DataObject(dragDropFormat.Name, _DraggedData);

                _InitialMouseOffset = _InitialMousePosition - _SourceItemContainer.TranslatePoint(new Point(0, 0), _Window);
                // The window becomes a drop area for the drag, so its DragEnter, DragOver and
                // DragLeave handlers can move the adorner outside the drop targets.
                _WindowAllowDropRestoreState = _Window.AllowDrop;
                _Window.AllowDrop = true;
                _Window.DragEnter += OnWindowDragEnter;
                _Window.DragOver += OnWindowDragOver;
                _Window.DragLeave += OnWindowDragLeave;

                // Only the Link effect is offered, and the call returns only when the drag ends.
                DragDropEffects effects = DragDrop.DoDragDrop((DependencyObject)sender, dataObj, DragDropEffects.Link);

                _Window.AllowDrop = _WindowAllowDropRestoreState;
                _Window.DragEnter -= OnWindowDragEnter;
                _Window.DragOver -= OnWindowDragOver;
                _Window.DragLeave -= OnWindowDragLeave;

                RemoveDraggedAdorner();


                // Clears source, start point and dragged data, so later moves do nothing until a
                // new mouse-down.
                OnDragSourcePreviewMouseLeftButtonUp(this, null);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Disarms the drag; also called directly with null args after a drag or when no window is
        /// found. _Window, _SourceItemContainer and _InitialMouseOffset keep their values.
        /// </summary>
        private void OnDragSourcePreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs args)
        {
            _SourceItemsControl = null;
            _InitialMousePosition = null;
            _DraggedData = null;
        }

        private void OnDragSourcePreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs args)
        {
            try
            {
                _SourceItemsControl = sender as ItemsControl;

                if (_SourceItemsControl == null)
                {
                    return;
                }

                Visual visual = args.OriginalSource as Visual;

                if (visual == null)
                {
                    return;
                }

                // ContainerFromElement returns this control's item container that holds the
                // clicked element, or null when the click is outside any item.
                _SourceItemContainer = _SourceItemsControl.ContainerFromElement(visual) as FrameworkElement;

                // A TreeView returns its top-level TreeViewItem here, so the search continues down
                // through nested items.
                if (_SourceItemContainer is TreeViewItem)
                {
                    _SourceItemContainer = GetItemContainerRecursive(_SourceItemContainer, visual);
                }

                //Für ItemsControl und nicht für Listbox (Listbox macht über SelectionChanged => .selectedItem)
                if (!(_SourceItemsControl is ListBox))
                {
                    if (_SourceItemContainer != null)
                    {
                        _DraggedData = _SourceItemContainer.DataContext as IDragAbleItem;
                    }
                }
                else
                {
                    // A ListBox takes its data from its selection. It is read here at mouse-down,
                    // and SelectionChanged refreshes it if the click changes the selection.
                    DragAndDropHelper_SelectionChanged(_SourceItemsControl, null);
                }

                _Window = Window.GetWindow(_SourceItemsControl);

                if (_Window == null)
                {
                    // Without a window there is nothing to host the adorner or the window drag
                    // handlers, so the drag is disarmed.
                    OnDragSourcePreviewMouseLeftButtonUp(this, null);
                    return;
                }

                // Stored in screen coordinates, so later moves can be compared to it wherever the
                // pointer is.
                _InitialMousePosition = _SourceItemsControl.PointToScreen(args.GetPosition(_SourceItemsControl));
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// Descends through nested TreeViewItems, each time asking the current item for the child
        /// container holding the clicked element, and returns the deepest one found. An item that
        /// is not a TreeViewItem comes back unchanged.
        /// </summary>
        private FrameworkElement GetItemContainerRecursive(FrameworkElement item, Visual visual)
        {

            TreeViewItem itemAsTvItem = item as TreeViewItem;
            if (itemAsTvItem == null)
            {
                return item;
            }

            TreeViewItem container = itemAsTvItem.ContainerFromElement(visual) as TreeViewItem;

            if (container != null)
            {
                return GetItemContainerRecursive(container, visual);
            }

            return itemAsTvItem;
        }

        /// <summary>
        /// Completes a drop only for the custom payload and an IDropTargetItem under the pointer.
        /// In any other case it returns without marking the event handled.
        /// </summary>
        private void OnDropTargetPreviewDrop(object sender, DragEventArgs args)
        {
            try
            {
                var visual = (args.OriginalSource as FrameworkElement);
                if (visual == null)
                {
                    return;
                }

                var dropTarget = visual.DataContext as IDropTargetItem;
                if (dropTarget == null)
                {
                    return;
                }

                var dragDropFormat = DataFormats.GetDataFormat("DragAndDropHelper");
                var dragAbleItem = args.Data.GetData(dragDropFormat.Name) as IDragAbleItem;

                if (dragAbleItem == null)
                {
                    return;
                }

                // The dragged item is told first, then the target receives it; afterwards a
                // ListBox source has its selection cleared.
                dragAbleItem.OnDropped();
                dropTarget.Drop(dragAbleItem);

                (_SourceItemsControl as ListBox)?.SelectedItems.Clear();

                // Marking the preview event handled stops the bubbling Drop handlers from running
                // for this drop.
                args.Handled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// DragEnter and DragOver on a target both decide the effect and move the adorner. The
        /// position is taken relative to _Window, the source's window.
        /// </summary>
        private void OnDropTargetPreviewDragOver(object sender, DragEventArgs args)
        {
            try
            {
                var dragDropFormat = DataFormats.GetDataFormat("DragAndDropHelper");
                object tempDraggedData = args.Data.GetData(dragDropFormat.Name);

                DecideDropTarget(args);

                if (tempDraggedData != null)
                {
                    ShowDraggedAdorner(args.GetPosition(_Window));
                }

                args.Handled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Only marked handled; the adorner stays until the window-level leave or the end of the
        /// drag.
        /// </summary>
        private void OnDropTargetPreviewDragLeave(object sender, DragEventArgs args)
        {
            args.Handled = true;
        }

        private void OnDropTargetPreviewDragEnter(object sender, DragEventArgs args)
        {
            try
            {
                var dragDropFormat = DataFormats.GetDataFormat("DragAndDropHelper");
                object tempDraggedData = args.Data.GetData(dragDropFormat.Name);

                DecideDropTarget(args);

                if (tempDraggedData != null)
                {
                    ShowDraggedAdorner(args.GetPosition(_Window));
                }

                args.Handled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// The window-level handlers are attached only while a drag runs. Leaving the window
        /// removes the adorner, and ShowDraggedAdorner builds a new one if the pointer comes back.
        /// </summary>
        private void OnWindowDragLeave(object sender, DragEventArgs e)
        {
            try
            {
                var window = sender as Window;

                if (window == null)
                {
                    return;
                }

                RemoveDraggedAdorner();

                e.Handled = true;

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void OnWindowDragOver(object sender, DragEventArgs e)
        {
            try
            {
                var window = sender as Window;

                if (window == null)
                {
                    return;
                }

                ShowDraggedAdorner(e.GetPosition(window));

                // Wherever this window handler runs, the drop is refused, while the adorner still
                // follows the pointer.
                e.Effects = DragDropEffects.None;

                e.Handled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void OnWindowDragEnter(object sender, DragEventArgs e)
        {
            try
            {
                var window = sender as Window;

                if (window == null)
                {
                    return;
                }

                ShowDraggedAdorner(e.GetPosition(window));

                e.Effects = DragDropEffects.None;

                e.Handled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Returns while no drag is armed. The adorner is created lazily on the source control's
        /// adorner layer, using the source's DragAdornerTemplate.
        /// </summary>
        private void ShowDraggedAdorner(Point currentPosition)
        {
            if (_InitialMousePosition == null)
            {
                return;
            }

            if (_SourceItemsControl == null)
            {
                return;
            }

            if (_DraggedAdorner == null)
            {
                var adornerLayer = AdornerLayer.GetAdornerLayer(_SourceItemsControl);

                if (adornerLayer == null)
                {
                    return;
                }

                _DraggedAdorner = new DraggedAdorner(_DraggedData, GetDragAdornerTemplate(_SourceItemsControl), _SourceItemContainer, adornerLayer);
            }
            // Position is pointer minus start plus offset. With start (500,300), offset (40,10)
            // and the pointer at (520,330), the result is (520-500+40, 330-300+10) = (60,40).
            _DraggedAdorner.SetPosition(currentPosition.X - _InitialMousePosition.Value.X + _InitialMouseOffset.Value.X, currentPosition.Y - _InitialMousePosition.Value.Y + _InitialMouseOffset.Value.Y);

        }
        /// <summary>
        /// Detaching and nulling lets the next ShowDraggedAdorner build a fresh adorner.
        /// </summary>
        private void RemoveDraggedAdorner()
        {
            if (_DraggedAdorner != null)
            {
                _DraggedAdorner.Detach();
                _DraggedAdorner = null;
            }
        }
    }
}
