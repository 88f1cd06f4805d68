/*
 * Runs a periodic peak-demand monitor: it estimates the energy that will have been drawn by the
 * end of a measuring period and tells an output controller to shed or restore load. A one-second
 * System.Timers timer advances several second counters. Start opens a measuring period and
 * releases a worker thread, which then runs TrendleistungsAlgorithmus every CalculationPeriod
 * seconds until Stop. Each run turns impulse counts, a power reading or a cumulative meter reading
 * into the energy of the last interval, adds it to the period total and projects a trend to the
 * period end. That trend drives load switching, pre-warning events and a data event for display.
 * Geraeteparameter and OutputController must be set before Start or notbetrieb is used.
 */
using System;
using System.Timers;
using Sydefen.Definitions;
using Sydefen.Definitions.MaximumMonitor;
using System.Threading;
using System.Xml.Serialization;

namespace Sydefen.ComponentProvider.Components.MaximumMonitor
{
    /// <summary>
    /// Counters shared between the timer thread, the worker thread and callers are plain fields.
    /// Only the public input properties lock on this.
    /// </summary>
    public class TrendleistungsBerechnung
    {


        public event SchaltDelegate MaxVorwarnung_zuschalten;

        public event SchaltDelegate Maxvorwarnung_abschalten;

        public event SchaltDelegate Sollwertueberschreitung;

        public event TrendDelegate Trendueberschreitung;

        public event VisualDataDelegate Maxwaechter_Data;


        /// <summary>
        /// Stores a clone, so later edits to the caller's object do not reach a running
        /// calculation.
        /// </summary>
        public GeraeteparameterEditorDaten Geraeteparameter
        {
            set
            {
                this._Geraeteparameter = (GeraeteparameterEditorDaten)value.Clone();
                // fuer den anfangs-index
                this.Time = (uint)this._Geraeteparameter.schaltabstand_ausgaenge + 1;
            }
        }

        public AusgangsController OutputController
        {
            set
            {
                this._OutputController = value;
            }
        }


        /// <summary>
        /// Set only by Dispose. The worker checks it after each wait so that it can leave the loop.
        /// </summary>
        private bool _endthread;
        /// <summary>
        /// Reset by Start. The first run of a period brings it to 1, so pre-warnings are judged
        /// only from the first worker calculation onwards, when it reaches 2.
        /// </summary>
        private int berechnungs_counter;
        private Thread _Thread;

        // Messparameter
        // zeit
        private double arbeit_messperiode;
        private double zeit;
        // leistungs berechnung
        private double arbeit_now;
        private double arbeit_kum;
        private double arbeit_trend;
        private double arbeit_diff;
        // abschaltzeit
        private uint Time;
        // messperioden zeit
        private uint Messperioden_Time;
        // abschaltvorwarnung
        private uint ruhezeit;
        /// <summary>
        /// True between a pre-warning switch-on event and its switch-off event.
        /// </summary>
        private bool Maxvorwarnung_aktive;
        // vorwarung sperrzeit
        private uint Messperioden_Sperrzeit;

        /// <summary>
        /// Set true by the worker before each calculation and false by Stop.
        /// </summary>
        public bool threadrunning;
        // sollwert
        private double sollwert;
        // hysterese
        private double hysterese;
        private AusgangsController _OutputController;

        private System.Timers.Timer Zeit_Erzeuger = new System.Timers.Timer();

        /// <summary>
        /// While set, the worker thread is allowed to calculate. Start sets it and Stop resets it.
        /// </summary>
        private ManualResetEvent _StartMessperiodeEvent = new ManualResetEvent(false);
        /// <summary>
        /// Normally reset, so the worker's timed wait on it runs to its timeout and acts as a
        /// pause. Stop and Dispose set it to end that pause at once.
        /// </summary>
        private ManualResetEvent _CalculateEvent = new ManualResetEvent(false);

        /// <summary>
        /// Seconds since the interval was last reset, advanced by the timer. It starts at 1 so the
        /// first interval is never zero.
        /// </summary>
        private uint _intervall = 1;
        /// <summary>
        /// Seconds the worker waits between calculations.
        /// </summary>
        public int CalculationPeriod = 5;

