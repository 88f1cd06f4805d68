/*
 * Holds a switch's on, off and undefined texts, a numeric factor, a flag for showing text from an
 * indexed list, and that list. Clone gives the popup a separate object to edit.
 */
using Sydefen.Definitions.NestedList;
using System;
using DevExpress.Utils;

using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Editors.NestedList.SwitchTextEditor
{
    public class NestedListSwitchTextSettings
    {
        string _TextOn = "";
        string _TextOff = "";
        string _TextUndefined = "";
        /// <summary>
        /// The factor defaults to 1.0, the texts start empty and the list starts as null.
        /// </summary>
        double _Factor = 1.0;
        public bool _ShowTextFromList = false;
        IndexedTextList _IndexedTextList = null;

        public NestedListSwitchTextSettings()
        {
        }

        public string TextOn
        {
            get { return _TextOn; }
            set { _TextOn = value; }
        }
        public string TextOff
        {
            get { return _TextOff; }
            set { _TextOff = value; }
        }
        public string TextUndefined
        {
            get { return _TextUndefined; }
            set { _TextUndefined = value; }
        }
        public double Factor
        {
            get { return _Factor; }
            set { _Factor = value; }
        }
        public bool ShowTextFromList
        {
            get { return _ShowTextFromList; }
            set { _ShowTextFromList = value; }
        }
        public IndexedTextList IndexedTextList
        {
            get
            {
                return _IndexedTextList;
            }
            set { _IndexedTextList = value; }
        }

        /// <summary>
        /// Copies every property into a new object; IndexedTextList is assigned as is and is not
        /// cloned here.
        /// </summary>
        public object Clone()
        {
            NestedListSwitchTextSettings copy = new NestedListSwitchTextSettings()
            {
                TextOn = this.TextOn,
                TextOff = this.TextOff,
                TextUndefined = this.TextUndefined,
                Factor = this.Factor,
                ShowTextFromList = this.ShowTextFromList,
                IndexedTextList = this.IndexedTextList
            };

            return copy;
        }

        public override string ToString()
        {
            // The order is TextOff, TextOn, TextUndefined, Factor. With TextOn "on", TextOff
            // "off", TextUndefined "?" and Factor 1.0, the result is "off,on,?,1".
            return String.Format("{0},{1},{2},{3}", Convert.ToString(TextOff), Convert.ToString(TextOn), Convert.ToString(TextUndefined), Convert.ToString(Factor));
        }
    }
}
