/*
 * Shows and edits a last-will record in a popup: topic, payload, QoS level and retain flag.
 * Assigning EditValue stores the incoming record and fills the controls from it. OK copies the
 * controls back into the stored record and closes the owning popup, while Cancel cancels the popup
 * without touching the record. QoS passes through the combo box as resource strings, mapped to and
 * from the MQTTnet enum by two helpers, so the combo items and both mappings must use the same
 * three strings.
 */
using System;
using System.Windows.Forms;
using Sydefen.Definitions.DayTimer;
using Sydefen.Utils.Plugin;
using MQTTnet.Protocol;
using Sydefen.Definitions.Expression;
using Sydefen.Definitions.Symbol;
using Sydefen.Definitions.MqttClient;
using Sydefen.Resources;
using static System.Net.Mime.MediaTypeNames;


namespace Sydefen.Editors.MqttClient
{
    public partial class LastWillUserControl : UserControl
    {
        /// <summary>
        /// This must be set before either button is clicked, since both handlers call into it.
        /// </summary>
        public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;

        /// <summary>
        /// The getter hands out this instance itself, so whoever reads EditValue after OK sees the
        /// fields written by button_OK_Click.
        /// </summary>
        private MqttClientLastWill LastWill = new MqttClientLastWill();

        public LastWillUserControl()
        {
            InitializeComponent();

            // The items are display strings from GetQosStringValue, not enum values, and
            // SelectedItem is later compared against these same strings.
            this.comboBoxEdit_QoS.Properties.Items.Add(GetQosStringValue(MqttQualityOfServiceLevel.AtMostOnce));
            this.comboBoxEdit_QoS.Properties.Items.Add(GetQosStringValue(MqttQualityOfServiceLevel.AtLeastOnce));
            this.comboBoxEdit_QoS.Properties.Items.Add(GetQosStringValue(MqttQualityOfServiceLevel.ExactlyOnce));
        }

        public MqttClientLastWill EditValue
        {
            get
            {
                return this.LastWill;
            }
            set
            {
                if (value != null)
                {
                    this.LastWill = (MqttClientLastWill)value.Clone();
                }
                else
                {
                    // A null value is replaced by a new default record, so LastWill is never null
                    // after this setter runs.
                    this.LastWill = new MqttClientLastWill();
                }

                FillControl();
            }
        }

        private void FillControl()
        {

            this.textEdit_Topic.Text = LastWill.Topic;
            this.textEdit_Payload.Text = LastWill.Payload;

            // A QoS outside the three handled levels maps to an empty string, which matches none
            // of the combo items.
            this.comboBoxEdit_QoS.SelectedItem = GetQosStringValue(LastWill.QoS);

            this.checkEdit_Retain.Checked = LastWill.Retain;
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            this.LastWill.Topic = System.Convert.ToString(this.textEdit_Topic.Text);
            this.LastWill.Payload = System.Convert.ToString(this.textEdit_Payload.Text);
            // Convert.ToString turns a null SelectedItem into an empty string, which
            // GetQosEnumValue then maps to its default.
            this.LastWill.QoS = this.GetQosEnumValue(System.Convert.ToString(comboBoxEdit_QoS.SelectedItem));
            this.LastWill.Retain = this.checkEdit_Retain.Checked;

            this.OwnerEdit.ClosePopup();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            // LastWill is left as it was, so the values typed since the popup opened are not
            // stored.
            this.OwnerEdit.CancelPopup();
        }

        private string GetQosStringValue(MqttQualityOfServiceLevel dataType)
        {
            string sValue = string.Empty;

            switch (dataType)
            {
                case MqttQualityOfServiceLevel.AtLeastOnce: sValue = InvisibleRes.ENUM_MQTT_QOS_ATLEASTONE; break;
                case MqttQualityOfServiceLevel.AtMostOnce: sValue = InvisibleRes.ENUM_MQTT_QOS_ATMOSTONE; break;
                case MqttQualityOfServiceLevel.ExactlyOnce: sValue = InvisibleRes.ENUM_MQTT_QOS_EXACTONE; break;
            }

            return sValue;
        }

        private MqttQualityOfServiceLevel GetQosEnumValue(string sValue)
        {
            // This is the result for any string that matches none of the three resources, for
            // example an empty selection.
            MqttQualityOfServiceLevel res = MqttQualityOfServiceLevel.AtLeastOnce;

            if(sValue == InvisibleRes.ENUM_MQTT_QOS_ATLEASTONE)
            {
                res = MqttQualityOfServiceLevel.AtLeastOnce;
            }
            else if(sValue == InvisibleRes.ENUM_MQTT_QOS_ATMOSTONE)
            {
                res = MqttQualityOfServiceLevel.AtMostOnce;
            }
            else if (sValue == InvisibleRes.ENUM_MQTT_QOS_EXACTONE)
            {
                res = MqttQualityOfServiceLevel.ExactlyOnce;
            }

            return res;
        }
    }
}
