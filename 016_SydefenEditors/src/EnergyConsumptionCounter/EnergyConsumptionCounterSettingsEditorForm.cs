using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.EnergyConsumptionCounter;

namespace Sydefen.Editors.EnergyConsumptionCounter
{
    /// <summary>
    /// Dialog of what an energy consumption counter measures: the kind of consumer, its rated power (kW)
    /// and whether it is dimmed. EditValue gives new settings with the entries, so the value is only
    /// taken on OK.
    /// </summary>
    public class EnergyConsumptionCounterSettingsEditorForm : XtraForm
    {
        private readonly ComboBox comboWorkType = new ComboBox { Name = "comboWorkType", DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly NumericUpDown spinEffectivePower = new NumericUpDown { Name = "spinEffectivePower", DecimalPlaces = 3, Maximum = 1000000m };
        private readonly CheckBox checkDimmable = new CheckBox { Name = "checkDimmable", Text = "Dimmable" };

        public EnergyConsumptionCounterSettingsEditorForm()
        {
            foreach (object workType in Enum.GetValues(typeof(EnergyConsumptionCounterWorkType)))
                comboWorkType.Items.Add(workType);
            comboWorkType.SelectedIndex = 0;

            Controls.Add(new Label { Text = "Consumer", Left = 8, Top = 11, Width = 100 });
            Controls.Add(new Label { Text = "Rated power (kW)", Left = 8, Top = 39, Width = 100 });
            comboWorkType.SetBounds(120, 8, 180, 21);
            spinEffectivePower.SetBounds(120, 36, 180, 21);
            checkDimmable.SetBounds(120, 62, 180, 21);
            SimpleButton btnOk = new SimpleButton { Name = "btnOk", Text = "OK", DialogResult = DialogResult.OK };
            SimpleButton btnCancel = new SimpleButton { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnOk.SetBounds(130, 94, 80, 24);
            btnCancel.SetBounds(220, 94, 80, 24);
            Controls.AddRange(new Control[] { comboWorkType, spinEffectivePower, checkDimmable, btnOk, btnCancel });

            Text = "Energy consumption counter";
            ClientSize = new System.Drawing.Size(310, 126);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        public EnergyConsumptionCounterSettings EditValue
        {
            get
            {
                return new EnergyConsumptionCounterSettings
                {
                    WorkType = (EnergyConsumptionCounterWorkType)comboWorkType.SelectedItem,
                    EffectivePower = (double)spinEffectivePower.Value,
                    Dimmable = checkDimmable.Checked
                };
            }
            set
            {
                EnergyConsumptionCounterSettings settings = value ?? new EnergyConsumptionCounterSettings();
                comboWorkType.SelectedItem = settings.WorkType;
                spinEffectivePower.Value = Math.Max(spinEffectivePower.Minimum, Math.Min(spinEffectivePower.Maximum, (decimal)settings.EffectivePower));
                checkDimmable.Checked = settings.Dimmable;
            }
        }
    }
}
