using System;
using Sydefen.Definitions;

namespace Sydefen.Editors.Data
{
  /// <summary>
  /// Settings handed to a file open or save dialog; the fields are public and can be changed after
  /// construction.
  /// </summary>
  public class EditorDescriptorFileDialogData:EditorData
  {

    public String Filter;
    public bool IsFileSave;
    public string Title;
    public bool Silent = false;

    /// <param name="filter">standard c# dialog filter string: (e.g. "Bilder (*.bmp)|*.bmp|all files(*.*)|*.*" )</param>
    /// <param name="title">title of dialog</param>
    /// <param name="isFileSave">true dialog is used to save file, false for opening file</param>
    /// <param name="bSilent">if true no dialog is presented</param>
    public EditorDescriptorFileDialogData(String filter, string title, bool isFileSave, bool bSilent)
    {
      Filter = filter;
      IsFileSave = isFileSave;
      Title = title;
      Silent=bSilent;
    }
  }
}
