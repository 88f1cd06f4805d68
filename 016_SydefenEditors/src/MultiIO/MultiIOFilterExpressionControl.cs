using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Editors.MultiIO
{
    /// <summary>
    /// Pop-up panel of a filter cell of the MultiIO filter list: the filter's expression (regular
    /// expression, XML path, search pattern, length, OID ...) as text. EditValue is the cell's
    /// RepItemFilterExpressionEditValueData (type and expression); OK takes the text and closes
    /// the pop-up, Cancel closes it with the value unchanged.
    /// </summary>
    public class MultiIOFilterExpressionControl : UserControl
    {
        #region Attributes
        private readonly TextBox _Expression = new TextBox();
        private readonly Button _Ok = new Button();
        private readonly Button _Cancel = new Button();
        private RepItemFilterExpressionEditValueData _EditValue;
        #endregion Attributes

        public MultiIOFilterExpressionControl()
        {
            _Expression.Multiline = true;
            _Expression.ScrollBars = ScrollBars.Vertical;
            _Expression.Dock = DockStyle.Fill;
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            _Ok.Text = "OK";
            _Ok.Dock = DockStyle.Right;
            _Ok.Click += (s, e) => { TakeText(); OwnerEdit?.ClosePopup(); };
            _Cancel.Text = "Cancel";
            _Cancel.Dock = DockStyle.Right;
            _Cancel.Click += (s, e) => OwnerEdit?.CancelPopup();
            buttons.Controls.Add(_Ok);
            buttons.Controls.Add(_Cancel);
            Controls.Add(_Expression);
            Controls.Add(buttons);
            Size = new System.Drawing.Size(320, 140);
        }

        /// <summary>
        /// The editor the panel pops up from; the buttons close its pop-up.
        /// </summary>
        public PopupContainerEdit OwnerEdit { get; set; }

        public object EditValue
        {
            get
            {
                TakeText();
                return _EditValue;
            }
            set
            {
                RepItemFilterExpressionEditValueData data = value as RepItemFilterExpressionEditValueData;
                _EditValue = data == null ? null : new RepItemFilterExpressionEditValueData(data.Type, data.Expression);
                _Expression.Text = data == null ? string.Empty : data.Expression;
            }
        }

        private void TakeText()
        {
            if (_EditValue != null)
            {
                _EditValue.Expression = _Expression.Text;
            }
        }
    }
}
