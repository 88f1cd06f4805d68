using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using System;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
	/// <summary>
	/// Umschaltung der Seite
	/// </summary>
	[Serializable]
    [DataContract]
	public class SwitchPageTCDP : SydefenDataPacket
	{
        /// <summary>
        /// The parameterless form leaves ID null; the other clones the ID it is given.
        /// </summary>
        public SwitchPageTCDP() : base() { }
        public SwitchPageTCDP(PPCID eisid) : base(eisid) { }

		/// <summary>
		/// The serializer sets this through the public property.
		/// </summary>
		private ButtonState _ButtonVisibleState;

		/// <summary>
		/// Buttonstatus : wird für den Button gesetzt welcher zur Seite gehört
		/// ON = wenn die Seite angezeigt wird
		/// OFF = wenn die Seite nicht angezeigt wird
		/// </summary>
		[DataMember]
		public ButtonState ButtonVisibleState
		{
			get { return _ButtonVisibleState; }
			set { _ButtonVisibleState = value; }
		}
	}
}
