using System;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.DataFilter;
using Sydefen.Definitions.MultiIO;

namespace Sydefen.Editors.MultiIO
{
    /// <summary>
    /// The popup of a MultiIO filter's expression, in its plainest form: two fields whose meaning
    /// follows the filter's type (the type is chosen in the list's own column). A regular
    /// expression, XML, OID or XPath filter takes the expression as it is; a search pattern (text
    /// or binary) its start and stop markers; a fixed length filter its offset and byte count.
    /// The patterns are written with the data filter's builders, as the filters read them.
    /// </summary>
    public class MultiIOFilterExpressionControl : UserControl
    {
        private readonly Label lblFirst = new Label { Left = 8, Top = 10, Width = 90 };
        private readonly TextBox txtFirst = new TextBox { Left = 100, Top = 8, Width = 220 };
        private readonly Label lblSecond = new Label { Left = 8, Top = 38, Width = 90 };
        private readonly TextBox txtSecond = new TextBox { Left = 100, Top = 36, Width = 220 };
        private RepItemFilterExpressionEditValueData _EditValue;

        /// <summary>
        /// The editor the popup belongs to.
        /// </summary>
        public PopupContainerEdit OwnerEdit;

        public MultiIOFilterExpressionControl()
        {
            Controls.AddRange(new Control[] { lblFirst, txtFirst, lblSecond, txtSecond });
            Width = 330;
            Height = 66;
        }

        /// <summary>
        /// The filter (a RepItemFilterExpressionEditValueData); reading it writes the fields into
        /// its Expression.
        /// </summary>
        public object EditValue
        {
            get
            {
                if (_EditValue != null)
                {
                    switch (_EditValue.Type)
                    {
                        case MultiIOFilterTypes.MB_FILTERTYPE_SEARCHPATTERN:
                            _EditValue.Expression = new FilterSearchPatternXmlBuilder(txtFirst.Text, txtSecond.Text).ToString();
                            break;
                        case MultiIOFilterTypes.MB_FILTERTYPE_BINARYSEARCHPATTERN:
                            _EditValue.Expression = new FilterBinarySearchPatternXmlBuilder(txtFirst.Text, txtSecond.Text).ToString();
                            break;
                        case MultiIOFilterTypes.MB_FILTERTYPE_FIXEDLENGTH:
                            // A field that is not a number keeps the builder's default (offset 0,
                            // all bytes).
                            FilterFixedLengthPatternBuilder fixedLength = new FilterFixedLengthPatternBuilder();
                            if (int.TryParse(txtFirst.Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int offset))
                                fixedLength.Offset = offset;
                            if (int.TryParse(txtSecond.Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int count))
                                fixedLength.NumberOfBytes = count;
                            _EditValue.Expression = fixedLength.ToString();
                            break;
                        default:
                            _EditValue.Expression = txtFirst.Text;
                            break;
                    }
                }
                return _EditValue;
            }
            set
            {
                _EditValue = value as RepItemFilterExpressionEditValueData;
                txtFirst.Text = string.Empty;
                txtSecond.Text = string.Empty;
                bool twoFields = true;
                string expression = _EditValue?.Expression;
                switch (_EditValue?.Type)
                {
                    case MultiIOFilterTypes.MB_FILTERTYPE_SEARCHPATTERN:
                        lblFirst.Text = "Start";
                        lblSecond.Text = "Stop";
                        if (!string.IsNullOrEmpty(expression))
                        {
                            FilterSearchPatternXmlBuilder pattern = FilterSearchPatternXmlBuilder.FromXml(expression);
                            txtFirst.Text = pattern.StartElement;
                            txtSecond.Text = pattern.StopElement;
                        }
                        break;
                    case MultiIOFilterTypes.MB_FILTERTYPE_BINARYSEARCHPATTERN:
                        lblFirst.Text = "Start (hex)";
                        lblSecond.Text = "Stop (hex)";
                        if (!string.IsNullOrEmpty(expression))
                        {
                            FilterBinarySearchPatternXmlBuilder pattern = FilterBinarySearchPatternXmlBuilder.FromXml(expression);
                            txtFirst.Text = pattern.StartElement;
                            txtSecond.Text = pattern.StopElement;
                        }
                        break;
                    case MultiIOFilterTypes.MB_FILTERTYPE_FIXEDLENGTH:
                        lblFirst.Text = "Offset";
                        lblSecond.Text = "Bytes";
                        FilterFixedLengthPatternBuilder fixedLength = new FilterFixedLengthPatternBuilder();
                        if (!string.IsNullOrEmpty(expression))
                            fixedLength.Parse(expression);
                        txtFirst.Text = fixedLength.Offset.ToString(CultureInfo.InvariantCulture);
                        txtSecond.Text = fixedLength.NumberOfBytes.ToString(CultureInfo.InvariantCulture);
                        break;
                    default:
                        lblFirst.Text = "Expression";
                        txtFirst.Text = expression ?? string.Empty;
                        twoFields = false;
                        break;
                }
                lblSecond.Visible = twoFields;
                txtSecond.Visible = twoFields;
            }
        }
    }
}
