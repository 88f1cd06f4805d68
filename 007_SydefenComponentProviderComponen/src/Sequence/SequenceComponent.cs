using System;
using System.Collections.Generic;
using System.Collections;
using System.Threading;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Property;
using Sydefen.Definitions;
using Sydefen.Utils;
using Sydefen.Resources;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions.DataPoint;
using System.Text;

namespace Sydefen.ComponentProvider.Components.Sequence
{
    /// <summary>
    /// Mit Hilfe der Komponente 'Sequenz' ist es möglich konfigurierbare Sequenzen (Zustände AN und AUS) in einer zeitlichen Abfolge auf
    /// beliebig vielen Ausgängen auszugeben. Die Komponente ist unsichtbar, d. h. der Bediener sieht sie auf seiner Arbeitsfläche nicht.
    /// </summary>
    public class SequenceComponent
        : SydefenComponent
    {
        /// <summary>
        /// These initial texts are passed by reference to ResXHelper.GetString in
        /// InitStaticStrings, which can replace them with the resource texts.
        /// </summary>
        static string ELT_SequenceComponent_SequenceComponent_388_2_ausschaltsequenz = "Ausschaltsequenz";
        static string ELT_SequenceComponent_SequenceComponent_388_3_sequenz = "Sequenz";
        static string ELT_SequenceComponent_SequenceComponent_388_4_sequenz_die_beim_ausschalten_abgespielt_werden_soll = "Sequenz, die beim Ausschalten abgespielt werden soll.";
        static string ELT_SequenceComponent_SequenceComponent_382_0_mit_hilfe_der_komponente_sequenz_ist_es_moeglich_konfigurierbare_sequenzen_zustaende_an_und_aus_in_einer_zeitlichen_abfolge_auf_beliebig_vielen_ausgaengen_auszugeben_die_komponente_ist_unsichtbar_d_h_der_bediener_sieht_sie_auf_seiner_arbeitsflaeche_nicht = "Mit Hilfe der Komponente 'Sequenz' ist es möglich konfigurierbare Sequenzen (Zustände AN und AUS) in einer zeitlichen Abfolge auf beliebig vielen Ausgängen auszugeben. Die Komponente ist unsichtbar, d. h. der Bediener sieht sie auf seiner Arbeitsfläche nicht.";
        static string ELT_SequenceComponent_SequenceComponent_59_0_ausgang_anaus_0d2 = "Ausgang An/Aus {0:D2}";
        static string ELT_SequenceComponent_SequenceComponent_335_0_eingang_startstop = "Eingang Start/Stop";
        static string ELT_SequenceComponent_SequenceComponent_336_0_wenn_das_startstopsignal_eingangauf_true_schaltet_dann_startet_die_einschaltsequenz_und_laeuft_einmal_durch_nach_der_einschaltsequenz_wird_die_hauptsequenz_wiederholt_bis_das_startstopsignal_eingang_auf_false_schaltet_dann_laeuft_die_ausschaltsequenz_einmal_durch = "Wenn das Start/Stop-Signal 'Eingang'auf True schaltet, dann startet die Einschaltsequenz und läuft einmal durch. Nach der Einschaltsequenz wird die Hauptsequenz wiederholt, bis das Start/Stop-Signal 'Eingang' auf False schaltet. Dann läuft die Ausschaltsequenz einmal durch.";
        static string ELT_SequenceComponent_SequenceComponent_383_2_anzahl_der_ausgaenge = "Anzahl der Ausgaenge";
        static string ELT_SequenceComponent_SequenceComponent_383_3_einstellungen = "Einstellungen";
        static string ELT_SequenceComponent_SequenceComponent_383_4_anzahl_der_ausgaenge_die_in_den_einzelnen_sequenzen_konfiguriert_werden_koennen = "Anzahl der Ausgänge, die in den einzelnen Sequenzen konfiguriert werden können.";
        static string ELT_SequenceComponent_SequenceComponent_385_2_einschaltsequenz_abbrechen = "Einschaltsequenz Abbrechen";
        static string ELT_SequenceComponent_SequenceComponent_385_4_wenn_true_dann_wird_beim_ausschalten_die_einschaltsequenz_abgebrochen_bei_false_wird_beim_ausschalten_erst_die_einschaltsequenz_zu_ende_abgespielt = "Wenn true, dann wird beim Ausschalten die Einschaltsequenz abgebrochen, bei false wird beim Ausschalten erst die Einschaltsequenz zu Ende abgespielt.";
        static string ELT_SequenceComponent_SequenceComponent_384_2_schrittzeit = "Schrittzeit";
        static string ELT_SequenceComponent_SequenceComponent_384_4_basiszeiteinheit_füer_einen_schritt_der_sequenz_mit_faktor_1_in_sekunden = "Basiszeiteinheit für einen Schritt der Sequenz mit Faktor 1 in Sekunden.";
        static string ELT_SequenceComponent_SequenceComponent_387_2_einschaltsequenz = "Einschaltsequenz";
        static string ELT_SequenceComponent_SequenceComponent_387_4_sequenz_die_beim_einschalten_abgespielt_werden_soll = "Sequenz, die beim Einschalten abgespielt werden soll.";
        static string ELT_SequenceComponent_SequenceComponent_386_2_automatisch_starten = "automatisch starten";
        static string ELT_SequenceComponent_SequenceComponent_386_4_wenn_true_dann_wird_die_sequenz_sofort_beim_laden_in_ide_oder_client_gestartet = "Wenn true, dann wird die Sequenz sofort beim Laden in IDE oder Client gestartet.";
        static string ELT_SequenceComponent_SequenceComponent_389_2_hauptsequenz = "Hauptsequenz";
        static string ELT_SequenceComponent_SequenceComponent_389_4_sequenz_die_dauerhaft_abgespielt_werden_soll = "Sequenz, die dauerhaft abgespielt werden soll.";
        static string strHelp = "&Hilfe";
        static string strMain = "H&auptsequenz";
        static string strShutdown = "&Beenden-Sequenz";
        static string strStartup = "&Start-Sequenz";
        static string ABORT_SHUTDOWN_SEQUENCE = "Ausschaltsequenz Abbrechen";
        static string ABORT_SHUTDOWN_SEQUENCE_HELP = "Wenn true, dann wird bei true die Ausschaltsequenz abgebrochen.";

        /// <summary>
        /// Runs once per type, so the resource lookup happens before any instance builds its
        /// display names.
        /// </summary>
        static SequenceComponent()
        {
            InitStaticStrings();
        }

        static void InitStaticStrings()
        {
            #region Holen der sprachabhängingen Strings
            // One ResourceManager serves every lookup below. Each key string must match the field
            // name it fills.
            System.Resources.ResourceManager resManagerInvisibleRes =
                new System.Resources.ResourceManager("Sydefen.Resources.InvisibleRes", ResUtil.GetAssembly());

            ResXHelper.GetString(resManagerInvisibleRes,
                                "ELT_SequenceComponent_SequenceComponent_388_2_ausschaltsequenz", ref ELT_SequenceComponent_SequenceComponent_388_2_ausschaltsequenz);

            ResXHelper.GetString(resManagerInvisibleRes,
                                "ELT_SequenceComponent_SequenceComponent_388_3_sequenz", ref ELT_SequenceComponent_SequenceComponent_388_3_sequenz);

            ResXHelper.GetString(resManagerInvisibleRes,
                                "ELT_SequenceComponent_SequenceComponent_388_4_sequenz_die_beim_ausschalten_abgespielt_werden_soll", ref ELT_SequenceComponent_SequenceComponent_388_4_sequenz_die_beim_ausschalten_abgespielt_werden_soll);

            ResXHelper.GetString(resManagerInvisibleRes,
                                "ELT_SequenceComponent_SequenceComponent_382_0_mit_hilfe_der_komponente_sequenz_ist_es_moeglich_konfigurierbare_sequenzen_zustaende_an_und_aus_in_einer_zeitlichen_abfolge_auf_beliebig_vielen_ausgaengen_auszugeben_die_komponente_ist_unsichtbar_d_h_der_bediener_sieht_sie_auf_seiner_arbeitsflaeche_nicht", ref ELT_SequenceComponent_SequenceComponent_382_0_mit_hilfe_der_komponente_sequenz_ist_es_moeglich_konfigurierbare_sequenzen_zustaende_an_und_aus_in_einer_zeitlichen_abfolge_auf_beliebig_vielen_ausgaengen_auszugeben_die_komponente_ist_unsichtbar_d_h_der_bediener_sieht_sie_auf_seiner_arbeitsflaeche_nicht);

            ResXHelper.GetString(resManagerInvisibleRes,
                                "ELT_SequenceComponent_SequenceComponent_59_0_ausgang_anaus_0d2", ref ELT_SequenceComponent_SequenceComponent_59_0_ausgang_anaus_0d2);

            ResXHelper.GetString(resManagerInvisibleRes,
                                "ELT_SequenceComponent_SequenceComponent_335_0_eingang_startstop", ref ELT_SequenceComponent_SequenceComponent_335_0_eingang_startstop);

            ResXHelper.GetString(resManagerInvisibleRes,
                                "ELT_SequenceComponent_SequenceComponent_336_0_wenn_das_startstopsignal_eingangauf_true_schaltet_dann_startet_die_einschaltsequenz_und_laeuft_einmal_durch_nach_der_einschaltsequenz_wird_die_hauptsequenz_wiederholt_bis_das_startstopsignal_eingang_auf_false_schaltet_dann_laeuft_die_ausschaltsequenz_einmal_durch", ref ELT_SequenceComponent_SequenceComponent_336_0_wenn_das_startstopsignal_eingangauf_true_schaltet_dann_startet_die_einschaltsequenz_und_laeuft_einmal_durch_nach_der_einschaltsequenz_wird_die_hauptsequenz_wiederholt_bis_das_startstopsignal_eingang_auf_false_schaltet_dann_laeuft_die_ausschaltsequenz_einmal_durch);

            ResXHelper.GetString(resManagerInvisibleRes,
                                "ELT_SequenceComponent_SequenceComponent_383_2_anzahl_der_ausgaenge", ref ELT_SequenceComponent_SequenceComponent_383_2_anzahl_der_ausgaenge);

            ResXHelper.GetString(resManagerInvisibleRes,
                                "ELT_SequenceComponent_SequenceComponent_383_3_einstellungen", ref ELT_SequenceComponent_SequenceComponent_383_3_einstellungen);

            ResXHelper.GetString(resManagerInvisibleRes,
                                "ELT_SequenceComponent_SequenceComponent_383_4_anzahl_der_ausgaenge_die_in_den_einzelnen_sequenzen_konfiguriert_werden_koennen", ref ELT_SequenceComponent_SequenceComponent_383_4_anzahl_der_ausgaenge_die_in_den_einzelnen_sequenzen_konfiguriert_werden_koennen);

            ResXHelper.GetString(resManagerInvisibleRes,
                                "ELT_SequenceComponent_SequenceComponent_385_2_einschaltsequenz_abbrechen", ref ELT_SequenceComponent_SequenceComponent_385_2_einschaltsequenz_abbrechen);

            ResXHelper.GetString(resManagerInvisibleRes,
                                "ELT_SequenceComponent_SequenceComponent_385_4_wenn_true_dann_wird_beim_ausschalten_die_einschaltsequenz_abgebrochen_bei_false_wird_beim_ausschalten_erst_die_einschaltsequenz_zu_ende_abgespielt", ref ELT_SequenceComponent_SequenceComponent_385_4_wenn_true_dann_wird_beim_ausschalten_die_einschaltsequenz_abgebrochen_bei_false_wird_beim_ausschalten_erst_die_einschaltsequenz_zu_ende_abgespielt);

            ResXHelper.GetString(resManagerInvisibleRes,
                                "ELT_SequenceComponent_SequenceComponent_384_2_schrittzeit", ref ELT_SequenceComponent_SequenceComponent_384_2_schrittzeit);

            ResXHelper.GetString(resManagerInvisibleRes,
                                "ELT_SequenceComponent_SequenceComponent_384_4_basiszeiteinheit_füer_einen_schritt_der_sequenz_mit_faktor_1_in_sekunden", ref ELT_SequenceComponent_SequenceComponent_384_4_basiszeiteinheit_füer_einen_schritt_der_sequenz_mit_faktor_1_in_sekunden);

            ResXHelper.GetString(resManagerInvisibleRes,
                                "ELT_SequenceComponent_SequenceComponent_387_2_einschaltsequenz", ref ELT_SequenceComponent_SequenceComponent_387_2_einschaltsequenz);

            ResXHelper.GetString(resManagerInvisibleRes,
                                "ELT_SequenceComponent_SequenceComponent_387_4_sequenz_die_beim_einschalten_abgespielt_werden_soll", ref ELT_SequenceComponent_SequenceComponent_387_4_sequenz_die_beim_einschalten_abgespielt_werden_soll);

            ResXHelper.GetString(resManagerInvisibleRes,
                                "ELT_SequenceComponent_SequenceComponent_386_2_automatisch_starten", ref ELT_SequenceComponent_SequenceComponent_386_2_automatisch_starten);

            ResXHelper.GetString(resManagerInvisibleRes,
                                "ELT_SequenceComponent_SequenceComponent_386_4_wenn_true_dann_wird_die_sequenz_sofort_beim_laden_in_ide_oder_client_gestartet", ref ELT_SequenceComponent_SequenceComponent_386_4_wenn_true_dann_wird_die_sequenz_sofort_beim_laden_in_ide_oder_client_gestartet);

            ResXHelper.GetString(resManagerInvisibleRes,
                                "ELT_SequenceComponent_SequenceComponent_389_2_hauptsequenz", ref ELT_SequenceComponent_SequenceComponent_389_2_hauptsequenz);

            ResXHelper.GetString(resManagerInvisibleRes,
                                "ELT_SequenceComponent_SequenceComponent_389_4_sequenz_die_dauerhaft_abgespielt_werden_soll", ref ELT_SequenceComponent_SequenceComponent_389_4_sequenz_die_dauerhaft_abgespielt_werden_soll);

            ResXHelper.GetString(resManagerInvisibleRes,
                                "strHelp", ref strHelp);

            ResXHelper.GetString(resManagerInvisibleRes,
                                "strMain", ref strMain);

            ResXHelper.GetString(resManagerInvisibleRes,
                                "strShutdown", ref strShutdown);

            ResXHelper.GetString(resManagerInvisibleRes,
                                "strStartup", ref strStartup);

            ResXHelper.GetString(resManagerInvisibleRes,
                                "ABORT_SHUTDOWN_SEQUENCE", ref ABORT_SHUTDOWN_SEQUENCE);

            ResXHelper.GetString(resManagerInvisibleRes,
                                "ABORT_SHUTDOWN_SEQUENCE_HELP", ref ABORT_SHUTDOWN_SEQUENCE_HELP);

            #endregion
        }

        /// <summary>
        /// Caps the initial capacity of the output list. Output names run from Output1 up to this
        /// value.
        /// </summary>
        public static readonly int MAX_NUMBER_OF_OUTPUTS = 99;
        /// <summary>
        /// Zero outputs by default, so a new component exposes no output shared properties until
        /// the count is configured.
        /// </summary>
        public static readonly int DEFAULT_NUMBER_OF_OUTPUTS = 0;
        public static readonly int DEFAULT_ELEMENTS_IN_SEQUENCE = DEFAULT_NUMBER_OF_OUTPUTS;

        protected SharedProperty _SPStartStopSignal;
        protected SharedProperty _SPDelay;

        /// <summary>
        /// Holds the output shared properties in order, where index i belongs to "Output" + (i +
        /// 1). All access from the sequence thread and from resizing goes through lock on SyncRoot.
        /// </summary>
        protected ArrayList _SharedPropertiesOutput = new ArrayList(MAX_NUMBER_OF_OUTPUTS);

        /// <summary>
        /// Holds the per-output values of the step most recently filled. A null entry means the
        /// step leaves that output untouched.
        /// </summary>
        private DynamicSequenceState _SequenceState = new DynamicSequenceState();

        /// <summary>
        /// Set by a start or restart request. TimerThread resets it when it picks the request up.
        /// </summary>
        private ManualResetEvent _RestartEvent;
        /// <summary>
        /// Set by a stop request. TimerThread resets it only after the shutdown part has finished.
        /// </summary>
        private ManualResetEvent _StopEvent;
        /// <summary>
        /// Set only on TurnOff or Dispose. Every loop in TimerThread checks it so the thread can
        /// leave.
        /// </summary>
        private ManualResetEvent _EndthreadEvent;
        /// <summary>
        /// Set only while the startup sequence is being prepared or played.
        /// </summary>
        private ManualResetEvent _StartupSequenceEvent;
        /// <summary>
        /// Interruptible step wait. Start and stop requests set it to cut a running step delay
        /// short.
        /// </summary>
        private ManualResetEvent _WaitEvent;
        /// <summary>
        /// Step wait that start and stop requests never set. Only TurnOff and Dispose wake it, so
        /// steps using it always run their full time.
        /// </summary>
        private ManualResetEvent _WaitAlwaysEvent;

        /// <summary>
        /// The single sequence worker, created in TurnOn.
        /// </summary>
        private Thread _Thread;

        /// <summary>
        /// Constructor der Komponente.
        /// </summary>
        public SequenceComponent()
        {
            // All events start unsignalled, so the worker idles until a start, stop or end request
            // arrives.
            _RestartEvent = new ManualResetEvent(false);
            _StopEvent = new ManualResetEvent(false);
            _EndthreadEvent = new ManualResetEvent(false);
            _StartupSequenceEvent = new ManualResetEvent(false);
            _WaitEvent = new ManualResetEvent(false);
            _WaitAlwaysEvent = new ManualResetEvent(false);
        }

        /// <summary>
        /// Methode, um die statischen Properties der Komponente zu initialisieren.
        /// </summary>
        public override void InitStaticProperties()
        {
            // The base properties are registered first. The component's own properties and shared
            // properties are then added on top.
            base.InitStaticProperties();

            // Eigenschaften
            // Anzahl der Ausgaenge, die in den einzelnen Sequenzen konfiguriert werden koennen
            base.AddProperty("NumberOfOutputs", typeof(int), (UInt16)(ConfigItemProperties.anzeigen | ConfigItemProperties.uebernehmeBeiAenderung), DEFAULT_NUMBER_OF_OUTPUTS);
            // Basiszeiteinheit, fuer einen Schritt der Sequenz mit Faktor 1 in Sekunden.
            base.AddProperty("Delay", typeof(Double), (UInt16)(ConfigItemProperties.anzeigen | ConfigItemProperties.uebernehmeBeiAenderung), 1D);
            // Wenn true, dann wird beim Ausschalten die Einschaltsequenz abgebrochen.
            base.AddProperty("AbortStartupSequence", typeof(bool), (UInt16)(ConfigItemProperties.anzeigen | ConfigItemProperties.uebernehmeBeiAenderung), false);
            // Wenn true, dann wird die Sequenz sofort beim Laden in IDE oder Client gestartet.			
            base.AddProperty("AutoStart", typeof(bool), (UInt16)(ConfigItemProperties.anzeigen | ConfigItemProperties.uebernehmeBeiAenderung), false);
            // Wenn true, dann wird bei true die Ausschaltsequenz abgebrochen.
            base.AddProperty("AbortShutdownSequence", typeof(bool), (UInt16)(ConfigItemProperties.anzeigen | ConfigItemProperties.uebernehmeBeiAenderung), false);
            // Sequenz, die beim Einschalten abgespielt werden soll.
            base.AddProperty("StartupSequence", typeof(DynamicSequenceCommandSimpleList), (UInt16)(ConfigItemProperties.anzeigen | ConfigItemProperties.uebernehmeBeiAenderung), new DynamicSequenceCommandSimpleList(DEFAULT_NUMBER_OF_OUTPUTS));
            // Sequenz, die beim Ausschalten abgespielt werden soll.
            base.AddProperty("ShutdownSequence", typeof(DynamicSequenceCommandSimpleList), (UInt16)(ConfigItemProperties.anzeigen | ConfigItemProperties.uebernehmeBeiAenderung), new DynamicSequenceCommandSimpleList(DEFAULT_NUMBER_OF_OUTPUTS));
            // Sequenz, die dauerhaft abgespielt werden soll.
            base.AddProperty("MainSequence", typeof(DynamicSequenceCommandSimpleList), (UInt16)(ConfigItemProperties.anzeigen | ConfigItemProperties.uebernehmeBeiAenderung), new DynamicSequenceCommandSimpleList(DEFAULT_NUMBER_OF_OUTPUTS));

            // SharedProperties
            _SPStartStopSignal = this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), "EingangStartStop", new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(StartStopReceived), null);
            // The delay input accepts a plain double or a DataPointValue. DelayReceived converts
            // either one to double.
            _SPDelay = this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), "SPDelay", new Type[] { typeof(Double), typeof(DataPointValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(DelayReceived), null);
        }

        /// <summary>
        /// Triggerfunktion, die aufgerufen wird, wenn die Komponente in der Steuerung geladen wird.
        /// </summary>
        public override void TurnOn()
        {
            // The worker thread must run before AutoStart signals a start, or the request would
            // only be seen later.
            base.TurnOn();

            // The thread is never set as background. It ends only through _EndthreadEvent in
            // TurnOff or Dispose.
            _Thread = new Thread(this.TimerThread);
            _Thread.Start();
            if (AutoStart)
            {
                // AutoStart only signals the events. The worker picks up the request within its
                // 100 ms polling interval.
                StartOrStopOrRestartThread(AutoStart);
            }
        }
        /// <summary>
        /// Triggerfunktion, die aufgerufen wird, nachdem die TurnOn-Phase fertig ist, also alle Komponenten des Projektes angelegt sind.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            // AutoStart is signalled here a second time. Because the events are manual-reset, the
            // second Set is only seen as a new start if the worker has already reset
            // _RestartEvent. In that case the running sequence restarts from the startup sequence.
            if (AutoStart)
            {
                StartOrStopOrRestartThread(AutoStart);
            }
        }

        /// <summary>
        /// Triggerfunktion, die aufgerufen wird, wenn die Komponente ausgeschaltet wird.
        /// </summary>
        public override void TurnOff()
        {
            // _StopEvent is not set here, so no stop request is signalled. The worker leaves its
            // loops through _EndthreadEvent.
            base.TurnOff();

            // Beliebige Events setzen, um den eigenen Thread zu beenden, falls dieser noch laeuft und auf das Beenden wartet.
            _EndthreadEvent.Set();
            // Both wait events are set so that a step delay of either kind returns at once instead
            // of running its full time.
            _WaitEvent.Set();
            _WaitAlwaysEvent.Set();
            // _RestartEvent is set as well, so the idle polling loop ends and the outer loop sees
            // the end request.
            _RestartEvent.Set();
        }

        #region ConfigProperties

        public int NumberOfOutputs
        {
            get
            {
                // The unboxing cast needs the stored value to be an int. Any other boxed type
                // throws InvalidCastException.
                return (int)base.GetValue("NumberOfOutputs");
            }
            set
            {
                base.SetValue("NumberOfOutputs", value);
            }
        }

        public bool AbortShutdownSequence
        {
            get
            {
                return (bool)base.GetValue("AbortShutdownSequence");
            }
            set
            {
                base.SetValue("AbortShutdownSequence", value);
            }
        }

        public DynamicSequenceCommandSimpleList ShutdownSequence
        {
            get
            {
                return (DynamicSequenceCommandSimpleList)base.GetValue("ShutdownSequence");
            }
            set
            {
                base.SetValue("ShutdownSequence", value);
            }
        }

        public bool AbortStartupSequence
        {
            get
            {
                return (bool)base.GetValue("AbortStartupSequence");
            }
            set
            {
                base.SetValue("AbortStartupSequence", value);
            }
        }

        public Double Delay
        {
            get
            {
                return (Double)base.GetValue("Delay");
            }
            set
            {
                base.SetValue("Delay", value);
            }
        }

        public DynamicSequenceCommandSimpleList MainSequence
        {
            get
            {
                return (DynamicSequenceCommandSimpleList)base.GetValue("MainSequence");
            }
            set
            {
                base.SetValue("MainSequence", value);
            }
        }

        public DynamicSequenceCommandSimpleList StartupSequence
        {
            get
            {
                return (DynamicSequenceCommandSimpleList)base.GetValue("StartupSequence");
            }
            set
            {
                base.SetValue("StartupSequence", value);
            }
        }

        public bool AutoStart
        {
            get
            {
                return (bool)base.GetValue("AutoStart");
            }
            set
            {
                base.SetValue("AutoStart", value);
            }
        }

        #endregion // ConfigProperties

        #region Calculateproperties

        /// <summary>
        /// Wird aufgerufen, wenn ein Wert geaendert wurde. Hierueber werden die automatischen Properties entsprechend veraendert.
        /// </summary>
        /// <param name="sInternalPropertyName">Name der Property, deren Wert geaendert wurde.</param>
        /// <param name="value">Neuer Wert der Property.</param>
        /// <param name="errorMessage">Bei einem Fehler wird hier die Fehlermeldung zurueckgegeben.</param>
        /// <returns>Ist der neue Wert gueltig, dann wird true zurueckgegeben.</returns>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class gets the first chance. The component's own handlers run only when the
            // base does not accept the property.
            bool bSuccessful = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!bSuccessful)
            {
                switch (sInternalPropertyName)
                {
                    // Eigenschaften

                    case "NumberOfOutputs":
                        // Every handler returns false and fills errorMessage when the cast or
                        // assignment throws. The new value is then rejected.
                        bSuccessful = TriggerNumberOfOutputs(value, ref errorMessage);
                        break;

                    case "AbortShutdownSequence":
                        bSuccessful = TriggerAbortShutdownSequence(value, ref errorMessage);
                        break;

                    case "ShutdownSequence":
                        bSuccessful = TriggerShutdownSequence(value, ref errorMessage);
                        break;

                    case "AbortStartupSequence":
                        bSuccessful = TriggerAbortStartupSequence(value, ref errorMessage);
                        break;

                    case "Delay":
                        bSuccessful = TriggerDelay(value, ref errorMessage);
                        break;

                    case "MainSequence":
                        bSuccessful = TriggerMainSequence(value, ref errorMessage);
                        break;

                    case "StartupSequence":
                        bSuccessful = TriggerStartupSequence(value, ref errorMessage);
                        break;

                    case "AutoStart":
                        bSuccessful = TriggerAutoStart(value, ref errorMessage);
                        break;

                    // Any ChannelList value is accepted, with no further processing.
                    case "ChannelList":
                        bSuccessful = TriggerChannelListValueChanged(value, ref errorMessage);
                        break;
                }
            }

            return bSuccessful;
        }

        /// <summary>
        /// Triggerfunktion fuer die Liste der Kanaele.
        /// </summary>
        /// <param name="Value">Der Inhalt der neuen Liste.</param>
        /// <param name="ErrorMessage">Bei einem Fehler wird hier die Fehlermeldung zurueckgegeben.</param>
        /// <returns>Ist der neue Wert gueltig, dann wird true zurueckgegeben.</returns>
        private bool TriggerChannelListValueChanged(Object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                bReturn = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return bReturn;
        }

        /// <summary>
        /// Triggerfunktion, um die Anzahl der Ausgaenge anzupassen.
        /// </summary>
        /// <param name="Value">Wert des neuen Propertywertes.</param>
        /// <param name="ErrorMessage">Wenn es zu einem Fehler kommen sollte, dann wird hier die Fehlermeldung zurueckgegeben.</param>
        /// <returns>Ist der neue Wert gueltig, dann wird true zurueckgegeben.</returns>
        public bool TriggerNumberOfOutputs(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                // The resize has to run before the property is stored, because ResizeOutputs reads
                // the old count as its starting point. For example, going from 3 to 5 adds Output4
                // and Output5.
                ResizeOutputs(NumberOfOutputs, (int)Value);
                // A cast failure above leaves both the outputs and the stored count unchanged.
                NumberOfOutputs = (int)Value;
                bReturn = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.ToString();
            }
            return bReturn;
        }

        /// <summary>
        ///  Triggerfunktion, um die Ausschaltsequenz abzubrechen.
        /// </summary>
        /// <param name="Value">Wert des neuen Propertywertes.</param>
        /// <param name="ErrorMessage">Wenn es zu einem Fehler kommen sollte, dann wird hier die Fehlermeldung zurueckgegeben.</param>
        /// <returns>Ist der neue Wert gueltig, dann wird true zurueckgegeben.</returns>
        public bool TriggerAbortShutdownSequence(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                AbortShutdownSequence = (bool)Value;
                bReturn = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.ToString();
            }
            return bReturn;
        }

        /// <summary>
        /// Triggerfunktion, um die Liste der einzelnen Sequenzen fuer die Ausschaltsequenz anzupassen.
        /// </summary>
        /// <param name="Value">Wert des neuen Propertywertes.</param>
        /// <param name="ErrorMessage">Wenn es zu einem Fehler kommen sollte, dann wird hier die Fehlermeldung zurueckgegeben.</param>
        /// <returns>Ist der neue Wert gueltig, dann wird true zurueckgegeben.</returns>
        public bool TriggerShutdownSequence(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                ShutdownSequence = (DynamicSequenceCommandSimpleList)Value;
                bReturn = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.ToString();
            }
            return bReturn;
        }

        /// <summary>
        /// Triggerfunktion, um die Einschaltsequenz abzubrechen.
        /// </summary>
        /// <param name="Value">Wert des neuen Propertywertes.</param>
        /// <param name="ErrorMessage">Wenn es zu einem Fehler kommen sollte, dann wird hier die Fehlermeldung zurueckgegeben.</param>
        /// <returns>Ist der neue Wert gueltig, dann wird true zurueckgegeben.</returns>
        public bool TriggerAbortStartupSequence(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                AbortStartupSequence = (bool)Value;
                bReturn = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.ToString();
            }
            return bReturn;
        }

        /// <summary>
        /// Triggerfunktion, um die Basiszeiteinheit fuer einen Schritt der Sequenz anzupassen.
        /// </summary>
        /// <param name="Value">Wert des neuen Propertywertes.</param>
        /// <param name="ErrorMessage">Wenn es zu einem Fehler kommen sollte, dann wird hier die Fehlermeldung zurueckgegeben.</param>
        /// <returns>Ist der neue Wert gueltig, dann wird true zurueckgegeben.</returns>
        public bool TriggerDelay(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                // The new delay is read again by the next step wait. A wait that is already
                // running keeps its old duration.
                Delay = (Double)Value;
                bReturn = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.ToString();
            }
            return bReturn;
        }

        /// <summary>
        /// Triggerfunktion, um die Liste der einzelnen Sequenzen fuer die Hauptsequenz anzupassen.
        /// </summary>
        /// <param name="Value">Wert des neuen Propertywertes.</param>
        /// <param name="ErrorMessage">Wenn es zu einem Fehler kommen sollte, dann wird hier die Fehlermeldung zurueckgegeben.</param>
        /// <returns>Ist der neue Wert gueltig, dann wird true zurueckgegeben.</returns>
        public bool TriggerMainSequence(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                MainSequence = (DynamicSequenceCommandSimpleList)Value;
                bReturn = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.ToString();
            }
            return bReturn;
        }

        /// <summary>
        /// Triggerfunktion, um die Liste der einzelnen Sequenzen fuer die Einschaltsequenz anzupassen.
        /// </summary>
        /// <param name="Value">Wert des neuen Propertywertes.</param>
        /// <param name="ErrorMessage">Wenn es zu einem Fehler kommen sollte, dann wird hier die Fehlermeldung zurueckgegeben.</param>
        /// <returns>Ist der neue Wert gueltig, dann wird true zurueckgegeben.</returns>
        public bool TriggerStartupSequence(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                StartupSequence = (DynamicSequenceCommandSimpleList)Value;
                bReturn = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.ToString();
            }
            return bReturn;
        }

        /// <summary>
        /// Triggerfunktion, um die Sequenz direkt beim Start ablaufen zu lassen
        /// </summary>
        /// <param name="Value">Wert des neuen Propertywertes.</param>
        /// <param name="ErrorMessage">Wenn es zu einem Fehler kommen sollte, dann wird hier die Fehlermeldung zurueckgegeben.</param>
        /// <returns>Ist der neue Wert gueltig, dann wird true zurueckgegeben.</returns>
        public bool TriggerAutoStart(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                AutoStart = (bool)Value;
                bReturn = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.ToString();
            }
            return bReturn;
        }

        #endregion

        /// <summary>
        /// Sorgt dafür, dass die Anzahl der Ausgaenge geändert wird.
        /// </summary>
        /// <param name="oldSize">Bisherige Anzahl der Ausgänge.</param>
        /// <param name="newSize">Neue Anzahl der Ausgänge, die gesetzt werden soll.</param>
        protected void ResizeOutputs(int oldSize, int newSize)
        {
            // When the count does not change, nothing is touched, including the sizes of the
            // sequences.
            if (oldSize != newSize)
            {
                if (oldSize < newSize)
                {
                    // Shared property names are 1-based, while list indexes are 0-based. Output i
                    // sits at index i - 1.
                    for (int i = oldSize + 1; i <= newSize; i++)
                    {
                        string sSPName = "Output" + i;
                        // With the D2 format, output 7 is displayed with the number "07".
                        string sSPNameDisplay = string.Format(ELT_SequenceComponent_SequenceComponent_59_0_ausgang_anaus_0d2, i);

                        // An output that already exists with this name, for example one loaded
                        // from the project, is reused instead of being added a second time.
                        SharedProperty sharedProperty = SharedProperties.GetSharedPropertyByInternalName(sSPName);

                        if (sharedProperty == null)
                        {
                            sharedProperty = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), sSPName, typeof(DataPointValue), null, false);
                        }

                        lock (_SharedPropertiesOutput.SyncRoot)
                        {
                            // The list is appended in ascending order, so the index order keeps
                            // matching the output numbers.
                            _SharedPropertiesOutput.Add(sharedProperty);
                        }
                    }
                }
                else if (oldSize > newSize)
                {
                    // Outputs are removed from the highest number downwards, so the indexes of the
                    // remaining entries stay valid.
                    for (int i = oldSize; i > newSize; i--)
                    {
                        lock (_SharedPropertiesOutput.SyncRoot)
                        {
                            SharedProperty sharedProperty = (SharedProperty)_SharedPropertiesOutput[i - 1];
                            // The output is removed from the component's shared properties as well
                            // as from the local list.
                            SharedProperties.RemoveSharedProperty(sharedProperty.SPID);
                            _SharedPropertiesOutput.RemoveAt(i - 1);
                        }
                    }
                }

                // Da sich die Anzahl der Outputs geaendert hat, muessen die 3 Listen (StartUpSequence, ShutdownSequence, MainSequence) angepasst werden.
                // Alle Listen werden auf die neue Anzahl der Elemente skaliert. Die jeweiligen Elemente in den Listen werden aber nicht geloescht, falls
                // die Anzahl einer Liste durch das Skalieren wieder erhoeht wird.
                lock (this)
                {
                    // Only the visible size of each sequence changes here. Values stored beyond
                    // the new size are kept and come back when the count is raised again.
                    this.StartupSequence.NumberOfOutputs = newSize;
                    this.ShutdownSequence.NumberOfOutputs = newSize;
                    this.MainSequence.NumberOfOutputs = newSize;
                }
            }
        }

        /// <summary>
        /// Mapper, um den Index auf den Namen einer SharedPropertyOutput zu bekommen. Index von 0..numberOfOutputs-1
        /// </summary>
        /// <returns></returns>
        private Dictionary<int, string> GetSpNameDictionary()
        {
            Dictionary<int, string> dicMapper = new Dictionary<int, string>();

            // The key is the 0-based index and the value is the shared property name. For example,
            // index 0 maps to the name of Output1.
            for (int i = 0; i < _SharedPropertiesOutput.Count; i++)
            {
                dicMapper.Add(i, ((SharedProperty)_SharedPropertiesOutput[i]).Name);
            }

            return dicMapper;
        }

        /// <summary>
        /// Startup Sequence Step ist beendet, jetzt muessen alle Kommandos entsprechend an das System uebergeben werden.
        /// </summary>
        protected virtual void UpdateStartupSequenceState()
        {
            // The lock stops a resize from changing the list while the values are being sent.
            lock (_SharedPropertiesOutput.SyncRoot)
            {
                for (int i = 0; i < _SharedPropertiesOutput.Count; i++)
                {
                    SharedProperty sharedProperty = (SharedProperty)_SharedPropertiesOutput[i];
                    // Outputs with a null value in this step keep their last sent value.
                    if (_SequenceState[i] != null)
                    {
                        sharedProperty.SendValue(_SequenceState[i]);
                        // Only the startup sequence writes this trace, and only when DebugFlag is
                        // set.
                        if (DebugFlag)
                        {
                            StringBuilder sb = new StringBuilder("Component: ");
                            sb.Append(this.Name);
                            sb.Append(" StartupSequence: SharedProperty: " + sharedProperty.Name);
                            sb.Append(" sending value: " + _SequenceState[i].ToString());
                            SimpleTrace.Verbose(sb.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Main Sequence Step ist beendet, jetzt muessen alle Kommandos entsprechend an das System uebergeben werden.
        /// </summary>
        protected virtual void UpdateMainSequenceState()
        {
            lock (_SharedPropertiesOutput.SyncRoot)
            {
                for (int i = 0; i < _SharedPropertiesOutput.Count; i++)
                {
                    SharedProperty sharedProperty = (SharedProperty)_SharedPropertiesOutput[i];
                    // As in the startup sequence, a null value leaves that output unchanged.
                    if (_SequenceState[i] != null)
                    {
                        sharedProperty.SendValue(_SequenceState[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Shutdown Sequence Step ist beendet, jetzt muessen alle Kommandos entsprechend an das System uebergeben werden.
        /// </summary>
        protected virtual void UpdateShutdownSequenceState()
        {
            lock (_SharedPropertiesOutput.SyncRoot)
            {
                for (int i = 0; i < _SharedPropertiesOutput.Count; i++)
                {
                    SharedProperty sharedProperty = (SharedProperty)_SharedPropertiesOutput[i];
                    // As in the other sequences, a null value leaves that output unchanged.
                    if (_SequenceState[i] != null)
                    {
                        sharedProperty.SendValue(_SequenceState[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Kontrolliere, die relevanten Events, die fuer das Timing der Sequenz wichtig sind.
        /// </summary>
        private void TimerThread()
        {
            // The outer catch logs any unexpected exception. After that the thread ends and no
            // further sequences are played.
            try
            {
                // The one list is reused for every phase. GetCommands clears it before each phase
                // fills it.
                DynamicSequenceCommandSimpleList list = new DynamicSequenceCommandSimpleList(0);

                do
                {
                    try
                    {
                        // Endlosschleife, die auf das Ausloesen des Events wartet. Abbruch, wenn das Event zum Beenden der Timer-Schleife gesetzt wurde.

                        while ((!_EndthreadEvent.WaitOne(0, false)) && (!_StopEvent.WaitOne(0, false)) && (!_RestartEvent.WaitOne(0, false)))
                        {
                            // Schlafen, bis ein Event gesetzt wird.
                            Thread.Sleep(100);
                        }

                        // Any state except an end request means a start or a stop was requested.
                        if (!_EndthreadEvent.WaitOne(0, false))
                        {
                            // Restart oder Stop-Signal ist gesetzt worden.
                            _RestartEvent.Reset();
                            // Left-over wake signals from the request are cleared, so the first
                            // step waits its full time.
                            _WaitEvent.Reset();
                            _WaitAlwaysEvent.Reset();

                            // This marks that the startup phase is in progress.
                            _StartupSequenceEvent.Set();

                            // Sequenzschleife und ggf. Ausschaltsequenz
                            GetCommands(this.StartupSequence, list);

                            // The startup sequence runs only when no newer start or stop arrived
                            // after the reset above. Otherwise the phase is skipped.
                            if ((!_RestartEvent.WaitOne(0, false)) && (!_StopEvent.WaitOne(0, false)))
                            {
                                // Start
                                // Die Sequenz muss waehrend der Laufzeit gelesen und geschrieben werden. Darum iteriere ich ueber eine Kopie der aktiven Schritte.
                                // Falls jetzt jemand die in der Einschaltsequenz gueltigen Schritte aendert, wird dies das Sequenz-Programm nicht stoeren.
                                foreach (DynamicSequenceCommandSimple seq in list)
                                {
                                    // With AbortStartupSequence false, a stop request does not end
                                    // the startup sequence. It still plays to its end, and then
                                    // the shutdown sequence follows.
                                    if ((_EndthreadEvent.WaitOne(0, false)) || (_RestartEvent.WaitOne(0, false)) || ((_StopEvent.WaitOne(1, false)) && AbortStartupSequence))
                                    {
                                        break;
                                    }

                                    // Die Zeit (Basiszeit * Faktor wird berechnet und in Millisekunden an die Funktion zum Pausieren uebergeben
                                    if (AbortStartupSequence)
                                    {
                                        // A start or stop request sets _WaitEvent, so this step
                                        // delay can end early. The delay is Delay * TimeFactor
                                        // seconds, for example 1.5 * 2 = 3000 ms.
                                        _WaitEvent.WaitOne((int)(Delay * seq.TimeFactor * 1000), false);
                                    }
                                    else
                                    {
                                        // This wait is not woken by start or stop requests. The
                                        // step always runs its full time unless the component is
                                        // being turned off.
                                        _WaitAlwaysEvent.WaitOne((int)(Delay * seq.TimeFactor * 1000), false);
                                    }

                                    // The wait comes before the output, so each step's values are
                                    // sent only after that step's delay has passed.
                                    if ((!_EndthreadEvent.WaitOne(0, false)) && (!_RestartEvent.WaitOne(0, false)) && !((_StopEvent.WaitOne(0, false)) && AbortStartupSequence))
                                    {
                                        // Check, ob Event zum Ausschalten gesetzt wurde.

                                        seq.Fill(_SequenceState);
                                        UpdateStartupSequenceState();
                                    }
                                }
                                // A wake signal left over from this phase must not shorten the
                                // first wait of the next phase.
                                _WaitEvent.Reset();
                            }

                            // The startup phase has ended, whether it was completed, aborted or
                            // skipped.
                            _StartupSequenceEvent.Reset();

                            // The main sequence starts only when no stop or restart arrived during
                            // the startup phase.
                            if ((!_RestartEvent.WaitOne(0, false)) && (!_StopEvent.WaitOne(0, false)))
                            {
                                // The active steps are read once. Changes to MainSequence take
                                // effect only after the next start.
                                GetCommands(this.MainSequence, list);

                                while ((!_EndthreadEvent.WaitOne(0, false)) && (!_RestartEvent.WaitOne(0, false)) && (!_StopEvent.WaitOne(0, false)))
                                {
                                    // With no active steps, the loop polls every 500 ms so it does
                                    // not spin while it waits for a stop or end request.
                                    if (list.Count > 0)
                                    {
                                        // Die Sequenz muss waehrend der Laufzeit gelesen und geschrieben werden. Darum iteriere ich ueber eine Kopie der aktiven Schritte.
                                        // Falls jetzt jemand die in der Hauptsequenz gueltigen Schritte aendert, wird dies das Sequenz-Programm nicht stoeren.
                                        foreach (DynamicSequenceCommandSimple seq in list)
                                        {
                                            // A stop is checked before every step, so the main
                                            // sequence can end in the middle of a pass.
                                            if ((_EndthreadEvent.WaitOne(0, false)) || (_RestartEvent.WaitOne(0, false)) || (_StopEvent.WaitOne(0, false)))
                                            {
                                                break;
                                            }

                                            // Die Zeit (Basiszeit * Faktor wird berechnet und in Millisekunden an die Funktion zum Pausieren uebergeben
                                            _WaitEvent.WaitOne((int)(Delay * seq.TimeFactor * 1000), false);

                                            // A step whose wait was interrupted by a request sends
                                            // no values.
                                            if ((!_EndthreadEvent.WaitOne(0, false)) && (!_RestartEvent.WaitOne(0, false)) && (!_StopEvent.WaitOne(0, false)))
                                            {
                                                seq.Fill(_SequenceState);
                                                UpdateMainSequenceState();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Thread.Sleep(500);
                                    }
                                }
                                _WaitEvent.Reset();
                            }
                            // The shutdown sequence is skipped after a restart. It runs after a
                            // stop. With AbortShutdownSequence false it also runs when the main
                            // loop ended without a stop, for example on an end request.
                            if ((!_RestartEvent.WaitOne(0, false)) && (!AbortShutdownSequence || _StopEvent.WaitOne(0, false)))
                            {
                                // Start Shutdown
                                GetCommands(this.ShutdownSequence, list);

                                foreach (DynamicSequenceCommandSimple seq in list)
                                {
                                    // A restart ends the shutdown sequence only when
                                    // AbortShutdownSequence is true. Otherwise the shutdown
                                    // sequence finishes first.
                                    if ((_EndthreadEvent.WaitOne(0, false)) || ((_RestartEvent.WaitOne(0, false)) && AbortShutdownSequence))
                                    {
                                        break;
                                    }

                                    // Die Zeit (Basiszeit * Faktor wird berechnet und in Millisekunden an die Funktion zum Pausieren uebergeben
                                    if (AbortShutdownSequence)
                                    {
                                        // When the shutdown sequence can be aborted, a start
                                        // request can wake this wait early.
                                        _WaitEvent.WaitOne((int)(Delay * seq.TimeFactor * 1000), false);
                                    }
                                    else
                                    {
                                        // When the shutdown sequence cannot be aborted, each step
                                        // waits its full time.
                                        _WaitAlwaysEvent.WaitOne((int)(Delay * seq.TimeFactor * 1000), false);
                                    }

                                    // The check is repeated after the wait, so a restart that
                                    // arrives during the last delay sends no further shutdown
                                    // values.
                                    if ((_EndthreadEvent.WaitOne(0, false)) || ((_RestartEvent.WaitOne(0, false)) && AbortShutdownSequence))
                                    {
                                        // Check, ob neues Event zum Einschalten gesetzt wurde.
                                        break;
                                    }
                                    seq.Fill(_SequenceState);
                                    UpdateShutdownSequenceState();
                                }
                                _WaitEvent.Reset();
                            }
                            // The stop request is used up here, at the end of the cycle. A stop
                            // that arrives during shutdown is cleared along with it.
                            _StopEvent.Reset();
                        }
                    }
                    catch (ThreadInterruptedException e)
                    {
                        // An interrupt only skips the rest of the current cycle. The outer loop
                        // keeps running until an end request arrives.
                        SimpleTrace.Warning(e.ToString());
                    }
                } while (!_EndthreadEvent.WaitOne(0, false));
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// Extrahiert alle gueltigen Sequenzbausteine aus der Gesamtliste und legt sie in die myList, die danach fuer die Sequenz-Wiedergabe waehrend der Laufzeit verwendet wird.
        /// </summary>
        /// <param name="seqlist">Sequenz, die der Bediener eingestellt hat.</param>
        /// <param name="mylist">Aus der Bedienersequenz herausgefilterte Liste mit Bausteinen, die aktiv sind.</param>
        private void GetCommands(DynamicSequenceCommandSimpleList seqlist, DynamicSequenceCommandSimpleList mylist)
        {
            // Holding the sequence's SyncRoot gives a consistent snapshot, even if the
            // configuration is edited at the same time.
            lock (seqlist.SyncRoot)
            {
                // The target list is a separate list, but it holds the same step objects as the
                // configured sequence.
                mylist.Clear();

                foreach (DynamicSequenceCommandSimple seq in seqlist)
                {
                    // Steps with no value slots, or with only null values, would change no output
                    // and are dropped. They also take no time.
                    if (seq.ValueCount > 0)
                    {
                        // Nur Bausteine uebernehmen, die mindestens einen gesetzten Wert haben.

                        bool insert = false;
                        for (int i = 0; i < seq.ValueCount; i++)
                        {
                            if (seq[i] != null)
                            {
                                insert = true;
                                break;
                            }
                        }
                        if (insert)
                        {
                            // Steps keep their configured order.
                            mylist.Add(seq);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Es wurde ein neuer Wert fuer den Start/Stop-Trigger empfangen. Daraufhin wird der Start/Stop-Trigger interpretiert und entsprechend ausgewertet.
        /// </summary>
        /// <param name="value">Neuer Wert fuer den Start/Stop-Trigger.</param>
        /// <param name="timestamp">Zeitstempel des Absendestempels des neuen Wertes.</param>
        /// <param name="sharedProperty">SharedProperty, ueber die der neue Wert empfangen wurde.</param>
        public void StartStopReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // A null value is ignored, and the running state stays as it is.
            if (value != null)
            {
                // Ein neuer Wert fuer die Start/Stop-Triggerung wurde empfangen.

                Boolean startOrStopOrRestart = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                StartOrStopOrRestartThread(startOrStopOrRestart);
            }
        }

        /// <summary>
        /// Es wurde ein neuer Wert fuer die Wartezeit zwischen den Schritten empfangen. Daraufhin wird der neue Wert interpretiert und entsprechend ausgewertet.
        /// </summary>
        /// <param name="value">Neuer Wert fuer die Wartezeit.</param>
        /// <param name="timestamp">Zeitstempel des Absendestempels des neuen Wertes.</param>
        /// <param name="sharedProperty">SharedProperty, ueber die der neue Wert empfangen wurde.</param>
        public void DelayReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (value != null)
            {
                // Ein neuer Wert fuer den Delay wurde empfangen.
                try
                {
                    // A value that cannot be converted is logged, and the previous delay stays in
                    // force.
                    Delay = Convert.ToDouble(value);
                }
                catch (Exception e)
                {
                    SimpleTrace.Error(e.ToString());
                }
            }
        }

        /// <summary>
        /// Start oder Stoppt den Thread
        /// </summary>
        /// <param name="bStart">true: Starte/Restart Thread; false: Stoppe Thread;</param>
        private void StartOrStopOrRestartThread(bool bStart)
        {
            // The worker only reads these events. Calling this method again with the same value
            // sets the same events again.
            if (bStart)
            {
                // Die Reihenfolge der Aufrufe bzw. Ausfuehrung ist wichtig.
                _RestartEvent.Set();
                _StopEvent.Reset();
                // This wakes an interruptible step wait, so the running sequence reacts at once.
                _WaitEvent.Set();
            }
            else
            {
                // A stop leaves _RestartEvent untouched. Its effect depends on the abort settings
                // for the startup and shutdown sequences.
                _StopEvent.Set();
                _WaitEvent.Set();
            }
        }

        /// <summary>
        /// Alle Listen, die von der Komponente verwendet werden, werden einmal auf die korrekte Momentananzahl skaliert.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            // Außerdem muss die Anzahl der einzelnen StartupSequenzen/... angepasst werden.
            // Alle Listen muessen auf die aktuell aktive Anzahl der Elemente skaliert werden.
            // Die jeweiligen Elemente in den Listen werden dabei nicht geloescht.
            ResizeOutputs(0, NumberOfOutputs);
            // This is set explicitly because ResizeOutputs changes nothing when the count is 0.
            this.StartupSequence.NumberOfOutputs = NumberOfOutputs;
            this.MainSequence.NumberOfOutputs = NumberOfOutputs;
            this.ShutdownSequence.NumberOfOutputs = NumberOfOutputs;
        }

        public override void AfterLoad()
        {
            base.AfterLoad();
        }

        public override void Dispose()
        {
            base.Dispose();

            // The same event set as in TurnOff, so a worker that is still running also leaves when
            // the component is disposed.
            _EndthreadEvent.Set();
            _WaitEvent.Set();
            _WaitAlwaysEvent.Set();
            _RestartEvent.Set();
        }
    }
}
