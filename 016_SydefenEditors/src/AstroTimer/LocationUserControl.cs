/*
 * Drop-down panel that edits a latitude and longitude pair as text. Settings clones in both
 * directions, so edits go to a private copy until OK is pressed. OK writes the text boxes into
 * that copy and closes the owner's popup, and the owner then reads Settings back. Cancel only
 * cancels the popup, and each box is normalized on Validating.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraEditors;

namespace Sydefen.Editors.AstroTimer
{
    public partial class LocationUserControl : UserControl
    {
        private Sydefen.Definitions.AstroTimer.LocationSettings Location;

        public PopupContainerEdit OwnerEdit;

        public Sydefen.Definitions.AstroTimer.LocationSettings Settings
        {
            get { return (Sydefen.Definitions.AstroTimer.LocationSettings)Location.Clone() ; }
            set { Location = (Sydefen.Definitions.AstroTimer.LocationSettings)value.Clone(); }
        }

        public LocationUserControl()
        {
            InitializeComponent();
            Load += new EventHandler(ConnectionSettingsUserControl_Load);
        }

        /// <summary>
        /// Location must already be set when this runs, which the descriptor does in QueryPopUp
        /// before the panel is shown.
        /// </summary>
        void ConnectionSettingsUserControl_Load(object sender, EventArgs e)
        {
            textBox_Latitude.Text = Location.Latitude;
            textBox_Longitude.Text = Location.Longitude;
        }

        private void textBox_Latitude_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string value = textBox_Latitude.Text;
            if (value == string.Empty) value = "0.0";
            // Validation never cancels; bad text is turned into a number instead, e.g. "95,5"
            // gives 95.5, which is then clamped to 90.
            double s = ConvertStringToDouble(value);

            if (s < -90)
                s = -90;
            else if (s > 90)
                s = 90;
            // ToString uses the current culture, so the text may come back with a comma;
            // ConvertStringToDouble turns it back into a dot on the next pass.
            textBox_Latitude.Text = s.ToString();
        }

        private double ConvertStringToDouble(string sVal)
        {
            sVal = sVal.Replace(",", ".");

            double eVal;
            // Commas become dots and en-US rules apply, so "1,234.5" turns into "1.234.5", fails
            // to parse and yields 0.
            if (!Double.TryParse(sVal, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), out eVal))
                eVal = 0;
            return eVal;
        }

        private void textBox_Longitude_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string value = textBox_Longitude.Text;
            if (value == string.Empty) value = "0.0";
            double s = ConvertStringToDouble(value);

            if (s < -180)
                s = -180;
            else if (s > 180)
                s = 180;
            textBox_Longitude.Text = s.ToString();
        }

        private void btnOkay_Click(object sender, EventArgs e)
        {
            Location.Latitude = textBox_Latitude.Text;
            Location.Longitude = textBox_Longitude.Text;

            OwnerEdit.ClosePopup();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            OwnerEdit.CancelPopup();
        }
    }
}
