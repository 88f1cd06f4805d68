using System;
using System.Collections.Generic;
using Sydefen.Definitions.BacNet;

namespace Sydefen.ComponentProvider.Components.BacNetClient
{
    /// <summary>
    /// A schedule object of a device as the BACnet client reads it and shows it: its values,
    /// effective period, the objects it writes and its weekly schedule (one list of switch
    /// times and values a weekday, Monday first).
    /// </summary>
    public class BacnetScheduleData
    {
        public uint instance;
        public string objectName;
        public string description;
        public object presentValue;
        public object scheduleDefaultValue;
        public DateRange effectivePeriod = new DateRange();
        public List<Tuple<uint, BacnetObjectTypes, uint, BacnetPropertyIds>> listOfObjectPropReferences = new List<Tuple<uint, BacnetObjectTypes, uint, BacnetPropertyIds>>();
        public List<Tuple<TimeSpan, object>>[] weeklySchedule = new List<Tuple<TimeSpan, object>>[7];
    }
}
