/*
 * Holds optional readings from a charging session: per-phase current, power and voltage, total and
 * DC power, DC voltage and energy in the session, with null meaning no value.
 */
using System;

namespace Sydefen.ComponentProvider.Components.OcppClient
{
    public class Measurements
    {
        public Nullable<Double> CurrentL1;
        public Nullable<Double> CurrentL2;
        public Nullable<Double> CurrentL3;
        public Nullable<Double> PowerL1;
        public Nullable<Double> PowerL2;
        public Nullable<Double> PowerL3;
        public Nullable<Double> PowerTotal;
        public Nullable<Double> PowerDC;
        public Nullable<Double> VoltageDC;
        public Nullable<Double> VoltageL1;
        public Nullable<Double> VoltageL2;
        public Nullable<Double> VoltageL3;
        public Nullable<Double> EnergyInSession;
    }
}
