/*
 * Provides a base WPF user control for tab pages that host a DevExpress grid, exposing the row
 * source and a pluggable sorter as dependency properties. A change to either property runs the
 * same callback, which asks the subclass for its grid through GetGridControl and re-sorts it by
 * its first column, descending. Subclasses wire HandleCustomColumnSort to the grid's custom sort
 * event so that each comparison goes to the current CustomSorter.
 */
using DevExpress.Xpf.Grid;
using Sydefen.ComponentProvider.ControlsVisible.WPF.DaliManager.Helper;
using Sydefen.ComponentProvider.ViewModelVisible.DaliManager;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DaliManager.Controls
{
    public class BaseTabContentControl : UserControl
    {
        /// <summary>
        /// Both properties register HandleCustomSorterChanged, so replacing the rows also triggers
        /// a re-sort.
        /// </summary>
        public static readonly DependencyProperty ColumnSourceProperty =
          DependencyProperty.Register(nameof(ColumnSource),
              typeof(IEnumerable<DaliTestModel>),
                typeof(BaseTabContentControl),
                    new PropertyMetadata(new ObservableCollection<DaliTestModel>(), HandleCustomSorterChanged));

        public static readonly DependencyProperty CustomSorterProperty =
          DependencyProperty.Register(nameof(CustomSorter),
              typeof(ICustomSorter),
                typeof(BaseTabContentControl),
                    new PropertyMetadata(new IComparableSorter(), HandleCustomSorterChanged));

        public IEnumerable<DaliTestModel> ColumnSource
        {
            get => (IEnumerable<DaliTestModel>)GetValue(ColumnSourceProperty);
            set => SetValue(ColumnSourceProperty, value);
        }

        public ICustomSorter CustomSorter
        {
            get => (ICustomSorter)GetValue(CustomSorterProperty);
            set => SetValue(CustomSorterProperty, value);
        }

        private static void HandleCustomSorterChanged(
           DependencyObject dependencyObject,
           DependencyPropertyChangedEventArgs args)
        {
            if (dependencyObject is not BaseTabContentControl c)
            {
                return;
            }
            c.OnCustomSorterChanged(c.GetGridControl());
        }

        /// <summary>
        /// The base returns null, so property changes have no effect unless a subclass overrides
        /// this with its grid.
        /// </summary>
        protected virtual GridControl GetGridControl()
        {
            return null;
        }

        private void OnCustomSorterChanged(GridControl grid)
        {
            // Skips a grid that doesn't exist yet or has no columns, since Columns[0] would fail.
            if (grid == null || grid.Columns.Count == 0) return;
            grid.SortBy(grid.Columns[0], DevExpress.Data.ColumnSortOrder.Descending);
        }

        protected void HandleCustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // Setting Handled makes the grid use Result instead of its own comparison.
            e.Handled = true;
            e.Result = CustomSorter.Sort(e, ColumnSource);
        }

    }
}
