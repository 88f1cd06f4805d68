/*
 * A dialog for setting field values of a REST client channel from device profiles. The constructor
 * indexes the given profiles by id and lists the SP names of each non-container profile whose id
 * matches the root profile. It writes each such profile's default value into the channel and shows
 * the channel's fields as JSON. Picking a name in the combo box shows that profile's default as
 * text. The Set button parses the text into a typed value, writes it to all SP names of the
 * profile and refreshes the JSON view.
 */
using DevExpress.XtraEditors;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.RestClient;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Sydefen.Utils.Conversion;

namespace Sydefen.Editors.RestClient
{
    public partial class RequestParameterForm : DevExpress.XtraEditors.XtraForm
    {
        Sydefen.Definitions.Common.DeviceProfile RootProfile;
        /// <summary>
        /// The constructor and the Set button write their values into this channel through
        /// SetFieldValue.
        /// </summary>
        Sydefen.Definitions.RestClient.Channel EndpointChannel;
        /// <summary>
        /// Profile lookup by id, passed to the SP name helper each time names are resolved.
        /// </summary>
        Dictionary<int, DeviceProfile> _ParameterProfilesById;
        /// <summary>
        /// Maps each combo-box entry to the profile it came from. Add throws ArgumentException if
        /// the same name is produced twice, including by two matching profiles.
        /// </summary>
        Dictionary<string, DeviceProfile> Profiles = new Dictionary<string, DeviceProfile>();

        public RequestParameterForm(
            Sydefen.Definitions.RestClient.Channel endpointChannel,
            DeviceProfileList profiles,
            DeviceProfile rootProfile)
        {
            InitializeComponent();
            // The handler is attached before the automatic selection at the end of the
            // constructor, so that selection also fills the value box.
            this.comboBoxEdit1.SelectedIndexChanged += ComboBoxEdit1_SelectedIndexChanged;

            EndpointChannel = endpointChannel;
            RootProfile = rootProfile;
            
            Profiles.Clear();

            // Copies the profiles into a fresh list through AddCandidate before indexing them by
            // id.
            DeviceProfileList parameterProfiles = new DeviceProfileList();
            foreach (DeviceProfile p in profiles.Values)
            {
                parameterProfiles.AddCandidate(p);
            }
            _ParameterProfilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById(parameterProfiles);

            foreach (DeviceProfile p in profiles.Values)
            {
                // Only non-container profiles with the root's ProfileId contribute entries.
                if (p.ProfileId == rootProfile.ProfileId && p.IsContainer == false)
                {
                    List<string> list = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(p, _ParameterProfilesById, null);

                    foreach (string s in list)
                    {
                        // A profile default overwrites the channel's field value before the JSON
                        // is shown; with a null default the field keeps its current value.
                        if (p.DefaultValue != null)
                        {
                            this.EndpointChannel.SetFieldValue(s, p.DefaultValue);
                        }

                        this.comboBoxEdit1.Properties.Items.Add(s);
                        Profiles.Add(s, p);
                    }
                }
            }

            // Each non-container profile without a default is selected in turn by Name, so the
            // last such profile in the iteration wins. This checks all profiles, not only the
            // listed ones.
            if (this.comboBoxEdit1.Properties.Items.Count > 0)
            {
                foreach (DeviceProfile p in profiles.Values)
                {
                    if (p.IsContainer == false && p.DefaultValue == null)
                    {
                        this.comboBoxEdit1.SelectedItem = p.Name;
                    }
                }
            }

            this.textBox_Json.Text = EndpointChannel.GetFieldValueJsonString();
        }

        /// <summary>
        /// Shows the selected profile's default as text, trying boolean, signed integer, unsigned
        /// integer, float and string in that order. A null default clears the box, and a value
        /// matching none of these leaves the previous text in place.
        /// </summary>
        void ComboBoxEdit1_SelectedIndexChanged(object sender, EventArgs e)
        {
            string selectedObject = this.comboBoxEdit1.SelectedItem as string;

            if (selectedObject != null && Profiles.ContainsKey(selectedObject))
            {
                DeviceProfile profile = Profiles[selectedObject];

                if (profile.DefaultValue == null)
                {
                    this.textEdit1.Text = string.Empty;
                    return;
                }
                
                if (SydefenValueChecker.IsBoolean(profile.DefaultValue))
                {
                    this.textEdit1.Text = SydefenValueConverter.ConvertToBooleanDotNetType(profile.DefaultValue).ToString();
                }
                else if (SydefenValueChecker.IsInteger(profile.DefaultValue))
                {
                    this.textEdit1.Text = SydefenValueConverter.ConvertToInt32(profile.DefaultValue).ToString();
                }
                else if (SydefenValueChecker.IsUnsignedInteger(profile.DefaultValue))
                {
                    this.textEdit1.Text = SydefenValueConverter.ConvertToUInt32(profile.DefaultValue).ToString();
                }
                else if (SydefenValueChecker.IsFloat(profile.DefaultValue))
                {
                    this.textEdit1.Text = SydefenValueConverter.ConvertToDoubleDotNetType(profile.DefaultValue).ToString();
                }
                else if (SydefenValueChecker.IsString(profile.DefaultValue))
                {
                    this.textEdit1.Text = SydefenValueConverter.ConvertToStringDotNetType(profile.DefaultValue) as string;
                }
            }
        }

        /// <summary>
        /// The parsing order decides the stored type. "true" becomes a bool and "42" an int;
        /// "3000000000" is too large for int and becomes a uint. "2.5" becomes a double under a
        /// culture with a dot decimal separator. Anything else, such as "abc" or an empty box, is
        /// stored as the raw string.
        /// </summary>
        private void simpleButton_Set_Click(object sender, EventArgs e)
        {
            string selectedObject = this.comboBoxEdit1.SelectedItem as string;

            if (selectedObject != null && Profiles.ContainsKey(selectedObject))
            {
                DeviceProfile profile = Profiles[selectedObject];

                object value = null;

                bool valueB;
                int valueI;
                uint valueUI;
                double valueD;
                if (bool.TryParse(this.textEdit1.Text, out valueB))
                {
                    value = valueB;
                }
                else if (int.TryParse(this.textEdit1.Text, out valueI))
                {
                    value = valueI;
                }
                else if (uint.TryParse(this.textEdit1.Text, out valueUI))
                {
                    value = valueUI;
                }
                else if (double.TryParse(this.textEdit1.Text, out valueD))
                {
                    value = valueD;
                }
                else
                {
                    value = this.textEdit1.Text;
                }

                // The parsed value goes to every SP name of the selected profile, resolved again
                // here instead of taken from the combo entry.
                List<string> list = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, _ParameterProfilesById, null);

                foreach (string s in list)
                {
                    this.EndpointChannel.SetFieldValue(s, value);
                }
            }

            // The JSON view is refreshed even when nothing is selected, so after each click it
            // shows the channel's current fields.
            this.textBox_Json.Text = EndpointChannel.GetFieldValueJsonString();
        }
    }
}
