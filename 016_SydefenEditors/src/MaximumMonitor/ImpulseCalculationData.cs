/*
 * Plain data holder with two counter-indication flags and three conversion ratios linking kWh,
 * rotations and impulses.
 */
namespace Sydefen.Editors.MaximumMonitor
{
    public class ImpulseCalculationData
    {
        public bool CounterIndicationImpulse { get; set; }    
        public bool CounterIndicationDiskrotation { get; set; }    

        public double kWhOverImpulse { get; set; }
        public double rotOverkWh { get; set; }
        public double ImpulseOverRot { get; set; }
    }
}
