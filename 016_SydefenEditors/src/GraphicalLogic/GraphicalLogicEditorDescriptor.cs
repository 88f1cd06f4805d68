/*
 * A property-grid editor for SELDATROData that shows only a button. Pressing it may first ask for
 * the stored password, then opens the layout designer of an Access object on the current formula.
 * On OK it builds a new SELDATROData carrying the edited formula, inputs, outputs and timers, and
 * hands it back through SetEditValue. If the formula changed and the project folder exists, the
 * layout is also written to one of three rotating XML files. Because ImmediateChange is set,
 * EditValueChanged posts each new value to the container straight away.
 */
using System;
using System.IO;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.GraphicalLogic;
using Sydefen.Editors.AuthForm;
using SydefenSELDATRO;

namespace Sydefen.Editors.GraphicalLogic
{
  /// <summary>
  /// Button-only editor for SELDATROData that opens the graphical logic designer and stores its result
  /// as a new SELDATROData.
  /// </summary>
  public class GraphicalLogicEditorDescriptor : EditorDescriptor
  {
    protected override void Initialize(Type AType, object value, object data)
    {
      base.Initialize(AType, value, data);

      // With ImmediateChange on, EditValueChanged posts every new value to the container instead
      // of waiting for the user to leave the cell.
      this.ImmediateChange = true;
      this.CreateMultipleTimes = true;
      RepositoryItemButtonEdit repEdit = new RepositoryItemButtonEdit();

      EditorButton btn = new EditorButton(ButtonPredefines.Close);
      // Hiding the text editor leaves the single button as the whole cell, so the value can only
      // change through ButtonPressed.
      repEdit.TextEditStyle = TextEditStyles.HideTextEditor;
      repEdit.Buttons.Clear();
      repEdit.Buttons.Add(btn);
      repEdit.ButtonClick += new ButtonPressedEventHandler(this.ButtonPressed);
      this.Editor = repEdit;
      this.Editor.EditValueChanged+=EditValueChanged;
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

    private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
    {
      // The current cell value is read as SELDATROData. A non-empty Pwd gates the designer, and a
      // cancelled password dialog leaves the value untouched.
      SELDATROData lSLGLData = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as SELDATROData;
      if (!string.IsNullOrEmpty(lSLGLData.Pwd))
      {
        if (!CheckAuthentication(lSLGLData.Pwd))
        {
          return;
        }
      }

      Access seldatro = new Access();
      // Sorted picks the Ghost engine, otherwise IPCLayout.
      if (lSLGLData.Sorted)
      {
        seldatro.EngineType = Access.RuntimeEngineTypes.Ghost;
      }
      else
      {
        seldatro.EngineType = Access.RuntimeEngineTypes.IPCLayout;
      }
      // The formula before editing is kept so the file below is written only when the layout
      // really changed.
      string formulaOld = lSLGLData.Formula;
      seldatro.LoadLayoutGraphic(lSLGLData.Formula, true);
      seldatro.SetLayout(seldatro.GetLayoutGraphic(), AppFunctions.IsEditor());
      // Only an OK result commits anything; any other result skips straight to the collection at
      // the end.
      System.Windows.Forms.DialogResult result = seldatro.EditLayout(lSLGLData.SortAutomatic);
      if (result == System.Windows.Forms.DialogResult.OK)
      {
        SELDATROData retobj = new SELDATROData();
        retobj.SortAutomatic = lSLGLData.SortAutomatic;
        retobj.Pwd = lSLGLData.Pwd;
        retobj.Sorted = lSLGLData.Sorted;
        retobj.Formula = seldatro.GetLayout();

        // Inputs and outputs are copied from the designer with IsInput set to match the list each
        // came from, keyed by the designer's keys as UInt64.
        foreach (System.Collections.DictionaryEntry item in seldatro.ListOfInputs)
        {
          InOutInfo info = (InOutInfo)item.Value;
          info.IsInput = true;
          retobj.Inputs.Add((UInt64)item.Key, info);
        }

        foreach (System.Collections.DictionaryEntry item in seldatro.ListOfOutputs)
        {
          InOutInfo info = (InOutInfo)item.Value;
          info.IsInput = false;
          retobj.Outputs.Add((UInt64)item.Key, info);
        }

        seldatro.GetTimerIdsForCurrentLayout(retobj.Timer);

        // The file is written only when the layout text differs from the original and
        // GetProjectInfo yields an existing folder.
        if (formulaOld != seldatro.GetLayout())
        {
          string sProjectPath = string.Empty;
          string sBaseFileName = string.Empty;
          lSLGLData.GetProjectInfo(ref sProjectPath, ref sBaseFileName);
          if (Directory.Exists(sProjectPath))
          {
            WriteFormulaToFile(sProjectPath, sBaseFileName, seldatro.GetLayout());
          }
        }

        SetEditValue((DevExpress.XtraEditors.BaseEdit)sender, retobj);
      }
      // A full collection runs after every press, whether or not the edit was accepted.
      GC.Collect(GC.MaxGeneration);
    }

    /// <summary>
    /// Returns true only when AuthPropertyChangeForm, given the stored password, closes with OK.
    /// The form is disposed after the dialog.
    /// </summary>
    private bool CheckAuthentication(string Pwd)
    {
      bool result = false;

      using (AuthPropertyChangeForm authChangeDlg = new AuthPropertyChangeForm())
      {
        authChangeDlg.Pwd = Pwd;
        System.Windows.Forms.DialogResult dlgRes = authChangeDlg.ShowDialog();
        if (dlgRes == System.Windows.Forms.DialogResult.OK)
        {
          result = true;
        }
      }
      return result;
    }

    /// <summary>
    /// With an active grid editor, the value goes to that editor so EditValueChanged posts it.
    /// Otherwise it is written directly into the focused row and record. Any exception, such as the
    /// one raised when the container is not a VGridControl, is logged instead of thrown.
    /// </summary>
    private void SetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
    {
      try
      {
        VGridControl gridControl = this.EditorContainer as VGridControl;
        if (gridControl.ActiveEditor != null)
        {
          sender.EditValue = value;
        }
        else
        {
          gridControl.SetCellValue(gridControl.FocusedRow, gridControl.FocusedRecord, value);
        }
      }
      catch (Exception exc)
      {
        SimpleTrace.Error(exc.ToString());
      }
    }

    /// <summary>
    /// File.CreateText creates the chosen file or overwrites it. Failures are logged and do not
    /// stop the edit value from being set.
    /// </summary>
    private void WriteFormulaToFile(string sProjectPath, string sBaseFileName, string sFormula)
    {
      try
      {
        string sFileName = GetFileName(sProjectPath, sBaseFileName);
        using (StreamWriter sw = File.CreateText(sFileName))
        {
          sw.Write(sFormula);
        }
      }
      catch (Exception exc)
      {
        SimpleTrace.Error(exc.ToString());
      }
    }

    /// <summary>
    /// Picks the first of base1.xml, base2.xml or base3.xml that does not exist; for example, with
    /// only files 1 and 2 present it returns file 3. When all three exist it returns the one
    /// written strictly earlier than both others. If write times t2 &lt; t1 &lt; t3, file 2 is
    /// chosen; if files 1 and 2 tie as oldest, file 3 is chosen.
    /// </summary>
    private string GetFileName(string sProjectPath, string sBaseFileName)
    {
      string sFileName = string.Empty;
      string name1 = Path.Combine(sProjectPath, sBaseFileName + "1.xml");
      string name2 = Path.Combine(sProjectPath, sBaseFileName + "2.xml");
      string name3 = Path.Combine(sProjectPath, sBaseFileName + "3.xml");

      if (File.Exists(name1))
      {
        if (File.Exists(name2))
        {
          if (File.Exists(name3))
          {
            DateTime Time1 = File.GetLastWriteTime(name1);
            DateTime Time2 = File.GetLastWriteTime(name2);
            DateTime Time3 = File.GetLastWriteTime(name3);

            if ((Time1 < Time2) && (Time1 < Time3))
            {
              sFileName = name1;
            }
            else if ((Time2 < Time1) && (Time2 < Time3))
            {
              sFileName = name2;
            }
            else
            {
              sFileName = name3;
            }
          }
          else
          {
            sFileName = name3;
          }
        }
        else
        {
          sFileName = name2;
        }
      }
      else
      {
        sFileName = name1;
      }

      return sFileName;
    }

    /// <summary>
    /// Does nothing; the designer is opened from ButtonPressed instead.
    /// </summary>
    public override void InvokeEditorForm(object PropertyValue)
    {

    }

    /// <summary>
    /// Removing a new delegate works because delegates compare equal by target and method, so this
    /// detaches the handlers added in Initialize.
    /// </summary>
    public override void Dispose()
    {
      if (this.Editor is RepositoryItemButtonEdit)
      {
        (this.Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(this.ButtonPressed);
        (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
      }
      base.Dispose();
    }

    
  }
}