        private int _impulsanz;
        private double _Momentanleistung;
        private double _EmpangenerWert;
        private bool _notbetrieb;
        private GeraeteparameterEditorDaten _Geraeteparameter = new GeraeteparameterEditorDaten();

        /// <summary>
        /// Contains the Time since the last new meter value has been received
        /// </summary>
        private TimeSpan _TimeSinceLastValue = new TimeSpan(0);
        private double arbeit_vorher;

        // Events werden aufgerufen

        public void Zuschalten_Maxvorwarnung_Notify()
        {
            if (MaxVorwarnung_zuschalten != null)
            {
                SchaltEvent schaltEvent = new SchaltEvent();
                MaxVorwarnung_zuschalten(this, schaltEvent);
            }
        }

        public void Abschalten_Maxvorwarnung_Notify()
        {
            if (Maxvorwarnung_abschalten != null)
            {
                SchaltEvent schaltEvent = new SchaltEvent();
                Maxvorwarnung_abschalten(this, schaltEvent);
            }
        }

        public void Sollwertueberschreitung_Notify()
        {
            if (Sollwertueberschreitung != null)
            {
                SchaltEvent schaltEvent = new SchaltEvent();
                Sollwertueberschreitung(this, schaltEvent);
            }
        }

        public void Trendueberschreitung_Notify(bool Ueb)
        {
            if (Trendueberschreitung != null)
            {
                TrendEvent trendEvent = new TrendEvent(Ueb);
                Trendueberschreitung(this, trendEvent);
            }
        }

        public void Maxwaechter_Data_Notify(double dPeriodenLeistung, double dTrendLeistung, double dVerfuegbareLeistung, double dMomentaneLeistung, uint dPeriodenZeit, double dKumulierteArbeit)
        {
            if (Maxwaechter_Data != null)
            {
                SimpleTrace.Info("Values: " + dPeriodenLeistung.ToString("#.0") + ";" + dTrendLeistung.ToString("#.0") + ";" + dVerfuegbareLeistung.ToString("#.0") + ";" + dMomentaneLeistung.ToString("#.0"));
                DataEvent dataEvent = new DataEvent(dPeriodenLeistung, dTrendLeistung, dVerfuegbareLeistung, dMomentaneLeistung, dPeriodenZeit, dKumulierteArbeit);
                Maxwaechter_Data(this, dataEvent);
            }
        }

        // Threadworkloop
        private delegate void WorkerThreadDelegate();

        public delegate void SchaltDelegate(object source, SchaltEvent e);
        public delegate void TrendDelegate(object source, TrendEvent e);
        public delegate void VisualDataDelegate(object source, DataEvent e);


        // konstuktor ---------------------------------------------------------------------------

        public TrendleistungsBerechnung()
        {
            // Arbeitsthread initialisieren
            this._Thread = new Thread(new ThreadStart(this.WorkerThread));
            // sekundentimer
            this.Zeit_Erzeuger.Elapsed += new System.Timers.ElapsedEventHandler(this.Zeit_ErzeugerEvent);
            // timer wird continuierlich 1x pro sekunde aufgerufen
            this.Zeit_Erzeuger.AutoReset = true;
            // 1000ms = 1s
            this.Zeit_Erzeuger.Interval = 1000;
            this.Zeit_Erzeuger.Enabled = true;
            // timer anschalten
            this.Zeit_Erzeuger.Start();


        }

        public int impulsanz
        {
            get
            {
                lock (this)
                {
                    return this._impulsanz;
                }
            }
            set
            {
                lock (this)
                {
                    this._impulsanz = value;
                }
            }
        }

        /// <summary>
        /// Power value used when the device is in power-reading mode. The algorithm reads it
        /// through this locked getter.
        /// </summary>
        public double MomentanLeistung
        {
            get
            {
                lock (this)
                {
                    return this._Momentanleistung;
                }
            }
            set
            {
                lock (this)
                {
                    this._Momentanleistung = value;
                }
            }
        }

