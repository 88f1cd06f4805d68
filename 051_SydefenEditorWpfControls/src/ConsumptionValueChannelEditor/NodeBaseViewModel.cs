/*
 * Base class for nodes of the channel tree. Each node owns an observable list of children and
 * refers to its parent only through a weak reference, so a parent link never keeps a group alive.
 * Name checks walk up the Parent chain to the topmost node and then flatten all of its descendants
 * breadth-first. IsDisplayNameValid rejects a name already used by any other node in the tree,
 * while ValidateDisplayName looks only at siblings of the same type.
 */
namespace Sydefen.Editor.WpfControls.ConsumptionValueChannelEditor
{
    using Sydefen.Definitions.ConsumptionValueStorage;
    using Sydefen.Utils.WpfUtils;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// The node-base view-model
    /// </summary>
    public class NodeBaseViewModel : NotificationObject
    {
        #region Fields
        /// <summary>
        /// The backing store for the Parent property.
        /// </summary>
        private WeakReference _Parent;

        /// <summary>
        /// The backing store for the Name property.
        /// </summary>
        private string _DisplayName;

        private string _ErrorMessage;

        /// <summary>
        /// The sub node collection.
        /// </summary>
        protected ObservableCollection<NodeBaseViewModel> _Nodes = new ObservableCollection<NodeBaseViewModel>();
        private string _ChannelOwners = "xxxxx";
        private SelectedUserList _SelectedUsers = new SelectedUserList();

        #endregion

        #region Constructors
        public NodeBaseViewModel()
        {

        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the nodes.
        /// </summary>
        /// <value>
        /// The nodes.
        /// </value>
        public IEnumerable<NodeBaseViewModel> Nodes
        {
            get
            {
                return this._Nodes;
            }
        }

        /// <summary>
        /// Plain property: assignments raise no change notification.
        /// </summary>
        public string ChannelOwners
        {
            get { return _ChannelOwners; }
            set { _ChannelOwners = value; }
        }

        /// <summary>
        /// Gets or sets the SelectedUsers.
        /// </summary>
        public SelectedUserList SelectedUsers
        {
            get { return _SelectedUsers; }
            set
            {
                _SelectedUsers = value;
                this.RaisePropertyChanged(() => SelectedUsers);
            }
        }


        /// <summary>
        /// Gets or sets the Parent.
        /// </summary>
        public NodeViewModel Parent
        {
            get
            {
                // Null when no parent was set or the parent has been collected.
                var result = this._Parent == null || !this._Parent.IsAlive ? null : (NodeViewModel)this._Parent.Target;
                return result;
            }

            set
            {
                // Assigning null drops the link; otherwise only a weak reference to the new parent
                // is kept.
                this._Parent = value != null ? new WeakReference(value) : null;
            }
        }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return this._DisplayName;
            }

            set
            {
                // No uniqueness check happens on assignment; callers use IsDisplayNameValid or the
                // generators in NodeViewModel.
                _DisplayName = value;
                RaisePropertyChanged(() => DisplayName);
            }
        }

        /// <summary>
        /// Validates the display name.
        /// </summary>
        /// <param name="name">The name.</param>
        protected void ValidateDisplayName(string name)
        {
            var root = this.GetRootNode(this);
            var allNodes = this.FlattenBreath(root);

            if (this.Parent != null)
            {
                if (!string.IsNullOrWhiteSpace(name))
                {
                    // Matches siblings of exactly the same runtime type, ignoring case, so a group
                    // and a channel may share a name; a match stores the error text. Nodes without
                    // a parent and blank names are not checked.
                    if (this.Parent.Nodes.Any(x => !ReferenceEquals(x, this) && x.GetType().IsEquivalentTo(this.GetType()) && string.Equals(x.DisplayName, name, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        this._ErrorMessage = "Item name must be unique";
                    }
                }
            }
        }

        /// <summary>
        /// Gets the root node.
        /// </summary>
        /// <param name="nv">The node-base view-model.</param>
        /// <returns></returns>
        private NodeBaseViewModel GetRootNode(NodeBaseViewModel nv)
        {
            NodeBaseViewModel result = null;
            // The argument is overwritten by the loop, which starts at this node's parent. The
            // last non-null ancestor is the root, and a node without a parent is its own root.
            for (nv = this.Parent; nv != null; nv = nv.Parent)
            {
                result = nv;
            }

            return result == null ? this : result;
        }

        /// <summary>
        /// Compares with exact, case-sensitive equality against every node in the tree except this
        /// one, whatever its type or branch; the root itself is not in the flattened list. For
        /// example, channel Meter conflicts with a group named Meter in another branch, but not
        /// with meter. Any exception counts as unique.
        /// </summary>
        public bool IsDisplayNameValid(string DisplayName)
        {
            bool isUnique = true;
            try
            {
                var root = this.GetRootNode(this);
                var allNodes = this.FlattenBreath(root);
                var resultNodes = allNodes.Where(x => !ReferenceEquals(x, this)).ToList();

                var result = resultNodes.FindAll(x => x.DisplayName == DisplayName).Count();
                if (result > 0)
                {
                    isUnique = false;
                }
            }
            catch (Exception)
            {
                isUnique = true;
            }
            return isUnique;
        }

        /// <summary>
        /// Flattens the nodes via BFS (Breath-First-Search).
        /// </summary>
        /// <param name="root">The root.</param>
        private List<NodeBaseViewModel> FlattenBreath(NodeBaseViewModel root)
        {
            // Breadth-first: all children of root come first, then their children level by level,
            // and root itself and null entries are left out. For a root with groups A and B, where
            // A holds channel C, the result is A, B, C.
            var nodeList = new List<NodeBaseViewModel>();
            var queue = new Queue<NodeBaseViewModel>();
            foreach (var child in root.Nodes)
            {
                queue.Enqueue(child);
            }

            while (queue.Count > 0)
            {
                var node = queue.Dequeue();
                if (node != null)
                {
                    nodeList.Add(node);
                    if (node.Nodes != null && node.Nodes.ToList().Count > 0)
                    {
                        foreach (var child in node.Nodes)
                        {
                            queue.Enqueue(child);
                        }
                    }
                }
            }
            return nodeList;
        }
        #endregion
    }
}
