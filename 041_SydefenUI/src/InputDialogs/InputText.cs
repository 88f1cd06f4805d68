/*
 * Modal text-entry dialog: the constructor puts the title in the window caption and the
 * description in the label, and the designer-set DialogResult on OK and Cancel closes the form so
 * the caller can then read InputString.
 */
using DevExpress.XtraEditors;
using System;

namespace Sydefen.UI.InputDialogs
{
  public partial class InputText : XtraForm
  {
    private Func<string, bool> _NameExists;

    private string _ErrorMsg = string.Empty;

    #region constructor

    public InputText(string sTitle, string sDescription)
    {
      InitializeComponent();

      Text = sTitle;
      lbTitle.Text = sDescription;
      tbText.Focus();
    }

    #endregion

    public string InputString
    {
      get { return tbText.Text; }
      set { tbText.Text = value; }
    }

    #region Read - Write Properties

    public string ErrorMsg
    {
      set { _ErrorMsg = value; }
    }

    /// <summary>
    /// Stores the caller's check for whether a given name already exists.
    /// </summary>
    public Func<string, bool> NameExistsFunc
    {
      set { _NameExists = value; }
    }

    #endregion

    private void btnOK_Click(object sender, EventArgs e)
    {
    }
  }
}