        /// <summary>
        /// The setter stores the value divided by 1000. For example, 12345 is stored as 12.345.
        /// </summary>
        public double EmpangenerWert
        {
            get
            {
                lock (this)
                {
                    return this._EmpangenerWert;
                }
            }
            set
            {
                lock (this)
                {
                    this._EmpangenerWert = value / 1000;
                }
            }
        }

        public TimeSpan TimeSinceLastValue
        {
            get
            {
                lock (this)
                {
                    return this._TimeSinceLastValue;
                }
            }
            set
            {
                lock (this)
                {
                    this._TimeSinceLastValue = value;
                }
            }
        }



        /// <summary>
        /// The setter also forwards the flag to the output controller, so OutputController must
        /// already be set. While the flag is true, Start opens no measuring period and the worker
        /// skips its calculations.
        /// </summary>
        public bool notbetrieb
        {
            get
            {
                lock (this)
                {
                    return this._notbetrieb;
                }
            }
            set
            {
                lock (this)
                {
                    this._notbetrieb = value;
                    this._OutputController.notbetrieb = value;
                }
            }
        }


        // Methoden -----------------------------------------------------------------------------

        public void Start()
        {
            // zum anfang mal 0 impulse
            this._impulsanz = 0;
            this.arbeit_kum = 0;
            this.Messperioden_Time = 0;
            this.berechnungs_counter = 0;
            // anfangszustand: normale aktive langsame berechnung wird die zeit gleich im minutentakt zurueckgestellt
            if (_Thread.IsAlive != true)
            {
                _Thread.Start();
            }

            if (this._notbetrieb != true)
            {
                _OutputController.Messperiode_Start();
            }


            // An active pre-warning is ended at the period change only after it has been on for
            // its minimum duration (minutes × 60 s). Otherwise it stays on and its lockout counter
            // keeps running.
            if (Maxvorwarnung_aktive)
            {
                if (this.ruhezeit > (_Geraeteparameter.max_vorwarnug_mindest_einschaltdauer * 60))
                {
                    Abschalten_Maxvorwarnung_Notify();
                    Maxvorwarnung_aktive = false;
                    Messperioden_Sperrzeit = 0;
                }
            }
            else
            {
                Messperioden_Sperrzeit = 0;
            }

            if (this._notbetrieb != true)
            {

                // Runs the first calculation of the period at once without a data event. Then it
                // resets the calculate event so the worker's wait times out normally, and sets the
                // start event to release the worker.
                TrendleistungsAlgorithmus(true);
                _CalculateEvent.Reset();
                _StartMessperiodeEvent.Set();
            }


        }

        /// <summary>
        /// Setting the calculate event ends a pending wait early. Because the start event is reset
        /// first in the worker's check, that pending run is skipped and the loop blocks on the next
        /// start wait.
        /// </summary>
        public void Stop()
        {
            _CalculateEvent.Set();
            _StartMessperiodeEvent.Reset();
            threadrunning = false;
        }

        /// <summary>
        /// Wakes the worker through both events after setting _endthread, so it can leave its loop.
        /// It then waits up to 3 s for the thread before disposing the events and the controller.
        /// </summary>
        public void Dispose()
        {
            Zeit_Erzeuger.Stop();
            Zeit_Erzeuger.Dispose();

            _endthread = true;

            _StartMessperiodeEvent.Set();
            _CalculateEvent.Set();

            if (_Thread != null && _Thread.IsAlive == true)
            {
                _Thread.Join(3000);
            }

            _StartMessperiodeEvent.Dispose();
            _CalculateEvent.Dispose();
            if (_OutputController != null)
            {
                _OutputController.Dispose();
            }
            _StartMessperiodeEvent = null;
            _CalculateEvent = null;
            Zeit_Erzeuger = null;
            _Thread = null;
            _Geraeteparameter = null;

        }


