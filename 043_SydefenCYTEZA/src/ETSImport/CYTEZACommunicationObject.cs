using System;
using System.Collections.Generic;

namespace Sydefen.CYTEZA.ETSImport
{
	/// <summary>
	/// Kommunikationsobjekt für den ETSImport.
	/// </summary>
	public struct CYTEZACommunicationObject
	{
		/// <summary>
		/// Must be initialized through Initialize before items are added.
		/// </summary>
		public List<string> xml0Properties;		//Immer das XMLReader Endetag. Wird benötigt beim Speichern der Daten.

		public string Id;						//Id
		public string Name;						//Name
		public string Text;						//Text
		public string Number;					//Number
		public string FunctionText;				//FunctionText
		public string VisibleDescription;		//VisibleDescription
		public string Priority;					//Priority
		public string ObjectSize;				//ObjectSize
		public string ReadFlag;					//ReadFlag
		public string WriteFlag;				//WriteFlag
		public string CommunicationFlag;		//CommunicationFlag
		public string TransmitFlag;				//TransmitFlag
		public string UpdateFlag;				//UpdateFlag
		public string ReadOnInitFlag;			//ReadOnInitFlag
		public string DatapointType;			//Datapoint Type
		public string GroupNumber;				//Verlaufsnummer im Code. Welche Instanz ist es. Wird nach ParseGroupAddressStructures eingetragen.

		/// <summary>
		/// Creates the property list; a default struct leaves it null.
		/// </summary>
		public void Initialize()
		{
			xml0Properties = new List<string>();
			Id = null;
			Name = null;
			Text = null;
			Number = null;
			FunctionText = null;
			VisibleDescription = null;
			Priority = null;
			ObjectSize = null;
			ReadFlag = null;
			WriteFlag = null;
			CommunicationFlag = null;
			TransmitFlag = null;
			UpdateFlag = null;
			ReadOnInitFlag = null;
			DatapointType = null;
			GroupNumber = null;
		}
	}
}
