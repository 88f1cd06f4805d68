/*
 * Holds a tree of EIBPhysAddrNode objects, with each node's children in its own Nodes list.
 * Lookups go by Name or by Id. GetPhysAddrNodeByString walks a dotted path such as "1.2.3" one
 * level per part and creates any node that is missing. SetParents rewires the Parent links through
 * the whole tree, and the top level gets null.
 */
using System;
using System.Collections;

namespace Sydefen.CYTEZA
{
	[Serializable]
	public class EIBPhysAddrNodeList : ArrayList, ICloneable
	{
		public new EIBPhysAddrNode this[int index] { 
			get { return (EIBPhysAddrNode) base[index]; } 
			set { base[index] = value; } 
		}
		public EIBPhysAddrNode this[string name] { 
			get { 
				if (name == null) return null;
				foreach (EIBPhysAddrNode EIBPhysAddrObj in this)
				{
					if (EIBPhysAddrObj.Name == null) continue;
					if (EIBPhysAddrObj.Name == name) 
						return EIBPhysAddrObj;
				} 
				return null;
			} 
		}
		
		public EIBPhysAddrNode byId(int Id)
		{
			foreach (EIBPhysAddrNode EIBPhysAddrObj in this)
			{
				if (EIBPhysAddrObj.Id == Id)
					return EIBPhysAddrObj;
			}
			
			return null;
		}

		/// <summary>
		/// Only EIBPhysAddrNode values are accepted here, so the casts in the typed indexer and in
		/// the foreach loops of this class hold for items added this way.
		/// </summary>
		public override int Add(object value)
		{
			if (!(value is EIBPhysAddrNode))
				throw (new Exception("Add(value) -> value has to be EIBPhysAddrNode!"));
			return base.Add (value);
		}
		public EIBPhysAddrNodeList()
		{
		}
		public void SetParents(EIBPhysAddrNode parent)
		{
			foreach (EIBPhysAddrNode node in this)
			{
				node.Parent = parent;
				node.Nodes.SetParents(node);
			}
		}
		/// <summary>
		/// this function assures that all EIBPhysAddrNode objects in this list are initialised with the right Parent object
		/// </summary>
		public void SetParents()
		{
			SetParents(null);
		}
		public EIBPhysAddrNode GetPhysAddrNodeByString(string b)
		{
			if (b == null || b == "")
				return null;

			String [] strParts = b.Split('.');

			if (strParts.Length == 0)
				return null;

			// If the first part is not a number, Id stays -1, so a node with Id -1 is found or
			// created.
			int Id = -1;
			try
			{
				Id = Int32.Parse(strParts[0]);
			}
			catch (FormatException){}

			EIBPhysAddrNode node = byId(Id);
		
			if (node == null)
			{
				node = new EIBPhysAddrNode();
				node.Id = Id;
				Add(node);
			}

			// Joins the remaining parts again and drops empty ones. For example, "1..2" gives node
			// 1 with the rest "2", and "1." stops at node 1.
			string strRest = "";

			if (strParts.Length > 1)
			{
				for (int i=1; i< strParts.Length; i++)
				{
					if (strParts[i] == null)
						continue;

					if (strParts[i] == "")
						continue;

					if (strRest != "")
						strRest += ".";

					strRest += strParts[i];
				}
			}

			if (strRest != "")
			{		
				// Recurses into the child list, so each level is looked up and filled in within
				// its own Nodes.
				return node.Nodes.GetPhysAddrNodeByString(strRest);
			}

			return node;
		}
		#region ICloneable Member
		object ICloneable.Clone()
		{
			EIBPhysAddrNodeList newList = new EIBPhysAddrNodeList();
			foreach (EIBPhysAddrNode node in this)
			{
				// The new list holds whatever each node's own Clone returns, not the original node
				// objects.
				newList.Add((EIBPhysAddrNode)node.Clone());			
			}
			return newList;
		}

		#endregion
	}
}
