using System;
using System.Text;
using System.Resources;
using System.Reflection;

namespace Sydefen.Resources
{
	/// <summary>
	/// This class provides methods for obtaining EnumEntry-objects that are built from resources.
	/// All entries are stored in "EnumRes.resx"; the naming convention for the items is
	/// "[EnumName].[ItemName]", e.g. "RoomCalendar.RainyDay".
	///
	/// E.g.: Enumeration "RoomCalendar" with items RainyDay, Holiday, Sunday(3) 
	///  - Add entries to "EnumRes.resx" in Resources: RoomCalendar.RainyDay = RainyDay, RoomCalendar.Sunday = some other text
	///  - Use method GetEnumEntries(typeof(RoomCalendar)) to obtain entries that are e.g. bindable on Combobox controls
	/// </summary>
	public class EnumRes
	{
		/// <summary>
		/// Stores the singleton instance of the resource
		/// </summary>
		private static ResourceManager _Res;

		/// <summary>
		/// Created on first access. It is private, so entries are read only through the helper
		/// methods below.
		/// </summary>
		private static ResourceManager Singleton
		{

			get
			{
				// Create Singleton
				if (_Res == null)
				{
					Assembly currentAssembly = Assembly.GetExecutingAssembly();
					_Res = new ResourceManager("Sydefen.Resources.EnumRes", currentAssembly);
				}
				return _Res;
			}

		}

		/// <summary>
		/// Builds the key "[EnumName].[Item]" from the type's short name. For example,
		/// Ns.RoomCalendar with "Sunday" becomes "RoomCalendar.Sunday". A nested type keeps its
		/// "Outer+Inner" form because only the text after the last dot is kept.
		/// </summary>
		private static string GetEnumEntry(Type tpEnum,string sItem)
		{
			string sResEnumName = tpEnum.ToString();

			// If there is some namespace, remove it
			int nPointIndex = sResEnumName.LastIndexOf(".");
			// LastIndexOf returns -1 for a type without a namespace, and then the full name is
			// used as is.
			if (nPointIndex != -1)
			{
				sResEnumName = sResEnumName.Substring(nPointIndex + 1);
			}

			// Obtain resource string
			return Singleton.GetString(sResEnumName + "." + sItem);
		}

		/// <summary>
		/// Same key rule as above. The caller supplies the ID, so it is not checked against the
		/// enum.
		/// </summary>
		private static EnumEntry GetEnumEntry(Type tpEnum, string sItem, int nEnumID)
		{

			// local
			string sResEnumName = tpEnum.ToString();

			// If there is some namespace, remove it
			int nPointIndex = sResEnumName.LastIndexOf(".");
			if (nPointIndex != -1)
			{
				sResEnumName = sResEnumName.Substring(nPointIndex + 1);
			}

			// create structure
			EnumEntry sEnumEntry = new EnumEntry(
				Singleton.GetString(sResEnumName + "." + sItem),
				nEnumID);

			return sEnumEntry;

		}

		/// <summary>
		/// Returns one entry per enum value, in the order of Enum.GetValues, which sorts by the
		/// unsigned magnitude of the value. A value without a resource entry gets a null Name.
		/// </summary>
		public static EnumEntry[] GetEnumEntries(Type tpEnum)
		{
			// local
			string sResEnumName = tpEnum.ToString();

			// If there is some namespace, remove it
			int nPointIndex = sResEnumName.LastIndexOf(".");
			if (nPointIndex != -1)
			{
				sResEnumName = sResEnumName.Substring(nPointIndex + 1);
			}

			int nIndex = 0;
			// Sized from the same value list that the loop walks, so nIndex never runs past the
			// array.
			EnumEntry[] cEnumEntries = new EnumEntry[Enum.GetValues(tpEnum).GetLength(0)];
			// Casting each value to int requires an int-based enum. Other underlying types throw
			// InvalidCastException here.
			foreach (int nValue in Enum.GetValues(tpEnum))
			{
				// When several names share one value, GetName returns only one of them, so those
				// entries carry the same text.
				string sName = Enum.GetName(tpEnum, nValue);
				cEnumEntries[nIndex] = new EnumEntry(
					Singleton.GetString(sResEnumName + "." + sName),
					nValue);
				nIndex++;
			}

			return cEnumEntries;
		}
	}
}
