/*
 * A popup editor control for viewing and editing a filter definition in one of five forms:
 * expression text, text search pattern, regex, fixed-length byte range, or binary search pattern,
 * each on its own tab. Setting EditValue clears every field, loads the held data's Expression into
 * the tab matching its Type, and selects that tab. Reading EditValue rebuilds Expression from that
 * tab's fields before returning the value. Once a value is loaded the tab is locked, so the data
 * decides the filter type. The fixed-length and binary-search fields cancel Validating on bad
 * input.
 */
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Definitions.DataFilter;
using Sydefen.Editors;

namespace Sydefen.Editors.Serial
{
    public class FilterExpressionControl : UserControl
    {
        #region global definitions

        private System.Windows.Forms.TabControl _tabCtrl;
        private System.Windows.Forms.TabPage tpXml;
        private System.Windows.Forms.TabPage tpSearchPattern;
        private System.Windows.Forms.TabPage tpRegEx;
        private System.Windows.Forms.TabPage tpFixedLength;
        private DevExpress.XtraEditors.TextEdit _tbXmlEdit;
        private DevExpress.XtraEditors.TextEdit _tbSearchPatternStartElement;
        private DevExpress.XtraEditors.LabelControl label2;
        private DevExpress.XtraEditors.TextEdit _tbSearchPatternStopElement;
        private DevExpress.XtraEditors.LabelControl labelStart;
        private DevExpress.XtraEditors.TextEdit _tbRegExEdit;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.LabelControl label3;
        private DevExpress.XtraEditors.LabelControl label4;
        private DevExpress.XtraEditors.TextEdit _tbFixedLengthNumberOfBytes;
        private System.ComponentModel.Container components = null;
        private DevExpress.XtraEditors.TextEdit _tbOffset;
        private DevExpress.XtraEditors.LabelControl label5;
        /// <summary>
        /// Holds whatever was last assigned to EditValue. The getter and UpdateUI cast it to
        /// RepItemFilterExpressionEditValueData, so any other non-null type throws
        /// InvalidCastException there.
        /// </summary>
        private object _EditValue = null;
        /// <summary>
        /// Created once and reused for every value. It is locked whenever its Offset and
        /// NumberOfBytes are set, parsed or serialized.
        /// </summary>
        private FilterFixedLengthPatternBuilder _FixedLengthBuilder = new FilterFixedLengthPatternBuilder();
        public PopupContainerEdit OwnerEdit;
        /// <summary>
        /// Stays null until UpdateUI parses a non-empty search-pattern expression or the getter
        /// first builds one.
        /// </summary>
        private FilterSearchPatternXmlBuilder _XmlBuilder;
        private FilterBinarySearchPatternXmlBuilder _BinaryXmlBuilder;
        private System.Windows.Forms.TabPage _tpBinarySearchPattern;
        private DevExpress.XtraEditors.LabelControl label6;
        private DevExpress.XtraEditors.LabelControl label7;
        private DevExpress.XtraEditors.TextEdit _tbBinSearchStart;
        private DevExpress.XtraEditors.TextEdit _tbBinSearchStop;
        /// <summary>
        /// Index of the tab locked by UpdateUI, or -1 while no lock applies.
        /// _tabCtrl_SelectedIndexChanged snaps the selection back to it.
        /// </summary>
        private int _nCurrentSelectedIndex = -1;

        #endregion global definitions

        #region constructor/destructor

