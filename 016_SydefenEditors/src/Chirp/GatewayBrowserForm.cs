/*
 * Shows a checkable tree of Chirp organizations with their gateways and keeps a dictionary of the
 * checked gateways, keyed by gateway id, for the caller to read back. The constructor
 * authenticates through ChirpWrapper and fills the tree only on success. Authentication is a
 * gateway-list probe when an API key is used, otherwise a token request. InitTreeView loads the
 * organizations, then each one's gateways, checks nodes whose ids are already selected and drops
 * selections the server no longer lists. Each later check change runs CheckCheckState, which walks
 * the node and its children and adds or removes entries in _SelectedGateways.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.ComponentUtils.Chirp;
using Sydefen.ComponentUtils.Chirp.GatewaysResponse;
using Sydefen.ComponentUtils.Chirp.OrganizationsResponse;
using Sydefen.ComponentUtils.Chirp.TokenResponse;
using Sydefen.Definitions;
using Sydefen.Definitions.Chirp;

namespace Sydefen.Editors.Chirp
{
    public partial class GatewayBrowserForm : XtraForm
    {
        Connection Connection;

        /// <summary>
        /// Organizations are keyed by their display name and id. Each one holds its gateways, keyed
        /// the same way by gateway name and id.
        /// </summary>
        Dictionary<string, Organization>           _OrganizationList = new Dictionary<string, Organization>();
        /// <summary>
        /// Public so the caller can read the selection after the dialog closes. InitTreeView
        /// replaces it with a new dictionary, so the caller must read this field rather than rely
        /// on the dictionary it passed in.
        /// </summary>
        public Dictionary<string, ChirpGateway>     _SelectedGateways = new Dictionary<string, ChirpGateway>();

        ChirpWrapper Chirp;


        public GatewayBrowserForm(Connection connection, Dictionary<string, ChirpGateway> selectedDevices)
        {
            this.Connection = connection;

            this.InitializeComponent();


            // This stores the caller's dictionary itself. If authentication fails, the tree stays
            // empty and this dictionary is left exactly as passed.
            this._SelectedGateways = selectedDevices;


            this.Chirp = new ChirpWrapper(Connection);

            bool result = false;
            // With an API key, the gateway-list call serves as the connection test and its outputs
            // are discarded. Otherwise, success depends on obtaining a token.
            if (Connection.UseApiKey)
            {
                result = this.Chirp.GetGateways(out var errorCode, out GatewaysResponse gateways, out System.Net.HttpStatusCode statusCode);
            }
            else
            {
                result = Login();
            }
            if (result)
            {
                this.InitTreeView();
            }
        }


        private void InitTreeView()
        {
            treeList1.RepositoryItems.Clear();
            // The check handler is attached here, so it exists only when the tree was filled.
            treeList1.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.TreeList1_AfterCheckNode);

            _OrganizationList.Clear();


            List<string> foundGatewayIds = new List<string>();

            // If the organizations cannot be loaded, no ids are found, and the pruning below
            // empties the whole selection.
            if (this.Chirp.GetOrganizations(out var errorCode, out OrganizationsResponse orgs, out var statusCode) 
                && orgs != null)
            {
                foreach (var item in orgs.Result)
                {
                    // An organization with DisplayName "North" and Id "12" gets the key "North
                    // (12)".
                    string orgString = item.DisplayName + " (" + item.Id + ")";
                    if (!_OrganizationList.ContainsKey(orgString))
                    {
                        var org = new Organization();
                        org.name             = item.DisplayName;
                        org.id               = item.Id;
                        org.combinedNameId   = orgString;
                        _OrganizationList.Add(orgString, org);
                    }

                    // A root node is appended for every organization in the response, even when
                    // its key is already present. Gateways whose keys already exist under that
                    // organization are skipped, so they get no second child node.
                    TreeListNode node = treeList1.AppendNode(new object[] { orgString, null }, -1);

                    if (this.Chirp.GetGateways(item.Id, out errorCode, out GatewaysResponse gateways, out statusCode) 
                        && gateways != null)
                    {
                        foreach (var gw in gateways.Result)
                        {
                            string gwString = gw.Name + " (" + gw.Id + ")";
                            if (!_OrganizationList[orgString].gateways.ContainsKey(gwString))
                            {
                                var gateway = new Gateway();
                                gateway.name             = gw.Name;
                                gateway.id               = gw.Id;
                                gateway.combinedNameId   = gwString;
                                gateway.deviceData       = gw;
                                _OrganizationList[orgString].gateways.Add(gwString, gateway);


                                // The Gateway object goes into the second column, which
                                // CheckCheckState reads to tell gateway nodes from organization
                                // nodes.
                                TreeListNode childNode = treeList1.AppendNode(new object[] { gwString, gateway }, node);
                                
                                // Previously selected gateways are matched by dictionary key. A
                                // match is checked in the tree and has its names refreshed from
                                // the server record.
                                if (_SelectedGateways.ContainsKey(gw.Id))
                                {
                                    if (!foundGatewayIds.Contains(gw.Id))
                                    {
                                        foundGatewayIds.Add(gw.Id);
                                    }
                                    childNode.Checked = true;
                                    _SelectedGateways[gw.Id].Name = gw.Name;
                                    _SelectedGateways[gw.Id].GatewayName = gw.Name;
                                    _SelectedGateways[gw.Id].GatewayId = gw.Id;
                                }
                            }
                        }
                    }
                }
            }

            // Remove invalid selected gateways
            Dictionary<string, ChirpGateway> newSelectedGateways = new Dictionary<string, ChirpGateway>();
            foreach (string key in _SelectedGateways.Keys)
            {
                // Pruning compares the stored GatewayId. For every matched entry this equals its
                // key, because it was just set from gw.Id.
                if (foundGatewayIds.Contains(_SelectedGateways[key].GatewayId))
                {
                    newSelectedGateways.Add(key, _SelectedGateways[key]);
                }
            }
            _SelectedGateways = newSelectedGateways;


            treeList1.ExpandAll();
        }

        private void TreeList1_AfterCheckNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
        {
            // With AllowRecursiveNodeChecking on, checking an organization also checks its
            // gateways, so the whole subtree is walked.
            this.CheckCheckState(e.Node);
        }


        private void CheckCheckState(TreeListNode node)
        {
            // Children are handled first; an organization node then stops at the null Gateway
            // test.
            foreach (TreeListNode tn in node.Nodes)
            {
                this.CheckCheckState(tn);
            }

            Gateway gateway = node.GetValue(tcDeviceObject.AbsoluteIndex) as Gateway;
            if (gateway == null)
            {
                return;
            }

            // An unchecked gateway is removed from the selection. A checked one not yet selected
            // is added below, built from the stored server record.
            if (_SelectedGateways != null && _SelectedGateways.ContainsKey(gateway.id) && !node.Checked)
            {
                _SelectedGateways.Remove(gateway.id);
                return;
            }

            if (_SelectedGateways != null && !_SelectedGateways.ContainsKey(gateway.id) && node.Checked)
            {
                Sydefen.ComponentUtils.Chirp.GatewaysResponse.Result gw = gateway.deviceData;

                ChirpGateway device = new ChirpGateway();

                device.Name             = gw.Name;
                device.GatewayName      = gw.Name;
                device.GatewayId        = gw.Id;

                _SelectedGateways.Add(gateway.id, device);
            }
        }


        private bool Login()
        {

            // Success is only the returned flag; the error code, token and status code are not
            // used here.
            bool result = this.Chirp.GetToken(out var errorCode, out TokenResponse token, out System.Net.HttpStatusCode statusCode);

            return result;
        }


        /// -> Class Gateway
        private class Gateway
        {
            public string name;
            public string id;
            public string combinedNameId;
            /// <summary>
            /// The server record is kept so a newly checked node can build its ChirpGateway without
            /// another request.
            /// </summary>
            public Sydefen.ComponentUtils.Chirp.GatewaysResponse.Result deviceData;
        }

        /// -> Class Organization
        private class Organization
        {
            public string name;
            public string id;
            public string combinedNameId;
            public Dictionary<string, Gateway> gateways = new Dictionary<string, Gateway>();
        }
    }
}