        /// <summary>
        /// Runs on a timer pool thread once per second. It advances every second counter by one
        /// without locking.
        /// </summary>
        private void Zeit_ErzeugerEvent(Object source, ElapsedEventArgs e)
        {
            // Event wird 1x pro sekunde aufgeeruft die zeit muss hochgezaehlt werden
            // ausschaltintervall immer incrementieren
            Time++;
            // messperioden zeit immer incrementieren
            Messperioden_Time++;
            // abschaltvorwarung immer incrementieren
            ruhezeit++;
            // messperioden zeit immer incrementieren
            Messperioden_Sperrzeit++;
            _intervall++;

        }


        // Worker Thread -----------------------------------------------------------
        // Worker Thread -----------------------------------------------------------

        // Workthread der waehrend einer laufenden messperiode alle CalculationPeriod sekunden die aufgelaufenen impulse + zeit seit dem zurueckstellen verrechnet und evtl abschaltungen eingeleitet

        private void WorkerThread()
        {
            try
            {
                while (this._endthread != true)
                {
                    // Wait until a measuring period has been started.
                    if (_StartMessperiodeEvent.WaitOne())
                    {
                        // Wait until next calculation.
                        _CalculateEvent.WaitOne((CalculationPeriod * 1000), false);
                        if (_endthread == true)
                        {
                            break;
                        }

                        if (_StartMessperiodeEvent.WaitOne(0, false))
                        {

                            if (_endthread == true)
                            {
                                break;
                            }

                            if (this._notbetrieb != true)
                            {

                                threadrunning = true;
                                TrendleistungsAlgorithmus(false);

                            }


                        }

                        if (_endthread == true)
                        {
                            break;
                        }
                    }
                }



            }
            catch (Exception e)
            {
                // Any exception ends the worker thread after it is logged as a warning.
                SimpleTrace.Warning(e.ToString());
            }
        }

        //Berechnung der Leistung

