/*
 * A popup editor for a ModeConfig. Setting EditValue loads its result into the controls. The Mode
 * combo decides which group of fields is enabled. OK writes every field back into Config and
 * closes the popup through OwnerEdit, while Cancel only cancels it. Two change handlers keep the
 * active time no longer than the period.
 */
using System;
using System.Windows.Forms;
using Sydefen.UI;

namespace Sydefen.Editors.HCL
{
    public partial class ModeUserControl : UserControl
    {
        /// <summary>
        /// Must be assigned before OK or Cancel is clicked, since both handlers call it without a
        /// null check.
        /// </summary>
        public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;
        /// <summary>
        /// Working value shown and edited by the control; the EditValue getter returns this same
        /// instance.
        /// </summary>
        private Sydefen.Definitions.HCL.ModeConfig Config = new Definitions.HCL.ModeConfig();
        public ModeUserControl()
        {
            InitializeComponent();
            // Combo items are the resource strings themselves, so GetMode(string) maps a selection
            // back to the enum by string comparison.
            comboBoxEdit_Mode.Properties.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_HCL_MODE_24hPeriod);
            comboBoxEdit_Mode.Properties.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_HCL_MODE_FreePeriod);
        }

        public Sydefen.Definitions.HCL.ModeConfig EditValue
        {
            get
            {
                return Config;
            }

            set
            {
                // Null resets to a default ModeConfig; otherwise the control keeps the result of
                // Clone rather than the passed instance.
                if (value != null)
                    Config = (Definitions.HCL.ModeConfig)value.Clone();
                else
                    Config = new Definitions.HCL.ModeConfig();
                FillControl();
            }
        }

        private void FillControl()
        {
            comboBoxEdit_Mode.SelectedItem = GetMode(Config.Mode);

            // Free-period values are stored as whole minutes; TimeSpan normalizes minutes, so 90
            // shows as 1:30:00.
            timeSpanEdit_Period.EditValue = new TimeSpan(0, Config.FreePeriod_Period, 0);
            timeSpanEdit_Active.EditValue = new TimeSpan(0, Config.FreePeriod_ActiveTime, 0);
            checkEdit_Endless.Checked = Config.EndlessLoop;

            timeEdit_Start.EditValue = Config.Period24_StartTime;
            timeEdit_End.EditValue = Config.Period24_EndTime;

            EnableControls(Config.Mode);
        }

        private void EnableControls(Definitions.HCL.Mode mode)
        {
            // A mode other than these two leaves every control's Enabled state as it was.
            if(mode == Definitions.HCL.Mode.FreePeriod)
            {
                timeSpanEdit_Period.Enabled = true;
                timeSpanEdit_Active.Enabled = true;
                checkEdit_Endless.Enabled = true;

                timeEdit_Start.Enabled = false;
                timeEdit_End.Enabled = false;
            }
            if (mode == Definitions.HCL.Mode.TimePeriod24)
            {
                timeSpanEdit_Period.Enabled = false;
                timeSpanEdit_Active.Enabled = false;
                checkEdit_Endless.Enabled = false;

                timeEdit_Start.Enabled = true;
                timeEdit_End.Enabled = true;
            }
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            // All fields are saved whatever the mode, including those in the disabled group.
            Config.Mode = GetMode((string)comboBoxEdit_Mode.SelectedItem);
            Config.EndlessLoop = checkEdit_Endless.Checked;
            // The int cast drops seconds, e.g. 1:30:45 gives TotalMinutes 90.75, stored as 90.
            Config.FreePeriod_Period = (int)((TimeSpan)timeSpanEdit_Period.EditValue).TotalMinutes;
            Config.FreePeriod_ActiveTime = (int)((TimeSpan)timeSpanEdit_Active.EditValue).TotalMinutes;

            // The time editor may hold a TimeSpan or a DateTime; a DateTime keeps only its time of
            // day, and any other type leaves the stored time unchanged.
            Type tType = timeEdit_Start.EditValue.GetType();
            if (tType == typeof(TimeSpan))
                Config.Period24_StartTime = (TimeSpan)timeEdit_Start.EditValue;
            else if (tType == typeof(DateTime))
            {
                DateTime dt = (DateTime)timeEdit_Start.EditValue;
                Config.Period24_StartTime = new TimeSpan(dt.Hour, dt.Minute, dt.Second);
            }

            tType = timeEdit_End.EditValue.GetType();
            if (tType == typeof(TimeSpan))
                Config.Period24_EndTime = (TimeSpan)timeEdit_End.EditValue;
            else if (tType == typeof(DateTime))
            {
                DateTime dt = (DateTime)timeEdit_End.EditValue;
                Config.Period24_EndTime = new TimeSpan(dt.Hour, dt.Minute, dt.Second);
            }

            OwnerEdit.ClosePopup();
        }

        /// <summary>
        /// Any other mode returns string.Empty, which matches no combo item.
        /// </summary>
        private string GetMode(Definitions.HCL.Mode mode)
        {
            string sMode = string.Empty;

            switch (mode)
            {
                case Definitions.HCL.Mode.FreePeriod:
                    sMode = Sydefen.Resources.InvisibleRes.ENUM_HCL_MODE_FreePeriod;
                    break;
                case Definitions.HCL.Mode.TimePeriod24:
                    sMode = Sydefen.Resources.InvisibleRes.ENUM_HCL_MODE_24hPeriod;
                    break;
            }
            return sMode;
        }

        private Definitions.HCL.Mode GetMode(string sValue)
        {
            // A value matching neither resource string, including null, falls back to FreePeriod.
            Definitions.HCL.Mode mode = Definitions.HCL.Mode.FreePeriod;

            if (sValue == Sydefen.Resources.InvisibleRes.ENUM_HCL_MODE_24hPeriod)
                mode = Definitions.HCL.Mode.TimePeriod24;
            else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_HCL_MODE_FreePeriod)
                mode = Definitions.HCL.Mode.FreePeriod;

            return mode;
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            OwnerEdit.CancelPopup();
        }

        private void comboBoxEdit_Mode_SelectedIndexChanged(object sender, EventArgs e)
        {
            Definitions.HCL.Mode mode = GetMode((string)comboBoxEdit_Mode.SelectedItem);

            EnableControls(mode);
        }

        private void timeSpanEdit_Period_EditValueChanged(object sender, EventArgs e)
        {
            // Shortening the period below the active time pulls the active time down, e.g. period
            // 30 min with active 45 min sets active to 30 min. That assignment raises the active
            // handler, which finds them equal and stops.
            int iPeriod = (int)((TimeSpan)timeSpanEdit_Period.EditValue).TotalMinutes;
            int iActive = (int)((TimeSpan)timeSpanEdit_Active.EditValue).TotalMinutes;

            if (iActive > iPeriod)
                timeSpanEdit_Active.EditValue = timeSpanEdit_Period.EditValue;
        }

        /// <summary>
        /// Same rule when the active time is edited above the period: it is capped at the period's
        /// value.
        /// </summary>
        private void timeSpanEdit_Active_EditValueChanged(object sender, EventArgs e)
        {
            int iPeriod = (int)((TimeSpan)timeSpanEdit_Period.EditValue).TotalMinutes;
            int iActive = (int)((TimeSpan)timeSpanEdit_Active.EditValue).TotalMinutes;

            if (iActive > iPeriod)
                timeSpanEdit_Active.EditValue = timeSpanEdit_Period.EditValue;
        }
    }
}