        public FilterExpressionControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null value is returned as is and the UI is not read. A Type matched by no case comes
        /// back with its Expression untouched.
        /// </summary>
        public object EditValue
        {
            get
            {
                if (_EditValue != null)
                {
                    RepItemFilterExpressionEditValueData data = (RepItemFilterExpressionEditValueData)_EditValue;
                    switch (data.Type)
                    {
                        case FilterTypes.Expression:
                            data.Expression = _tbXmlEdit.Text;
                            break;
                        case FilterTypes.SearchPattern:
                            // An existing builder is reused and only its start and stop are
                            // replaced, so any other state it got from FromXml is kept.
                            if (_XmlBuilder == null)
                            {
                                _XmlBuilder = new FilterSearchPatternXmlBuilder(_tbSearchPatternStartElement.Text, _tbSearchPatternStopElement.Text);
                            }
                            else
                            {
                                _XmlBuilder.StartElement = _tbSearchPatternStartElement.Text;
                                _XmlBuilder.StopElement = _tbSearchPatternStopElement.Text;
                            }
                            data.Expression = _XmlBuilder.ToString();
                            break;
                        case FilterTypes.Regex:
                            data.Expression = _tbRegExEdit.Text;
                            break;
                        case FilterTypes.FixedItemCollection:
                            lock (_FixedLengthBuilder)
                            {
                                // Invalid text falls back to the same defaults ClearUI writes. For
                                // example, an offset of "abc" or "-5" becomes 0, and a byte count
                                // of "x" becomes -1, before the builder serializes them.
                                _FixedLengthBuilder.Offset = FixedLengthOffsetValid() ? Convert.ToInt32(_tbOffset.Text) : 0;
                                _FixedLengthBuilder.NumberOfBytes = FixedLengthNumberOfByteValid() ? Convert.ToInt32(_tbFixedLengthNumberOfBytes.Text) : -1;
                                data.Expression = _FixedLengthBuilder.ToString();
                            }
                            break;
                        case FilterTypes.BinSearchPattern:
                            if (_BinaryXmlBuilder == null)
                            {
                                // Same reuse rule as the text search pattern, applied to the
                                // binary start and stop fields.
                                _BinaryXmlBuilder = new FilterBinarySearchPatternXmlBuilder(_tbBinSearchStart.Text, _tbBinSearchStop.Text);
                            }
                            else
                            {
                                _BinaryXmlBuilder.StartElement = _tbBinSearchStart.Text;
                                _BinaryXmlBuilder.StopElement = _tbBinSearchStop.Text;
                            }
                            data.Expression = _BinaryXmlBuilder.ToString();
                            break;
                    }
                }
                return _EditValue;
            }
            set
            {
                _EditValue = value;
                // Clearing must come first. UpdateUI fills only the matching tab, and for search
                // patterns and fixed length only when Expression is non-empty, so text left from
                // the previous value would otherwise survive and leak into the next getter call.
                ClearUI();
                UpdateUI();
            }
        }

        #endregion constructor/destructor

        #region overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion overrides

        #region Windows Form Designer generated code

