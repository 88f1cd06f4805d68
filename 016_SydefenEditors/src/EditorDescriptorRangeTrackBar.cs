/*
 * Editor descriptor that shows an integer property as a DevExpress track bar. Initialize builds
 * the track bar and copies its bounds from EditorDescriptorRangeTrackbarData into the fields that
 * ConvertValue clamps against. Each slider change posts the edit straight to the container.
 */
namespace Sydefen.Editors
{
  using System;
  using Sydefen.Definitions;
  using Sydefen.Editors.Data;
  using Sydefen.Definitions.Property;
  using DevExpress.XtraEditors.Repository;

  public class EditorDescriptorRangeTrackBar : EditorDescriptor
  {
    protected int m_MinValue = 0;

    public int MinValue
    {
      get { return m_MinValue; }
    }

    protected int m_MaxValue = 100;

    public int MaxValue
    {
      get { return m_MaxValue; }
    }

    /// <summary>
    /// Decimals are truncated toward zero and strings are parsed, with a bad string throwing
    /// FormatException. Ints are then clamped, so with bounds 0 to 100 the input "150" gives 100.
    /// Other types pass through unchanged.
    /// </summary>
    protected override object ConvertValue(object value)
    {
      if ((value is decimal))
        value = decimal.ToInt32((decimal)value);

      if ((value is string))
        value = Int32.Parse((string)value);

      if ((value is int))
      {
        if ((int)value > m_MaxValue)
          value = m_MaxValue;
        else
          if ((int)value < m_MinValue)
            value = m_MinValue;
      }
	  
      return value;
	  }

    protected override void Initialize(Type AType, object value, object data)
    {
      base.Initialize(AType, value, data);

      this.ImmediateChange = false;

      RepositoryItemTrackBar editor = new RepositoryItemTrackBar();
      ((RepositoryItem)editor).EditValueChanged += new EventHandler(spe_EditValueChanged);
      editor.ShowValueToolTip = true;

      // Without range data, the clamping bounds stay 0 to 100 while the track bar keeps its own
      // defaults.
      if (data != null && data is EditorDescriptorRangeTrackbarData)
      {
        EditorDescriptorRangeTrackbarData edrd = data as EditorDescriptorRangeTrackbarData;

        m_MinValue = edrd.MinValue;
        editor.Minimum = edrd.MinValue;
        m_MaxValue = edrd.MaxValue;
        editor.Maximum = edrd.MaxValue;
        editor.LargeChange = edrd.LargeChange;
        editor.SmallChange = edrd.SmallChange;
        editor.TickFrequency = edrd.TickFrequency;
      }

      this.Editor = editor;
    }

    /// <summary>
    /// Failures from PostEditor are logged as warnings and are not rethrown.
    /// </summary>
    private void spe_EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        if ((EditorContainer != null))
          EditorContainer.PostEditor();
      }
      catch (Exception ex)
      {
        SimpleTrace.Warning(ex.ToString());
      }
    }
  }
}
