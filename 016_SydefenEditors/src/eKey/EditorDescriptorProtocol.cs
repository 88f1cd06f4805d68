/*
 * Enum editor for eKey protocol values. Each value has a display string loaded from the VisualRes
 * resources once per type, falling back to the built-in defaults. If no data is given, Initialize
 * passes those five strings as the data list. ConvertValue maps a chosen display string back to an
 * enum member through TranslationTable.
 */
using Sydefen.Definitions;
using Sydefen.Resources;
using System;
using System.Resources;

namespace Sydefen.Editors.eKey
{
    public class EditorDescriptorProtocol : EditorDescriptorEnum
    {
        #region static string res

        /// <summary>
        /// Passed by ref to ResXHelper.GetString in the static constructor, which can replace them
        /// with localized text.
        /// </summary>
        private static string Protocol_Home = "home";
        private static string Protocol_Multi = "multi";
        private static string Protocol_Rare = "rare";
        private static string Protocol_RareV2 = "rarev2";
        private static string Protocol_Net = "net";


        private static void InitStaticStrings()
        {
            ResourceManager res1 = new ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());
            ResXHelper.GetString(res1, "eKey.ProtocolHome", ref Protocol_Home);
            ResXHelper.GetString(res1, "eKey.ProtocolMulti", ref Protocol_Multi);
            ResXHelper.GetString(res1, "eKey.ProtocolRare", ref Protocol_Rare);
            ResXHelper.GetString(res1, "eKey.ProtocolRareV2", ref Protocol_RareV2);
            ResXHelper.GetString(res1, "eKey.ProtocolNet", ref Protocol_Net);
        }

        /// <summary>
        /// Runs once before the type is first used, so the strings are resolved before any
        /// Initialize call reads them.
        /// </summary>
        static EditorDescriptorProtocol()
        {
            InitStaticStrings();
        }
        #endregion

        #region Override Conversion methods
        protected override object ConvertValue(object value)
        {
            if (value == null) { return null; }
            // A null value returns null and non-string values pass through unchanged. A string is
            // also returned as-is when TranslationTable is null.
            if (!(value is string)) { return value; }
            if (TranslationTable != null)
            {
                string selItem = (string)value;
                System.Collections.ArrayList iv = new System.Collections.ArrayList();
                foreach (Enum v in Enum.GetValues(PropertyType))
                {
                    int i;
                    // Insertion sort by display-string length, longest first: lengths 3, 5 and 4
                    // end up ordered 5, 4, 3. A new member goes before the first existing one
                    // whose text is not longer.
                    for (i = 0; (i < iv.Count) && (((string)TranslationTable[iv[i]]).Length > ((string)TranslationTable[v]).Length); i++) ;
                    if (i >= iv.Count)
                    { iv.Add(v); }
                    else
                    { iv.Insert(i, v); }
                }
                foreach (Enum v in iv)
                {
                    string vals = (string)TranslationTable[v];
                    // The match is exact, so the ordering only decides which member wins when two
                    // share the same text. If nothing matches, selItem keeps the original string,
                    // and Enum.Parse tries it as a member name or number.
                    if (vals == (string)value)
                    {
                        selItem = v.ToString();
                        break;
                    }
                }
                try
                {
                    value = Enum.Parse(PropertyType, selItem);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    // On a parse failure, the value falls back to the numeric value 0.
                    value = Enum.Parse(PropertyType, "0");
                }
            }
            return value;
        }
        #endregion

        protected override void Initialize(Type AType, object value, object data)
        {
            if (data == null)
            {
                // The five strings are supplied in this fixed order whenever the caller gives no
                // data.
                data = new string[] { Protocol_Home, Protocol_Multi, Protocol_Rare, Protocol_RareV2, Protocol_Net };
            }
            base.Initialize(AType, value, data);
        }
    }
}