        /// <summary>
        /// Tabs are added in the order Xml, binary search, regex, search pattern, fixed length,
        /// which gives them indexes 0 to 4. Layout and text come from resources in the current
        /// culture, and the tab-change and four Validating handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterExpressionControl));
            this._tabCtrl = new System.Windows.Forms.TabControl();
            this.tpXml = new System.Windows.Forms.TabPage();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this._tbXmlEdit = new DevExpress.XtraEditors.TextEdit();
            this._tpBinarySearchPattern = new System.Windows.Forms.TabPage();
            this._tbBinSearchStop = new DevExpress.XtraEditors.TextEdit();
            this._tbBinSearchStart = new DevExpress.XtraEditors.TextEdit();
            this.label7 = new DevExpress.XtraEditors.LabelControl();
            this.label6 = new DevExpress.XtraEditors.LabelControl();
            this.tpRegEx = new System.Windows.Forms.TabPage();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this._tbRegExEdit = new DevExpress.XtraEditors.TextEdit();
            this.tpSearchPattern = new System.Windows.Forms.TabPage();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.labelStart = new DevExpress.XtraEditors.LabelControl();
            this._tbSearchPatternStopElement = new DevExpress.XtraEditors.TextEdit();
            this._tbSearchPatternStartElement = new DevExpress.XtraEditors.TextEdit();
            this.tpFixedLength = new System.Windows.Forms.TabPage();
            this._tbOffset = new DevExpress.XtraEditors.TextEdit();
            this.label5 = new DevExpress.XtraEditors.LabelControl();
            this._tbFixedLengthNumberOfBytes = new DevExpress.XtraEditors.TextEdit();
            this.label4 = new DevExpress.XtraEditors.LabelControl();
            this._tabCtrl.SuspendLayout();
            this.tpXml.SuspendLayout();
            this._tpBinarySearchPattern.SuspendLayout();
            this.tpRegEx.SuspendLayout();
            this.tpSearchPattern.SuspendLayout();
            this.tpFixedLength.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tabCtrl
            // 
            resources.ApplyResources(this._tabCtrl, "_tabCtrl", System.Globalization.CultureInfo.CurrentCulture);
            this._tabCtrl.Controls.Add(this.tpXml);
            this._tabCtrl.Controls.Add(this._tpBinarySearchPattern);
            this._tabCtrl.Controls.Add(this.tpRegEx);
            this._tabCtrl.Controls.Add(this.tpSearchPattern);
            this._tabCtrl.Controls.Add(this.tpFixedLength);
            this._tabCtrl.Name = "_tabCtrl";
            this._tabCtrl.SelectedIndex = 0;
            this._tabCtrl.SelectedIndexChanged += new System.EventHandler(this._tabCtrl_SelectedIndexChanged);
            // 
            // tpXml
            // 
            resources.ApplyResources(this.tpXml, "tpXml", System.Globalization.CultureInfo.CurrentCulture);
            this.tpXml.Controls.Add(this.label3);
            this.tpXml.Controls.Add(this._tbXmlEdit);
            this.tpXml.Name = "tpXml";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3", System.Globalization.CultureInfo.CurrentCulture);
            this.label3.Name = "label3";
            // 
            // _tbXmlEdit
            // 
            resources.ApplyResources(this._tbXmlEdit, "_tbXmlEdit", System.Globalization.CultureInfo.CurrentCulture);
            this._tbXmlEdit.Name = "_tbXmlEdit";
            // 
            // _tpBinarySearchPattern
            // 
            resources.ApplyResources(this._tpBinarySearchPattern, "_tpBinarySearchPattern", System.Globalization.CultureInfo.CurrentCulture);
            this._tpBinarySearchPattern.Controls.Add(this._tbBinSearchStop);
            this._tpBinarySearchPattern.Controls.Add(this._tbBinSearchStart);
            this._tpBinarySearchPattern.Controls.Add(this.label7);
            this._tpBinarySearchPattern.Controls.Add(this.label6);
            this._tpBinarySearchPattern.Name = "_tpBinarySearchPattern";
            // 
            // _tbBinSearchStop
            // 
            resources.ApplyResources(this._tbBinSearchStop, "_tbBinSearchStop", System.Globalization.CultureInfo.CurrentCulture);
            this._tbBinSearchStop.Name = "_tbBinSearchStop";
            this._tbBinSearchStop.Validating += new System.ComponentModel.CancelEventHandler(this._tbBinSearchStop_Validating);
            // 
            // _tbBinSearchStart
            // 
            resources.ApplyResources(this._tbBinSearchStart, "_tbBinSearchStart", System.Globalization.CultureInfo.CurrentCulture);
            this._tbBinSearchStart.Name = "_tbBinSearchStart";
            this._tbBinSearchStart.Validating += new System.ComponentModel.CancelEventHandler(this._tbBinSearchStart_Validating);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7", System.Globalization.CultureInfo.CurrentCulture);
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6", System.Globalization.CultureInfo.CurrentCulture);
            this.label6.Name = "label6";
            // 
            // tpRegEx
            // 
            resources.ApplyResources(this.tpRegEx, "tpRegEx", System.Globalization.CultureInfo.CurrentCulture);
            this.tpRegEx.Controls.Add(this.label1);
            this.tpRegEx.Controls.Add(this._tbRegExEdit);
            this.tpRegEx.Name = "tpRegEx";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1", System.Globalization.CultureInfo.CurrentCulture);
            this.label1.Name = "label1";
            // 
            // _tbRegExEdit
            // 
            resources.ApplyResources(this._tbRegExEdit, "_tbRegExEdit", System.Globalization.CultureInfo.CurrentCulture);
            this._tbRegExEdit.Name = "_tbRegExEdit";
            // 
            // tpSearchPattern
            // 
            resources.ApplyResources(this.tpSearchPattern, "tpSearchPattern", System.Globalization.CultureInfo.CurrentCulture);
            this.tpSearchPattern.Controls.Add(this.label2);
            this.tpSearchPattern.Controls.Add(this.labelStart);
            this.tpSearchPattern.Controls.Add(this._tbSearchPatternStopElement);
            this.tpSearchPattern.Controls.Add(this._tbSearchPatternStartElement);
            this.tpSearchPattern.Name = "tpSearchPattern";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2", System.Globalization.CultureInfo.CurrentCulture);
            this.label2.Name = "label2";
            // 
            // labelStart
            // 
            resources.ApplyResources(this.labelStart, "labelStart", System.Globalization.CultureInfo.CurrentCulture);
            this.labelStart.Name = "labelStart";
            // 
            // _tbSearchPatternStopElement
            // 
            resources.ApplyResources(this._tbSearchPatternStopElement, "_tbSearchPatternStopElement", System.Globalization.CultureInfo.CurrentCulture);
            this._tbSearchPatternStopElement.Name = "_tbSearchPatternStopElement";
            // 
            // _tbSearchPatternStartElement
            // 
            resources.ApplyResources(this._tbSearchPatternStartElement, "_tbSearchPatternStartElement", System.Globalization.CultureInfo.CurrentCulture);
            this._tbSearchPatternStartElement.Name = "_tbSearchPatternStartElement";
            // 
            // tpFixedLength
            // 
            resources.ApplyResources(this.tpFixedLength, "tpFixedLength", System.Globalization.CultureInfo.CurrentCulture);
            this.tpFixedLength.Controls.Add(this._tbOffset);
            this.tpFixedLength.Controls.Add(this.label5);
            this.tpFixedLength.Controls.Add(this._tbFixedLengthNumberOfBytes);
            this.tpFixedLength.Controls.Add(this.label4);
            this.tpFixedLength.Name = "tpFixedLength";
            // 
            // _tbOffset
            // 
            resources.ApplyResources(this._tbOffset, "_tbOffset", System.Globalization.CultureInfo.CurrentCulture);
            this._tbOffset.Name = "_tbOffset";
            this._tbOffset.Validating += new System.ComponentModel.CancelEventHandler(this._tbOffset_Validating);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5", System.Globalization.CultureInfo.CurrentCulture);
            this.label5.Name = "label5";
            // 
            // _tbFixedLengthNumberOfBytes
            // 
            resources.ApplyResources(this._tbFixedLengthNumberOfBytes, "_tbFixedLengthNumberOfBytes", System.Globalization.CultureInfo.CurrentCulture);
            this._tbFixedLengthNumberOfBytes.Name = "_tbFixedLengthNumberOfBytes";
            this._tbFixedLengthNumberOfBytes.Validating += new System.ComponentModel.CancelEventHandler(this._tbFixedLengthNumberOfBytes_Validating);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4", System.Globalization.CultureInfo.CurrentCulture);
            this.label4.Name = "label4";
            // 
            // FilterExpressionControl
            // 
            resources.ApplyResources(this, "$this", System.Globalization.CultureInfo.CurrentCulture);
            this.Controls.Add(this._tabCtrl);
            this.Name = "FilterExpressionControl";
            this._tabCtrl.ResumeLayout(false);
            this.tpXml.ResumeLayout(false);
            this._tpBinarySearchPattern.ResumeLayout(false);
            this.tpRegEx.ResumeLayout(false);
            this.tpSearchPattern.ResumeLayout(false);
            this.tpFixedLength.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Windows Form Designer generated code

