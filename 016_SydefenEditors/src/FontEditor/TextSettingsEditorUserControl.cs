using System;
using System.Windows;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions;

namespace Sydefen.Editors.FontEditor
{
    /// <summary>
    /// The drop-down of the text settings editor: the font size and the alignment of a SydefenTextFormatData.
    /// Every change is reported at once with a copy of the edited settings.
    /// </summary>
    public class TextSettingsEditorUserControl : XtraUserControl, ITextFormatEditor
    {
        private readonly SpinEdit spinFontSize;
        private readonly ComboBoxEdit cmbAlignment;
        private SydefenTextFormatData _Data = new SydefenTextFormatData();
        private bool _Filling = false;

        public event TextFormatDataDelegate OnSydefenTextFormatDataChanged;

        public TextSettingsEditorUserControl()
        {
            LabelControl lblFontSize = new LabelControl { Text = "Font size", Location = new System.Drawing.Point(8, 11) };
            spinFontSize = new SpinEdit { Name = "spinFontSize", Location = new System.Drawing.Point(90, 8), Width = 100 };
            spinFontSize.Properties.MinValue = 1;
            spinFontSize.Properties.MaxValue = 500;
            spinFontSize.Properties.IsFloatValue = true;

            LabelControl lblAlignment = new LabelControl { Text = "Alignment", Location = new System.Drawing.Point(8, 39) };
            cmbAlignment = new ComboBoxEdit { Name = "cmbAlignment", Location = new System.Drawing.Point(90, 36), Width = 100 };
            cmbAlignment.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            cmbAlignment.Properties.Items.AddRange(Enum.GetNames(typeof(TextAlignment)));

            Controls.Add(lblFontSize);
            Controls.Add(spinFontSize);
            Controls.Add(lblAlignment);
            Controls.Add(cmbAlignment);
            Size = new System.Drawing.Size(200, 66);

            spinFontSize.EditValueChanged += Settings_EditValueChanged;
            cmbAlignment.EditValueChanged += Settings_EditValueChanged;
        }

        /// <summary>
        /// The settings shown; setting a value shows a copy of it, null shows the defaults.
        /// </summary>
        public SydefenTextFormatData EditValue
        {
            get { return GetTextFormat(); }
            set { Initialize(value); }
        }

        public void Initialize(SydefenTextFormatData sydefenTextFormatData)
        {
            _Data = sydefenTextFormatData != null ? (SydefenTextFormatData)sydefenTextFormatData.Clone() : new SydefenTextFormatData();
            _Filling = true;
            try
            {
                spinFontSize.EditValue = (decimal)_Data.FontSize;
                cmbAlignment.EditValue = _Data.FontAlignment.ToString();
            }
            finally
            {
                _Filling = false;
            }
        }

        public SydefenTextFormatData GetTextFormat()
        {
            return (SydefenTextFormatData)_Data.Clone();
        }

        private void Settings_EditValueChanged(object sender, EventArgs e)
        {
            if (_Filling)
            {
                return;
            }

            try
            {
                _Data.FontSize = Convert.ToDouble(spinFontSize.EditValue);
                if (cmbAlignment.EditValue is string)
                {
                    _Data.FontAlignment = (TextAlignment)Enum.Parse(typeof(TextAlignment), (string)cmbAlignment.EditValue);
                }

                if (OnSydefenTextFormatDataChanged != null)
                {
                    OnSydefenTextFormatDataChanged(GetTextFormat());
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }
    }
}