        private void TrendleistungsAlgorithmus(bool bFirstTime)
        {

            SimpleTrace.Info("Start TrendleistungsAlgorithmus");
            // This local shadows the MomentanLeistung property, and it keeps its starting value 1
            // if no mode flag below sets it.
            double MomentanLeistung = 1;
            berechnungs_counter++;
            // The elapsed seconds are taken. Outside energy-meter mode the counter is reset at
            // once, so ticks that arrive during the calculation count toward the next interval.
            double ZeitInterwallInS = (this._intervall);
            // In energy-meter mode the interval is not reset here. It keeps growing until a change
            // in energy is seen (reset near the end of this method), so a sparse meter reading is
            // spread over all the seconds since the last change.
            if (!this._Geraeteparameter.zaehler_arbeit)
            {
                this._intervall = 1;
            }

            // The mode blocks run in order, and when more than one flag is set the last matching
            // block decides arbeit_now. The impulse count is cleared here so each impulse is
            // counted in one interval only.
            if (this._Geraeteparameter.zaehler_impuls)
            {
                // Example: 10 impulses in 5 s with impulswertigkeit 1000 gives 3600/5 × 10 / 1000
                // = 7.2 per hour. The energy below is then 7.2 × 5/3600 = 0.01.
                MomentanLeistung = BerechneMomentanLeistung(ZeitInterwallInS, this._impulsanz, (double)this._Geraeteparameter.impulswertigkeit);
                this._impulsanz = 0;
            }

            if (this._Geraeteparameter.zaehler_leistung)
            {
                MomentanLeistung = this.MomentanLeistung;
                arbeit_now = MomentanLeistung * (ZeitInterwallInS / 3600);
            }

            if (this._Geraeteparameter.zaehler_impuls)
            {
                arbeit_now = MomentanLeistung * (ZeitInterwallInS / 3600);
            }

            if (this._Geraeteparameter.zaehler_arbeit)
            {
                var TimeSinceLastNewValue = this._TimeSinceLastValue;
                // The received value is a cumulative meter reading, so the energy of the interval
                // is its difference to the previous reading. For example, 100.4 after 100.0 gives
                // 0.4. The previous reading is not reset by Start.
                arbeit_now = this._EmpangenerWert;
                // die arbeit_now wird noch einmal von der vorherigen abgezogen damit man auf den tatsaechlichen ueber die letzte periode bezogenen wert kommt
                arbeit_now -= this.arbeit_vorher;
                this.arbeit_vorher = this.arbeit_now;
            }
            //Leistungsberechnung

            sollwert = ((double)_Geraeteparameter.current_sollwert * (_Geraeteparameter.periodendauer / 60D));

            // -----------------------------------------------------------------------------------
            // ausschaltberechnung ( wenn der Bezug ueber dem Maximum-Wert liegt )
            arbeit_messperiode = sollwert;


            // With 5 % hysteresis the band is 7.5, and the switching threshold becomes 150 − 7.5 =
            // 142.5.
            hysterese = arbeit_messperiode * (_Geraeteparameter.CalculationHysteresis / 100D);
            arbeit_messperiode -= hysterese;




            // die fortlaufende arbeit (arbeit_kum) wird staendig um den aktuellen wert erhoeht
            arbeit_kum += arbeit_now;

            // trendleistung berechnung
            arbeit_trend = BerechneTrendleistung(ZeitInterwallInS, this.Messperioden_Time, arbeit_now, arbeit_kum, _Geraeteparameter.periodendauer);

            // differenz eigentlich hochrechnung auf periodenende
            arbeit_diff = arbeit_messperiode - arbeit_trend;


            SimpleTrace.Verbose("dZeitintervallZwischenBerechnungenInS: " + ZeitInterwallInS.ToString());
            SimpleTrace.Verbose("Messperioden_Time: " + this.Messperioden_Time.ToString());
            SimpleTrace.Verbose("arbeit_now: " + arbeit_now.ToString());
            SimpleTrace.Verbose("arbeit_kum: " + arbeit_kum.ToString());
            SimpleTrace.Verbose("arbeit_messperiode: " + arbeit_messperiode.ToString());
            SimpleTrace.Verbose("arbeit_trend: " + arbeit_trend.ToString());
            SimpleTrace.Verbose("arbeit_diff = arbeit_messperiode - arbeit_trend; == " + arbeit_diff.ToString());

            // Remaining hours of the period. In the example, 0.25 − 450/3600 = 0.125.
            zeit = ((_Geraeteparameter.periodendauer / 60D) - (Messperioden_Time / 3600D));

            // A negative difference means the trend exceeds the threshold. Its magnitude is passed
            // to the controller to shed load. Only a difference larger than the hysteresis
            // restores load, so values from 0 up to the hysteresis switch nothing. In the example,
            // 142.5 − 105 = 37.5 > 7.5 restores load.
            if (arbeit_diff < 0)
            {
                // abschalten da die trendleistung ueber dem sollwert liegt
                arbeit_diff = arbeit_diff * (-1);
                _OutputController.Abschalten(arbeit_diff, zeit, hysterese);
                //Leistung und Arbeit in der Messperiode Ueberschritten
            }
            else if (hysterese < arbeit_diff)
            {
                _OutputController.Zuschalten(arbeit_diff, zeit, hysterese);
                //Leistung und Arbeit in der Messperiode Ueberschritten
            }

            //Maxvorwarnungen:
            if (!this._Geraeteparameter.max_vorwarnung_deaktiviert)
            {
                // ausschaltvorwarnung
                if (this._Geraeteparameter.max_vorwarnung_orientiert_an_trendleistung == true && berechnungs_counter >= 2)
                {
                    // orientiert sich an der trendleistung
                    // wenn die vorwarnaktivierungsschwelle ueberschritten wird ddv sollwert == maximum
                    // dann vorwarnung einschalten
                    // zuschaltGrenze = 80%
                    if (
                        (sollwert * ((double)_Geraeteparameter.max_vorwarnug_prozent_von_max / 100D)) <= arbeit_trend
                        &&
                        (Messperioden_Sperrzeit > (_Geraeteparameter.max_vorwarnug_periodensperrzeit * 60))
                        &&
                        (Maxvorwarnung_aktive == false)
                       )
                    {
                        this.Zuschalten_Maxvorwarnung_Notify();
                        this.ruhezeit = 0;
                        this.Maxvorwarnung_aktive = true;
                    }
                    // das ganze um genug leistung zum abschalten zu uebrigen um zu vermeiden dass die Vorwarnung wieder ausgeschaltet wird obwohl sie benotigt wird
                    // dann wenn genug leistung unter dem sollwert ist
                    // und die vorwarnung aktiv ist
                    // dann vorwarnung ausschalten
                    if (((arbeit_messperiode - arbeit_trend) * 3600 / Messperioden_Time) >= (double)_Geraeteparameter.max_vorwarnug_freie_leistung &&
                        Maxvorwarnung_aktive == true &&
                        ruhezeit > (_Geraeteparameter.max_vorwarnug_mindest_einschaltdauer * 60))
                    {
                        this.Abschalten_Maxvorwarnung_Notify();
                        Maxvorwarnung_aktive = false;
                    }
                }
                else if (_Geraeteparameter.max_vorwarnung_orientiert_an_kumleistung == true && berechnungs_counter >= 2)
                {
                    // orientiert sich an der kumulierten leistung
                    // wenn die vorwarnaktivierungsschwelle ueberschritten wird ddv sollwert == maximum
                    // dann vorwarnung einschalten
                    // zuschaltGrenze = 80%
                    if (
                        (sollwert * ((double)_Geraeteparameter.max_vorwarnug_prozent_von_max / 100D)) <= arbeit_kum
                        &&
                        Messperioden_Sperrzeit > (_Geraeteparameter.max_vorwarnug_periodensperrzeit * 60)
                        &&
                        Maxvorwarnung_aktive == false
                        )
                    {
                        this.Zuschalten_Maxvorwarnung_Notify();
                        this.ruhezeit = 0;
                        this.Maxvorwarnung_aktive = true;
                    }
                    // das ganze um genug leistung zum abschalten zu uebrigen um zu vermeiden dass die Vorwarnung wieder ausgeschaltet wird obwohl sie benotigt wird
                    // dann wenn genug leistung unter dem sollwert ist
                    // und die vorwarnung aktiv ist
                    // dann vorwarnung ausschalten
                    if (((arbeit_messperiode - arbeit_trend) * 3600 / Messperioden_Time) >= (double)_Geraeteparameter.max_vorwarnug_freie_leistung &&
                        Maxvorwarnung_aktive == true &&
                        ruhezeit > (_Geraeteparameter.max_vorwarnug_mindest_einschaltdauer * 60))
                    {
                        this.Abschalten_Maxvorwarnung_Notify();
                        Maxvorwarnung_aktive = false;
                    }
                }
            }

            // Ends the current interval only when energy was seen, so in energy-meter mode a
            // reading with no change extends the next interval.
            if (this.arbeit_now > 0)
            {
                this._intervall = 1;
            }

            // These notifications fire on every run while their condition holds, not only when it
            // changes. A trend exactly equal to the limit raises neither trend notification.
            if (sollwert < arbeit_kum)
            {
                // kumulierte Leistungsueberschreitung
                this.Sollwertueberschreitung_Notify();
            }
            if (sollwert < arbeit_trend)
            {
                // trendleistungsueberschreitung
                this.Trendueberschreitung_Notify(true);
            }
            if (sollwert > arbeit_trend)
            {
                // trendleistungunterschreitung
                this.Trendueberschreitung_Notify(false);
            }

            // Sent to subscribers as per-hour rates. The first item is the configured limit. The
            // trend and the accumulated energy are scaled by 60/period minutes. Available power is
            // the remaining energy divided by the remaining period seconds, times 3600.
            if (bFirstTime != true)
            {
                //anzeige
                //Sydefen Event an die Mainform (wird verwendet um die Daten im DataView aller Geraete zu aendern)
                Maxwaechter_Data_Notify((double)this._Geraeteparameter.current_sollwert, (arbeit_trend * 60 / (double)_Geraeteparameter.periodendauer), ((sollwert - arbeit_kum) * 3600 / (_Geraeteparameter.periodendauer * 60 - Messperioden_Time)), MomentanLeistung, Messperioden_Time, (arbeit_kum * 60 / _Geraeteparameter.periodendauer));
            }


        }

