/*
 * A node in a tree of individual-address levels with an Id, a Name, children and a Parent link.
 * FQId joins the Ids from the root down with dots, for example "1.2.3".
 */
using System;

namespace Sydefen.CYTEZA
{
	[Serializable]
	public class EIBPhysAddrNode : ICloneable
	{
		private EIBPhysAddrNodeList _Nodes = new EIBPhysAddrNodeList();

		public EIBPhysAddrNode Parent;

		public string Name = "";

		public int Id;

		public EIBPhysAddrNodeList Nodes
		{
			get { return _Nodes; }
		}

		public string FQId
		{
			get
			{
				if (Parent == null)
					return Id.ToString();
				else
					return Parent.FQId + "." + Id.ToString();
			}
		}

		/// <summary>
		/// The clone and its copied children keep a null Parent.
		/// </summary>
		public object Clone()
		{
			EIBPhysAddrNode clone = new EIBPhysAddrNode();
			clone.Id = this.Id;
			clone.Name = this.Name;

			foreach (EIBPhysAddrNode node in this.Nodes)
			{
				clone.Nodes.Add(node.Clone());
			}
			return clone;
		}

	}
}
