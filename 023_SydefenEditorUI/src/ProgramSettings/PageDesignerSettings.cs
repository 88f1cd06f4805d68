/*
 * Settings page that shows page-designer and page-manager options in DevExpress editors and
 * collects only the values the user edits. SetPageValues fills each editor from a Hashtable keyed
 * by slash-separated paths, and GetPageChanges hands back the keys changed since that load. Each
 * EditValueChanged handler stores its editor's value under the same key it was loaded from, but
 * only while _InternalChange is false, so values set by the constructor or by SetPageValues are
 * not counted as user changes. The UseGrid check box drives EnableGrid, which enables or disables
 * the grid editors and also sets the snap-to-grid check.
 */
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using Sydefen.Definitions.Settings;

namespace Sydefen.Editor.UI.ProgramSettings
{
  /// <summary>
  /// Settings page for the page designer.
  /// </summary>
  public class PageDesignerSettings : DevExpress.XtraEditors.XtraUserControl, IConfigurationSettingsPage
  {
    /// <summary>
    /// Holds the user's edits since the last SetPageValues, keyed by the same paths used for
    /// loading; SetPageValues clears it before filling the editors.
    /// </summary>
    private System.Collections.Hashtable _ValueChanges = new System.Collections.Hashtable();
    private System.ComponentModel.IContainer components;
    private DevExpress.XtraEditors.GroupControl groupControl3;
    private DevExpress.XtraEditors.CheckEdit chkUseGrid;
    private DevExpress.XtraEditors.SpinEdit spinGridSpacingX;
    private DevExpress.XtraEditors.LabelControl labelControl3;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraEditors.ColorEdit ceGridColor;
    private DevExpress.XtraEditors.ColorEdit ceSelectionColor;
    private DevExpress.XtraEditors.LabelControl labelControl2;
    private DevExpress.XtraEditors.GroupControl groupControl1;
    private DevExpress.XtraEditors.LabelControl labelControl5;
    private DevExpress.XtraEditors.SpinEdit spinSelectionBorderSize;
    private SpinEdit spinMaxPagesLoaded;
    private DevExpress.XtraEditors.CheckEdit chkSnapToGrid;
    private SpinEdit spinOpacity;
    private LabelControl lblOpacity;
    private LabelControl labelControl4;
    private IUIFacade _UIFacade;
    /// <summary>
    /// Set to true around code-driven assignments so the change handlers skip recording; each
    /// method that sets it to true sets it back to false at its end.
    /// </summary>
    private bool _InternalChange;

    public PageDesignerSettings()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      // The start state is grid off, snap off, opacity 0 and grid editors disabled; it is written
      // under _InternalChange so nothing lands in _ValueChanges.
      _InternalChange = true;
      chkUseGrid.Checked = false;
      chkSnapToGrid.Checked = false;
      spinOpacity.Value = 0;

      EnableGrid(false);
      _InternalChange = false;
    }

    /// <summary>
    /// The IUIFacade interface allows the page to raise UI events
    /// </summary>
    public IUIFacade UIFacade
    {
      set
      {
        _UIFacade = value;
      }
    }

