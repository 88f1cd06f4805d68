namespace Sydefen.Editors.DoorPhone
{
    using System;
    using System.Resources;
    using System.Collections;
    using Sydefen.Definitions;
    using Sydefen.Resources;

    /// <summary>
    /// Editor für DTMF-Signalmodus. Die angezeigten Bezeichnungen der Einträge werden statisch aus den Ressourcen geladen (Lokalisierung).
    /// </summary>
    public class EditorDescriptorDtmfSignalingModeEnum : EditorDescriptorEnum
    {
        private static string DTMF_SIGMODE_RFC2833;
        private static string DTMF_SIGMODE_SIPINFO;

        static EditorDescriptorDtmfSignalingModeEnum()
        {
            // These literals are the defaults kept when the resource entries are missing, because
            // ResXHelper receives the fields by ref.
            DTMF_SIGMODE_RFC2833 = "RFC2833";
            DTMF_SIGMODE_SIPINFO = "SIPINFO";
            // This must run after the defaults are assigned, otherwise a missing resource would
            // leave the field null.
            InitStaticStrings();
        }

        /// <summary>
        /// Initialisierungsroutinen für statische Variablen (statische Konstruktoren)
        /// </summary>
        private static void InitStaticStrings()
        {
            // Lade lokalisierte Bezeichnungen aus den Ressourcen (Standardwerte bleiben erhalten, falls nicht vorhanden)
            ResourceManager rm = new ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());

            ResXHelper.GetString(rm, "DTMF_SIGMODE_RFC2833", ref DTMF_SIGMODE_RFC2833);
            ResXHelper.GetString(rm, "DTMF_SIGMODE_SIPINFO", ref DTMF_SIGMODE_SIPINFO);
        }

        /// <summary>
        /// Konvertierung der angezeigten String-Werte in die Enum-Werte.
        /// </summary>
        /// <param name="value">aktueller Wert des Steuerelementes (Editor.EditValue)</param>
        /// <returns>konvertierter Wert (type des Enums)</returns>
        protected override object ConvertValue(object value)
        {
            // Ist der Wert für den Source-Type ungültig
            if (value == null)
            {
                // A null value passes through unchanged, so the grid can hold an unset value.
                return null;
            }

            // Ist der übergebene Datentyp ungültig?
            if (!(value is string))
            {
                // Keine Konvertierung
                return value;
            }

            // Gibt es eine Enum-Konvertierungs-Tabelle?
            if (TranslationTable != null)
            {
                // Rufe gewünschten String auf

                string resolvedValue = value as string;

                // Liste der Enum-Werte, sortiert nach absteigender Länge der Übersetzung
                ArrayList EnumList = new ArrayList();

                // Durchlaufe alle Enum-Werte
                foreach (Enum iWalkEnum in Enum.GetValues(PropertyType))
                {
                    // Suche nach der vorgesehen Einfüge-Stelle (beachte, dass der erste Eintrag mit dem Set-Value verglichen
                    // wird, daher müssen die Einträge nach der Länge des Value sortiert sein)
                    int v;
                    // Entries are ordered by descending translation length; equal lengths keep
                    // enumeration order, since a new entry only goes before strictly longer ones.
                    // With an equal-length tie, the earlier enum value wins the match below.
                    for (v = 0; v < EnumList.Count && ((string)TranslationTable[EnumList[v]]).Length > ((string)TranslationTable[iWalkEnum]).Length; v++)
                    {
                        ;
                    }
                    if (v >= EnumList.Count)
                    {
                        // Einfügen am Ende der Liste
                        EnumList.Add(iWalkEnum);
                    }
                    else
                    {
                        // Einfügen an der gefundenen Stelle
                        EnumList.Insert(v, iWalkEnum);
                    }
                }

                // Suche nach dem Setting im Lokalisierungs Text
                foreach (Enum iWalk in EnumList)
                {
                    // Rufe Lokalisierung zu Eintrag auf
                    string iWalkTranslation = (string)TranslationTable[iWalk];
                    // An exact, case-sensitive match against the localized text is required. If
                    // nothing matches, resolvedValue stays the raw input, so an unlocalized enum
                    // name typed or passed directly still parses.
                    if (iWalkTranslation == (string)value)
                    {
                        // Lokalisierter Wert gefunden: Merke Unlokalisierten Wert
                        resolvedValue = iWalk.ToString();
                        break;
                    }
                }

                // Wandle Wert in Parameter im korrekten Format um
                try
                {
                    // Enum.Parse also accepts numeric strings and comma-separated names.
                    value = Enum.Parse(PropertyType, resolvedValue);
                }
                catch (Exception e)
                {
                    SimpleTrace.Error(e.ToString());
                    // This fallback turns any unparsable text into the enum value with underlying
                    // value 0, so a bad entry silently becomes that value instead of reaching the
                    // grid as a string.
                    value = Enum.Parse(PropertyType, "0");
                }
            }
            // Wandle Wert in Parameter im korrekten Format um
            return value;
        }

        /// <summary>
        /// Initialisierung des Editors
        /// </summary>
        /// <param name="AType">Auszuwählender Typ (enthält die auszuwählenden Werte bei Aufzählungstypen)</param>
        /// <param name="value">Anfangswert</param>
        /// <param name="data">Zusatzinformationen, die in der Instanzierung des Editors definiert werden können</param>
        protected override void Initialize(Type AType, object value, object data)
        {
            // Falls kein Übersetzungstext bereitgestellt wird, nutze die hier hinterlegten Parameter
            if (data == null)
            {
                // The order must match the declaration order of the enum values, since the base
                // class pairs these texts with the values.
                data = new string[] { DTMF_SIGMODE_RFC2833, DTMF_SIGMODE_SIPINFO };
            }

            // Rufe nun Initialisierungsroutine des Parent-Objektes auf
            base.Initialize(AType, value, data);
        }
    }
}
