/*
 * Collects hardware sensor readings into a flat list of display records. UpdateVisitor walks a
 * LibreHardwareMonitor computer and calls Update on each hardware item and its sub-hardware, which
 * is what refreshes the readings. HwMonitorHelper.GetIt only reads the values the sensors
 * currently hold, rounds them and pairs them with a unit text from GetUnit. Its readings are
 * therefore current only when an update pass has run before it.
 */
using LibreHardwareMonitor.Hardware;
using System;
using System.Collections.Generic;
using System.Text;
using Sydefen.Definitions.HardwareMonitor;

namespace Sydefen.Utils.HardwareMonitor
{
    public class HwMonitorHelper
    {
        /// <summary>
        /// Refills SensorValues in place with one record per sensor of each hardware item passed
        /// in. Only the given items are walked, not their SubHardware, so a caller who wants nested
        /// sensors must pass those items too.
        /// </summary>
        public static void GetIt(IEnumerable<IHardware> hardware,SensorList SensorValues)
        {
            StringBuilder sb = new StringBuilder();
            
            SensorValues.Clear();

            foreach (IHardware item in hardware)
            {
                sb.AppendLine(item.HardwareType.ToString() + " " + item.Name);

                foreach (ISensor sensor in item.Sensors)
                {
                    // A null Value, Min or Max becomes 0, and other values are rounded to two
                    // decimals. The text forms append the unit after a space, using the current
                    // culture's number format. A temperature of 45.678 gives 45.68 and "45.68 °C".
                    // A sensor type without a unit gives text with a trailing space, such as "1200
                    // ".
                    SensorValues.Add(new HardwareSensor() { HwType = item.HardwareType, HwName = item.Name, HardwareSensorType = sensor.SensorType, HardwareSensorName = sensor.Name, 
                        dHardwareSensorValue = sensor.Value == null ? 0 : System.Math.Round((double)sensor.Value,2), 
                        dHardwareSensorMin = sensor.Min == null ? 0 : System.Math.Round((double)sensor.Min,2), 
                        dHardwareSensorMax = sensor.Max == null ? 0 : System.Math.Round((double)sensor.Max, 2), 
                        HardwareSensorValue=string.Format("{0} {1}", sensor.Value == null ? 0 : System.Math.Round((double)sensor.Value, 2), GetUnit(sensor.SensorType)) ,
                        HardwareSensorMin= string.Format("{0} {1}", sensor.Min == null ? 0 : System.Math.Round((double)sensor.Min, 2), GetUnit(sensor.SensorType)),
                        HardwareSensorMax= string.Format("{0} {1}", sensor.Max == null ? 0 : System.Math.Round((double)sensor.Max, 2), GetUnit(sensor.SensorType)),
                        Unit= GetUnit(sensor.SensorType)
                    });
                }
            }
        }

        /// <summary>
        /// Maps only load, power, temperature and clock to a unit. Every other sensor type returns
        /// an empty string.
        /// </summary>
        public static string GetUnit(SensorType sensorType)
        {
            string retVal = string.Empty;
            switch (sensorType)
            {
                case SensorType.Load:
                    retVal= "%";
                    break;
                case SensorType.Power:
                    retVal = "W";
                    break;
                case SensorType.Temperature:
                    retVal = "°C";
                    break;
                case SensorType.Clock:
                    retVal = "MHz";
                    break;
                default:
                    break;
            }

            return retVal;
        }
    }

    /// <summary>
    /// Sensoren zum aktualisieren des Hardware Monitors
    /// </summary>
    /// <remarks></remarks>
    public class UpdateVisitor : IVisitor
    {

        /// <summary>
        /// Besucher starten
        /// </summary>
        /// <param name="computer"></param>
        /// <remarks></remarks>
        public void VisitComputer(IComputer computer)
        {
            // Traverse hands each top-level hardware item to VisitHardware.
            computer.Traverse(this);
        }

        /// <summary>
        /// Hardware aktualisieren
        /// </summary>
        /// <param name="hardware"></param>
        /// <remarks></remarks>
        public void VisitHardware(IHardware hardware)
        {
            // Update runs on the parent before its sub-hardware is visited. Recursion through
            // Accept reaches sub-hardware at any depth.
            hardware.Update();
            foreach (IHardware subHardware in hardware.SubHardware)
            {
                subHardware.Accept(this);
            }
        }

        /// <summary>
        /// Sensoren aktualisieren
        /// </summary>
        /// <param name="sensor"></param>
        /// <remarks></remarks>
        public void VisitSensor(ISensor sensor)
        {
        }

        /// <summary>
        /// Parameter aktualisieren
        /// </summary>
        /// <param name="parameter"></param>
        /// <remarks></remarks>
        public void VisitParameter(IParameter parameter)
        {
        }
    }
}
