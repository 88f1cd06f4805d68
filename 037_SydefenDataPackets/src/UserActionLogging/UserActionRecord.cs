/*
 * Records one user action as a serializable data packet and formats it as a semicolon-separated
 * line for logging. IsServerLogging controls whether the machine name and IP address are included.
 */
using Sydefen.Definitions.IDs;
using System;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.UserActionLogging
{
	[DataContractAttribute()]
	public class UserActionRecord : SydefenDataPacket
	{
		public UserActionRecord() { }
		/// <summary>
		/// The component ID goes to the base constructor. By default the record uses the server
		/// logging format.
		/// </summary>
		public UserActionRecord(PPCID ComponentId, bool IsServerLogging = true) : base(ComponentId)
		{
			this.IsServerLogging = IsServerLogging;
		}

		[DataMemberAttribute()]
		public String MachineName { get; set; } = String.Empty;

		[DataMemberAttribute()]
		public String IpAddress { get; set; } = String.Empty;

		[DataMemberAttribute()]
		public DateTime TimeStamp { get; set; } = DateTime.MinValue;

		[DataMemberAttribute()]
		public String UserName { get; set; } = String.Empty;

		[DataMemberAttribute()]
		public String PageName { get; set; } = String.Empty;

		[DataMemberAttribute()]
		public String ComponentType { get; set; } = String.Empty;

		[DataMemberAttribute()]
		public String ComponentVisibleName { get; set; } = String.Empty;

		[DataMemberAttribute()]
		public String ComponentName { get; set; } = String.Empty;

		[DataMemberAttribute()]
		public String Action { get; set; } = String.Empty;

		[DataMemberAttribute()]
		public String Parameter { get; set; } = String.Empty;

		/// <summary>
		/// Not a data member, so it is never sent. A DataContract serializer runs no initializers,
		/// so a received record has it false and uses the shorter format.
		/// </summary>
		public bool IsServerLogging { get; set; } = true;

		/// <summary>
		/// ComponentType is left out of both formats.
		/// </summary>
		public override string ToString()
		{
			String delimiter = ";";
			string sRes = String.Empty;
			if (this.IsServerLogging)
			{
				// Nine fields: TimeStamp, MachineName, IpAddress, UserName, PageName,
				// ComponentVisibleName, ComponentName, Action and Parameter, with eight semicolons
				// between them.
				sRes = String.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}{0}{8}{0}{9}",
					delimiter, this.TimeStamp.ToString(), this.MachineName, this.IpAddress, this.UserName, this.PageName, this.ComponentVisibleName, this.ComponentName, this.Action, this.Parameter);
			}
			else
			{
				// Seven fields, the same as above but without MachineName and IpAddress.
				sRes = String.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}",
					delimiter, this.TimeStamp.ToString(), this.UserName, this.PageName, this.ComponentVisibleName, this.ComponentName, this.Action, this.Parameter);
			}


			return sRes;
		}
	}
}