        /// <summary>
        /// Berechnet die Momentanleistung aus den Zaehlimpulsen.
        /// </summary>
        /// <param name="ZeitIntervallInS">Zeitintervall in Sekunden, in dem die Impulse gezaehlt wurden</param>
        /// <param name="nImpulsAnzahl">Anzahl der Impulse im Zeitintervall</param>
        /// <param name="dImpulswertigkeit">Impulswertigkeit des Zaehlers</param>
        /// <returns>Errechnete Momentanleistung</returns>
        public static double BerechneMomentanLeistung(double ZeitIntervallInS, int nImpulsAnzahl, double dImpulswertigkeit)
        {
            double dMomentaneLeistungImpulse = 0;
            // Returns 0 for a non-positive interval or impulse value instead of dividing by it.
            if (ZeitIntervallInS > 0 && dImpulswertigkeit > 0)
            {
                dMomentaneLeistungImpulse = (1 / (ZeitIntervallInS / 3600)) * nImpulsAnzahl * (1D / dImpulswertigkeit);
            }

            return dMomentaneLeistungImpulse;
        }

        /// <summary>
        /// Berechnet die Trendleistung.
        /// </summary>
        /// <param name="dBerechnungsIntervall">Berechnungsintervall (hochrechnungsbasis) in der gechnet wird z.b. WorkerThread-Intervall</param>
        /// <param name="uiMessperiodenTime">Aktuelle Zeit innerhalb der Periode</param>
        /// <param name="dArbeitNow">Aktuelle Arbeit im Berechnungsintervall</param>
        /// <param name="dArbeitKum">Aktuell kumulierte Arbeit innerhalb der Periode</param>
        /// <param name="dPeriodendauer">Dauer der gesamtem Periode</param>
        /// <returns>Errechnete Trendleistung</returns>
        public double BerechneTrendleistung(double dBerechnungsIntervall, uint uiMessperiodenTime, double dArbeitNow, double dArbeitKum, double dPeriodendauer)
        {
            double dTrendLeistung = 0;
            // Returns 0 for a non-positive interval. Otherwise it adds the rate of the last
            // interval, applied to the remaining period hours, to the energy already accumulated.
            if (dBerechnungsIntervall > 0)
            {
                double dArbeitNowAsLeistung = dArbeitNow * (3600 / dBerechnungsIntervall);
                dTrendLeistung = (dArbeitNowAsLeistung * ((dPeriodendauer / 60) - (uiMessperiodenTime / 3600D))) + dArbeitKum;
            }
            return dTrendLeistung;
        }

    }
    public class SchaltEvent : EventArgs
    {
        public SchaltEvent()
        {
        }
    }
    /// <summary>
    /// Ueberschreitung is true when the trend exceeds the limit and false when it is below it.
    /// </summary>
    public class TrendEvent : EventArgs
    {
        public bool Ueberschreitung;
        public TrendEvent(bool ueb)
        {
            Ueberschreitung = ueb;
        }
    }
    /// <summary>
    /// Carries the display values of one calculation. In TrendleistungsBerechnung,
    /// KumulierteLeistung receives the accumulated energy already converted to a per-hour rate.
    /// </summary>
    public class DataEvent : EventArgs
    {
        public double Perioden_Leistung;
        public double Trend_Leistung;
        public double Verfuegbare_Leistung;
        public double Mom_Leistung;
        public uint Perioden_Zeit;
        public double KumulierteLeistung;
        public DataEvent(double dPeriodenLeistung, double dTrendLeistung, double dVerfuegbareLeistung
                        , double dMomentaneLeistung, uint dPeriodenZeit, double dKumulierteArbeit)
        {
            this.Perioden_Leistung = dPeriodenLeistung;
            this.Trend_Leistung = dTrendLeistung;
            this.Verfuegbare_Leistung = dVerfuegbareLeistung;
            this.Mom_Leistung = dMomentaneLeistung;
            this.Perioden_Zeit = dPeriodenZeit;
            this.KumulierteLeistung = dKumulierteArbeit;
        }
    }
}