        #region IRepItemProviderComponent Member

        private void UpdateUI()
        {
            // The lock is released first so the programmatic SelectedTab changes below are not
            // reverted. Without this, a value locked on the Xml tab (0) and then replaced by a
            // Regex value would snap back to tab 0.
            _nCurrentSelectedIndex = -1;
            RepItemFilterExpressionEditValueData data = (RepItemFilterExpressionEditValueData)_EditValue;
            switch(data.Type)
            {
                case FilterTypes.Expression:
                    _tbXmlEdit.Text = data.Expression;
                    _tabCtrl.SelectedTab = tpXml;
                    break;
                case FilterTypes.SearchPattern:
                    // With a null or empty expression the fields keep ClearUI's blanks, and any
                    // earlier _XmlBuilder stays in place.
                    if (data.Expression != null && data.Expression.Length > 0)
                    {
                        _XmlBuilder = FilterSearchPatternXmlBuilder.FromXml(data.Expression);
                        _tbSearchPatternStartElement.Text = _XmlBuilder.StartElement;
                        _tbSearchPatternStopElement.Text = _XmlBuilder.StopElement;
                    }
                    _tabCtrl.SelectedTab = tpSearchPattern;
                    break;
                case FilterTypes.Regex:
                    _tbRegExEdit.Text = data.Expression;
                    _tabCtrl.SelectedTab = tpRegEx;
                    break;
                case FilterTypes.FixedItemCollection:
                    if (data.Expression != null && data.Expression.Length > 0)
                    {
                        lock (_FixedLengthBuilder)
                        {
                            // Parse fills Offset and NumberOfBytes, which are written back with
                            // the invariant culture so the getter can convert them again.
                            _FixedLengthBuilder.Parse(data.Expression);
                            _tbOffset.Text = _FixedLengthBuilder.Offset.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            _tbFixedLengthNumberOfBytes.Text = _FixedLengthBuilder.NumberOfBytes.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                    _tabCtrl.SelectedTab = tpFixedLength;
                    break;
                case FilterTypes.BinSearchPattern:
                    if (data.Expression != null && data.Expression.Length > 0)
                    {
                        _BinaryXmlBuilder = FilterBinarySearchPatternXmlBuilder.FromXml(data.Expression);
                        _tbBinSearchStart.Text = _BinaryXmlBuilder.StartElement;
                        _tbBinSearchStop.Text = _BinaryXmlBuilder.StopElement;
                    }
                    _tabCtrl.SelectedTab = _tpBinarySearchPattern;
                    break;
            }
            // Re-locks on the tab just selected. From now on, user tab clicks are undone.
            _nCurrentSelectedIndex = _tabCtrl.SelectedIndex;
        }

        /// <summary>
        /// Resets every tab's fields. The fixed-length defaults "0" and "-1" are values that both
        /// validity checks accept.
        /// </summary>
        private void ClearUI()
        {
            _tbXmlEdit.Text = String.Empty;
            _tbSearchPatternStartElement.Text = String.Empty;
            _tbSearchPatternStopElement.Text = String.Empty;
            _tbBinSearchStart.Text = String.Empty;
            _tbBinSearchStop.Text = String.Empty;
            _tbRegExEdit.Text = String.Empty;
            _tbOffset.Text = "0";
            _tbFixedLengthNumberOfBytes.Text = "-1";
        }

        #endregion IRepItemProviderComponent Member

        private void _tbFixedLengthNumberOfBytes_Validating(object sender, CancelEventArgs e)
        {
            // Cancelling Validating keeps focus in the field until the count is valid.
            e.Cancel = !FixedLengthNumberOfByteValid();
        }

        private void _tabCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reverts any selection change while a lock is set. Assigning SelectedIndex here
            // raises this event again, but the indexes then match, so it stops.
            if(_nCurrentSelectedIndex != -1 && _nCurrentSelectedIndex != _tabCtrl.SelectedIndex)
            {
                _tabCtrl.SelectedIndex = _nCurrentSelectedIndex;
            }
        }

        private void _tbOffset_Validating(object sender, CancelEventArgs e)
        {
            e.Cancel = !FixedLengthOffsetValid();
        }

        /// <summary>
        /// Accepts any integer of -1 or more. Parse failures, such as empty text, non-numbers or
        /// values beyond Int32, return false. For example, "-1" gives true, "-2" gives false, and
        /// "99999999999" overflows and gives false.
        /// </summary>
        private bool FixedLengthNumberOfByteValid()
        {
            try
            {
                int num = Int32.Parse(_tbFixedLengthNumberOfBytes.Text);
                return num >= -1;
            }
            catch(Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Like the byte-count check, but the lowest accepted offset is 0.
        /// </summary>
        private bool FixedLengthOffsetValid()
        {
            try
            {
                int num = Int32.Parse(_tbOffset.Text);
                return num >= 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void _tbBinSearchStart_Validating(object sender, CancelEventArgs e)
        {
            // Validity is decided entirely by the builder's static Validate. The stop field below
            // uses the same rule.
            e.Cancel = !FilterBinarySearchPatternXmlBuilder.Validate(_tbBinSearchStart.Text);
        }

        private void _tbBinSearchStop_Validating(object sender, CancelEventArgs e)
        {
            e.Cancel = !FilterBinarySearchPatternXmlBuilder.Validate(_tbBinSearchStop.Text);
        }
    }
}
