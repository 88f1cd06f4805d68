/*
 * Code-behind for a WPF user control that hosts two SciChart surfaces: a live chart (SciChart with
 * SciChartOverview) and a database query-result chart (SciChartQueryResult with
 * DbSciChartOverview), plus DevExpress grids listing their channels. Most handlers read the
 * clicked control's Tag string and either change chart modifiers, axes and annotations directly,
 * or pass the Tag or a mode to a relay command on the PlotterViewModel found in DataContext. Each
 * handler that needs the view model reads DataContext again when it runs, so a view model assigned
 * after construction is still reached. Toggle buttons inside the panels in GroupStackPanels act as
 * one-of-many groups: their handlers are attached on Loaded and detached on Unloaded. Dispose
 * clears the database chart through the view model, then the y-axes, and then removes the chart
 * names from the name scope.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using SciChart;
using SciChart.Charting;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Visuals.Axes;

using DevExpress.Xpf.Core;
using System.Windows.Controls.Primitives;
using SciChart.Charting.Numerics.TickProviders;
using DevExpress.Xpf.Grid;
using DevExpress.Utils;
using DevExpress.Xpf.Editors;
using Sydefen.Components.Resources.Classes;

using Sydefen.ComponentModel;
using Sydefen.ComponentProvider.ViewModelVisible.Plotter;
using Sydefen.Definitions.Plotter;
using Sydefen.Definitions;
using Sydefen.Components.Resources;
using Sydefen.Components.Resources.ExtensionClasses;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Plotter
{
    /// <summary>
    /// Interaction logic for PlotterControlUC.xaml
    /// </summary>
    public partial class PlotterControlUC : UserControl, IDisposable
    {
        private PlotterViewModel vm;
        /// <summary>
        /// Maps a toolbar button's Tag to the SciChart annotation type it creates. The annotation
        /// handlers also build a style key from the type name, so Tag "BoxAnnotation" gives
        /// typeof(BoxAnnotation) and looks up the resource "BoxAnnotationStyle". A Tag that is
        /// missing from this table throws KeyNotFoundException at the lookup.
        /// </summary>
        readonly IDictionary<string, Type> _annotationTypes = new Dictionary<string, Type>() {
       {   "LineAnnotation",             typeof(LineAnnotation)},
       {   "LineArrowAnnotation",       typeof (LineArrowAnnotation) },
       {   "TextAnnotation",           typeof ( TextAnnotation) },
       {   "BoxAnnotation",              typeof (BoxAnnotation) },
       {   "HorizontalLineAnnotation",typeof (HorizontalLineAnnotation) },
       {   "VerticalLineAnnotation",  typeof ( VerticalLineAnnotation) },
       {   "AxisMarkerAnnotation",   typeof ( AxisMarkerAnnotation)} };
        // Handy list of StackPanels that are in a group and cascade their group selection.
        private List<StackPanel> GroupStackPanels = new List<StackPanel>();

        // Track whether all channels have been made visible or invisible with a click
        bool bAllVisible = true;
        /// <summary>
        /// Constructor
        /// </summary>
        public PlotterControlUC()
        {
            // InitializeComponent has to run first, because it creates the named panels and charts
            // that the following calls use.
            InitializeComponent();

            // This only fills the list. Handlers are attached to the buttons later, in
            // UserControl_Loaded, once the children of each panel exist in the loaded tree.
            AddGroupStackPanelsToList();

            // Handlers that need the view model read DataContext again when they are called, and
            // OnYAxisAlignment and OnDbYAxisAlignment overwrite this field each time they run.
            vm = DataContext as PlotterViewModel;

        }

        /// <summary>
        /// Add all (handy) StackPanels that are in a group and cascade their group selection into a handy list
        /// </summary>
        private void AddGroupStackPanelsToList()
        {
            // Every panel added here must contain only ToggleButtons, because
            // GroupToggleButton_Checked casts each child of the panel to ToggleButton.
            GroupStackPanels.Add(YAxisAlignmentPanel);
            GroupStackPanels.Add(ChartTypePanel);
            GroupStackPanels.Add(ZoomDragPanel);
            GroupStackPanels.Add(DbZoomDragPanel);
            GroupStackPanels.Add(DbChartGroup);
            GroupStackPanels.Add(DbYAxisAlignmentPanel);
            GroupStackPanels.Add(DbAnnotationsPanel);
            GroupStackPanels.Add(AnnotationsPanel);
        }

        /// <summary>
        /// Iterate a (hand made) list of StackPanels that are in a group "or" that cascade their group selection.
        /// </summary>
        /// <param name="StackPanelList"></param>
        private void SubscribeStackPanelGroups(List<StackPanel> StackPanelList)
        {
            // Each handler is removed before it is added. WPF can raise Loaded more than once, for
            // example when the control is taken out of the tree and put back, so this keeps each
            // button at one attached handler for each event.
            try
            {
                foreach (StackPanel stackPanelItem in StackPanelList)
                {
                    foreach (var item in stackPanelItem.Children)
                    {
                        if (item is ToggleButton toggleButtonItem)
                        {
                            toggleButtonItem.Checked -= GroupToggleButton_Checked;
                            toggleButtonItem.Checked += GroupToggleButton_Checked;
                            // Click is handled as well as Checked. Clicking a button that is
                            // already checked would uncheck it and raise no Checked event, so the
                            // Click handler puts the check back and the group keeps one selected
                            // button.
                            toggleButtonItem.Click -= GroupToggleButton_Checked;
                            toggleButtonItem.Click += GroupToggleButton_Checked;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Only this control's ToString is logged here, not the exception. Panels that were
                // wired before the failure keep their handlers.
                SimpleTrace.DebugError(ToString());
            }

        }

        /// <summary>
        /// Iterate a (hand made) list of StackPanels that are in a group "or" that cascade their group selection.
        /// </summary>
        private void UnSubscribeStackPanelGroups(List<StackPanel> StackPanelList)
        {
            try
            {
                // Removing a handler that was never attached has no effect in .NET, so this method
                // can run even if Loaded never subscribed the buttons.
                foreach (StackPanel stackPanelItem in StackPanelList)
                {
                    foreach (var item in stackPanelItem.Children)
                    {
                        if (item is ToggleButton toggleButtonItem)
                        {
                            toggleButtonItem.Checked -= GroupToggleButton_Checked;
                            toggleButtonItem.Click -= GroupToggleButton_Checked;
                        }
                    }
                }

            }
            catch (Exception)
            {
                SimpleTrace.DebugError(ToString());
            }
        }

        /// <summary>
        /// Handle all (potentially grouped) events by cascading the toggled state to all toggle buttons in the parent panel.
        /// </summary>
        private void GroupToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The sender's parent StackPanel is taken to be the group. Suppose a panel holds
                // buttons A, B and C and the user clicks B: A becomes false, B becomes true and C
                // becomes false. Setting B to true again when it is already checked raises no
                // further Checked event, so the handler does not run again for it.
                ToggleButton toggleButtonItemSender = e.OriginalSource as ToggleButton;
                StackPanel stackPanelItemList = toggleButtonItemSender.Parent as StackPanel;

                // If a child is not a ToggleButton, the cast throws partway through the loop.
                // Siblings earlier in the loop keep their new state, and the catch only logs the
                // failure.
                foreach (var item in stackPanelItemList.Children)
                {
                    ((ToggleButton)item).IsChecked = item.Equals(toggleButtonItemSender);
                }
            }
            catch (Exception)
            {
                SimpleTrace.DebugError(ToString());
            }
        }

        /// <summary>
        /// Handler for updating the alias name.
        /// </summary>
        private void HandleChannelListHiddenEditor(object sender, EditorEventArgs e)
        {
            try
            {
                // Only edits to the "Name" column are passed on. Edits in any other column end
                // here and reach no command.
                if (e.Column.FieldName != "Name")
                    return;

                var channel = (PlotterChannelViewModel)e.Row;

                // The view model comes from the DataContext of the grid element that raised the
                // event, not from this control. If that DataContext is not a PlotterViewModel,
                // theVM is null, and the resulting exception is caught and logged.
                var theVM = ((FrameworkElement)e.Source).DataContext as PlotterViewModel;
                theVM.RelayCommandUpdateChannelName.Execute(channel);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());

            }

        }



        /// <summary>
        /// Rejects a channel colour that the view model reports as already in use by another
        /// channel. A value that is not a Color returns straight away and leaves e.IsValid as the
        /// grid set it. Any failure while walking from the cell editor to the row and the view
        /// model marks the value invalid rather than accepting it.
        /// </summary>
        private void ValidateChannelColor(object sender, GridCellValidationEventArgs e)
        {
            if (!(e.Value is Color))
                return;

            try
            {
                var source = ((CellEditor)e.Source).DataContext as GridCellData;
                var plotterViewModel = ((FrameworkElement)source.RowData.View).DataContext as PlotterViewModel;
                var plotterChannelViewModel = source.RowData.Row as PlotterChannelViewModel;

                e.IsValid = !plotterViewModel.IsDuplicateChannelColor(plotterChannelViewModel, (Color)e.Value);
            }
            catch
            {
                e.IsValid = false;

            }
        }

        /// <summary>
        /// Climbs the visual tree one parent at a time, recursively, and returns the first Window
        /// it finds. It returns null when it reaches the root without finding one, for example on
        /// an element that is not connected to a window.
        /// </summary>
        public static Window GetParentWindow(DependencyObject child)
        {
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            if (parentObject == null) return null;

            // return element if found otherwise continue search
            return parentObject is Window parent ? parent : GetParentWindow(parentObject);
        }
        private void CsvToClipboard()
        {
        }
        /// <summary>
        /// Handler for the copy button.
        /// </summary>
        private void HandleCopyButtonClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                CsvToClipboard();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());

            }

        }

        /// <summary>
        /// Handle Change on the CB Dropdown for the Themes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChartTypeDropDown_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                // SelectionChanged can be raised while the XAML is still loading, before the named
                // combo box has been assigned, so a null field or an empty selection just returns.
                if (ChartTypeDropDown == null)
                    return;

                if (ChartTypeDropDown.SelectedItem == null)
                    return;

                // The selected item is expected to be a SciChartThemes value, and its enum name is
                // used as the theme key. The same theme is then applied to all four chart surfaces
                // so that they stay visually consistent.
                var currentInsert = ((SciChartThemes)ChartTypeDropDown.SelectedItem).ToString();

                global::SciChart.Charting.ThemeManager.SetTheme(SciChart, currentInsert);
                global::SciChart.Charting.ThemeManager.SetTheme(SciChartQueryResult, currentInsert);
                global::SciChart.Charting.ThemeManager.SetTheme(SciChartOverview, currentInsert);
                global::SciChart.Charting.ThemeManager.SetTheme(DbSciChartOverview, currentInsert);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Events for Creating Sciart annotations
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAnnotationTypeChanged(object sender, RoutedEventArgs e)
        {
            // Any Tag that is not a key in _annotationTypes throws here. This handler has no
            // try/catch, unlike the database version below.
            string otag = (sender as System.Windows.Controls.Control).Tag.ToString();

            Type type = _annotationTypes[otag];
            var styleKey = string.Format("{0}Style", type.Name);

            // A matching style is applied only if this control's own Resources contain it.
            // Otherwise the previously set AnnotationStyle stays in place while the type changes.
            if (Resources.Contains(styleKey))
            {
                annotationCreation.AnnotationStyle = (System.Windows.Style)Resources[styleKey];
            }
            annotationCreation.AnnotationType = type;
        }

        private void OnAnnotationCreated(object sender, EventArgs e)
        {
            // Each annotation is made editable, including its text, as soon as it is drawn.
            if (annotationCreation.Annotation is AnnotationBase annotation)
            {
                annotation.IsEditable = true;
                annotation.CanEditText = true;
            }
            // Checking the pointer button sends the tool selection back to the pointer, through
            // the group behaviour, after every annotation is created.
            pointerButton.IsChecked = true;
        }
        /// <summary>
        /// Events for editing a chart
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnEditingEnabled(object sender, RoutedEventArgs e)
        {
            // Only the zoom modifier that matches the current zoom/drag toggle is turned on again,
            // so editing mode returns to whichever navigation the user last chose.
            if (btnZoomMode.IsChecked == true)
            {
                rubberBandXyZoomModifier.IsEnabled = true;
            }
            else
            {
                zoomPanModifier.IsEnabled = true;
            }


            // Navigation and annotation drawing are kept mutually exclusive: while navigation
            // modifiers are active, no new annotations are drawn, but existing ones become
            // editable.
            if (annotationCreation != null)
                annotationCreation.IsEnabled = false;

            foreach (var annotation in SciChart.Annotations)
            {
                annotation.IsEditable = true;
            }
        }

        /// <summary>
        /// The reverse of OnEditingEnabled: both navigation modifiers are turned off and annotation
        /// drawing is turned back on. It does not change whether the existing annotations are
        /// editable.
        /// </summary>
        private void OnEditDisabled(object sender, RoutedEventArgs e)
        {
            zoomPanModifier.IsEnabled = false;
            rubberBandXyZoomModifier.IsEnabled = false;
            annotationCreation.IsEnabled = true;
        }

        private void OnDeleteSelectedAnnotationsClick(object sender, RoutedEventArgs e)
        {
            // ToList takes a copy of the selection first, because removing items from Annotations
            // while enumerating that same collection would throw.
            List<IAnnotation> selectedAnnotations = SciChart.Annotations.Where(annotation => annotation.IsSelected)
                                                                     .ToList();
            foreach (var annotation in selectedAnnotations)
            {
                SciChart.Annotations.Remove(annotation);
            }
        }

        /// <summary>
        /// Event for blue group tagging 2D/Area/Stepline etc.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnChartTypeChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // The button's Tag, such as a chart-style name, is passed unchanged to the view
                // model, which performs the actual chart-type switch.
                string Tag = (sender as System.Windows.Controls.Control).Tag.ToString();
                var vm = DataContext as PlotterViewModel;

                if (vm != null)
                    vm.RelayCommandChangeChartType.Execute(Tag);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());

            }

        }

        /// <summary>
        /// Checks the button whose Tag equals ActiveType and unchecks the rest. With ActiveType
        /// "Right" and buttons tagged "Left" and "Right", the results are false and true. Every
        /// child must have a non-null Tag and be a ToggleButton, because both branches cast the
        /// child.
        /// </summary>
        private void TogglePanelGroup(string ActiveType, System.Windows.Controls.StackPanel stackPanel)
        {
            foreach (System.Windows.Controls.Control item in stackPanel.Children)
            {
                if (item.Tag.ToString() != ActiveType && (item is System.Windows.Controls.Primitives.ToggleButton))
                {
                    ((ToggleButton)item).IsChecked = false;

                }
                else
                {
                    ((ToggleButton)item).IsChecked = true;
                }
            }
        }
        /// <summary>
        /// Switches the live chart between zoom and pan. "ZoomMode" enables rubber-band zoom and
        /// makes axis dragging scale the axes. "DragMode" enables panning and makes axis dragging
        /// pan. Any other Tag changes nothing.
        /// </summary>
        private void OnToggleZoomDrag(object sender, RoutedEventArgs e)
        {
            string Tag = (sender as System.Windows.Controls.Control).Tag.ToString();


            if (Tag == "ZoomMode")
            {
                zoomPanModifier.IsEnabled = false;
                XDragModifier.DragMode = AxisDragModes.Scale;
                YDragModifier.DragMode = AxisDragModes.Scale;

                rubberBandXyZoomModifier.IsEnabled = true;
            }
            else if (Tag == "DragMode")
            {
                zoomPanModifier.IsEnabled = true;
                YDragModifier.DragMode = AxisDragModes.Pan;
                XDragModifier.DragMode = AxisDragModes.Pan;

                rubberBandXyZoomModifier.IsEnabled = false;
            }
        }

        /// <summary>
        /// Events for toggling SciChartDesigner panel option
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnYAxisAlignment(object sender, RoutedEventArgs e)
        {
            if (SciChart.YAxis == null)
                return;

            // The field is refreshed from DataContext here, so the toggle flags below reach the
            // view model that is current at the time of the call.
            vm = DataContext as PlotterViewModel;

            try
            {
                string AxisAlignment = (sender as System.Windows.Controls.Control).Tag.ToString();

                // Only the exact Tag "Right" selects the right side. Every other Tag, including a
                // misspelled one, falls through to Left.
                if (AxisAlignment == "Right")
                {
                    SciChart.YAxis.AxisAlignment = global::SciChart.Charting.Visuals.Axes.AxisAlignment.Right;

                    if (vm != null)
                    {
                        // The pair of toggle flags in the settings view model is kept opposite, so
                        // exactly one alignment button is shown as checked.
                        vm.PlotterSettingsViewModel.TglBtnLeftChecked = false;
                        vm.PlotterSettingsViewModel.TglBtnRightChecked = true;
                    }
                }
                else
                {
                    SciChart.YAxis.AxisAlignment = global::SciChart.Charting.Visuals.Axes.AxisAlignment.Left;

                    if (vm != null)
                    {
                        vm.PlotterSettingsViewModel.TglBtnLeftChecked = true;
                        vm.PlotterSettingsViewModel.TglBtnRightChecked = false;
                    }
                }

                // The alignment is read back from the axis after it has been set, so the stored
                // setting always matches what the chart displays.
                if (vm != null)
                    vm.PlotterSettingsViewModel.YAxisAlignment = SciChart.YAxis.AxisAlignment;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Log
        /// </summary>
        private void OnYAxisLogarithmic(object sender, RoutedEventArgs e)
        {
            try
            {
                var vm = DataContext as PlotterViewModel;
                // The axis mode is not set directly. The view model's command receives
                // AxisMode.Logarithmic and changes the chart through its bindings.
                if (vm != null)
                    vm.RelayCommandYAxisModeChanged.Execute(AxisMode.Logarithmic);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Lin
        /// </summary>
        private void OnYAxisLinear(object sender, RoutedEventArgs e)
        {
            try
            {
                var vm = (DataContext as PlotterViewModel);
                // This is the linear counterpart of OnYAxisLogarithmic and sends AxisMode.Linear
                // to the same command.
                if (vm != null)
                    vm.RelayCommandYAxisModeChanged.Execute(AxisMode.Linear);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Cascade through the 'DB' group selected chart type [e.g. Line, Step, etc.].
        /// </summary>
        private void OnDbChartTypeChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // Does the same as OnChartTypeChanged, but uses the command that acts on the
                // database chart.
                string Tag = (sender as System.Windows.Controls.Control).Tag.ToString();
                var vm = DataContext as PlotterViewModel;

                if (vm != null)
                    vm.RelayCommandChangeDbChartType.Execute(Tag);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

        }

        /// <summary>
        /// Switches the DB chart between zoom and pan mode.
        /// </summary>
        private void OnDbToggleZoomDrag(object sender, RoutedEventArgs e)
        {
            string Tag = (sender as System.Windows.Controls.Control).Tag.ToString();


            // Unlike OnToggleZoomDrag, this only switches between the rubber-band and pan
            // modifiers. The axis drag modes of the database chart stay as they are.
            if (Tag == "ZoomMode")
            {
                zoomPanModifierQueryResult.IsEnabled = false;
                rubberBandXyZoomModifierQueryResult.IsEnabled = true;
            }
            else if (Tag == "DragMode")
            {
                zoomPanModifierQueryResult.IsEnabled = true;
                rubberBandXyZoomModifierQueryResult.IsEnabled = false;
            }
        }

        /// <summary>
        /// Sets the annotation type for the Database Chart.
        /// </summary>
        private void OnDbAnnotationTypeChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // If the Tag is not a key in _annotationTypes, the lookup throws, and here the
                // exception is caught and logged instead of propagating.
                string otag = (sender as System.Windows.Controls.Control).Tag.ToString();

                Type type = _annotationTypes[otag];
                var styleKey = string.Format("{0}Style", type.Name);

                // As on the live chart, the style is taken from this control's Resources using the
                // key "{TypeName}Style", and it is applied only when that key exists.
                if (Resources.Contains(styleKey))
                {
                    DbAnnotationCreation.AnnotationStyle = (System.Windows.Style)Resources[styleKey];
                }
                DbAnnotationCreation.AnnotationType = type;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
}

        private void OnDbAnnotationCreated(object sender, EventArgs e)
        {
            try
            {
                // The newly drawn annotation becomes editable, and the database pointer button is
                // checked so the tool selection returns to the pointer.
                if (DbAnnotationCreation.Annotation is AnnotationBase annotation)
                {
                    annotation.IsEditable = true;
                    annotation.CanEditText = true;
                }
                DbPointerButton.IsChecked = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Events for editing a Database Chart (enables annotations).
        /// </summary>
        private void OnDbEditingEnabled(object sender, RoutedEventArgs e)
        {
            try
            {
                // The choice of modifier follows the database zoom button, which keeps the
                // navigation mode the user last selected for this chart.
                if (btnDbZoomMode.IsChecked == true)
                {
                    rubberBandXyZoomModifierQueryResult.IsEnabled = true;
                }
                else
                {
                    zoomPanModifierQueryResult.IsEnabled = true;
                }

                // Annotation drawing is turned off while navigating, and every annotation already
                // on the query-result chart is made editable.
                if (DbAnnotationCreation != null)
                    DbAnnotationCreation.IsEnabled = false;

                foreach (var annotation in SciChartQueryResult.Annotations)
                {
                    annotation.IsEditable = true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Events for editing a Database Chart (disables annotations).
        /// </summary>
        private void OnDbEditDisabled(object sender, RoutedEventArgs e)
        {
            try
            {
                // Both database navigation modifiers are turned off so that mouse input goes to
                // annotation drawing, which is turned back on.
                zoomPanModifierQueryResult.IsEnabled = false;
                rubberBandXyZoomModifierQueryResult.IsEnabled = false;
                DbAnnotationCreation.IsEnabled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Delete the selected annotations for the Database Chart.
        /// </summary>
        private void OnDbDeleteSelectedAnnotationsClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // A copy is taken before removing items, for the same reason as in
                // OnDeleteSelectedAnnotationsClick: the collection must not change while it is
                // being enumerated.
                List<IAnnotation> selectedAnnotations = SciChartQueryResult.Annotations.Where(annotation => annotation.IsSelected)
                                                                     .ToList();
                foreach (var annotation in selectedAnnotations)
                {
                    SciChartQueryResult.Annotations.Remove(annotation);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Auto scaling the chart axis's.
        /// </summary>
        private void OnAutoScaleChecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The Checked handler can be raised during XAML loading, before the chart or its
                // axis exists, so missing elements cause a return.
                if (SciChart == null)
                    return;

                if (SciChart.YAxis == null)
                    return;

                // AutoRange.Always makes the y-axis range follow the data each time the chart
                // updates.
                SciChart.YAxis.AutoRange = AutoRange.Always;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Auto scaling the chart axis's.
        /// </summary>
        private void OnAutoScaleUnchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SciChart == null)
                    return;

                if (SciChart.YAxis == null)
                    return;

                // AutoRange.Never freezes the y-axis at its current range, so later zoom or manual
                // ranges are no longer overridden.
                SciChart.YAxis.AutoRange = AutoRange.Never;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Turns on continuous auto-ranging of the query-result chart's y-axis, and returns quietly
        /// if the chart or axis does not yet exist.
        /// </summary>
        private void OnDbAutoScaleChecked(object sender, RoutedEventArgs e)
        {
            if (SciChartQueryResult == null)
                return;

            if (SciChartQueryResult.YAxis == null)
                return;

            if (SciChartQueryResult.YAxis != null)
                SciChartQueryResult.YAxis.AutoRange = AutoRange.Always;

        }

        /// <summary>
        /// Turns off auto-ranging of the query-result chart's y-axis, which keeps its current
        /// range.
        /// </summary>
        private void OnDbAutoScaleUnChecked(object sender, RoutedEventArgs e)
        {
            if (SciChartQueryResult == null)
                return;

            if (SciChartQueryResult.YAxis == null)
                return;

            if (SciChartQueryResult.YAxis != null)
                SciChartQueryResult.YAxis.AutoRange = AutoRange.Never;

        }

        /// <summary>
        /// This mirrors OnYAxisAlignment for the database chart. The Tag "Right" selects right and
        /// any other Tag selects left, and the result is stored in the Db-prefixed settings of the
        /// view model.
        /// </summary>
        private void OnDbYAxisAlignment(object sender, RoutedEventArgs e)
        {
            if (SciChartQueryResult == null)
                return;

            if (SciChartQueryResult.YAxis == null)
                return;

            vm = DataContext as PlotterViewModel;

            try
            {
                string AxisAlignment = (sender as System.Windows.Controls.Control).Tag.ToString();

                if (AxisAlignment == "Right")
                {
                    SciChartQueryResult.YAxis.AxisAlignment = global::SciChart.Charting.Visuals.Axes.AxisAlignment.Right;

                    if (vm != null)
                    {
                        vm.PlotterSettingsViewModel.DbTglBtnLeftChecked = false;
                        vm.PlotterSettingsViewModel.DbTglBtnRightChecked = true;
                    }
                }
                else
                {
                    SciChartQueryResult.YAxis.AxisAlignment = global::SciChart.Charting.Visuals.Axes.AxisAlignment.Left;

                    if (vm != null)
                    {
                        vm.PlotterSettingsViewModel.DbTglBtnLeftChecked = true;
                        vm.PlotterSettingsViewModel.DbTglBtnRightChecked = false;
                    }
                }


                // The value is read back from the axis so that YDbAxisAlignment matches the
                // displayed alignment.
                if (vm != null)
                    vm.PlotterSettingsViewModel.YDbAxisAlignment = SciChartQueryResult.YAxis.AxisAlignment;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Log
        /// </summary>
        private void OnDbYAxisLogarithmic(object sender, RoutedEventArgs e)
        {
            try
            {
                var vm = DataContext as PlotterViewModel;
                // The requested mode goes through the database-specific axis-mode command, so the
                // live chart's axis is not affected.
                if (vm != null)
                    vm.RelayCommandDbYAxisModeChanged.Execute(AxisMode.Logarithmic);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Lin
        /// </summary>
        private void OnDbYAxisLinear(object sender, RoutedEventArgs e)
        {
            try
            {
                var vm = DataContext as PlotterViewModel;
                // Sends AxisMode.Linear to the database chart's axis-mode command.
                if (vm != null)
                    vm.RelayCommandDbYAxisModeChanged.Execute(AxisMode.Linear);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Handler for subscribe/unsubscribe group events when the UI control is loaded or unloaded.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaching the group handlers when the control is unloaded releases the buttons'
            // references to this control. They are attached again if Loaded fires later.
            UnSubscribeStackPanelGroups(GroupStackPanels);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Group handlers are attached here rather than in the constructor. Because the
            // subscribe method removes each handler before adding it, repeated Loaded events still
            // leave one handler per event.
            SubscribeStackPanelGroups(GroupStackPanels);
        }

        /// <summary>
        /// Dispose this object by clearing the database chart and the y-axes, then unregistering the chart control names.
        /// </summary>
        public void Dispose()
        {

            try
            {
                // The database chart is cleared through the view model first, before the axes are
                // cleared and the names are unregistered.
                var vm = DataContext as PlotterViewModel;
                if (vm != null)
                    vm.RelayCommandClearDbChart.Execute(null);

                if (SciChart.YAxis != null)
                    SciChart.YAxis.Clear();
                if (SciChartQueryResult.YAxis != null)
                    SciChartQueryResult.YAxis.Clear();

                // These calls remove the named elements from the name scope, so a name lookup
                // cannot reach the charts after disposal. If any step before this throws, the
                // remaining steps are skipped and only the exception is logged.
                SciChartQueryResult.UnregisterName("SciChartOverview");
                SciChart.UnregisterName("SciChart");
                SciChartQueryResult.UnregisterName("SciChartQueryResult");
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

        }

        /// <summary>
        /// Flips the view model's flag for the live channel panel. Showing or hiding the panel is
        /// left to whatever is bound to ChannelPanelVisibility.
        /// </summary>
        private void TglBtnChannelPanel_OnClick(object sender, RoutedEventArgs e)
        {
            var view = DataContext as PlotterViewModel;
            if (view == null)
                return;

            view.ChannelPanelVisibility = !view.ChannelPanelVisibility;
        }

        /// <summary>
        /// Toggles the visibility of all channels when the visibility column header checker is clicked.
        /// </summary>
        private void ChannelLayoutItemViewTable_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The hit test tells whether the mouse went down on a column header's check box, as
            // opposed to a cell or the rest of the header.
            var hi = ((TableView)sender).CalcHitInfo(e.OriginalSource as DependencyObject);

            if (hi.HitTest == TableViewHitTest.ColumnButtonChecker)
            {
                var SelectedViewModel = DataContext as PlotterViewModel;
                if (SelectedViewModel == null)
                    return;

                // The visibility column is found by comparing its caption, case-insensitively,
                // with the localized header text taken from LanguageDictionary. This means the
                // comparison keeps working when the UI language changes.
                if (hi.Column.ActualColumnChooserHeaderCaption.ToString().ToLower() == SelectedViewModel.LanguageDictionary["PLOTTERCONTROL_fldChannelVisible_Header_Property"].ToLower())
                {
                    if (SelectedViewModel != null)
                    {
                        // Each click sends the current flag and then flips it. The first click
                        // sends true and shows all channels, the second sends false and hides
                        // them, and so on. The flag is shared with the database grid's handler, so
                        // clicks in either grid advance the same sequence.
                        SelectedViewModel.RelayCommandSetAllChannelVisible.Execute(bAllVisible);
                        bAllVisible = !bAllVisible;
                    }

                    // The grid is refreshed so the check boxes in each row show the new visibility
                    // values from the view model.
                    GridlChannelsLayoutItem.RefreshData();
                }
            }
        }

        /// <summary>
        /// Toggles the visibility of all channels when the visibility column header checker is clicked.
        /// </summary>
        private void DBChannelLayoutItemViewTable_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // This uses the same header check-box detection as the live channel grid, applied to
            // the database channel table.
            var hi = ((TableView)sender).CalcHitInfo(e.OriginalSource as DependencyObject);

            if (hi.HitTest == TableViewHitTest.ColumnButtonChecker)
            {
                var SelectedViewModel = DataContext as PlotterViewModel;
                if (SelectedViewModel == null)
                    return;

                if (hi.Column.ActualColumnChooserHeaderCaption.ToString().ToLower() == SelectedViewModel.LanguageDictionary["PLOTTERCONTROL_fldChannelVisible_Header_Property"].ToLower())
                {
                    if (SelectedViewModel != null)
                    {
                        // This uses the same bAllVisible flag as the live grid handler and sends
                        // it through RelayCommandSetAllChannelVisible, then flips it for the next
                        // click.
                        SelectedViewModel.RelayCommandSetAllChannelVisible.Execute(bAllVisible);
                        bAllVisible = !bAllVisible;
                    }

                    GridlChannelsLayoutItem.RefreshData();
                }
            }
        }

        /// <summary>
        /// Flips the view model's flag for the database channel panel. This does not affect the
        /// live channel panel's flag.
        /// </summary>
        private void DBtglBtnChannelPanel_OnClick(object sender, RoutedEventArgs e)
        {
            var view = DataContext as PlotterViewModel;
            if (view == null)
                return;

            view.DBChannelPanelVisibility = !view.DBChannelPanelVisibility;
        }

        /// <summary>
        /// Handler for updating the alias name.
        /// </summary>
        private void DBChannelLayoutItemViewTable_OnHiddenEditor(object sender, EditorEventArgs e)
        {
            try
            {
                // As in HandleChannelListHiddenEditor, only an edit in the "Name" column sends the
                // changed row to RelayCommandUpdateChannelName. An edit in any other column stops
                // here.
                if (e.Column.FieldName != "Name")
                    return;

                var channel = (PlotterChannelViewModel)e.Row;

                var theVM = ((FrameworkElement)e.Source).DataContext as PlotterViewModel;
                theVM.RelayCommandUpdateChannelName.Execute(channel);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());

            }

        }

        /// <summary>
        /// Blocks mouse input to the tab control unless a view model is present and reports usable
        /// rights. Setting Handled on this preview (tunnelling) event stops the press from reaching
        /// the tabs, so the user cannot switch tabs. If an exception is thrown, Handled keeps its
        /// incoming value.
        /// </summary>
        private void tabControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var plotterControlViewModel = DataContext as PlotterViewModel;
                if (plotterControlViewModel != null && plotterControlViewModel.HasUsableRight(plotterControlViewModel.Rights))
                {
                    e.Handled = false;
                    return;

                }
                else
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

    }
}
