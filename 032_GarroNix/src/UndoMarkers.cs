/*
 * A stack of undo markers, newest at the front, with typed access to both ends. Markers are
 * matched by their timestamp ids rather than by reference. Open markers are approved or discarded
 * here, and a copied list can be taken for display.
 */
using System;
using System.Collections;
using LorviTor;
using LorviTor.SELDATROUndoInterfaces;

namespace GarroNix
{
	[Serializable()]
	internal class UndoMarkers: SELDATROUtilities.Stack
	{
		internal UndoMarkers()
		{
		}

		public void Add(Marker marker)
		{
			base.Add(marker);
		}

		public new Marker PopFront()
		{
			return (Marker)base.PopFront();
		}

		public new Marker PeepFront()
		{
			return (Marker)base.PeepFront();
		}

		public new Marker PeepBack()
		{
			return (Marker)base.PeepBack();
		}

		public new Marker PopBack()
		{
			return (Marker)base.PopBack();
		}

		public void Approve(IUndoMarker toBeApproved)
		{
			// Searches from newest to oldest and approves the first marker with the same timestamp
			// id; if none matches, it throws MarkerExpiredException.
			for (int i = this.Count-1; i >= 0; --i)
			{
				Marker m = (Marker)this[i];
				if (m.Timestamp.SameAsMe((toBeApproved as Marker).Timestamp))
				{
					m.Approve();
					return;
				}
			}
			throw new MarkerExpiredException();
		}

		public void DiscardOpenUndoMarker()
		{
			// Removes the newest marker only while it is still unapproved; otherwise nothing
			// changes, and with info logging on the call is only logged.
			if (PeepFront() != null && !PeepFront().Approved)
			{
				PopFront();
				return;
			}
			if (LogicRegistry.Logger.IsInfoLogOn())
			{
				string message = "Discard open undo marker called, but current already approved";
				if (PeepFront() != null)
				{
					message += " Current undo marker: " + PeepFront().Description;
				}
				LogicRegistry.Logger.LogInfo(message);
			}
		}

		public ArrayList Markers
		{
			get
			{
				// Builds a new list with the oldest marker at index 0, so adding or removing
				// entries in it leaves the stack unchanged.
				ArrayList al = new ArrayList();
				for (int i = 0; i < Count; ++i)
				{
					al.Add(this[i]);
				}
				return al;
			}
		}


		[Serializable()]
		internal class Marker: IUndoMarker, IRedoMarker
		{
			private string _description;
			private bool _approved;
			private SELDATROUtilities.Timestamp _timestamp;

			public SELDATROUtilities.Timestamp Timestamp
			{
				get
				{
					return _timestamp;
				}
			}

			/// <summary>
			/// The copy keeps the description but is approved at once and gets a fresh timestamp,
			/// newer than everything created before it.
			/// </summary>
			public Marker CloneWithNewTime()
			{
				Marker m = new Marker(this.Description);
				m.Approve();
				return m;
			}

			public Marker(string description)
			{
				_description = description;
				_approved = false;
				_timestamp = new SELDATROUtilities.Timestamp();
			}

			public string Description
			{
				get
				{
					return _description;
				}
			}

			public bool Approved
			{
				get
				{
					return _approved;
				}
			}

			public void Approve()
			{
				_approved = true;
			}
		}

	}
}
