/*
 * Shows a checkable tree of organizations, their applications and their devices, fetched through
 * ChirpWrapper, and keeps _SelectedDevices (keyed by DevEui) in step with the checked device
 * nodes. The constructor authenticates first, either by probing with an API key or by requesting a
 * token, and builds the tree only if that succeeds. InitTreeView walks organizations, then each
 * organization's applications, then each application's devices. For each level it fills both
 * _OrganizationList and the tree. It checks devices already present in the passed-in selection,
 * refreshes their data and drops selections no longer found on the server. After that, node check
 * events keep _SelectedDevices current.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.ComponentUtils.Chirp;
using Sydefen.ComponentUtils.Chirp.ApplicationsResponse;
using Sydefen.ComponentUtils.Chirp.DevicesResponse;
using Sydefen.ComponentUtils.Chirp.OrganizationsResponse;
using Sydefen.Definitions.Chirp;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Forms;

namespace Sydefen.Editors.Chirp
{
    public partial class DeviceBrowserForm : XtraForm
    {
        Connection Connection;
        ChirpWrapper Chirp;
        /// <summary>
        /// Mirrors the tree as nested dictionaries, keyed at every level by "name (id)" strings;
        /// cleared at the start of InitTreeView.
        /// </summary>
        Dictionary<string, Organization> _OrganizationList = new Dictionary<string, Organization>();
        /// <summary>
        /// The constructor replaces this with the caller's dictionary, so that same instance is
        /// edited until InitTreeView swaps in a new filtered dictionary; later check changes then
        /// go to the new one, while the ChirpDevice objects stay shared.
        /// </summary>
        public Dictionary<string, ChirpDevice> _SelectedDevices = new Dictionary<string, ChirpDevice>();


        private class Organization
        {
            public string name;
            public string id;
            public string combinedNameId;
            public Dictionary<string, Application> applications = new Dictionary<string, Application>();
        }
        private class Application
        {
            public string name;
            public string id;
            public string combinedNameId;
            public Dictionary<string, Device> devices = new Dictionary<string, Device>();
        }
        /// <summary>
        /// deviceData keeps the server record so a ChirpDevice can be built later when the node is
        /// checked.
        /// </summary>
        private class Device
        {
            public string name;
            public string id;
            public string combinedNameId;
            public DeviceData deviceData;
        }


        /// <summary>
        /// If authentication fails, the tree stays empty and _SelectedDevices remains the caller's
        /// dictionary, unchanged.
        /// </summary>
        public DeviceBrowserForm(Connection connection, Dictionary<string, ChirpDevice> selectedDevices)
        {
            Connection = connection;
            InitializeComponent();
            _SelectedDevices = selectedDevices;
            Chirp = new ChirpWrapper(Connection);

            var ok = false;

            if (Connection.UseApiKey)
            {
                // With an API key, the gateways request serves only as a success check; all of its
                // outputs are discarded.
                var success = Chirp.GetGateways(out _, out _, out _);
                ok = success;
            }
            else
            {
                ok = Login();
            }

            if (ok)
                InitTreeView();
        }

        private void InitTreeView()
        {
            treeList1.RepositoryItems.Clear();
            // The handler is attached here, so each call of InitTreeView would add another
            // subscription.
            treeList1.AfterCheckNode += TreeList1_AfterCheckNode;

            _OrganizationList.Clear();

            // Collects the DevEui of every preselected device that the server still reports; used
            // afterwards to filter _SelectedDevices.
            var oldDevices = new List<string>();

            // Both responses and the token are declared once; each call overwrites them (out).
            ApplicationsResponse applicationsResponse = null;
            DevicesResponse devicesResponse = null;

            if (Chirp.GetOrganizations(out var token, out var organizationsResponse, out var statusCode))
            {
                if (organizationsResponse != null)
                {
                    foreach (var organization in organizationsResponse.Result)
                    {
                        // Example: DisplayName null, Name "Main", Id "7" gives the key "Main (7)".
                        // org.name below still takes DisplayName, even when it is null.
                        var orgName = organization.DisplayName != null ? organization.DisplayName : organization.Name;
                        var combinedNameId = $"{orgName} ({organization.Id})";

                        // A repeated key keeps the first Organization entry, but a tree node is
                        // still appended for each occurrence.
                        if (!_OrganizationList.ContainsKey(combinedNameId))
                        {
                            Organization org = new Organization();
                            org.name = organization.DisplayName;
                            org.id = organization.Id;
                            org.combinedNameId = combinedNameId;
                            _OrganizationList.Add(combinedNameId, org);
                        }

                        // Parent -1 makes a root node; the values follow the column order tcName,
                        // tcDeviceObject, and the null object marks a non-device node that
                        // CheckCheckState skips.
                        var orgNode = treeList1.AppendNode(new object[] { combinedNameId, null }, -1);
                        // A failed request skips this organization's applications without any
                        // message; token and statusCode are overwritten and not read.
                        if (Chirp.GetApplications(out token, organization.Id, out applicationsResponse, out statusCode))
                        {
                            if (applicationsResponse != null)
                            {
                                foreach (var application in applicationsResponse.Result)
                                {
                                    var applicationCombinedNameId = $"{application.Name} ({application.Id})";

                                    if (!_OrganizationList[combinedNameId].applications.ContainsKey(applicationCombinedNameId))
                                    {
                                        Application app = new Application();
                                        app.name = application.Name;
                                        app.id = application.Id;
                                        app.combinedNameId = applicationCombinedNameId;
                                        _OrganizationList[combinedNameId].applications.Add(applicationCombinedNameId, app);
                                    }


                                    // As with organizations, an application node is appended even
                                    // when its key was already present.
                                    var treeViewData = treeList1.AppendNode(new object[] { applicationCombinedNameId, null }, orgNode);

                                    if (Chirp.GetDevices(out token, application.Id, out devicesResponse, out statusCode))
                                    {
                                        if (devicesResponse != null)
                                        {
                                            foreach (var device in devicesResponse.Result)
                                            {
                                                // Devices are keyed by DevEui rather than by an Id
                                                // field.
                                                var deviceCombinedNameId = $"{device.Name} ({device.DevEui})";

                                                // Unlike the upper levels, a duplicate device key
                                                // gets no tree node at all.
                                                if (!_OrganizationList[combinedNameId].applications[applicationCombinedNameId].devices.ContainsKey(deviceCombinedNameId))
                                                {
                                                    Device dev = new Device();
                                                    dev.name = device.Name;
                                                    dev.id = device.DevEui;
                                                    dev.combinedNameId = deviceCombinedNameId;
                                                    dev.deviceData = device;
                                                    _OrganizationList[combinedNameId].applications[applicationCombinedNameId].devices.Add(deviceCombinedNameId, dev);

                                                    var deviceNode = treeList1.AppendNode(new object[] { deviceCombinedNameId, dev }, treeViewData);

                                                    //Beim ersten initen werden die alten selectedDevices mit der Abfrage von den Geräten abgelichen
                                                    if (_SelectedDevices.ContainsKey(device.DevEui))
                                                    {
                                                        // The same DevEui can appear under several
                                                        // applications, so it is recorded only once.
                                                        if (!oldDevices.Contains(device.DevEui))
                                                            oldDevices.Add(device.DevEui);

                                                        deviceNode.Checked = true;
                                                        // Overwrites the stored entry with current server
                                                        // values; ProfileIds only grows, and older profile
                                                        // ids are never removed.
                                                        _SelectedDevices[device.DevEui].Name = device.Name;
                                                        _SelectedDevices[device.DevEui].DeviceName = device.Name;
                                                        _SelectedDevices[device.DevEui].DeviceEuid = device.DevEui;
                                                        _SelectedDevices[device.DevEui].ApplicationId = device.ApplicationId;

                                                        if (!_SelectedDevices[device.DevEui].ProfileIds.Contains(device.DeviceProfileId))
                                                            _SelectedDevices[device.DevEui].ProfileIds.Add(device.DeviceProfileId);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Keeps only entries whose DeviceEuid was matched above. Example: a selection of {A,
            // B} where the server returns only A gives {A}. The test uses the stored DeviceEuid,
            // not the dictionary key.
            Dictionary<string, ChirpDevice> newDevices = new Dictionary<string, ChirpDevice>();

            foreach (string key in _SelectedDevices.Keys)
            {
                if (oldDevices.Contains(_SelectedDevices[key].DeviceEuid))
                {
                    newDevices.Add(key, _SelectedDevices[key]);
                }
            }
            // The caller's original dictionary is no longer referenced after this assignment.
            _SelectedDevices = newDevices;
            treeList1.ExpandAll();
        }

        private void TreeList1_AfterCheckNode(object sender, NodeEventArgs e)
        {
            CheckCheckState(e.Node);
        }

        /// <summary>
        /// Depth-first: children are handled before the node itself. Checking an organization node,
        /// which recursive checking propagates down, therefore syncs every device below it.
        /// </summary>
        private void CheckCheckState(TreeListNode node)
        {
            foreach (TreeListNode child in node.Nodes)
            {
                CheckCheckState(child);
            }

            // Reads the object column by its absolute index; organization and application nodes
            // hold null here and return immediately.
            var deivceObj = (Device)node.GetValue(tcDeviceObject.AbsoluteIndex);

            if (deivceObj == null)
                return;

            // Removes the device when it is unchecked and adds it when it is checked; a node whose
            // state already matches the dictionary is left alone, so repeated events change
            // nothing.
            if (_SelectedDevices != null && _SelectedDevices.ContainsKey(deivceObj.id) && !node.Checked)
            {
                _SelectedDevices.Remove(deivceObj.id);
            }
            else if (_SelectedDevices != null && !_SelectedDevices.ContainsKey(deivceObj.id) && node.Checked)
            {
                // Builds the entry from the same DeviceData fields that InitTreeView refreshes for
                // preselected devices.
                var deviceData = deivceObj.deviceData;
                ChirpDevice dev = new ChirpDevice();
                dev.Name = deviceData.Name;
                dev.DeviceName = deviceData.Name;
                dev.DeviceEuid = deviceData.DevEui;
                dev.ApplicationId = deviceData.ApplicationId;

                if (!dev.ProfileIds.Contains(deviceData.DeviceProfileId))
                    dev.ProfileIds.Add(deviceData.DeviceProfileId);

                _SelectedDevices.Add(deivceObj.id, dev);
            }
        }

        /// <summary>
        /// Returns only the success flag; the token, the response and the status code are discarded
        /// here.
        /// </summary>
        private bool Login()
        {
            return Chirp.GetToken(out string token, out Sydefen.ComponentUtils.Chirp.TokenResponse.TokenResponse response, out HttpStatusCode statusCode);
        }
    }
}
