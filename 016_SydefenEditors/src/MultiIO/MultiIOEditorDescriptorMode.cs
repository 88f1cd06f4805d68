/*
 * Maps MultiIO mode enum values to display strings for a drop-down and turns a chosen string back
 * into an enum value. The three labels start as fixed defaults and are loaded from the VisualRes
 * resources once, in the static constructor. This happens before any instance passes the labels to
 * the base class.
 */
using System;
using Sydefen.Utils;
using Sydefen.Definitions;
using Sydefen.Definitions.MultiIO;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid.Events;
using System.Resources;
using System.Collections;
using Sydefen.Resources;

namespace Sydefen.Editors.MultiIO
{
    /// <summary>
    /// This class is a property editor for <see cref="MultiIOClientType">MultiIO mode values</see>. 
    /// </summary>
	public class MultiIOEditorDescriptorMode : EditorDescriptorEnum
	{
        /// <summary>
        /// Default labels for the drop-down; they are passed by ref to ResXHelper so the resource
        /// strings can replace them.
        /// </summary>
        private static string MODE_TCP = "TCP";
        private static string MODE_UDP = "UDP";
        private static string MODE_HTTP = "HTTP";

        private static void InitStaticStrings()
        {
            ResourceManager resources = new ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());
            ResXHelper.GetString(resources, "MULTIIO_MODE_TCP", ref MODE_TCP);
            ResXHelper.GetString(resources, "MULTIIO_MODE_UDP", ref MODE_UDP);
            ResXHelper.GetString(resources, "MULTIIO_MODE_HTTP", ref MODE_HTTP);
        }
        static MultiIOEditorDescriptorMode()
        {
            InitStaticStrings();
        }
		#region --- member functions ---
		/// <summary>
		/// Null and non-string values pass through unchanged. A string is converted only when a
		/// TranslationTable exists; without one it is also returned as is.
		/// </summary>
		protected override object ConvertValue(object value)
		{
            if (value == null)
            {
                return null;
            }
            else if (value is string)
            {
                if (TranslationTable != null)
                {
                    string value1 = (string)value;
                    // Orders the enum keys by the length of their translation, longest first,
                    // inserting each key before the first entry whose text is not longer. With
                    // translations of length 3, 3 and 4 in declaration order, the list grows as
                    // [A], then [B, A], then [C, B, A].
                    ArrayList KeyList = new ArrayList();
                    foreach (System.Enum key in System.Enum.GetValues(this.PropertyType))
                    {
                        int index = 0;
                        while ((index < KeyList.Count) && (((string)TranslationTable[KeyList[index]]).Length > ((string)TranslationTable[key]).Length))
                        {
                            ++index;
                        }
                        if (index >= KeyList.Count)
                        { // einsortiert am Ende
                            KeyList.Add(key);
                        }
                        else
                        {
                            KeyList.Insert(index, key); // einsortiert
                        }
                    }


                    // The first key whose translation equals the input supplies its enum name.
                    // With no match, value1 keeps the input text, so Enum.Parse tries it as a name
                    // or a number.
                    foreach (System.Enum key in KeyList)
                    {
                        string str = (string)TranslationTable[key];
                        if (str == (string)value)
                        {
                            value1 = key.ToString();
                            break;
                        }
                        
                    }
                    try 
                    {
                        value = System.Enum.Parse(this.PropertyType, value1);
                    }
                    catch (System.Exception ex)
                    {
                        Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                        // After a failed parse, the string "0" gives the enum value whose
                        // underlying number is 0.
                        value = System.Enum.Parse(this.PropertyType, "0");
                    }
                }
                return value;
            }
            else
            {
                return value;
            }
		}

		protected override void Initialize(System.Type AType, object value, object data)
		{
			if (data == null)
			{
                // Without caller data, the labels default to the three mode strings in the order
                // TCP, UDP, HTTP.
                data = new string[] { MODE_TCP, MODE_UDP, MODE_HTTP};
			}
			base.Initialize(AType, value, data);
		}
		#endregion
	}
}
