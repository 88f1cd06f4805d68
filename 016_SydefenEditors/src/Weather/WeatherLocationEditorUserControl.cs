/*
 * Popup panel for choosing a weather location. The user types a place name and Search runs a
 * lookup on a BackgroundWorker. The completion handler fills the combo box with "name (id)" keys
 * mapped to "lat;lon" strings and selects the first entry, which copies its coordinates into the
 * text boxes and the working copy. Apply writes the text boxes into the working copy and closes
 * OwnerEdit's popup, after which the owner reads EditValue. Incoming values are cloned, so nothing
 * outside changes until the owner takes EditValue back.
 */
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using Sydefen.Definitions.Weather;
using Sydefen.Utils.Geolocation.OpenStreetMap;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Sydefen.Editors.Weather
{
    public partial class WeatherLocationEditorUserControl : XtraUserControl
    {
        /// <summary>
        /// Must be set before Apply is used. If it is null, Apply's ClosePopup call throws, the
        /// error is logged and the popup stays open.
        /// </summary>
        public PopupContainerEdit OwnerEdit = null;

        private WeatherLocactionData _WeatherLocationDataTmp;

        public WeatherLocactionData EditValue
        {
            get
            {
                return _WeatherLocationDataTmp;
            }
            set
            {
                if (value != null)
                {
                    // The clone keeps edits in this panel from altering the caller's object.
                    _WeatherLocationDataTmp = (WeatherLocactionData)value.Clone();
                }
                else
                {
                    _WeatherLocationDataTmp = new WeatherLocactionData();
                }
                // After this line, weatherLocationData and _WeatherLocationDataTmp are the same
                // object. Coordinates written on selection therefore appear directly in EditValue.
                weatherLocationData = _WeatherLocationDataTmp;
                FillControl(_WeatherLocationDataTmp);
            }
        }
        BackgroundWorker worker = new BackgroundWorker();
        string MsgSearchingForLocation = string.Empty;
        string MsgLocationFound = string.Empty;
        WeatherLocactionData weatherLocationData = new WeatherLocactionData();
        Dictionary<string, string> LocationList = new Dictionary<string, string>();
        string MsgNoLocationFound = string.Empty;

        public WeatherLocationEditorUserControl()
        {
            InitializeComponent();
            InitUc();
        }

        void InitUc()
        {
            lblMessage.Text = string.Empty;
            LocationList.Clear();
            cmbSearchResult.Properties.Items.Clear();
            InitBackgroundWorker();

        }

        /// <summary>
        /// Reads the working-copy field rather than its argument. The only caller passes that same
        /// object.
        /// </summary>
        void FillControl(WeatherLocactionData wld)
        {
            txtLocation.Text = _WeatherLocationDataTmp.Location;
            textEditLat.Text = _WeatherLocationDataTmp.LocationLatitude;
            textEditLong.Text = _WeatherLocationDataTmp.LocationLongitude;
        }

        /// <summary>
        /// Both buttons stay disabled until the completion handler re-enables them.
        /// </summary>
        void FillCmbSearchResult(string Location)
        {
            btnApply.Enabled = false;
            btnSearch.Enabled = false;
            lblMessage.Text = MsgSearchingForLocation;
            worker.RunWorkerAsync(Location);
        }

        void InitBackgroundWorker()
        {
            worker.WorkerSupportsCancellation = true;
            worker.WorkerReportsProgress = true;

            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
        }

        /// <summary>
        /// If DoWork threw, reading e.Result throws here. The exception is caught and logged, and
        /// the buttons below are still re-enabled.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // LocationList becomes null if the result is not a dictionary, and the null check
                // below then skips filling the combo box.
                LocationList = e.Result as Dictionary<string, string>;
                if (LocationList != null)
                {
                    // With three results, the label shows "3" followed by MsgLocationFound.
                    if (LocationList.Count > 0)
                    { lblMessage.Text = LocationList.Count.ToString() + MsgLocationFound; }
                    else
                    { lblMessage.Text = MsgNoLocationFound; }
                    foreach (string s in LocationList.Keys)
                    {
                        cmbSearchResult.Properties.Items.Add(s);
                    }

                    if (LocationList.Count > 0)
                    { cmbSearchResult.Text = cmbSearchResult.Properties.Items[0] as string; }

                    if (cmbSearchResult.Properties.Items.Count > 0)
                    {
                        // Setting the index raises SelectedIndexChanged, which copies the first
                        // result's coordinates.
                        cmbSearchResult.SelectedIndex = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            btnSearch.Enabled = true;
            btnApply.Enabled = true;
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = GetLocationList((string)e.Argument);
        }

        /// <summary>
        /// Runs on the worker thread and touches no controls. If the search fails, it returns an
        /// empty dictionary.
        /// </summary>
        Dictionary<string, string> GetLocationList(string location)
        {
            Dictionary<string, string> ReturnValue = new Dictionary<string, string>();

            if (OpenStreetMapWrapper.SearchLocation(location, out SearchResult result, out string url))
            {
                foreach (var sr in result.locationResults)
                {
                    try
                    {                                                                                                                                                                                          
                        // Example: name "Town" with id 7 becomes key "Town (7)" and value
                        // "lat;lon". A duplicate key makes Add throw, and that entry is skipped.
                        ReturnValue.Add(sr.display_name + " (" + sr.osm_id + ")", sr.lat + ";" + sr.lon);
                    }
                    catch (Exception)
                    {
                    }
                }                
            }
            return ReturnValue;
        }

        private void cmbSearchResult_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                string valueKey = (sender as ComboBoxEdit).SelectedItem as string;                
                // A null selection, such as after the items are cleared, makes the lookup throw;
                // that is logged. Values are applied only when the split gives exactly two parts.
                string[] latlong = LocationList[valueKey].Split(new char[] { ';' });
                if (latlong.Length == 2)
                {
                    textEditLat.Text = latlong[0];
                    textEditLong.Text = latlong[1];
                    weatherLocationData.LocationLatitude = latlong[0];
                    weatherLocationData.LocationLongitude = latlong[1];
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // LocationList may be null after a completion that returned no dictionary.
                if (LocationList != null)
                { LocationList.Clear(); }
                cmbSearchResult.Properties.Items.Clear();
                if (!string.IsNullOrEmpty(txtLocation.Text))
                {
                    FillCmbSearchResult(txtLocation.Text);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void txtLocation_EditValueChanged(object sender, EventArgs e)
        {
            // Search is enabled only while the location text is non-empty.
            btnSearch.Enabled = !string.IsNullOrEmpty(txtLocation.Text) ? true : false;
        }        

        private void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                // The text boxes win over the combo selection, so coordinates the user typed by
                // hand are kept. Closing the popup triggers the owner's QueryResultValue, which
                // reads EditValue.
                _WeatherLocationDataTmp = weatherLocationData;
                _WeatherLocationDataTmp.LocationLatitude = textEditLat.Text;
                _WeatherLocationDataTmp.LocationLongitude = textEditLong.Text;
                _WeatherLocationDataTmp.Location = txtLocation.Text;
                OwnerEdit.ClosePopup();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
    }
}
