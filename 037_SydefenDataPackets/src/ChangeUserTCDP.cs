using Sydefen.Definitions.IDs;
using System;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
	/// <summary>
	/// Datenpaket zum Wechseln des Benutzernamens
	/// </summary>
	[Serializable]
    [DataContract]
	public class ChangeUserTCDP : SydefenDataPacket
	{
        /// <summary>
        /// The parameterless form leaves ID null; the other clones the ID it is given.
        /// </summary>
        public ChangeUserTCDP() : base() { }
        public ChangeUserTCDP(PPCID eisid) : base(eisid) { }

		/// <summary>
		/// Benutzername des neuen Benutzers
		/// </summary>
		string _User = string.Empty;
		[DataMember]
		public string User
		{
			get { return _User; }
			set { _User = value; }
		}

		/// <summary>
		/// Benutzergruppe des neuen Benutzers
		/// </summary>
		string _Group = string.Empty;
		[DataMember]
		public string Group
		{
			get { return _Group; }
			set { _Group = value; }
		}

        /// <summary>
        /// Credentials are serialised as plain text and carry no default, so they may be null.
        /// </summary>
        [DataMember]
        public string Credentials { get; set; }
	}
}
