/*
 * Shows one component's properties in a vertical grid: each top-level category row holds editor
 * rows whose Tag is the PropertyDescription behind them. Callers add a group with AddGroup, then
 * pass the returned index to AddProperty, usually between BeginUpdate and EndUpdate, and tear
 * everything down with Clear. User edits pass ValidatingEditor, which uses the description's
 * Checker, then CellValueChanged, which raises OnNotifyPropertyValueChanged. Updates made from
 * code set _LockCellValueChangedEvent so they raise nothing. The expanded state of six known
 * categories is read from EditorConfigSettingsManager when a group is added and written back on
 * Clear.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraVerticalGrid;
using DevExpress.Utils;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Property;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.UI.CustomizedDevExpress;
using Sydefen.Utils;
using System.Windows.Controls;
using System.Drawing;
using Sydefen.Utils.Settings;
using DevExpress.XtraBars.Alerter;
using System.Windows;
using Sydefen.Definitions.Graphic;
using Sydefen.Definitions.Editor.PropertyGroup;
using Sydefen.Editors;
using Sydefen.Editors.Graphic;
using Sydefen.Resources.PropertyGroup;
using DevExpress.XtraNavBar;

namespace Sydefen.Editor.UI.ComponentPropertiesWindow
{
    public partial class ComponentPropertiesUserControl : NonTransparentXtraUserControl, IComponentPropertiesView
    {
        /// <summary>
        /// While true, vgProperties_CellValueChanged raises no notification, so values written from
        /// code are not reported back as user edits. Code that sets it must reset it to false
        /// afterwards; both UpdatePropertyValue overloads do so in a finally block.
        /// </summary>
        private bool _LockCellValueChangedEvent = false;

        /// <summary>
        /// Handlers get the edited row's PropertyDescription and its new value. It is raised by
        /// CellValueChanged when that is not locked, and by the drag-drop handler after an image
        /// has been dropped onto an image row.
        /// </summary>
        public event ValueChangedDelegate OnNotifyPropertyValueChanged;

        // Stop modification of components during simulation.
        public void ToggleSimulationMode(bool bSimulationActive)
        {
            // Disabling the control blocks input to the grid and to every child control until
            // simulation ends.
            this.Enabled = !bSimulationActive;
        }

        /// <summary>
        /// Returns the control itself, so a host that only knows the view interface can embed it.
        /// </summary>
        public DevExpress.XtraEditors.XtraUserControl UControl
        {
            get { return this; }
        }

        /// <summary>
        /// Accepts UI update commands but takes no action on any of them.
        /// </summary>
        public void UpdateUI(Sydefen.Definitions.UIUpdateCommand uuc, object Value)
        {
        }

        /// <summary>
        /// Suspends grid repainting and shows the progress panel. It must be paired with EndUpdate,
        /// or the grid stays frozen and the panel stays visible.
        /// </summary>
        public void BeginUpdate()
        {
            vgProperties.BeginUpdate();
            progressPanel1.Visible = true;
        }

        /// <summary>
        /// Hides the panel first, then resumes the grid, so the final layout is drawn without the
        /// panel.
        /// </summary>
        public void EndUpdate()
        {
            progressPanel1.Visible = false;
            vgProperties.EndUpdate();
        }

        /// <summary>
        /// Maps a category caption to the matching settings setter and stores the row's Expanded
        /// flag. A caption matching none of the six names is ignored. Exceptions are logged and not
        /// rethrown, so Clear goes on with the next row.
        /// </summary>
        public void SetPropertyGroupElapsedState(CategoryRow catRow)
        {
            try
            {
                if (catRow.Properties.Caption == PropertyGroupRes.SETTINGS_CATEGORY_NAME)
                {
                    EditorConfigSettingsManager.Singleton.SetPropSettingsGroupExpanded(catRow.Expanded);
                }
                else if (catRow.Properties.Caption == PropertyGroupRes.ALIGNMENT_CATEGORY_NAME)
                {
                    EditorConfigSettingsManager.Singleton.SetPropAlignmentGroupExpanded(catRow.Expanded);
                }
                else if (catRow.Properties.Caption == PropertyGroupRes.LOOK_CATEGORY_NAME)
                {
                    EditorConfigSettingsManager.Singleton.SetPropLookGroupExpanded(catRow.Expanded);
                }
                else if (catRow.Properties.Caption == PropertyGroupRes.COMPONENT_CATEGORY_NAME)
                {
                    EditorConfigSettingsManager.Singleton.SetPropComponentGroupExpanded(catRow.Expanded);
                }
                else if (catRow.Properties.Caption == PropertyGroupRes.PAGE_CATEGORY_NAME)
                {
                    EditorConfigSettingsManager.Singleton.SetPropPageGroupExpanded(catRow.Expanded);
                }
                else if (catRow.Properties.Caption == PropertyGroupRes.RIGHTS_CATEGORY_NAME)
                {
                    EditorConfigSettingsManager.Singleton.SetPropRightsGroupExpanded(catRow.Expanded);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// The order matters: each group's expanded state is saved before its rows are removed, and
        /// the settings are written to file only after every category has been processed. Top-level
        /// rows that are not categories get no per-row cleanup and are removed only by Rows.Clear.
        /// </summary>
        public void Clear()
        {
            foreach (BaseRow row in vgProperties.Rows)
            {
                if (row as CategoryRow != null)
                {
                    SetPropertyGroupElapsedState(row as CategoryRow);

                    foreach (BaseRow eRow in row.ChildRows)
                    {
                        if ((eRow as EditorRow != null) && (eRow.Tag != null))
                        {
                            // The lock keeps the editor and value reset below from raising
                            // OnNotifyPropertyValueChanged for the component being unloaded.
                            _LockCellValueChangedEvent = true;
                            eRow.Properties.RowEdit = null;
                            eRow.Properties.Value = null;
                            _LockCellValueChangedEvent = false;
                            PropertyDescription pd = (PropertyDescription)eRow.Tag;

                            if (pd.Value as SydefenID == null) // Values holding an SydefenID are not disposed.
                            {
                                pd.Dispose();
                            }

                            // Dropping the Tag ensures the disposed description can no longer be
                            // reached through this row.
                            eRow.Tag = null;
                        }
                    }

                    row.ChildRows.Clear();
                }
            }

            vgProperties.RepositoryItems.Clear();
            vgProperties.Rows.Clear();
            lblDescription.Text = string.Empty;

            EditorConfigSettingsManager.Singleton.SaveConfigValuesToFile();
        }

        /// <summary>
        /// Only editor rows directly under a category are searched. Every row whose InternalName
        /// matches is updated, so duplicate names all change. When nothing matches, nothing
        /// happens.
        /// </summary>
        public void UpdatePropertyValue(string sPropertyName, object value, bool bReadOnly)
        {
            try
            {
                _LockCellValueChangedEvent = true;

                // Filter nach den "editierbaren" EditorRows
                foreach (BaseRow row in vgProperties.Rows)
                {
                    if (row as CategoryRow != null)
                    {
                        foreach (BaseRow cRow in row.ChildRows)
                        {
                            if (cRow as EditorRow != null)
                            {
                                PropertyDescription pd = cRow.Tag as PropertyDescription;

                                if (pd != null)
                                {
                                    if (pd.InternalName == sPropertyName)
                                    {
                                        cRow.Properties.Value = value;
                                        cRow.Properties.ReadOnly = bReadOnly;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                _LockCellValueChangedEvent = false;
            }
        }

        /// <summary>
        /// Returns the description flagged as default editor, or named "DeviceList" or "LogicData",
        /// and its value through the ref parameter. When nothing matches, it returns null and value
        /// is left untouched. The break leaves only the inner loop, so a match in a later category
        /// replaces an earlier one. The result is the first match in the last category that has
        /// one.
        /// </summary>
        public PropertyDescription GetChannelPropertyDescripton(ref object value)
        {
            PropertyDescription rpd = null;

            foreach (BaseRow row in vgProperties.Rows)
            {
                if (row as CategoryRow != null)
                {
                    foreach (BaseRow cRow in row.ChildRows)
                    {
                        if (cRow as EditorRow != null)
                        {
                            PropertyDescription pd = cRow.Tag as PropertyDescription;

                            if (pd != null)
                            {
                                if ((PropertyFlags.IsPropertyDefaultEditor(pd.Flags)) ||
                                    (pd.InternalName.Equals("DeviceList")) ||
                                    (pd.InternalName.Equals("LogicData")))
                                {
                                    rpd = pd;
                                    value = pd.Value;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return rpd;
        }

        /// <summary>
        /// Same search and locking as the three-argument overload, but the row's ReadOnly state is
        /// left unchanged.
        /// </summary>
        public void UpdatePropertyValue(string sPropertyName, object value)
        {
            try
            {
                _LockCellValueChangedEvent = true;

                // Filter nach den "editierbaren" EditorRows
                foreach (BaseRow row in vgProperties.Rows)
                {
                    if (row as CategoryRow != null)
                    {
                        foreach (BaseRow cRow in row.ChildRows)
                        {
                            if (cRow as EditorRow != null)
                            {
                                PropertyDescription pd = cRow.Tag as PropertyDescription;

                                if (pd != null)
                                {
                                    if (pd.InternalName == sPropertyName)
                                    {
                                        cRow.Properties.Value = value;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                _LockCellValueChangedEvent = false;
            }
        }

        /// <summary>
        /// Reads the setting matching the category caption. An unknown caption, or an exception
        /// while reading, yields false, so such groups start collapsed.
        /// </summary>
        private bool GetGroupExpandedFromSettings(CategoryRow cr)
        {
            bool brval = false;

            try
            {
                if (cr.Properties.Caption == PropertyGroupRes.SETTINGS_CATEGORY_NAME)
                {
                    brval = EditorConfigSettingsManager.Singleton.GetPropSettingsGroupExpanded();
                }
                else if (cr.Properties.Caption == PropertyGroupRes.ALIGNMENT_CATEGORY_NAME)
                {
                    brval = EditorConfigSettingsManager.Singleton.GetPropAlignmentGroupExpanded();
                }
                else if (cr.Properties.Caption == PropertyGroupRes.LOOK_CATEGORY_NAME)
                {
                    brval = EditorConfigSettingsManager.Singleton.GetPropLookGroupExpanded();
                }
                else if (cr.Properties.Caption == PropertyGroupRes.COMPONENT_CATEGORY_NAME)
                {
                    brval = EditorConfigSettingsManager.Singleton.GetPropComponentGroupExpanded();
                }
                else if (cr.Properties.Caption == PropertyGroupRes.PAGE_CATEGORY_NAME)
                {
                    brval = EditorConfigSettingsManager.Singleton.GetPropPageGroupExpanded();
                }
                else if (cr.Properties.Caption == PropertyGroupRes.RIGHTS_CATEGORY_NAME)
                {
                    brval = EditorConfigSettingsManager.Singleton.GetPropRightsGroupExpanded();
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }

            return brval;
        }

        /// <summary>
        /// The returned value is the category's index in the grid's top-level rows, which
        /// AddProperty expects as nGroupIndex.
        /// </summary>
        public int AddGroup(string sGroupName)
        {
            CategoryRow catRow = new CategoryRow(sGroupName);
            catRow.Expanded = GetGroupExpandedFromSettings(catRow);

            return vgProperties.Rows.Add(catRow);
        }

        /// <summary>
        /// Compares the row's Name, not its Caption, against sGroupName and throws on the first
        /// top-level category that matches.
        /// </summary>
        private void CheckExistence(string sGroupName)
        {
            foreach (BaseRow row in vgProperties.Rows)
            {
                if (row as CategoryRow != null)
                {
                    if (row.Name == sGroupName)
                        throw new Exception("Group already exists: " + sGroupName);
                }
            }
        }

        /// <summary>
        /// Casting the row at nGroupIndex throws if that row is not a CategoryRow. The editor is
        /// registered in the grid's repository before it becomes the row's RowEdit. The Tag set
        /// here is what every handler in this control reads back.
        /// </summary>
        public void AddProperty(int nGroupIndex, PropertyDescription pd, bool bReadOnly)
        {
            CategoryRow catRow = (CategoryRow)this.vgProperties.Rows[nGroupIndex];

            if (catRow != null)
            {
                EditorRow row = new EditorRow(pd.InternalName);
                row.Properties.Caption = pd.DisplayName;
                row.Tag = pd;

                pd.EditorDesc.EditorContainer = vgProperties;

                this.vgProperties.RepositoryItems.Add(pd.EditorDesc.Editor);


                row.Properties.RowEdit = pd.EditorDesc.Editor;
                row.Properties.Value = pd.Value;
                row.Properties.ReadOnly = bReadOnly;

                catRow.ChildRows.Add(row);
            }
        }

        /// <summary>
        /// The foreach casts every top-level row to CategoryRow, so any other row type makes it
        /// throw. Returns null when no caption matches.
        /// </summary>
        private CategoryRow GetCategoryRow(string sCategory)
        {
            CategoryRow rval = null;

            foreach (CategoryRow catRow in vgProperties.Rows)
            {
                if (catRow.Properties.Caption == sCategory)
                {
                    rval = catRow;
                    break;
                }
            }

            return rval;
        }

        /// <summary>
        /// Rows without a Tag, such as category rows, leave the previous description shown.
        /// </summary>
        private void vgProperties_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            try
            {
                if ((e.Row != null) && (e.Row.Tag != null))
                {
                    PropertyDescription pd = (PropertyDescription)e.Row.Tag;
                    lblDescription.Text = pd.Description;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        /// <summary>
        /// Forwards user edits only. Nothing is raised while the lock is set or when no handler is
        /// attached.
        /// </summary>
        private void vgProperties_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            try
            {
                if (_LockCellValueChangedEvent == false)
                {
                    if ((e.Row != null) && (e.Row.Tag != null) && (OnNotifyPropertyValueChanged != null))
                    {
                        PropertyDescription pd = (PropertyDescription)e.Row.Tag;
                        OnNotifyPropertyValueChanged(pd, e.Row.Properties.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        /// <summary>
        /// When the focused row's description has a Checker, its ValidationResult decides whether
        /// the grid accepts the value and supplies the error text. Without a Checker, the event
        /// arguments are left as the grid set them. Any exception, including a non-string
        /// ErrorContent failing the cast, is logged and shown in a message box.
        /// </summary>
        private void vgProperties_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            try
            {
                if ((vgProperties.FocusedRow.Tag != null) && (vgProperties.FocusedRow.Tag is PropertyDescription))
                {
                    PropertyDescription pd = (PropertyDescription)vgProperties.FocusedRow.Tag;

                    if (pd.Checker != null)
                    {
                        ValidationResult vr = pd.Checker.Validate(e.Value, null);

                        e.Valid = vr.IsValid;
                        e.ErrorText = (string)vr.ErrorContent;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        /// <summary>
        /// Shows ErrorMessage in an alert titled "Message", owned by the form that contains this
        /// control.
        /// </summary>
        public void ShowPropertyError(string PropertyName, string ErrorMessage)
        {
            try
            {
                Form frm = GetParentForm(this.Parent);
                alertControl1.ControlBoxPosition = AlertFormControlBoxPosition.Top;
                alertControl1.Show(frm, "Message", ErrorMessage);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Walks up the Parent chain recursively and returns null when no ancestor is a Form.
        /// </summary>
        private Form GetParentForm(System.Windows.Forms.Control child)
        {
            if (child is Form)
                return (Form)child;
            else if (child != null)
                return GetParentForm(child.Parent);
            else
                return null;
        }

        /// <summary>
        /// Places the alert just above the active editor by converting the editor's grid-relative
        /// location to screen coordinates and subtracting the alert's height. For example, an
        /// editor top at screen y 400 and an alert 100 high give an alert top of 300, so its bottom
        /// edge meets the editor. Without an active editor, the designer's top-right location
        /// applies.
        /// </summary>
        private void alertControl1_BeforeFormShow(object sender, AlertFormEventArgs e)
        {
            try
            {
                if(vgProperties.ActiveEditor != null)
                {
                    System.Drawing.Point pt = vgProperties.PointToScreen(vgProperties.ActiveEditor.Location);
                    pt.Y -= e.AlertForm.Height;

                    e.Location = pt;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
    }
}
