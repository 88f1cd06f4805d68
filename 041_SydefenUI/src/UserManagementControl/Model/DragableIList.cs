using Sydefen.UI.UserManagementControl.Contracts;
using System.Collections.Generic;

namespace Sydefen.UI.UserManagementControl.Model
{
	/// <summary>
	/// Implements <see cref="IDragAbleItem"/> to allow drag and drop between different collections. You can mix selection of
	/// different item types with this.
	/// </summary>
	public class DragableIList : System.Collections.Generic.List<Right>, IDragAbleItem
	{
		#region IDragableItem Interface
		/// <summary>
		/// Implements <see cref="IDragAbleItem.CanDrag"/>.
		/// </summary>
		public bool CanDrag
		{
			// Dragging is always allowed, whatever the list contains.
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Implements <see cref="IDragAbleItem.OnDropped"/>
		/// </summary>
		public void OnDropped()
		{
		}
		#endregion
		/// <summary>
		/// Takes a non-generic list, such as a multi-selection; items that are not rights are added
		/// as null.
		/// </summary>
		public void Add(System.Collections.IList list)
		{
			foreach (object o in list)
			{
				this.Add(o as Right);
			}
		}
	}
}
