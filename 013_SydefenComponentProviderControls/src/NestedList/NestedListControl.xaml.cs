using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ViewModelVisible.NestedList;
using Sydefen.Definitions;
using Sydefen.Definitions.NestedList;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.NestedList
{
    /// <summary>
    /// Interaction logic for NestedListControl.xaml: the nodes of the view model's Structure as a
    /// tree (each node under the node its ParentId names, in SortOrder), locked while Locked is set.
    /// </summary>
    public partial class NestedListControl : SydefenControl
    {
        public NestedListControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            DataContext = ecvm;

            InitializeComponent();
        }

        public override void Dispose()
        {
            base.Dispose();
            SydefenComponentControlTemplate.Dispose();
            SydefenComponentControlTemplate = null;
            DataContext = null;
        }

        /// <summary>
        /// Structure and Locked raise no change notification, so they are read when the control is
        /// shown.
        /// </summary>
        private void NestedListControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                NestedListViewModel viewModel = DataContext as NestedListViewModel;
                if (viewModel == null)
                {
                    return;
                }

                StructureTree.Items.Clear();
                StructureTree.IsEnabled = !viewModel.Locked;
                List<INestedListNode> nodes = viewModel.Structure != null ? viewModel.Structure.ToList() : new List<INestedListNode>();
                HashSet<int> ids = new HashSet<int>(nodes.Select(n => n.Id));
                // A node whose parent is not in the list is shown at the top.
                foreach (INestedListNode node in nodes.Where(n => !ids.Contains(n.ParentId)).OrderBy(n => n.SortOrder))
                {
                    StructureTree.Items.Add(CreateItem(node, nodes));
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private TreeViewItem CreateItem(INestedListNode node, List<INestedListNode> nodes)
        {
            TreeViewItem item = new TreeViewItem { Header = node.DisplayName, Tag = node, IsExpanded = true };
            foreach (INestedListNode child in nodes.Where(n => n.ParentId == node.Id && n.Id != node.Id).OrderBy(n => n.SortOrder))
            {
                item.Items.Add(CreateItem(child, nodes));
            }
            return item;
        }
    }
}
