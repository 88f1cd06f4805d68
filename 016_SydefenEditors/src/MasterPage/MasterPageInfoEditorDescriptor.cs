/*
 * A popup editor that lets the user choose a master page for a MasterPageSolutionInfo value.
 * Initialize builds a popup container edit and wires its events. The popup opens only when the
 * descriptor helper implements IMasterPageEditorDescriptorHelper and a value is present. The
 * helper fills that value before it is shown in a selection control that is created once and then
 * reused. On close, QueryResultValue takes the control's value, and CloseUp posts it to the
 * container for accepted close modes. QueryDisplayText renders the chosen page as text, and
 * Dispose tears down the control, the handlers and the popup.
 */
using System;
using System.Collections.Generic;
using Sydefen.Definitions;
using EditorDescriptorHelper = Sydefen.Definitions.EditorDescriptorHelper;
using Sydefen.Definitions.Info;

namespace Sydefen.Editors.MasterPage
{
  public class MasterPageInfoEditorDescriptor : EditorDescriptor
  {
    /// <summary>
    /// Hosts the selection control; it is assigned as the repository item's popup in Initialize.
    /// </summary>
    private DevExpress.XtraEditors.PopupContainerControl popupControl = null;
    private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit _RepositoryItem;
    /// <summary>
    /// Created lazily on the first QueryPopUp and reused for later popups until Dispose.
    /// </summary>
    private MasterPageSelectUserControl valueEditorControl = null;

