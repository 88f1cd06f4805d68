/*
 * Holds data for one device as public fields with no behaviour of their own: a byte ID, three byte
 * sensor-ID fields and twelve double arrays. Every array starts as null until the code that fills
 * it assigns it.
 */
using Sydefen.Utils.JSON;
using Newtonsoft.Json;
using Sydefen.Component.Definitions;
using System.Timers;
using SydefenSELDATRO;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Components.CMS
{
    public class DevicesInformation
    {
        public byte DeviceId = 0;
        public byte highestAcSensorId = 0;
        public byte highestDcSensorId = 0;
        public byte highestTrmsSensorId = 0;
        /// <summary>
        /// Every array here starts as null, so a reader must check for null before indexing.
        /// </summary>
        public double[] ValuesRms = null;
        public double[] ValuesAc = null;
        public double[] ValuesDc = null;
        public double[] MinValuesRms = null;
        public double[] MinValuesAc = null;
        public double[] MinValuesDc = null;
        public double[] MaxValuesRms = null;
        public double[] MaxValuesAc = null;
        public double[] MaxValuesDc = null;
        public double[] HoldValuesRms = null;
        public double[] HoldValuesAc = null;
        public double[] HoldValuesDc = null;
    }

}
