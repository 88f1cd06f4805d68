using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.MaximumMonitor
{
    /// <summary>
    /// The device parameters of the maximum monitor: the four setpoints (kW) and the one in force,
    /// the meter (impulses, energy or power input; impulse value, transformer factors), the measuring
    /// period and pause, the synchronisation (internal, external contact), the low tariff switching,
    /// the meter monitoring, the maximum pre-warning and the shedding. Times of day are the time
    /// parts of the DateTime values; periods and pauses are minutes and seconds.
    /// </summary>
    [Serializable]
    public class GeraeteparameterEditorDaten : ICloneable
    {
        [NonSerialized]
        private object _Parent;

        #region Setpoints
        public decimal sollwert_max_1 { get; set; } = 100;

        public decimal sollwert_max_2 { get; set; } = 100;

        public decimal sollwert_max_3 { get; set; } = 100;

        public decimal sollwert_max_4 { get; set; } = 100;

        /// <summary>
        /// The setpoint in force (one of the four).
        /// </summary>
        public decimal current_sollwert { get; set; } = 100;
        #endregion Setpoints

        #region Meter
        public bool zaehler_impuls { get; set; } = true;

        public bool zaehler_arbeit { get; set; }

        public bool zaehler_leistung { get; set; }

        /// <summary>
        /// Energy of one meter impulse (kWh).
        /// </summary>
        public decimal impulswertigkeit { get; set; } = 1;

        public decimal spannungswandler_faktor_impuls { get; set; } = 1;

        public decimal stromwandler_faktor_impuls { get; set; } = 1;

        public decimal zaehlerangabe { get; set; }
        #endregion Meter

        #region Measuring period
        /// <summary>
        /// Length of a measuring period (minutes) and the pause after it (seconds).
        /// </summary>
        public double periodendauer { get; set; } = 15;

        public double messpause { get; set; }

        /// <summary>
        /// Seconds between two calculations of the powers.
        /// </summary>
        public decimal berechnungsintervall { get; set; } = 10;

        /// <summary>
        /// Percent of the period's energy shed or switched in beyond the correction.
        /// </summary>
        public int CalculationHysteresis { get; set; }

        public bool sync_intern { get; set; } = true;

        public bool sync_extern { get; set; }

        /// <summary>
        /// The contact's value that marks a synchronisation impulse ("True" or "False").
        /// </summary>
        public string sync_kontakt { get; set; } = "True";
        #endregion Measuring period

        #region Low tariff
        public bool niedertarifumschaltung_EVU_Kontakt { get; set; }

        public bool niedertarifumschaltung_Zeitraum { get; set; }

        public DateTime niedertarifzeit_von { get; set; }

        public DateTime niedertarifzeit_bis { get; set; }
        #endregion Low tariff

        #region Meter monitoring
        public bool zaehlerueberwachung_deaktiviert { get; set; } = true;

        /// <summary>
        /// Minutes without a meter impulse after which the loss is reported.
        /// </summary>
        public int zaehlerueberwachung_zeitspanne { get; set; }

        public DateTime zaehlerueberwachung_von { get; set; }

        public DateTime zaehlerueberwachung_bis { get; set; }
        #endregion Meter monitoring

        #region Maximum pre-warning
        public bool max_vorwarnung_deaktiviert { get; set; } = true;

        public bool max_vorwarnung_orientiert_an_trendleistung { get; set; } = true;

        public bool max_vorwarnung_orientiert_an_kumleistung { get; set; }

        public decimal max_vorwarnug_prozent_von_max { get; set; } = 90;

        public decimal max_vorwarnug_freie_leistung { get; set; }

        public decimal max_vorwarnug_mindest_einschaltdauer { get; set; }

        public decimal max_vorwarnug_periodensperrzeit { get; set; }
        #endregion Maximum pre-warning

        #region Shedding and logging
        /// <summary>
        /// The value a shed load's contact gets ("True" or "False").
        /// </summary>
        public string kontakt_bei_abwurf { get; set; } = "False";

        /// <summary>
        /// Seconds between two switchings of outputs.
        /// </summary>
        public int schaltabstand_ausgaenge { get; set; }

        public bool keine_alarm_meldung_bei_sollwertueberschreitung { get; set; }

        public bool extenden_logging { get; set; }
        #endregion Shedding and logging

        /// <summary>
        /// The component the parameters belong to (not saved).
        /// </summary>
        [XmlIgnore]
        public object Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }

        /// <summary>
        /// Takes over every parameter of another set (not its Parent).
        /// </summary>
        public void CopyFrom(GeraeteparameterEditorDaten other)
        {
            object parent = _Parent;
            foreach (System.Reflection.PropertyInfo pi in typeof(GeraeteparameterEditorDaten).GetProperties())
            {
                if (pi.CanWrite && pi.Name != "Parent")
                {
                    pi.SetValue(this, pi.GetValue(other, null), null);
                }
            }
            _Parent = parent;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
