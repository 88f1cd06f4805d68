using System;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.Conversion;
using System.Collections.Generic;

namespace Sydefen.CYTEZA
{
	/// <summary>
	/// Creates all possible devices
	/// </summary>
	public class DefaultDeviceListCreator
	{
		/// <summary>
		/// Creates all possible devices
		/// </summary>
		/// <returns>List with all devices</returns>
		static public EIBDeviceList Create()
		{
			EIBDeviceList dl = new EIBDeviceList();
			int area = 1;
			int line = 1;
			int member = 5;
			int devNr = 0;
			int ga = 1;
			SydefenBasicTypes t = new SydefenBasicTypes();
			// Creates one device per known type, each with the next device number and group
			// address 1/0/1, 1/0/2, and so on, in type order.
			foreach (Type tp in t.CytezaTypes)
			{
				DataPointValue p = (DataPointValue)Activator.CreateInstance(tp);
				EIBDevice d = new EIBDevice();
				d.PhysAddr = EIBPhysAddr.Create(area,line,member,devNr);
				d.Name = d.PhysAddr.AsString;
				d.GroupAddr.Add(EIBGroupAddr.Create("1/0/"+ga));
				d.SetTypeFromDataPointValue( p );
				// Keyed by the physical address string, so every generated address must be unique.
				dl.Add(d.Name, d);
				devNr++;
				ga++;
			}
			return dl;

		} // Create
	} // DefaultDeviceListCreator
} // Sydefen.CYTEZA
