/*
 * Edits a RightsConfiguration in a popup, shown as two tree lists with Visible, Usable and
 * Modifiable check columns: one lists user groups with their users beneath, the other lists
 * rights. The host assigns OwnerEdit and sets UserManagerData to build the nodes. It then sets
 * EditValue, which stores a clone in _RightsTemp and pushes its activation bits, full-access state
 * and GUID lists onto the trees. Check-box edits cascade between columns of the focused node and
 * rebuild _RightsTemp from the trees, and reading EditValue builds a new configuration the same
 * way. The _Initialize flag marks updates made by code so that the full-access handlers ignore
 * them.
 */
using System;

using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Rights;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Sydefen.UI.Rights
{
  public partial class RightsEditorUserControl : DevExpress.XtraEditors.XtraUserControl
  {
    /// <summary>
    /// True while code, not the user, is changing editor values. The full-access handlers return
    /// early while it is set. The constructor, SetControlFromData, the CheckedChanged handlers and
    /// the select-all handlers set it inside try/finally, so it is cleared again even if they
    /// throw.
    /// </summary>
    private bool _Initialize = false;
    /// <summary>
    /// Popup host assigned from outside; the OK and Cancel buttons close or cancel its popup
    /// through this reference.
    /// </summary>
    public PopupContainerEdit OwnerEdit;

    public RightsEditorUserControl()
    {
      InitializeComponent();

      try
      {
        // Starts with full access checked and the tabs disabled; the flag keeps
        // beiFullAccess_EditValueChanged from treating this as a user change.
        _Initialize = true;
        beiFullAccess.EditValue = true;
        xtcRightsView.Enabled = false;
      }
      finally
      {
        _Initialize = false;
      }
    }

    #region Properties
    // Get/Set controls Values

    public UserManagerInfo UserManagerData
    {
      // Write-only: rebuilds both trees from the given data. Set it before EditValue, because
      // SetControlFromData only updates nodes that already exist.
      set
      {
        FillDialogWithUserManagerInfos(value);
      }
    }
    /// <summary>
    /// Activation bits used only when EditValue is set to null, to build an empty configuration.
    /// </summary>
    private byte m_activationFlags;
    public byte ActivationFlag
    {
      get { return m_activationFlags; }
      set { m_activationFlags = value; }
    }

    /// <summary>
    /// Working copy that the handlers read and refresh. It must be set through EditValue first;
    /// otherwise GetDataFromControl hits null inside its try, logs it and returns a mostly empty
    /// configuration.
    /// </summary>
    private RightsConfiguration _RightsTemp;
    public RightsConfiguration EditValue
    {
      get
      {
        // Each read rebuilds the configuration from the trees and the full-access check and
        // replaces the working copy with it.
        _RightsTemp = GetDataFromControl();
        return _RightsTemp;
      }
      set
      {
        // Keeps the Clone result rather than the caller's reference; null becomes an empty
        // configuration built with the ActivationFlag bits.
        if (value != null)
        {
          _RightsTemp = (RightsConfiguration)value.Clone();
        }
        else
        {
          _RightsTemp = new RightsConfiguration(ActivationFlag);
        }
        SetControlFromData(_RightsTemp);
      }
    }
    #endregion
    private void SetControlFromData(RightsConfiguration val)
    {
      try
      {
        _Initialize = true;
        // Bit 1 shows the Visible columns, bit 2 the Usable columns and bit 4 the Modifiable
        // columns, in both trees. For example, ActivationFlags 5 (1|4) shows Visible and
        // Modifiable and hides Usable.
        if ((val.ActivationFlags & 1) == 1)
        {
          tlcRightsViewVisibleBy.Visible = true;
          tlcUserViewVisibleBy.Visible = true;
        }
        else
        {
          tlcRightsViewVisibleBy.Visible = false;
          tlcUserViewVisibleBy.Visible = false;
        }
        if ((val.ActivationFlags & 2) == 2)
        {
          tlcUserViewUsableBy.Visible = true;
          tlcRightsViewUsableBy.Visible = true;
        }
        else
        {
          tlcUserViewUsableBy.Visible = false;
          tlcRightsViewUsableBy.Visible = false;
        }
        if ((val.ActivationFlags & 4) == 4)
        {
          tlcUserViewModifiableBy.Visible = true;
          tlcRightsViewModifiableBy.Visible = true;
        }
        else
        {
          tlcUserViewModifiableBy.Visible = false;
          tlcRightsViewModifiableBy.Visible = false;
        }

        // With full access the rights tab stays disabled; the trees are still filled from the
        // configuration so they show its rights if full access is cleared later.
        if (val.FullAccess)
        {
          beiFullAccess.EditValue = true;
          xtcRightsView.Enabled = false;
        }
        else
        {
          beiFullAccess.EditValue = false;
          xtcRightsView.Enabled = true;
        }
        // Only top-level nodes are visited, so in the user tree only group rows receive check
        // values; the user rows beneath them are left as they are.
        UpdateUserViewRights(tlUserView.Nodes, val);
        UpdateRightsViewRights(tlRightsView.Nodes, val);

      }
      finally
      {
        _Initialize = false;
      }
    }
    /// <summary>
    /// Sets each active column of a node to whether the node's GuidID tag is in the matching list.
    /// Nodes with any other tag, and columns whose bit is off, are left untouched.
    /// </summary>
    private void UpdateUserViewRights(TreeListNodes nodes, RightsConfiguration val)
    {
      foreach (TreeListNode tln in nodes)
      {
        if (tln.Tag is GuidID)
        {
          GuidID guid = (GuidID)tln.Tag;
          if ((val.ActivationFlags & 1) == 1)
          {
            if (val.RightsVisible.Contains(guid))
            {
              tln.SetValue(tlcUserViewVisibleBy.AbsoluteIndex, true);
            }
            else
            {
              tln.SetValue(tlcUserViewVisibleBy.AbsoluteIndex, false);
            }
          }
          if ((val.ActivationFlags & 2) == 2)
          {
            if (val.RightsUsable.Contains(guid))
            {
              tln.SetValue(tlcUserViewUsableBy.AbsoluteIndex, true);
            }
            else
            {
              tln.SetValue(tlcUserViewUsableBy.AbsoluteIndex, false);
            }
          }
          if ((val.ActivationFlags & 4) == 4)
          {
            if (val.RightsModifiable.Contains(guid))
            {
              tln.SetValue(tlcUserViewModifiableBy.AbsoluteIndex, true);
            }
            else
            {
              tln.SetValue(tlcUserViewModifiableBy.AbsoluteIndex, false);
            }
          }
        }
      }
    }
    /// <summary>
    /// Mirrors UpdateUserViewRights for the rights tree's columns: a right row is checked when its
    /// ID appears in the matching list.
    /// </summary>
    private void UpdateRightsViewRights(TreeListNodes nodes, RightsConfiguration val)
    {
      foreach (TreeListNode tln in nodes)
      {
        if (tln.Tag is GuidID)
        {
          GuidID guid = (GuidID)tln.Tag;
          if ((val.ActivationFlags & 1) == 1)
          {
            if (val.RightsVisible.Contains(guid))
            {
              tln.SetValue(tlcRightsViewVisibleBy.AbsoluteIndex, true);
            }
            else
            {
              tln.SetValue(tlcRightsViewVisibleBy.AbsoluteIndex, false);
            }
          }
          if ((val.ActivationFlags & 2) == 2)
          {
            if (val.RightsUsable.Contains(guid))
            {
              tln.SetValue(tlcRightsViewUsableBy.AbsoluteIndex, true);
            }
            else
            {
              tln.SetValue(tlcRightsViewUsableBy.AbsoluteIndex, false);
            }
          }
          if ((val.ActivationFlags & 4) == 4)
          {
            if (val.RightsModifiable.Contains(guid))
            {
              tln.SetValue(tlcRightsViewModifiableBy.AbsoluteIndex, true);
            }
            else
            {
              tln.SetValue(tlcRightsViewModifiableBy.AbsoluteIndex, false);
            }
          }
        }
      }
    }
    /// <summary>
    /// Builds a new configuration from the current control state. It takes the activation bits and
    /// UserManagerInf from _RightsTemp, and under full access its lists too. Any exception is
    /// logged and the partly filled object is still returned.
    /// </summary>
    private RightsConfiguration GetDataFromControl()
    {

      RightsConfiguration rc = new RightsConfiguration();
      try
      {
        rc.ActivationFlags = _RightsTemp.ActivationFlags;
        rc.FullAccess = Convert.ToBoolean(beiFullAccess.EditValue);


        rc.RightsVisible.Clear();
        rc.RightsUsable.Clear();
        rc.RightsModifiable.Clear();

        // Without full access the lists come from the check boxes of both trees. With full access
        // the trees are ignored and the working copy's lists are carried over unchanged.
        if (!rc.FullAccess)
        {
          GetDataFromUsersViewControl(_RightsTemp.ActivationFlags, rc);
          GetDataFromRightsViewControl(_RightsTemp.ActivationFlags, rc);
        }
        else
        {
          rc.RightsVisible.AddRange(_RightsTemp.RightsVisible);
          rc.RightsUsable.AddRange(_RightsTemp.RightsUsable);
          rc.RightsModifiable.AddRange(_RightsTemp.RightsModifiable);
        }
        rc.UserManagerInf = _RightsTemp.UserManagerInf;
      }
      catch (Exception e)
      {
        SimpleTrace.DebugError(e.ToString());
      }
      return rc;
    }
    /// <summary>
    /// Adds the tag of every top-level node whose active column is checked. Cells never given a
    /// value return null and are skipped. A GUID already in a list, for instance added from the
    /// other tree, is not added again.
    /// </summary>
    private void GetDataFromUsersViewControl(byte ActivationFlags, RightsConfiguration rc)
    {
      foreach (TreeListNode tln in tlUserView.Nodes)
      {
        if ((ActivationFlags & 1) == 1)
        {
          if (tln.GetValue(tlcUserViewVisibleBy.AbsoluteIndex) != null)
          {
            bool bVal = (bool)tln.GetValue(tlcUserViewVisibleBy.AbsoluteIndex);
            if (bVal && !rc.RightsVisible.Contains((GuidID)tln.Tag))
            {
              rc.RightsVisible.Add((GuidID)tln.Tag);
            }
          }
        }
        if ((ActivationFlags & 2) == 2)
        {
          if (tln.GetValue(tlcUserViewUsableBy.AbsoluteIndex) != null)
          {
            bool bVal = (bool)tln.GetValue(tlcUserViewUsableBy.AbsoluteIndex);
            if (bVal && !rc.RightsUsable.Contains((GuidID)tln.Tag))
            {
              rc.RightsUsable.Add((GuidID)tln.Tag);
            }
          }
        }
        if ((ActivationFlags & 4) == 4)
        {
          if (tln.GetValue(tlcUserViewModifiableBy.AbsoluteIndex) != null)
          {
            bool bVal = (bool)tln.GetValue(tlcUserViewModifiableBy.AbsoluteIndex);
            if (bVal && !rc.RightsModifiable.Contains((GuidID)tln.Tag))
            {
              rc.RightsModifiable.Add((GuidID)tln.Tag);
            }
          }
        }
      }
    }
    /// <summary>
    /// Reads the rights tree into the same lists that GetDataFromUsersViewControl filled, so each
    /// list ends up as the union of both trees.
    /// </summary>
    private void GetDataFromRightsViewControl(byte ActivationFlags, RightsConfiguration rc)
    {
      foreach (TreeListNode tln in tlRightsView.Nodes)
      {
        if ((ActivationFlags & 1) == 1)
        {
          if (tln.GetValue(tlcRightsViewVisibleBy.AbsoluteIndex) != null)
          {
            bool bVal = (bool)tln.GetValue(tlcRightsViewVisibleBy.AbsoluteIndex);
            if (bVal && !rc.RightsVisible.Contains((GuidID)tln.Tag))
            {
              rc.RightsVisible.Add((GuidID)tln.Tag);
            }
          }
        }
        if ((ActivationFlags & 2) == 2)
        {
          if (tln.GetValue(tlcRightsViewUsableBy.AbsoluteIndex) != null)
          {
            bool bVal = (bool)tln.GetValue(tlcRightsViewUsableBy.AbsoluteIndex);
            if (bVal && !rc.RightsUsable.Contains((GuidID)tln.Tag))
            {
              rc.RightsUsable.Add((GuidID)tln.Tag);
            }
          }
        }
        if ((ActivationFlags & 4) == 4)
        {
          if (tln.GetValue(tlcRightsViewModifiableBy.AbsoluteIndex) != null)
          {
            bool bVal = (bool)tln.GetValue(tlcRightsViewModifiableBy.AbsoluteIndex);
            if (bVal && !rc.RightsModifiable.Contains((GuidID)tln.Tag))
            {
              rc.RightsModifiable.Add((GuidID)tln.Tag);
            }
          }
        }
      }
    }


    /// <summary>
    /// Reacts only to a user toggle. It reads the value from the bar manager's active CheckEdit
    /// rather than from the bar item, disables the tabs when full access is set and enables them
    /// when it is cleared, then records the choice in the working copy.
    /// </summary>
    private void beiFullAccess_EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        if (!_Initialize && (barManager1.ActiveEditor is DevExpress.XtraEditors.CheckEdit))
        {
          object crCheckValue = (barManager1.ActiveEditor as CheckEdit).EditValue;
          if (Convert.ToBoolean(crCheckValue))
          {
            xtcRightsView.Enabled = false;
          }
          else
          {
            xtcRightsView.Enabled = true;
          }
          _RightsTemp.FullAccess = Convert.ToBoolean(crCheckValue);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.DebugError(ex.ToString());
      }
    }

    /// <summary>
    /// Posts the in-place check editor as soon as it changes, so beiFullAccess.EditValue, which
    /// GetDataFromControl and the select-all handlers read, is updated at once rather than when the
    /// editor loses focus.
    /// </summary>
    private void repositoryItemCheckEdit9_EditValueChanged(object sender, EventArgs e)
    {
      if (!_Initialize && (barManager1.ActiveEditor is DevExpress.XtraEditors.CheckEdit))
      {
        barManager1.ActiveEditItemLink.PostEditor();

      }
    }
    /// <summary>
    /// Any exception, for instance when OwnerEdit was never assigned, is logged instead of thrown;
    /// the same holds for Cancel.
    /// </summary>
    private void btnOK_Click(object sender, EventArgs e)
    {
      try
      {
        OwnerEdit.ClosePopup();
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }
    private void btnCancel_Click(object sender, EventArgs e)
    {
      try
      {
        OwnerEdit.CancelPopup();
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// Checks every active column on all top-level nodes of both trees, then rebuilds the working
    /// copy; does nothing while full access is on.
    /// </summary>
    private void bbiSelectAll_ItemClick(object sender, ItemClickEventArgs e)
    {
      try
      {
        _Initialize = true;
        bool bFullAccess = Convert.ToBoolean(beiFullAccess.EditValue);
        if (!bFullAccess)
        {
          SelectAllRightsUserView(tlUserView.Nodes, _RightsTemp, true);
          SelectAllRightsRightsView(tlRightsView.Nodes, _RightsTemp, true);
          _RightsTemp = GetDataFromControl();
        }
      }
      finally
      {
        _Initialize = false;
      }
    }

    /// <summary>
    /// Same as select-all but clears the active columns instead.
    /// </summary>
    private void bbiDeselectAll_ItemClick(object sender, ItemClickEventArgs e)
    {
      try
      {
        _Initialize = true;
        bool bFullAccess = Convert.ToBoolean(beiFullAccess.EditValue);
        if (!bFullAccess)
        {
          SelectAllRightsUserView(tlUserView.Nodes, _RightsTemp, false);
          SelectAllRightsRightsView(tlRightsView.Nodes, _RightsTemp, false);
          _RightsTemp = GetDataFromControl();
        }
      }
      finally
      {
        _Initialize = false;
      }
    }
    /// <summary>
    /// Sets the active columns of every right row with a GuidID tag to bSelect; the val argument
    /// supplies only the activation bits.
    /// </summary>
    private void SelectAllRightsRightsView(TreeListNodes nodes, RightsConfiguration val, bool bSelect)
    {
      foreach (TreeListNode tln in nodes)
      {
        if (tln.Tag is GuidID)
        {
          GuidID guid = (GuidID)tln.Tag;
          if ((val.ActivationFlags & 1) == 1)
          {
            tln.SetValue(tlcRightsViewVisibleBy.AbsoluteIndex, bSelect);
          }
          if ((val.ActivationFlags & 2) == 2)
          {
            tln.SetValue(tlcRightsViewUsableBy.AbsoluteIndex, bSelect);
          }
          if ((val.ActivationFlags & 4) == 4)
          {
            tln.SetValue(tlcRightsViewModifiableBy.AbsoluteIndex, bSelect);
          }
        }
      }
    }
    /// <summary>
    /// Sets the active columns of every group row to bSelect; user rows beneath the groups are not
    /// visited.
    /// </summary>
    private void SelectAllRightsUserView(TreeListNodes nodes, RightsConfiguration val, bool bSelect)
    {
      foreach (TreeListNode tln in nodes)
      {
        if (tln.Tag is GuidID)
        {
          GuidID guid = (GuidID)tln.Tag;
          if ((val.ActivationFlags & 1) == 1)
          {
            tln.SetValue(tlcUserViewVisibleBy.AbsoluteIndex, bSelect);
          }
          if ((val.ActivationFlags & 2) == 2)
          {
            tln.SetValue(tlcUserViewUsableBy.AbsoluteIndex, bSelect);
          }
          if ((val.ActivationFlags & 4) == 4)
          {
            tln.SetValue(tlcUserViewModifiableBy.AbsoluteIndex, bSelect);
          }
        }
      }
    }
    /// <summary>
    /// Groups become top-level nodes of the user tree, with their members as children; rights
    /// become top-level nodes of the rights tree. Each node is tagged with its ID. Both trees are
    /// cleared first, so calling this again replaces their contents.
    /// </summary>
    private void FillDialogWithUserManagerInfos(UserManagerInfo umi)
    {
      tlUserView.ClearNodes();
      tlRightsView.ClearNodes();

      tlUserView.BeginUpdate();
      foreach (EiSUserGroup gr in umi.Groups)
      {
        TreeListNode tln = tlUserView.AppendNode(new object[] { gr.Name }, null);
        tln.Tag = gr.ID;
        foreach (GuidID idUser in gr.Users)
        {
          // Looks the member up by ID in umi.Users; if no user matches, Find returns null and the
          // next line throws on user.Name.
          EiSUser user = umi.Users.Find(delegate (EiSUser usr)
          {
            if (usr.ID == idUser) return true;
            return false;
          });
          TreeListNode tSubNode = tlUserView.AppendNode(new object[] { user.Name }, tln);
          tSubNode.Tag = user.ID;
        }
      }
      foreach (EiSUserRight right in umi.Rights)
      {
        TreeListNode tln = tlRightsView.AppendNode(new object[] { right.Name }, null);
        tln.Tag = right.ID;
      }
      tlUserView.ExpandAll();
      tlUserView.EndUpdate();
    }

    /// <summary>
    /// User rows, which have a parent group, get the read-only text editor in the three check
    /// columns, so rights are only edited on group rows.
    /// </summary>
    private void tlUserView_CustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
    {
      if (e.Node != null && IsChildNode(e.Node))
      {
        if (e.Column.AbsoluteIndex == tlcUserViewVisibleBy.AbsoluteIndex ||
          e.Column.AbsoluteIndex == tlcUserViewUsableBy.AbsoluteIndex ||
          e.Column.AbsoluteIndex == tlcUserViewModifiableBy.AbsoluteIndex)
        {
          e.RepositoryItem = riReadOnlyTextEditor;
        }
      }
    }

    bool IsChildNode(TreeListNode tln)
    {
      return tln.ParentNode != null;
    }

    /// <summary>
    /// Checking Modifiable on the focused node also checks Usable and Visible, keeping the chain
    /// Modifiable, then Usable, then Visible; unchecking it changes nothing else. The selected tab
    /// decides which tree is edited.
    /// </summary>
    private void riModifiableCkeckEdit_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        _Initialize = true;
        if (xtcRightsView.SelectedTabPage == xtpUserView)
        {
          if (tlUserView.ActiveEditor is CheckEdit)
          {
            CheckEdit ckUsable = (tlUserView.ActiveEditor as CheckEdit);
            if (ckUsable != null)
            {
              if (ckUsable.Checked)
              {
                tlUserView.FocusedNode.SetValue(tlcUserViewUsableBy.AbsoluteIndex, true);
                tlUserView.FocusedNode.SetValue(tlcUserViewVisibleBy.AbsoluteIndex, true);
              }
            }
          }
        }
        else
        {
          if (tlRightsView.ActiveEditor is CheckEdit)
          {
            CheckEdit ckUsable = (tlRightsView.ActiveEditor as CheckEdit);
            if (ckUsable != null)
            {
              if (ckUsable.Checked)
              {
                tlRightsView.FocusedNode.SetValue(tlcRightsViewUsableBy.AbsoluteIndex, true);
                tlRightsView.FocusedNode.SetValue(tlcRightsViewVisibleBy.AbsoluteIndex, true);
              }
            }
          }
        }
      }
      finally
      {
        _Initialize = false;
      }
    }
    /// <summary>
    /// On the focused node of the current tab's tree, unchecking Usable clears Modifiable and
    /// checking it sets Visible.
    /// </summary>
    private void riUsableCheckEdit_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        _Initialize = true;
        if (xtcRightsView.SelectedTabPage == xtpUserView)
        {
          if (tlUserView.ActiveEditor is CheckEdit)
          {
            CheckEdit ckUsable = (tlUserView.ActiveEditor as CheckEdit);
            if (ckUsable != null)
            {
              if (!ckUsable.Checked)
              {
                tlUserView.FocusedNode.SetValue(tlcUserViewModifiableBy.AbsoluteIndex, false);
              }
              if (ckUsable.Checked)
              {
                tlUserView.FocusedNode.SetValue(tlcUserViewVisibleBy.AbsoluteIndex, ckUsable.Checked);
              }
            }
          }
        }
        else
        {
          if (tlRightsView.ActiveEditor is CheckEdit)
          {
            CheckEdit ckUsable = (tlRightsView.ActiveEditor as CheckEdit);
            if (ckUsable != null)
            {
              if (!ckUsable.Checked)
              {
                tlRightsView.FocusedNode.SetValue(tlcRightsViewModifiableBy.AbsoluteIndex, false);
              }
              if (ckUsable.Checked)
              {
                tlRightsView.FocusedNode.SetValue(tlcRightsViewVisibleBy.AbsoluteIndex, ckUsable.Checked);
              }
            }
          }
        }
      }
      finally
      {
        _Initialize = false;
      }
    }
    /// <summary>
    /// Rebuilds the working copy from the trees after each check-state change, so _RightsTemp
    /// follows the check boxes.
    /// </summary>
    private void riModifiableCkeckEdit_CheckStateChanged(object sender, EventArgs e)
    {
      _RightsTemp = GetDataFromControl();
    }

    private void riUsableCheckEdit_CheckStateChanged(object sender, EventArgs e)
    {
      _RightsTemp = GetDataFromControl();
    }

    /// <summary>
    /// Posts whichever tree has a CheckEdit open, so the node cell holds the new value that
    /// GetDataFromControl reads through GetValue.
    /// </summary>
    private void riModifiableCkeckEdit_EditValueChanged(object sender, EventArgs e)
    {
      if (tlUserView.ActiveEditor is CheckEdit)
      {
        tlUserView.PostEditor();
      }
      if (tlRightsView.ActiveEditor is CheckEdit)
      {
        tlRightsView.PostEditor();
      }
    }

    private void riUsableCheckEdit_EditValueChanged(object sender, EventArgs e)
    {
      if (tlUserView.ActiveEditor is CheckEdit)
      {
        tlUserView.PostEditor();
      }
      if (tlRightsView.ActiveEditor is CheckEdit)
      {
        tlRightsView.PostEditor();
      }
    }

    private void riVisibleCheckEdit_EditValueChanged(object sender, EventArgs e)
    {
      if (tlUserView.ActiveEditor is CheckEdit)
      {
        tlUserView.PostEditor();
      }
      if (tlRightsView.ActiveEditor is CheckEdit)
      {
        tlRightsView.PostEditor();
      }
    }

    /// <summary>
    /// Unchecking Visible clears Usable and Modifiable on the focused node; checking it leaves them
    /// alone.
    /// </summary>
    private void riVisibleCheckEdit_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        _Initialize = true;
        if (xtcRightsView.SelectedTabPage == xtpUserView)
        {
          if (tlUserView.ActiveEditor is CheckEdit)
          {
            CheckEdit ckUsable = (tlUserView.ActiveEditor as CheckEdit);
            if (ckUsable != null)
            {
              if (!ckUsable.Checked)
              {
                tlUserView.FocusedNode.SetValue(tlcUserViewModifiableBy.AbsoluteIndex, false);
                tlUserView.FocusedNode.SetValue(tlcUserViewUsableBy.AbsoluteIndex, false);
              }
            }
          }
        }
        else
        {
          if (tlRightsView.ActiveEditor is CheckEdit)
          {
            CheckEdit ckUsable = (tlRightsView.ActiveEditor as CheckEdit);
            if (ckUsable != null)
            {
              if (!ckUsable.Checked)
              {
                tlRightsView.FocusedNode.SetValue(tlcRightsViewModifiableBy.AbsoluteIndex, false);
                tlRightsView.FocusedNode.SetValue(tlcRightsViewUsableBy.AbsoluteIndex, false);
              }
            }
          }
        }
      }
      finally
      {
        _Initialize = false;
      }
    }

    /// <summary>
    /// Same refresh of the working copy as for the other two check columns.
    /// </summary>
    private void riVisibleCheckEdit_CheckStateChanged(object sender, EventArgs e)
    {
      _RightsTemp = GetDataFromControl();
    }

    private void beiFullAccess_ItemClick(object sender, ItemClickEventArgs e)
    {

    }
  }
}