    protected override void Initialize(Type AType, object value, object data)
    {
      base.Initialize(AType, value, data);

      this.ImmediateChange = true;
      _RepositoryItem = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();

      _RepositoryItem.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.ne_QueryPopUp);
      _RepositoryItem.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.ne_QueryResultValue);
      _RepositoryItem.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this._RepositoryItem_QueryDisplayText);
      popupControl = new DevExpress.XtraEditors.PopupContainerControl();
      _RepositoryItem.CloseOnLostFocus = true;
      _RepositoryItem.CloseOnOuterMouseClick = true;
      _RepositoryItem.CloseUp += _RepositoryItem_CloseUp;
      _RepositoryItem.PopupControl = popupControl;
      _RepositoryItem.ValidateOnEnterKey = true;
      this.Editor = _RepositoryItem;
    }

    private void _RepositoryItem_CloseUp(object sender, DevExpress.XtraEditors.Controls.CloseUpEventArgs e)
    {
      // Cancel and CloseOnLoadValue reject the value, while Normal and Immediate accept it. Any
      // other mode keeps the AcceptValue it arrived with.
      switch (e.CloseMode)
      {
        case DevExpress.XtraEditors.PopupCloseMode.Cancel:
          e.AcceptValue = false;
          break;
        case DevExpress.XtraEditors.PopupCloseMode.Normal:
          e.AcceptValue = true;
          break;
        case DevExpress.XtraEditors.PopupCloseMode.Immediate:
          e.AcceptValue = true;
          break;
        case DevExpress.XtraEditors.PopupCloseMode.CloseOnLoadValue:
          e.AcceptValue = false;
          break;
        default:
          break;
      }
      if (e.AcceptValue)
      {
        try
        {
          if (((object)EditorContainer != (object)null) && this.ImmediateChange)    // Changes WILL BE updated when the popup window is closed.
          {
            EditorContainer.PostEditor();
          }
        }
        catch (Exception exc)
        {
          SimpleTrace.Warning(exc.ToString());
        }
      }
    }

    private void _RepositoryItem_QueryDisplayText(object sender, DevExpress.XtraEditors.Controls.QueryDisplayTextEventArgs e)
    {
      try
      {
        // Values other than MasterPageSolutionInfo keep their default text. For example, project
        // "P" and page "Home" give "P.Home"; an empty project name gives "Home"; no selected page
        // gives an empty text.
        if ((e.EditValue != null) && (e.EditValue is MasterPageSolutionInfo))
        {
          MasterPageSolutionInfo mpSolInfo = e.EditValue as MasterPageSolutionInfo;
          if (mpSolInfo != null)
          {
            if (mpSolInfo.SelectedPage != null)
            {
              if (!string.IsNullOrEmpty(mpSolInfo.SelectedPage.ProjectName))
              {
                e.DisplayText = mpSolInfo.SelectedPage.ProjectName + "." + mpSolInfo.SelectedPage.PageName;
              }  
              else
              {
                e.DisplayText = mpSolInfo.SelectedPage.PageName;
              } 
            }
            else
            {
              e.DisplayText = string.Empty;
            }
          }
        }
      }
      catch (Exception exc)
      {
        SimpleTrace.Warning(exc.ToString());
      }
    }

    private void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
    {
      try
      {
        if (valueEditorControl == null)
        {
          valueEditorControl = new MasterPageSelectUserControl();
          valueEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
          // The popup takes the control's initial size, since the control is docked to fill it.
          popupControl.Size = valueEditorControl.Size;
          popupControl.Controls.Add(valueEditorControl);
        }
        // The popup opens only with an IMasterPageEditorDescriptorHelper and a current value.
        e.Cancel = true;
        // Cancel is set true before this check, so a missing helper, a null value or the exception
        // from a value of another type all keep the popup closed.
        if ((_EditorHelper != null) && (_EditorHelper is EditorDescriptorHelper.IMasterPageEditorDescriptorHelper))
        {
          EditorDescriptorHelper.IMasterPageEditorDescriptorHelper mpEditorHelper = _EditorHelper as EditorDescriptorHelper.IMasterPageEditorDescriptorHelper;
          MasterPageSolutionInfo currentMasterPageInfo = (MasterPageSolutionInfo)((DevExpress.XtraEditors.BaseEdit)sender).EditValue;
          if (currentMasterPageInfo != null)
          {
            // The helper completes the current info object in place before it is handed to the
            // control.
            mpEditorHelper.FillMasterPageSolutionInfo(currentMasterPageInfo);
            valueEditorControl.OwnerEdit = (DevExpress.XtraEditors.BaseEdit)sender as DevExpress.XtraEditors.PopupContainerEdit;
            valueEditorControl.EditValue = currentMasterPageInfo;
            e.Cancel = false;
          }
        }
      }
      catch (Exception exc)
      {
        SimpleTrace.Warning(exc.ToString());
      }
    }

    private void ne_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
    {
      try
      {
        // The control's value becomes the result. It is also written to the edit and flagged as
        // modified so the grid treats it as a change even if it is the same object.
        object value = valueEditorControl.EditValue;
        e.Value = value;
        ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = value;
        ((DevExpress.XtraEditors.BaseEdit)sender).IsModified = true;
      }
      catch (Exception exc)
      {
        SimpleTrace.Warning(exc.ToString());
      }
    }

    private void EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        if (((object)EditorContainer != (object)null) && this.ImmediateChange)
        {
          EditorContainer.PostEditor();
        }
      }
      catch (Exception exc)
      {
        SimpleTrace.Warning(exc.ToString());
      }
    }
    public override void Dispose()
    {
      // The control is removed from the popup before being disposed, so the popup does not hold a
      // disposed child when it is disposed below.
      if (valueEditorControl != null)
      {
        popupControl.Controls.Remove(valueEditorControl);
        valueEditorControl.Dispose();
        valueEditorControl = null;
      }
      if (_RepositoryItem != null)
      {
        _RepositoryItem.QueryPopUp -= new System.ComponentModel.CancelEventHandler(this.ne_QueryPopUp);
        _RepositoryItem.QueryResultValue -= new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.ne_QueryResultValue);
        _RepositoryItem.QueryDisplayText -= new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this._RepositoryItem_QueryDisplayText);
        _RepositoryItem.Dispose();
      }
      if (popupControl != null)
      {
        popupControl.Dispose();
        popupControl = null;
      }
      base.Dispose();
      // Collecting, waiting for finalizers and collecting again lets objects released by
      // finalizers be reclaimed in the second pass.
      GC.Collect(GC.MaxGeneration);
      GC.WaitForPendingFinalizers();
      GC.Collect(GC.MaxGeneration);
    }
  }
}
