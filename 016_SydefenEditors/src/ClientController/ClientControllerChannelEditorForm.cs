/*
 * Edits a list of client controller channels as root rows of a tree list whose cells hold, in
 * column order, name, comma-separated selected machines, action text, SPID, in-use flag and ID.
 * The constructor stores the machine names and fills both drop-down editors. Setting EditValue
 * copies the channels and appends one row for each, while reading EditValue builds a new list from
 * the rows, keyed by ID. Actions travel through the grid as display text, so Init and both
 * conversion overloads must use the same four texts. Toolbar buttons add and remove rows and set a
 * flag that Cancel checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Definitions.ClientController;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.ConsumptionValueStorage;
using Sydefen.Definitions.IDs;
using Sydefen.Resources;
using Sydefen.Utils;

namespace Sydefen.Editors.ClientController;

/// <summary>
/// Client Controller Channel editor
/// </summary>
public partial class ClientControllerChannelEditorForm : DevExpress.XtraEditors.XtraForm
{
    /// <summary>
    /// Liste aller vorhandenen PCs
    /// </summary>
    private System.Collections.Generic.List<String> _MachineNameList = new System.Collections.Generic.List<String>();
    /// <summary>
    /// Liste der nicht erlaubten Kanal - Namen
    /// </summary>
    private StringList _UnallowedNames = new StringList();
    /// <summary>
    /// Holds the channels copied in by the EditValue setter; rows are built from it, but the getter
    /// reads the tree list, not this field.
    /// </summary>
    private ClientControllerChannelList _ClientControllerChannelList = new ClientControllerChannelList();
    /// <summary>
    /// CCC
    /// </summary>
    /// <param name="MachineList">Liste mit vorhandenen Rechnern</param>
    public ClientControllerChannelEditorForm(System.Collections.Generic.List<String> MachineList)
    {
        InitializeComponent();
        // A failure while filling the editors is only traced, so the form still opens.
        try
        {
            // The caller's list is kept by reference, not copied, so new rows, machine selection
            // and the getter all see its current contents.
            _MachineNameList = MachineList;
            Init();
        }
        catch (Exception ex)
        {
            SimpleTrace.DebugError($"{ex.ToString()}");
        }
    }

    public ClientControllerChannelList EditValue
    {
        get
        {
            // Each read builds a new list from the current rows; the in-use column is shown but
            // never read back.
            var result = new ClientControllerChannelList();
            result.UpdateList(_MachineNameList);
            TreeListToClientControllerChannelEntryList(treeList1.Nodes, result);
            // The unallowed names go into a new StringList so the result does not share the form's
            // list.
            result.UnallowedNames     = new StringList();
            if( _UnallowedNames != null )
                {
                result.UnallowedNames.AddRange(_UnallowedNames);
            }
            return result;
        }
        set
        {
            // A null value leaves the rows and unallowed names unchanged.
            if ( value != null )
                {
                _ClientControllerChannelList.Clear();
                foreach( var key in value.Keys )
                {
                    _ClientControllerChannelList.Add( key, value[key] );
                }
                ClientControllerChannelListToTreeList(_ClientControllerChannelList, treeList1 );
                // Unallowed names are replaced, not merged, and later feed the name generator in
                // btnNew.
                _UnallowedNames.Clear();
                if ( value.UnallowedNames != null )
                    {
                    _UnallowedNames.AddRange( value.UnallowedNames );
                }
            }
        }
    }
    /// <summary>
    /// Machine items are appended without clearing, unlike the action items, so only the
    /// constructor's single call keeps them unique.
    /// </summary>
    public void Init()
    {
        foreach (var name in  _MachineNameList)
        {
            repositoryItemCheckedComboBoxEdit.Items.Add(name);
        }
        // These four texts must equal those matched in both GetClientActionEnumValue overloads;
        // "None" is not offered, so picking from the list always yields one of the four.
        repItemComboxEditAction.Items.Clear();
        repItemComboxEditAction.Items.Add("Monitor off");
        repItemComboxEditAction.Items.Add("Monitor on");
        repItemComboxEditAction.Items.Add("ScreenSaver on");
        repItemComboxEditAction.Items.Add("ScreenSaver off");
    }

    private void ClientControllerChannelListToTreeList(ClientControllerChannelList ssel, DevExpress.XtraTreeList.TreeList tl)
    {
        try
        {
            foreach (ClientControllerChannel cc in ssel.Values)
            {
                // An action outside the five known values becomes an empty string, which reads
                // back as None.
                var caenum = GetClientActionEnumValue( cc.Action );
                // A channel with no machine entries is given every known machine, selected, before
                // its CSV is built; this changes the channel held in _ClientControllerChannelList.
                if( cc.SelectedClientMachines.Count == 0 )
                    {
                    SetAllSelectedClientMachines(cc);
                }
               // The array must follow the designer's column order (name, computer names, action,
               // SPID, in use, ID); parent -1 makes a root row.
               treeList1.AppendNode(new object[] { cc.Name, cc.SelectedClientMachines.GetSelectedUserAsCsvString(), caenum, cc.SPID,cc.GetInUse(), cc.ID  }, -1);
            }
            ((System.Windows.Forms.Control)treeList1).ResumeLayout(); ((System.Windows.Forms.Control)treeList1).Refresh();
        }
        catch (Exception ex)
        {
            SimpleTrace.DebugError(ex.ToString());
        }
    }
    public void TreeListToClientControllerChannelEntryList(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, ClientControllerChannelList ssel)
    {
        // Each node is converted separately and failures are caught per node, so a row with a
        // missing or mistyped SPID or ID is logged and left out while the rest are kept.
        foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in nodes)
        {
            var cc = new ClientControllerChannel();
            try
            {
                var name             = (string)node.GetValue( tcName.AbsoluteIndex );
                if  ( name != null )
                {
                    cc.Name          = name;
                }
                cc.Action            = GetClientActionEnumValue( (string)node.GetValue( tcClientActions.AbsoluteIndex ));
                // Direct casts: the cells must hold a SharedPropertyID and an int, and null or any
                // other type throws into the catch below.
                cc.SPID              = (SharedPropertyID)node.GetValue (tcSPID.AbsoluteIndex );
                cc.ID                = (int)node.GetValue(tcID.AbsoluteIndex);
                SetSelectedClientMachines(node, cc);
                // Channels are keyed by the ID as text, for example ID 3 under "3", which is why
                // btnNew keeps IDs distinct.
                ssel.Add( cc.ID.ToString(), cc );
            }
            catch( Exception ex )
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
    }
    /// <summary>
    /// Unrecognised text, null included, yields None, since == against a null string is simply
    /// false.
    /// </summary>
    private ClientControllerAction GetClientActionEnumValue(string sValue)
    {
        ClientControllerAction r = ClientControllerAction.None;
        try
        {
            if( sValue == "Monitor off" )
                {
                r = ClientControllerAction.MonitorOff;
            }
            else
            if( sValue == "Monitor on" )
                {
                r = ClientControllerAction.MonitorOn;
            }
            else
            if( sValue == "ScreenSaver on" )
                {
                r = ClientControllerAction.ScreenSaverOn;
            }
            else
            if( sValue == "ScreenSaver off" )
                {
                r = ClientControllerAction.ScreenSaverOff;
            }
            else
            if( sValue == "None" )
                {
                    r = ClientControllerAction.None;
            }
        }
        catch( Exception ex )
        {
            SimpleTrace.DebugError(ex.ToString());
        }
        return r;
    }
    /// <summary>
    /// An action outside the five cases returns an empty string.
    /// </summary>
    private string GetClientActionEnumValue(ClientControllerAction action)
    {
        string r = string.Empty;
        try
        {
            switch(action)
            {
                case ClientControllerAction.MonitorOff:         r = "Monitor off";break;
                case ClientControllerAction.MonitorOn :         r = "Monitor on";break;
                case ClientControllerAction.ScreenSaverOff:     r = "ScreenSaver off";break;
                case ClientControllerAction.ScreenSaverOn :     r = "ScreenSaver on";break;
                case ClientControllerAction.None:
                    r = "None";
                    break;
            }
        }
        catch( Exception ex )
        {
            SimpleTrace.DebugError(ex.ToString());
        }
        return r;
    }

    private void SetSelectedClientMachines(DevExpress.XtraTreeList.Nodes.TreeListNode node, ClientControllerChannel tlbc)
    {
        try
        {
            // A null cell leaves the channel's machine list untouched; an empty string still adds
            // every machine as unselected.
            var csvMachines = node.GetValue(tcComputerNames.AbsoluteIndex) as string;
            if( csvMachines != null )
            {
                string[] list = csvMachines.Split(',');
                // Every known machine gets an unselected entry unless one with that name exists,
                // then the names in the cell are switched on. Example: machines PC1, PC2, PC3 and
                // cell "PC1, PC3" give PC1 and PC3 selected, PC2 not.
                foreach (var n in _MachineNameList)
                {
                    var found = tlbc.SelectedClientMachines.Any(c => c.UserName.Equals(n));
                    if (!found)
                    {
                        tlbc.SelectedClientMachines.Add(new SelectedUser
                        {
                            UserName = n, Selected = false
                        });
                    }
                }
                for (int i = 0; i < list.Length; i++)
                {
                    foreach (var u in tlbc.SelectedClientMachines)
                    {
                        // Tokens are trimmed because spaces may follow the commas; matching is
                        // case-sensitive and a token naming no entry is ignored.
                        var name = list[i].Trim();
                        if (u.UserName.Equals(name))
                        {
                            u.Selected = true;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            SimpleTrace.DebugError(ex.ToString());
        }
    }
    /// <summary>
    /// Appends without checking for existing entries, so it is only called for channels that have
    /// none.
    /// </summary>
    private void SetAllSelectedClientMachines(ClientControllerChannel channel)
    {
        try
        {
            foreach (var n in _MachineNameList)
            {
                channel.SelectedClientMachines.Add(new SelectedUser
                {
                    UserName = n, Selected = true
                });
            }
        }
        catch (Exception ex)
        {
            SimpleTrace.DebugError(ex.ToString());
        }
    }

    /// <summary>
    /// Add a new client channel
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
        try
        {
            // The generator is given the rows' name column and the unallowed names to compare
            // against.
            string name = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, "", InvisibleRes.EC_BASIC_CHANNEL_NAME, _UnallowedNames, "000");
            var caenum = GetClientActionEnumValue(ClientControllerAction.None);
            int id = 0;
            if ( treeList1.Nodes.Count > 0 )
            {
                // Ids continue after the highest id in use: an empty list gives 0, otherwise max + 1.
                // The getter keys channels by id, so ids must stay distinct.
                id = treeList1.Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().Max(n => n.GetValue(tcID.AbsoluteIndex) is int v ? v : 0) + 1;
            }
            // New rows start with action None, every known machine selected, a default SPID and
            // in-use false; a null parent makes a root row.
            var n1 = treeList1.AppendNode(new object[] { name, GetCsvFromUserNames(), caenum, default(SharedPropertyID), false, id }, null);
            // The new row becomes the target of Delete.
            treeList1.FocusedNode = n1;
            _Modified = true;
        }
        catch (Exception ex )
        {
            SimpleTrace.Error(ex.ToString());
        }
    }
    /// <summary>
    /// Delete an existing channel
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
        try
        {
            // Only the focused row is removed; with nothing focused the click does nothing.
            if ( treeList1.FocusedNode != null )
            {
                treeList1.Nodes.Remove(treeList1.FocusedNode);
                _Modified = true;
            }
        }
        catch (Exception ex)
        {
            MsgBoxes.Error(ex.Message);
            SimpleTrace.Error (ex.ToString());
        }
    }

    private string GetCsvFromUserNames()
    {
        string csvMachineNames = string.Empty;
        try
        {
            // Example: machines A and B build "A,B," and the last comma at index 3 is cut, giving
            // "A,B"; an empty machine list gives an empty string.
            foreach (var cName in _MachineNameList)
            {
                csvMachineNames = csvMachineNames + cName + ",";
            }
            if( csvMachineNames.Length > 0 )
            {
                int iIndex = csvMachineNames.LastIndexOf(",");
                if(iIndex != 0)
                {
                    csvMachineNames = csvMachineNames.Substring(0, iIndex);
                }
            }
        }
        catch( Exception ex )
        {
            SimpleTrace.DebugError(ex.ToString());
        }
        return csvMachineNames;
    }

    /// <summary>
    /// Cancel
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnCancel_Click(object sender, System.EventArgs e)
    {
        try
        {
            // The flag is set only by adding or deleting rows, so cell edits alone close with
            // Cancel without asking.
            if (_Modified)
            {
                // Yes closes with Cancel; any other answer closes with OK, the same result as the
                // OK button.
                DialogResult res = DataChanged.CheckYesNo(this);
                if ((res == DialogResult.Yes))
                {
                    this.DialogResult = DialogResult.Cancel;
                } else {
                    this.DialogResult = DialogResult.OK;
                }
            } else {
                this.DialogResult = DialogResult.Cancel;
            }
        }
        catch (Exception ex)
        {
            MsgBoxes.Error(ex.Message);
            SimpleTrace.Error (ex.ToString());
        }
    } 
}
