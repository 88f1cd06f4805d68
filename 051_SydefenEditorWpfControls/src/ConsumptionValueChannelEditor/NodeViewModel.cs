/*
 * Group node of the channel tree. InsertChannel creates groups from '#'-separated channel names,
 * recursing one path segment per level. ConstructChannels reverses this by joining each node's
 * name to its parent's path and adding the channels to a flat list. AddItem and InsertChannel set
 * each child's Parent so that name checks can reach the root. GenerateUniqueName appends an
 * increasing counter until no node in the whole tree carries the name.
 */
namespace Sydefen.Editor.WpfControls.ConsumptionValueChannelEditor
{
    using Sydefen.Definitions.ConsumptionValueStorage;
    using Sydefen.Utils;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The node view-model.
    /// </summary>
    public class NodeViewModel : NodeBaseViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NodeViewModel" /> class.
        /// </summary>
        public NodeViewModel()
            : base()
        {
        }

        /// <summary>
        /// Adds the item.
        /// </summary>
        /// <param name="node">The node.</param>
        public void AddItem(NodeBaseViewModel node)
        {
            // Parent is assigned before the node joins the collection, so it can already walk up
            // to the root.
            node.Parent = this;
            this._Nodes.Add(node);
        }

        /// <summary>
        /// Deletes the item.
        /// </summary>
        /// <param name="node">The node.</param>
        public void DeleteItem(NodeBaseViewModel node)
        {
            // Removes only a direct child, and its descendants with it; a node that is not a
            // direct child is left alone.
            this._Nodes.Remove(node);
        }

        public void Clear()
        {
            // Empties only this node's children; ImportItem uses it on the root before reloading.
            this._Nodes.Clear();
        }

        /// <summary>
        /// Inserts the channel.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="channel">The channel.</param>
        /// <param name="UserList">The userList.</param>
        public void InsertChannel(IEnumerable<string> path, ConsumptionValueStorageChannel channel, IEnumerable<string> UserList)
        {
            // For the path Hall, Line1, Meter: find or create group Hall (case-insensitive match),
            // recurse with Line1, Meter, and finally add channel Meter. Groups are reused, but a
            // channel is always added, even if one with the same name exists. An empty path throws
            // from Last.
            if (path.Count() > 1)
            {
                var group = this._Nodes.OfType<NodeViewModel>().FirstOrDefault(x => x.DisplayName.Equals(path.First(), StringComparison.InvariantCultureIgnoreCase));
                if (group == null)
                {
                    group = new NodeViewModel { DisplayName = path.First(), Parent = this };
                    this._Nodes.Add(group);
                }

                group.InsertChannel(path.Skip(1).ToArray(), channel, UserList);
            }
            else
            {
                this._Nodes.Add(new ChannelViewModel(channel, UserList) { Parent = this, DisplayName = path.Last() });
            }
        }

        /// <summary>
        /// Constructs the channels.
        /// </summary>
        /// <param name="channelList">The channelList.</param>
        public void ConstructChannels(ConsumptionValueStorageChannelList channelList, bool isExport)
        {
            // The root's empty name means top-level entries get no prefix.
            this.ConstructChannels(channelList, this.DisplayName, isExport);
        }

        private void ConstructChannels(ConsumptionValueStorageChannelList channelList, string path, bool isExport)
        {
            foreach (var item in this._Nodes)
            {
                // Path Hall plus item Meter gives Hall#Meter; at the top level it is Meter alone.
                var name = string.IsNullOrWhiteSpace(path) ? item.DisplayName : string.Format("{0}#{1}", path, item.DisplayName);
                if (item is NodeViewModel)
                {
                    ((NodeViewModel)item).ConstructChannels(channelList, name, isExport);
                }
                else
                {
                    ChannelViewModel channel = item as ChannelViewModel;
                    // The tree's own channel object is changed before it is handed to the list, so
                    // its Name and SelectedUsers follow the tree.
                    channel.Channel.Name = name;

                    channel.Channel.SelectedUsers = channel.SelectedUsers;
                    channelList.AddCandidate(channel.Channel);
                }
            }
        }

        /// <summary>
        /// Generates the unique name.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="template">The template.</param>
        /// <returns></returns>
        public string GenerateUniqueName(Type type, string template)
        {
            // The counter starts at 0: with Channel_0 and Channel_1 already in the tree, the
            // result is Channel_2. The check covers every node under the root, including this
            // node's own children.
            var uniqueName = 0;
            var result = template;
            do
            {
                result = string.Format("{0}_{1}", template, uniqueName++);
            } while (!this.IsNameValid(result));

            return result;
        }

        private bool IsNameValid(string DisplayName)
        {
            bool isUnique = true;
            try
            {
                var root = this.GetRootNode(this);
                var allNodes = this.FlattenBreath(root);

                // Case-sensitive exact match. The root is not in the flattened list, and any
                // exception is treated as unique.
                var result = allNodes.FindAll(x => x.DisplayName == DisplayName).Count();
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
        /// Gets the root node.
        /// </summary>
        /// <param name="nv">The node-base view-model.</param>
        /// <returns></returns>
        private NodeBaseViewModel GetRootNode(NodeBaseViewModel nv)
        {
            // Same walk as the base class helper, which is private and not reachable here: climb
            // Parent links to the topmost ancestor, or return this node when it has no parent.
            NodeBaseViewModel result = null;
            for (nv = this.Parent; nv != null; nv = nv.Parent)
            {
                result = nv;
            }

            return result == null ? this : result;
        }

        /// <summary>
        /// Flattens the nodes via BFS (Breath-First-Search).
        /// </summary>
        /// <param name="root">The root.</param>
        private List<NodeBaseViewModel> FlattenBreath(NodeBaseViewModel root)
        {
            // Breadth-first flatten of the descendants of root, leaving out root and nulls, in the
            // same order as the base class helper.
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
    }
}
