/*
 * Edits a plotter's channel list in a tree list that has one top-level row per channel, converting
 * between a PlotterChannelList and the row cells. Setting EditValue copies the channels, moves the
 * next local ID past the highest loaded one and rebuilds the rows. Reading EditValue builds a new
 * list from whatever the rows hold, so edits live only in the tree until then. Toolbar buttons add
 * and delete rows and import or export XML through the same two conversion methods. Cell editor
 * handlers keep channel colors distinct, clear the crosshair and constant-line flags on other
 * rows, and share group IDs and colors between rows with equal group names.
 */
using System;
using System.Collections;

using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;

using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Filter;
using Sydefen.Definitions.Plotter;

using Sydefen.Resources;
using Sydefen.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Sydefen.Editors.Plotter
{

  public partial class PlotterChannelListEditorForm : DevExpress.XtraEditors.XtraForm
  {
    /// <summary>
    /// Plotters offered in the clone combo; set by the constructor and read by FillPlotterInfos.
    /// </summary>
    public List<PlotterInfo> PlotteInfos;
    /// <summary>
    /// Names that generated or edited channel names must avoid, handed to
    /// EditorUtils.GenerateChannelName; EditValue copies them in and back out.
    /// </summary>
    StringList _UnallowedNames = new StringList();
    /// <summary>
    /// Local ID for the next added row. The EditValue setter leaves it one past the highest loaded
    /// ID and Import raises it past imported IDs, so btnNew_ItemClick hands out IDs above every
    /// loaded or imported one.
    /// </summary>
    int _NextEntryID = 0;
    /// <summary>
    /// Set by adding rows, deleting rows and cell edits; btnCancel_Click reads it to decide whether
    /// to ask before closing.
    /// </summary>
    bool _Modified = false;
    /// <summary>
    /// Copy of the list given to the EditValue setter; SetCloneData reads its CloneFrom, while the
    /// getter ignores it and reads the rows.
    /// </summary>
    PlotterChannelList _PlotterChannelList = new PlotterChannelList();
    public PlotterChannelListEditorForm(List<PlotterInfo> plotterInfos)
    {
      InitializeComponent();
      treeList1.ColumnPanelRowHeight = 20;

      // The combo texts must be the same resource strings that the Get...EnumValue methods compare
      // against, because rows store filter and type as display text and the enum is recovered by
      // string equality.
      this.repositoryItemComboBox1.Items.Clear();
      this.repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_PLOTTER_FILTERTYPE_NONE);
      this.repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_PLOTTER_FILTERTYPE_MOVINGAVERAGE);
      this.repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_PLOTTER_FILTERTYPE_MOVINGAVERAGE_CUSTOMWEIGHTED);
      this.repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_PLOTTER_FILTERTYPE_MOVINGAVERAGE_LINEARWEIGHTED);
      this.repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_PLOTTER_FILTERTYPE_MOVINGAVERAGE_OF_MEDIANS);
      this.repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_PLOTTER_FILTERTYPE_MOVINGMEDIAN);


      this.repositoryItemComboBox_Type.Items.Clear();
      this.repositoryItemComboBox_Type.Items.Add(InvisibleRes.ENUM_PLOTTER_CHANNELTYPE_ANALOG);
      this.repositoryItemComboBox_Type.Items.Add(InvisibleRes.ENUM_PLOTTER_CHANNELTYPE_DIGITAL);

      // The plotter combo is filled here, so SetCloneData can find the clone source when EditValue
      // is set later.
      this.PlotteInfos = plotterInfos;
      FillPlotterInfos();
    }

    private void FillPlotterInfos()
    {
      try
      {
        foreach (var plotterInfo in this.PlotteInfos)
        {
          this.cmbPlotterList.Properties.Items.Add(plotterInfo);
        }
      }
      catch (Exception exEx)
      {
        // Failures while filling the combo are only logged; the form still opens with whatever
        // items were added.
        SimpleTrace.DebugError(exEx.ToString());
      }
    }

    public Sydefen.Definitions.Plotter.PlotterChannelList EditValue
    {
      get
      {
        // Each read builds a new list from the current rows, so a caller gets a snapshot that
        // later edits do not reach.
        Sydefen.Definitions.Plotter.PlotterChannelList ssel = new Sydefen.Definitions.Plotter.PlotterChannelList();
        TreeListToPlotterChannelList(treeList1.Nodes, ssel);
        // The result gets its own StringList filled from _UnallowedNames rather than the form's
        // instance.
        ssel.UnallowedNames = new StringList();
        if (this._UnallowedNames != null)
        {
          ssel.UnallowedNames.AddRange(this._UnallowedNames);
        }
        return ssel;
      }
      set
      {
        // A null value is ignored and leaves the rows as they are.
        if (value != null)
        {
          this._PlotterChannelList.Clear();
          this._PlotterChannelList.CloneFrom = value.CloneFrom;

          foreach (string key in value.Keys)
          {
            // Track the highest channel ID. Example: IDs 3 and 7 with _NextEntryID at 0 leave it
            // at 7, and the increment after the loop makes it 8.
            int id = value[key].ID;
            if (id > _NextEntryID)
            {
              _NextEntryID = id;
            }
            this._PlotterChannelList.Add(key, value[key]);
          }

          _NextEntryID++;

          // Rows are rebuilt from the copy; SetCloneData then relies on the combo items the
          // constructor added.
          PlotterChannelListToTreeList(this._PlotterChannelList, treeList1);
          SetCloneData();

          this._UnallowedNames.Clear();
          if (value.UnallowedNames != null)
          {
            this._UnallowedNames.AddRange(value.UnallowedNames);
          }
        }
      }
    }

    private void SetCloneData()
    {
      try
      {
        // CloneFrom 0 means no clone source; otherwise the combo selects the plotter whose AutoId
        // matches and stays unchanged if none does.
        if (this._PlotterChannelList.CloneFrom == 0)
        {
          this.chkIsClone.Checked = false;
        }
        else
        {
          this.chkIsClone.Checked = true;
          PlotterInfo selectedPlotter = this.cmbPlotterList.Properties.Items.Cast<PlotterInfo>().FirstOrDefault(x => x.AutoId.Equals(this._PlotterChannelList.CloneFrom));
          if (selectedPlotter != null)
          {
            this.cmbPlotterList.SelectedItem = selectedPlotter;
          }
        }
      }
      catch (Exception exEx)
      {
        SimpleTrace.DebugError(exEx.ToString());
      }
    }

    private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      try
      {
        // Commit any open cell edit first so the name generator sees the current texts in the Name
        // column.
        treeList1.PostEditor();

        // The proposed name is empty here, unlike the Name validator, which passes the typed text.
        string name = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, "", InvisibleRes.EC_BASIC_CHANNEL_NAME, _UnallowedNames, "000");
        byte id = 0;
        if (treeList1.AllNodesCount < 256)
        {
          id = Convert.ToByte(treeList1.AllNodesCount);
        }
        else
        {
          id = 0;
        }

        // Random channel and group colors; Next(255) yields 0 to 254 for each component.
        Random rnd = new Random();
        Color channelColor = Color.FromArgb(rnd.Next(255), rnd.Next(255), rnd.Next(255));
        Color groupColor = Color.FromArgb(rnd.Next(255), rnd.Next(255), rnd.Next(255));

        string type = GetChannelFilterEnumValue(FilterType.None);
        string cvt = GetChannelTypeEnumValue(PlotterChannelType.Analog);

        // Post-increment: this row takes the current value and the next row gets one more.
        int localID = _NextEntryID++;

        double dMinDiff = 0.5;

        // Values are positional and must follow the column order set in the designer: visible,
        // label, crosshair, constant line, channel color, name, unit, factor, type, min diff,
        // filter, cyclic monitoring, SPID, channel GUID, in use, ID, group name, group ID, group
        // color. PlotterChannelListToTreeList uses the same order and TreeListToPlotterChannelList
        // reads by column index, so a new column needs all three changed.
        TreeListNode tln = treeList1.AppendNode(new object[]
          {
            true,
            false,
            false,
            false,
            channelColor,
            name,
            string.Empty,
            1,
            cvt,
            dMinDiff,
            type,
            0,
            new SharedPropertyID(Guid.Empty),
            Guid.NewGuid(),
            false,
            localID,
            string.Empty,
            Guid.Empty,
            groupColor
          },
          (TreeListNode)null);

        treeList1.FocusedNode = tln;

        this._Modified = true;

      }
      catch (Exception exEx)
      {
        MsgBoxes.Error(exEx.Message);
        SimpleTrace.Error(exEx.ToString());
      }
    }

    private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      try
      {
        // Only the focused row is removed, even though the tree allows multi-selection.
        if (treeList1.FocusedNode != null)
        {
          treeList1.Nodes.Remove(treeList1.FocusedNode);
          this._Modified = true;
        }
      }
      catch (Exception exEx)
      {
        MsgBoxes.Error(exEx.Message);
        SimpleTrace.Error(exEx.ToString());
      }
    }

    /// <summary>
    /// Appends one channel to ssel for each row; EditValue and Export both build their lists
    /// through this.
    /// </summary>
    public void TreeListToPlotterChannelList(TreeListNodes nodes, PlotterChannelList ssel)
    {
      // CloneFrom is set only when the box is checked and a plotter is chosen; otherwise the list
      // keeps its own default.
      if (this.chkIsClone.Checked && this.cmbPlotterList.SelectedItem != null)
      {
        ssel.CloneFrom = (this.cmbPlotterList.SelectedItem as PlotterInfo).AutoId;
      }

      // Only top-level nodes are read; every row is appended without a parent, so that covers all
      // channels.
      foreach (TreeListNode tln in nodes)
      {
        PlotterChannel sc = new PlotterChannel();

        // A failing cast in any cell drops that one channel with a logged error, and the loop goes
        // on with the next row.
        try
        {
          sc.ChannelVisible = (bool)tln.GetValue(tcChannelVisible.AbsoluteIndex);
          sc.ShowLabel = (bool)tln.GetValue(tcShowLabel.AbsoluteIndex);
          sc.ShowCrosshairCursor = (bool)tln.GetValue(tcShowCrosshairCursor.AbsoluteIndex);
          // The ConstantLine column is stored in ShowMinMaxAverage.
          sc.ShowMinMaxAverage = (bool)tln.GetValue(tcConstantLine.AbsoluteIndex);
          Color channelColor1 = (Color)tln.GetValue(tcChannelColor.AbsoluteIndex);
          // Cells hold System.Drawing colors while the channel stores WPF colors, so the four ARGB
          // bytes are copied across.
          sc.ChannelColor = System.Windows.Media.Color.FromArgb(channelColor1.A, channelColor1.R, channelColor1.G, channelColor1.B);
          Color color0 = (Color)tln.GetValue(tcGroupColor.AbsoluteIndex);
          sc.GroupColor = System.Windows.Media.Color.FromArgb(color0.A, color0.R, color0.G, color0.B);

          // Convert instead of a cast: a new row holds the int 1 for Factor, which a direct
          // (double) unbox would reject.
          sc.Factor = Convert.ToDouble(tln.GetValue(tcFactor.AbsoluteIndex));
          sc.MinDiffFactor = Convert.ToDouble(tln.GetValue(tcMinDiff.AbsoluteIndex));
          // The filter cell holds display text; text that matches no filter resource becomes
          // FilterType.None.
          sc.DigitalFilterType = GetChannelFilterEnumValue((string)tln.GetValue(tcFilter.AbsoluteIndex));
          sc.CyclicMonitoring = (int)tln.GetValue(tcCyclicMonitoring.AbsoluteIndex);

          string n = (string)tln.GetValue(tcName.AbsoluteIndex);
          if (n != null)
          {
            sc.Name = n;
          }

          // Type text other than the analog text becomes Digital; a null cell leaves the channel's
          // default type.
          string t = (string)tln.GetValue(tcType.AbsoluteIndex);
          if (t != null)
          {
            sc.ChannelType = GetChannelTypeEnumValue(t);
          }

          t = (string)tln.GetValue(tcUnit.AbsoluteIndex);
          if (t != null)
          {
            sc.Unit = t;
          }

          var groupId = (Guid)tln.GetValue(tcGroupID.AbsoluteIndex);

          sc.SPID = (SharedPropertyID)tln.GetValue(tcSPID.AbsoluteIndex);
          sc.ChannelID = (Guid)tln.GetValue(tcGuid.AbsoluteIndex);
          sc.ID = (int)tln.GetValue(tcID.AbsoluteIndex);
          // A null group cell becomes an empty group name.
          sc.GroupName = tln.GetValue(tcGroup.AbsoluteIndex) == null ? string.Empty : (string)tln.GetValue(tcGroup.AbsoluteIndex);
          sc.GroupID = groupId;
          // Keyed by the channel's local ID as text, for example "12".
          ssel.Add(sc.ID.ToString(), sc);

        }
        catch (Exception exEx)
        {
          SimpleTrace.Error(exEx.ToString());
        }
      }
    }

    public void PlotterChannelListToTreeList(PlotterChannelList ssel, TreeList tl)
    {
      // Existing rows are dropped first, so Import replaces the whole list rather than adding to
      // it.
      treeList1.Nodes.Clear();

      treeList1.SuspendLayout();
      ArrayList alStateChannels = new ArrayList();

      System.Collections.IComparer compInfoStringWithDigits = null;

      foreach (string scKey in ssel.Keys)
      {
        Sydefen.Definitions.Plotter.PlotterChannel sc = ssel[scKey];
        alStateChannels.Add(sc);
      }
      // Channels are ordered with the CompareStringsWithDigits comparer before rows are added, so
      // row order comes from that sort, not from key order.
      compInfoStringWithDigits = new Sydefen.Utils.Sorting.CompareStringsWithDigits();
      alStateChannels.Sort(compInfoStringWithDigits);

      for (int i = 0; i < alStateChannels.Count; i++)
      {
        Sydefen.Definitions.Plotter.PlotterChannel sc = (Sydefen.Definitions.Plotter.PlotterChannel)alStateChannels[i];

        // Enums become the display texts the combos hold, since rows store type and filter as
        // text.
        string sChannelType = GetChannelTypeEnumValue(sc.ChannelType);

        Color cC = System.Drawing.Color.FromArgb(sc.ChannelColor.A, sc.ChannelColor.R, sc.ChannelColor.G, sc.ChannelColor.B);
        Color cG = System.Drawing.Color.FromArgb(sc.GroupColor.A, sc.GroupColor.R, sc.GroupColor.G, sc.GroupColor.B);
        string sDigitalFilter = GetChannelFilterEnumValue(sc.DigitalFilterType);
        // Same positional order as in btnNew_ItemClick; the In Use cell is filled from GetInUse
        // when the rows are built.
        TreeListNode tln = treeList1.AppendNode(new object[]
          {
            sc.ChannelVisible,
            sc.ShowLabel,
            sc.ShowCrosshairCursor,
            sc.ShowMinMaxAverage,
            cC,
            sc.Name,
            sc.Unit,
            sc.Factor,
            sChannelType,
            sc.MinDiffFactor,
            sDigitalFilter,
            sc.CyclicMonitoring,
            sc.SPID,
            sc.ChannelID,
            sc.GetInUse(),
            sc.ID,
            sc.GroupName,
            sc.GroupID,
            cG
          },
          -1);

      }

      treeList1.ResumeLayout();
      treeList1.Refresh();
    }

    string GetChannelFilterEnumValue(FilterType ft)
    {
      string sValue = string.Empty;

      // A value not listed leaves the empty string, which is not among the filter combo items.
      switch (ft)
      {
        case FilterType.MovingAverage: { sValue = InvisibleRes.ENUM_PLOTTER_FILTERTYPE_MOVINGAVERAGE; break; }
        case FilterType.MovingAverage_CustomWeighted: { sValue = InvisibleRes.ENUM_PLOTTER_FILTERTYPE_MOVINGAVERAGE_CUSTOMWEIGHTED; break; }
        case FilterType.MovingAverage_LinearWeighted: { sValue = InvisibleRes.ENUM_PLOTTER_FILTERTYPE_MOVINGAVERAGE_LINEARWEIGHTED; break; }
        case FilterType.MovingAverage_of_Medians: { sValue = InvisibleRes.ENUM_PLOTTER_FILTERTYPE_MOVINGAVERAGE_OF_MEDIANS; break; }
        case FilterType.MovingMedian: { sValue = InvisibleRes.ENUM_PLOTTER_FILTERTYPE_MOVINGMEDIAN; break; }
        case FilterType.None: { sValue = InvisibleRes.ENUM_PLOTTER_FILTERTYPE_NONE; break; }
      }

      return sValue;
    }

    string GetChannelTypeEnumValue(PlotterChannelType cvt)
    {
      string sValue = string.Empty;

      // Any type other than Digital is shown as Analog.
      switch (cvt)
      {
        case PlotterChannelType.Analog: { sValue = InvisibleRes.ENUM_PLOTTER_CHANNELTYPE_ANALOG; break; }
        case PlotterChannelType.Digital: { sValue = InvisibleRes.ENUM_PLOTTER_CHANNELTYPE_DIGITAL; break; }
        default: { sValue = InvisibleRes.ENUM_PLOTTER_CHANNELTYPE_ANALOG; break; }
      }

      return sValue;
    }

    PlotterChannelType GetChannelTypeEnumValue(string sValue)
    {
      PlotterChannelType cvt;
      if (sValue == InvisibleRes.ENUM_PLOTTER_CHANNELTYPE_ANALOG) { cvt = PlotterChannelType.Analog; }
      else
      { cvt = PlotterChannelType.Digital; }
      return cvt;
    }

    FilterType GetChannelFilterEnumValue(string sValue)
    {
      FilterType ft;
      // Exact string comparison against the resource texts; anything else, including empty text,
      // gives None.
      if (sValue == InvisibleRes.ENUM_PLOTTER_FILTERTYPE_MOVINGAVERAGE) { ft = FilterType.MovingAverage; }
      else if (sValue == InvisibleRes.ENUM_PLOTTER_FILTERTYPE_MOVINGAVERAGE_CUSTOMWEIGHTED) { ft = FilterType.MovingAverage_CustomWeighted; }
      else if (sValue == InvisibleRes.ENUM_PLOTTER_FILTERTYPE_MOVINGAVERAGE_LINEARWEIGHTED) { ft = FilterType.MovingAverage_LinearWeighted; }
      else if (sValue == InvisibleRes.ENUM_PLOTTER_FILTERTYPE_MOVINGAVERAGE_OF_MEDIANS) { ft = FilterType.MovingAverage_of_Medians; }
      else if (sValue == InvisibleRes.ENUM_PLOTTER_FILTERTYPE_MOVINGMEDIAN) { ft = FilterType.MovingMedian; }
      else { ft = FilterType.None; }
      return ft;
    }

    // The designer wires the cell editors to this handler: an edited cell is a change the cancel
    // question asks about; the values are taken from the tree when the form closes.
    private void RepositoryItem_EditValueChanged(object sender, EventArgs e)
    {
      this._Modified = true;
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      try
      {
        // Without changes the dialog closes as Cancel. With changes DataChanged.CheckYesNo asks;
        // Yes closes as Cancel and any other answer sets OK.
        if (_Modified)
        {
          var retVal = DataChanged.CheckYesNo(this);
          if (retVal == DialogResult.Yes)
          {
            this.DialogResult = DialogResult.Cancel;
          }
          else
          {
            this.DialogResult = DialogResult.OK;
          }
        }
        else
        {
          this.DialogResult = DialogResult.Cancel;
        }
      }
      catch (Exception exEx)
      {
        MsgBoxes.Error(exEx.Message);
        SimpleTrace.Error(exEx.ToString());
      }
    }

    private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
    {
      try
      {
        // The typed name is replaced by what GenerateChannelName returns for it against the Name
        // column and _UnallowedNames, so the editor ends up holding that name.
        string newValue = (string)((DevExpress.XtraEditors.TextEdit)sender).EditValue;
        ((DevExpress.XtraEditors.TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, newValue, InvisibleRes.EC_BASIC_CHANNEL_NAME, _UnallowedNames, "000");
      }
      catch (Exception exEx)
      {
        SimpleTrace.Error(exEx.ToString());
      }
    }

    private bool IsColorAlreadyUsed(Color c)
    {
      bool alreadyContainsColor = false;
      // Compares against every top-level row except the focused one, which is the row being
      // edited, so a row keeping its own color is not a clash.
      foreach (TreeListNode tln in treeList1.Nodes)
      {
        if (treeList1.FocusedNode != tln)
        {
          Color cExisting = (Color)tln.GetValue(tcChannelColor.AbsoluteIndex);
          if (c == cExisting)
          {
            alreadyContainsColor = true;
          }
        }
      }
      return alreadyContainsColor;
    }

    private void repositoryItemColorEdit1_Validating(object sender, CancelEventArgs e)
    {
      try
      {
        Color c = (Color)((DevExpress.XtraEditors.ColorEdit)sender).EditValue;
        if (!IsColorAlreadyUsed(c))
        {
          ((DevExpress.XtraEditors.ColorEdit)sender).EditValue = c;
        }
        else
        {
          // Cancelling validation rejects a color another row already uses and keeps the editor
          // active.
          e.Cancel = true;
        }
      }
      catch (Exception exEx)
      {
        SimpleTrace.Error(exEx.ToString());
      }
    }

    private void repositoryItemCheckEdit2_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        // The crosshair flag is cleared on every other row, and the focused row's stored value is
        // inverted rather than read from the editor.
        for (int i = 0; i < treeList1.Nodes.Count; i++)
        {
          if (treeList1.Nodes[i] != treeList1.FocusedNode)
          {
            treeList1.Nodes[i].SetValue(tcShowCrosshairCursor.AbsoluteIndex, false);
          }
          else
          {
            treeList1.Nodes[i].SetValue(tcShowCrosshairCursor.AbsoluteIndex, !(bool)treeList1.Nodes[i].GetValue(tcShowCrosshairCursor.AbsoluteIndex));
          }
        }
      }
      catch (Exception exEx)
      {
        MsgBoxes.Error(exEx.Message);
        SimpleTrace.Error(exEx.ToString());
      }
    }

    private void repositoryItemCheckEdit3_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        // Same rule for the constant-line flag.
        for (int i = 0; i < treeList1.Nodes.Count; i++)
        {
          if (treeList1.Nodes[i] != treeList1.FocusedNode)
          {
            treeList1.Nodes[i].SetValue(tcConstantLine.AbsoluteIndex, false);
          }
          else
          {
            treeList1.Nodes[i].SetValue(tcConstantLine.AbsoluteIndex, !(bool)treeList1.Nodes[i].GetValue(tcConstantLine.AbsoluteIndex));
          }
        }
      }
      catch (Exception exEx)
      {
        MsgBoxes.Error(exEx.Message);
        SimpleTrace.Error(exEx.ToString());
      }
    }

    private void treeList1_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
    {
    }

    private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
    {
    }

    private int GetNextFreeId()
    {
      List<int> idList = new List<int>();

      foreach (TreeListNode tln in treeList1.Nodes)
      {
        int ii = (int)tln.GetValue(tcID.AbsoluteIndex);
        idList.Add((int)tln.GetValue(tcID.AbsoluteIndex));
      }

      idList = idList.OrderBy(x => x).ToList();

      for (int i = 0; i < idList.Count - 1; i++)
      {
        if (idList[0] > 0)
        {
          return 0;
        }
        if (idList[i + 1] - idList[i] > 1)
        {
          return idList[i] + 1;
        }
      }
      return idList.Count;

    }

    private void barButtonItem_Import_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      Import();
    }

    private void barButtonItem_Export_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      Export();
    }

    void Export()
    {
      // Exports the rows as they stand now, converted by TreeListToPlotterChannelList.
      SaveFileDialog saveFileDialog = new SaveFileDialog();
      saveFileDialog.Filter = "XML files |*.xml|All files (*.*)|*.*";
      saveFileDialog.DefaultExt = "xml";
      if (saveFileDialog.ShowDialog() == DialogResult.OK)
      {
        Sydefen.Definitions.Plotter.PlotterChannelList cl = new Sydefen.Definitions.Plotter.PlotterChannelList();
        TreeListToPlotterChannelList(this.treeList1.Nodes, cl);

        TextWriter textWriter = null;

        try
        {
          textWriter = new StreamWriter(saveFileDialog.FileName);
          // The serializer is built for the list's runtime type; the writer is closed in finally
          // even when serialising fails, and errors are shown and logged.
          XmlSerializer serializer = new XmlSerializer(cl.GetType());
          serializer.Serialize(textWriter, cl);
        }
        catch (Exception ex)
        {
          MsgBoxes.Error(ex.ToString());
          SimpleTrace.Error("Plotter Channel Editor: Error exporting channels/events." + ex.ToString());
        }
        finally
        {
          if (textWriter != null)
          {
            textWriter.Close();
          }
        }
      }
    }

    void Import()
    {
      TextReader textReader = null;
      OpenFileDialog openFileDialog = new OpenFileDialog();
      Sydefen.Definitions.Plotter.PlotterChannelList cl = new Sydefen.Definitions.Plotter.PlotterChannelList();
      openFileDialog.Filter = "XML files |*.xml|All files (*.*)|*.*";
      openFileDialog.DefaultExt = "xml";
      if (openFileDialog.ShowDialog() == DialogResult.OK)
      {
        try
        {
          textReader = new StreamReader(openFileDialog.FileName);
          XmlSerializer serializer = new XmlSerializer(cl.GetType());
          cl = (Sydefen.Definitions.Plotter.PlotterChannelList)serializer.Deserialize(textReader);
          // Imported channels with Factor 0 get 1, and _NextEntryID rises past the highest
          // imported ID: with it at 5 and an imported ID of 12 it becomes 13.
          foreach (var channel in cl.Values)
          {
            if (channel.Factor == 0)
              channel.Factor = 1;
            if (channel.ID >= _NextEntryID)
              _NextEntryID = channel.ID + 1;
          }
          // The imported list replaces all rows; errors here are only logged, with no message to
          // the user.
          PlotterChannelListToTreeList(cl, this.treeList1);

        }
        catch (Exception ex)
        {
          SimpleTrace.Error("Plotter Channel Editor - Error importing channels: " + ex.Message);
        }
        finally
        {
          if (textReader != null)
          {
            textReader.Close();
          }
        }
      }
    }

    private void repItemTextEditGroupName_Validating(object sender, CancelEventArgs e)
    {
      try
      {
        // Clearing the group name also sets the group ID to Guid.Empty, so the row belongs to no
        // group.
        if (string.IsNullOrEmpty((sender as DevExpress.XtraEditors.TextEdit).EditValue.ToString()))
        {
          this.treeList1.FocusedNode.SetValue(this.tcGroupID.AbsoluteIndex, Guid.Empty);
          return;
        }
        bool groupalreadyExists = false;
        var newValue = (sender as DevExpress.XtraEditors.TextEdit).EditValue.ToString();
        // Case-insensitive match against other rows' group names: a match copies that row's group
        // ID and color, so equal names share one group. Example: typing "Pumps" while another row
        // holds "pumps" gives both rows the same ID.
        foreach (TreeListNode node in treeList1.Nodes)
        {
          if (this.treeList1.FocusedNode != node)
          {
            var groupname = (string)node.GetValue(this.tcGroup.AbsoluteIndex);
          
            if(groupname.ToLower().Equals(newValue.ToLower()))
            { 
              groupalreadyExists = true;
              this.treeList1.FocusedNode.SetValue(this.tcGroupID.AbsoluteIndex, node.GetValue(this.tcGroupID));
              this.treeList1.FocusedNode.SetValue(this.tcGroupColor.AbsoluteIndex, node.GetValue(this.tcGroupColor));
            }
          }
        }
        // A name no other row uses starts a new group with a fresh GUID.
        if (!groupalreadyExists)
        {
          this.treeList1.FocusedNode.SetValue(this.tcGroupID.AbsoluteIndex, Guid.NewGuid());
        }
      }
      catch (Exception exEx)
      {
        SimpleTrace.DebugError(exEx.ToString());
      }
    }

    private void repItemGroupColorPick_Validating(object sender, CancelEventArgs e)
    {
      try
      {
        var test = this.treeList1.FocusedNode.GetValue(this.tcGroupID).Equals(Guid.Empty);
      }
      catch (Exception exEx)
      {
        SimpleTrace.DebugError(exEx.ToString());
      }
    }

    private void repItemGroupColorPick_EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        var colorPickEdit = sender as DevExpress.XtraEditors.ColorPickEdit;
        var c = colorPickEdit.Color;

        // Rows without a group skip propagation and return early.
        if (this.treeList1.FocusedNode.GetValue(this.tcGroupID).Equals(Guid.Empty))
        {
          return;
        }

        Guid groupId = (Guid)this.treeList1.FocusedNode.GetValue(this.tcGroupID.AbsoluteIndex);

        // Every row sharing the focused row's group ID, the focused row included, gets the picked
        // color.
        foreach (TreeListNode node in treeList1.Nodes)
        {
          if (this.treeList1.FocusedNode != node)
          {
            if (node.GetValue(this.tcGroupID.AbsoluteIndex).Equals(groupId))
            {
              var t = node.GetValue(this.tcGroupColor.AbsoluteIndex).GetType();
              node.SetValue(this.tcGroupColor.AbsoluteIndex, c);
            }
          }
          else
          {
            this.treeList1.FocusedNode.SetValue(this.tcGroupColor.AbsoluteIndex, c);
          }

        }
      }
      catch (Exception exEx)
      {
        SimpleTrace.DebugError(exEx.ToString());
      }
    }

    private void repItemGroupColorEdit_EditValueChanged(object sender, EventArgs e)
    {
      try
      {

        // Same propagation as the pick editor, but the color comes from the ColorEdit the group
        // color column uses.
        if (this.treeList1.FocusedNode.GetValue(this.tcGroupID).Equals(Guid.Empty))
        {
          return;
        }

        Guid groupId = (Guid)this.treeList1.FocusedNode.GetValue(this.tcGroupID.AbsoluteIndex);

        foreach (TreeListNode node in treeList1.Nodes)
        {
          if(this.treeList1.FocusedNode != node)
          {
            if (node.GetValue(this.tcGroupID.AbsoluteIndex).Equals(groupId))
            {
              node.SetValue(this.tcGroupColor.AbsoluteIndex, (sender as DevExpress.XtraEditors.ColorEdit).Color);
            }
          }
          else
          {
            this.treeList1.FocusedNode.SetValue(this.tcGroupColor.AbsoluteIndex, (sender as DevExpress.XtraEditors.ColorEdit).Color);
          }

        }
      }
      catch (Exception exEx)
      {
        SimpleTrace.DebugError(exEx.ToString());
      }
    }
  }
}
