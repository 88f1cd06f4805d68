using System;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.PrayTimer;

namespace Sydefen.Editors.PrayTimer
{
    /// <summary>
    /// Edits the place of the prayer timer (latitude and longitude in degrees) in the drop-down of its
    /// LocationEditorDescriptor. A value leaving its box is clamped to its range (latitude -90..90,
    /// longitude -180..180; a comma counts as decimal point, text that is no number as 0). OK takes the
    /// boxes into the settings and closes the drop-down; Cancel closes it unchanged.
    /// </summary>
    public class LocationUserControl : XtraUserControl
    {
        private LocationSettings Location = new LocationSettings();

        /// <summary>The edit whose drop-down shows this control.</summary>
        public PopupContainerEdit OwnerEdit;

        private readonly TextEdit textBox_Latitude = new TextEdit { Name = "textBox_Latitude" };
        private readonly TextEdit textBox_Longitude = new TextEdit { Name = "textBox_Longitude" };
        private readonly SimpleButton btnOkay = new SimpleButton { Name = "btnOkay", Text = "OK" };
        private readonly SimpleButton btnCancel = new SimpleButton { Name = "btnCancel", Text = "Cancel" };

        public LocationUserControl()
        {
            Controls.Add(new LabelControl { Text = "Latitude", Left = 8, Top = 11 });
            Controls.Add(new LabelControl { Text = "Longitude", Left = 8, Top = 37 });
            textBox_Latitude.SetBounds(90, 8, 140, 20);
            textBox_Longitude.SetBounds(90, 34, 140, 20);
            btnOkay.SetBounds(60, 64, 80, 24);
            btnCancel.SetBounds(150, 64, 80, 24);
            Controls.AddRange(new Control[] { textBox_Latitude, textBox_Longitude, btnOkay, btnCancel });
            Size = new System.Drawing.Size(240, 96);

            textBox_Latitude.Validating += (s, e) => textBox_Latitude.Text = Clamp(textBox_Latitude.Text, 90);
            textBox_Longitude.Validating += (s, e) => textBox_Longitude.Text = Clamp(textBox_Longitude.Text, 180);
            btnOkay.Click += btnOkay_Click;
            btnCancel.Click += (s, e) => OwnerEdit.CancelPopup();
        }

        /// <summary>
        /// A copy of the place: setting it fills the boxes, reading it gives a copy of what OK stored.
        /// </summary>
        public LocationSettings Settings
        {
            get { return (LocationSettings)Location.Clone(); }
            set
            {
                Location = (LocationSettings)(value ?? new LocationSettings()).Clone();
                textBox_Latitude.Text = Location.Latitude;
                textBox_Longitude.Text = Location.Longitude;
            }
        }

        private static string Clamp(string sValue, double dLimit)
        {
            if (sValue == string.Empty) sValue = "0.0";
            double d;
            if (!double.TryParse(sValue.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                d = 0;
            return Math.Max(-dLimit, Math.Min(dLimit, d)).ToString(CultureInfo.InvariantCulture);
        }

        private void btnOkay_Click(object sender, EventArgs e)
        {
            Location.Latitude = Clamp(textBox_Latitude.Text, 90);
            Location.Longitude = Clamp(textBox_Longitude.Text, 180);
            OwnerEdit.ClosePopup();
        }
    }
}