    /// <summary>
    /// Links the grid spacing, grid color, opacity and snap-to-grid editors to the UseGrid state;
    /// it also overwrites the snap check with bEnable, so turning the grid off clears snapping.
    /// </summary>
    private void EnableGrid(bool bEnable)
    {
      spinGridSpacingX.Enabled = bEnable;
      ceGridColor.Enabled = bEnable;
      chkSnapToGrid.Checked = bEnable;
      chkSnapToGrid.Enabled = bEnable;

      spinOpacity.Enabled = bEnable;
      lblOpacity.Enabled = bEnable;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region IConfigurationSettingsPage Members
    /// <summary>
    /// Return a control to traverse to, when the PageTitle was hit in the TreeView
    /// </summary>
    /// <returns>The control to display</returns>
    public Control GetControl()
    {
      return this;
    }

    /// <summary>
    /// Return a title for the page
    /// </summary>
    public string GetTitle()
    {
      // The title is the caption of groupControl1, which InitializeComponent takes from resources.
      return groupControl1.Text;
    }

    /// <summary>
    /// Define an event to notify the parent about changes
    /// </summary>
    public event ApplyDelegate OnApply;

    /// <summary>
    /// Set all values in the ConfigurationSettings page as an Hashtable
    /// </summary>
    /// <param name="htValues">Hashtable with key value pairs</param>
    public void SetPageValues(System.Collections.Hashtable htValues)
    {
      _InternalChange = true;
      _ValueChanges.Clear();

      // Each key is loaded in its own try block, so a failing assignment is logged and the
      // remaining editors still get their values.
      try
      {
        spinMaxPagesLoaded.EditValue = htValues["Common/PageManager/MaxPagesLoaded"];
      }
      catch (System.Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }

      try
      {
        spinGridSpacingX.EditValue = htValues["PageDesigner/Grid/GridSpacingX"];
      }
      catch (System.Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }

      try
      {
        ceGridColor.EditValue = htValues["PageDesigner/Grid/GridColor"];
      }
      catch (System.Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }

      try
      {
        // A missing key yields null from the Hashtable, and Convert.ToBoolean turns null into
        // false, so the grid stays off. EnableGrid is called here because the UseGrid handler
        // returns early while loading.
        chkUseGrid.Checked = System.Convert.ToBoolean(htValues["PageDesigner/Grid/UseGrid"]);
        EnableGrid(chkUseGrid.Checked);
      }
      catch (System.Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }

      try
      {
        spinSelectionBorderSize.EditValue = htValues["PageDesigner/Selection/BorderSize"];
      }
      catch (System.Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }

      try
      {
        ceSelectionColor.EditValue = htValues["PageDesigner/Selection/Color"];
      }
      catch (System.Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }

      try
      {
        // This must stay after the UseGrid block: EnableGrid there set the check to the UseGrid
        // value, and this line puts back the stored snap setting.
        chkSnapToGrid.Checked = System.Convert.ToBoolean(htValues["PageDesigner/Grid/SnapToGrid"]);
      }
      catch (System.Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }

      try
      {
        spinOpacity.EditValue = htValues["PageDesigner/Grid/Opacity"];
      }
      catch (System.Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }

      // User edits reach _ValueChanges only after this reset.
      _InternalChange = false;
    }

    /// <summary>
    /// Return a Hashtable of all changed key value pairs
    /// </summary>
    /// <returns>A Hashtable of all changed key value pairs</returns>
    public System.Collections.Hashtable GetPageChanges()
    {
      // Returns the live table rather than a copy, so the caller sees later edits, and the next
      // SetPageValues empties it.
      return _ValueChanges;
    }

    private void spinGridSpacingX_EditValueChanged(object sender, System.EventArgs e)
    {
      if (!_InternalChange)
      {
        _ValueChanges["PageDesigner/Grid/GridSpacingX"] = spinGridSpacingX.EditValue;
      }
    }

    private void ceGridColor_EditValueChanged(object sender, System.EventArgs e)
    {
      if (!_InternalChange)
      {
        _ValueChanges["PageDesigner/Grid/GridColor"] = ceGridColor.EditValue;
      }
    }

    private void chkUseGrid_EditValueChanged(object sender, System.EventArgs e)
    {
      if (!_InternalChange)
      {
        // EnableGrid then sets the snap check. Because _InternalChange is false here, if that
        // check's value changes, its own handler records SnapToGrid as well.
        _ValueChanges["PageDesigner/Grid/UseGrid"] = chkUseGrid.Checked;
        EnableGrid(chkUseGrid.Checked);
      }
    }

    private void spinSelectionBorderSize_EditValueChanged(object sender, System.EventArgs e)
    {
      if (!_InternalChange)
      {
        _ValueChanges["PageDesigner/Selection/BorderSize"] = spinSelectionBorderSize.EditValue;
      }
    }

    private void ceSelectionColor_EditValueChanged(object sender, System.EventArgs e)
    {
      if (!_InternalChange)
      {
        _ValueChanges["PageDesigner/Selection/Color"] = ceSelectionColor.EditValue;
      }
    }

    private void spinMaxPagesLoaded_EditValueChanged(object sender, System.EventArgs e)
    {
      if (!_InternalChange)
      {
        _ValueChanges["Common/PageManager/MaxPagesLoaded"] = spinMaxPagesLoaded.EditValue;
      }
    }
    #endregion
    private void chkSnapToGrid_EditValueChanged(object sender, System.EventArgs e)
    {
      if (!_InternalChange)
      {
        _ValueChanges["PageDesigner/Grid/SnapToGrid"] = chkSnapToGrid.Checked;
      }
    }

    private void spinOpacity_EditValueChanged(object sender, System.EventArgs e)
    {
      if (!_InternalChange)
      {
        _ValueChanges["PageDesigner/Grid/Opacity"] = spinOpacity.EditValue;
      }
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageDesignerSettings));
            this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
            this.spinOpacity = new DevExpress.XtraEditors.SpinEdit();
            this.spinGridSpacingX = new DevExpress.XtraEditors.SpinEdit();
            this.lblOpacity = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.ceGridColor = new DevExpress.XtraEditors.ColorEdit();
            this.chkSnapToGrid = new DevExpress.XtraEditors.CheckEdit();
            this.chkUseGrid = new DevExpress.XtraEditors.CheckEdit();
            this.ceSelectionColor = new DevExpress.XtraEditors.ColorEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.spinMaxPagesLoaded = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.spinSelectionBorderSize = new DevExpress.XtraEditors.SpinEdit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
            this.groupControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinOpacity.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinGridSpacingX.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceGridColor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSnapToGrid.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseGrid.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceSelectionColor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinMaxPagesLoaded.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinSelectionBorderSize.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupControl3
            // 
            resources.ApplyResources(this.groupControl3, "groupControl3");
            this.groupControl3.Controls.Add(this.spinOpacity);
            this.groupControl3.Controls.Add(this.spinGridSpacingX);
            this.groupControl3.Controls.Add(this.lblOpacity);
            this.groupControl3.Controls.Add(this.labelControl3);
            this.groupControl3.Controls.Add(this.labelControl1);
            this.groupControl3.Controls.Add(this.ceGridColor);
            this.groupControl3.Controls.Add(this.chkSnapToGrid);
            this.groupControl3.Controls.Add(this.chkUseGrid);
            this.groupControl3.Name = "groupControl3";
            // 
            // spinOpacity
            // 
            resources.ApplyResources(this.spinOpacity, "spinOpacity");
            this.spinOpacity.Name = "spinOpacity";
            this.spinOpacity.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinOpacity.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.spinOpacity.Properties.MaxValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinOpacity.EditValueChanged += new System.EventHandler(this.spinOpacity_EditValueChanged);
            // 
            // spinGridSpacingX
            // 
            resources.ApplyResources(this.spinGridSpacingX, "spinGridSpacingX");
            this.spinGridSpacingX.Name = "spinGridSpacingX";
            this.spinGridSpacingX.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinGridSpacingX.EditValueChanged += new System.EventHandler(this.spinGridSpacingX_EditValueChanged);
            // 
            // lblOpacity
            // 
            resources.ApplyResources(this.lblOpacity, "lblOpacity");
            this.lblOpacity.Name = "lblOpacity";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // ceGridColor
            // 
            resources.ApplyResources(this.ceGridColor, "ceGridColor");
            this.ceGridColor.Name = "ceGridColor";
            this.ceGridColor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ceGridColor.Properties.Buttons"))))});
            this.ceGridColor.EditValueChanged += new System.EventHandler(this.ceGridColor_EditValueChanged);
            // 
            // chkSnapToGrid
            // 
            resources.ApplyResources(this.chkSnapToGrid, "chkSnapToGrid");
            this.chkSnapToGrid.Name = "chkSnapToGrid";
            this.chkSnapToGrid.Properties.Caption = resources.GetString("chkSnapToGrid.Properties.Caption");
            this.chkSnapToGrid.Properties.DisplayValueChecked = resources.GetString("chkSnapToGrid.Properties.DisplayValueChecked");
            this.chkSnapToGrid.Properties.DisplayValueGrayed = resources.GetString("chkSnapToGrid.Properties.DisplayValueGrayed");
            this.chkSnapToGrid.Properties.DisplayValueUnchecked = resources.GetString("chkSnapToGrid.Properties.DisplayValueUnchecked");
            this.chkSnapToGrid.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("chkSnapToGrid.Properties.GlyphVerticalAlignment")));
            this.chkSnapToGrid.EditValueChanged += new System.EventHandler(this.chkSnapToGrid_EditValueChanged);
            // 
            // chkUseGrid
            // 
            resources.ApplyResources(this.chkUseGrid, "chkUseGrid");
            this.chkUseGrid.Name = "chkUseGrid";
            this.chkUseGrid.Properties.Caption = resources.GetString("chkUseGrid.Properties.Caption");
            this.chkUseGrid.Properties.DisplayValueChecked = resources.GetString("chkUseGrid.Properties.DisplayValueChecked");
            this.chkUseGrid.Properties.DisplayValueGrayed = resources.GetString("chkUseGrid.Properties.DisplayValueGrayed");
            this.chkUseGrid.Properties.DisplayValueUnchecked = resources.GetString("chkUseGrid.Properties.DisplayValueUnchecked");
            this.chkUseGrid.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("chkUseGrid.Properties.GlyphVerticalAlignment")));
            this.chkUseGrid.EditValueChanged += new System.EventHandler(this.chkUseGrid_EditValueChanged);
            // 
            // ceSelectionColor
            // 
            resources.ApplyResources(this.ceSelectionColor, "ceSelectionColor");
            this.ceSelectionColor.Name = "ceSelectionColor";
            this.ceSelectionColor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ceSelectionColor.Properties.Buttons"))))});
            this.ceSelectionColor.EditValueChanged += new System.EventHandler(this.ceSelectionColor_EditValueChanged);
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // groupControl1
            // 
            resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.Controls.Add(this.labelControl4);
            this.groupControl1.Controls.Add(this.spinMaxPagesLoaded);
            this.groupControl1.Controls.Add(this.labelControl5);
            this.groupControl1.Controls.Add(this.spinSelectionBorderSize);
            this.groupControl1.Controls.Add(this.labelControl2);
            this.groupControl1.Controls.Add(this.ceSelectionColor);
            this.groupControl1.Name = "groupControl1";
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // spinMaxPagesLoaded
            // 
            resources.ApplyResources(this.spinMaxPagesLoaded, "spinMaxPagesLoaded");
            this.spinMaxPagesLoaded.Name = "spinMaxPagesLoaded";
            this.spinMaxPagesLoaded.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinMaxPagesLoaded.Properties.IsFloatValue = false;
            this.spinMaxPagesLoaded.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spinMaxPagesLoaded.Properties.Mask.MaskType")));
            this.spinMaxPagesLoaded.Properties.MaxValue = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.spinMaxPagesLoaded.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinMaxPagesLoaded.EditValueChanged += new System.EventHandler(this.spinMaxPagesLoaded_EditValueChanged);
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // spinSelectionBorderSize
            // 
            resources.ApplyResources(this.spinSelectionBorderSize, "spinSelectionBorderSize");
            this.spinSelectionBorderSize.Name = "spinSelectionBorderSize";
            this.spinSelectionBorderSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinSelectionBorderSize.EditValueChanged += new System.EventHandler(this.spinSelectionBorderSize_EditValueChanged);
            // 
            // PageDesignerSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControl3);
            this.Controls.Add(this.groupControl1);
            this.Name = "PageDesignerSettings";
            ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
            this.groupControl3.ResumeLayout(false);
            this.groupControl3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinOpacity.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinGridSpacingX.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceGridColor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSnapToGrid.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseGrid.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceSelectionColor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinMaxPagesLoaded.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinSelectionBorderSize.Properties)).EndInit();
            this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Has no body, so the controls and the recorded changes stay as they are.
    /// </summary>
    public void Reload()
    {
    }

    public void SetChanges(Hashtable ht)
    {
    }
  }
}
